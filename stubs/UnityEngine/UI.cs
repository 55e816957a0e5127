// Stand-in of Unity's engine (UnityEngine.UI): the UI components hold their values and raise their events; no layout or drawing.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = string.Empty;
		public TextAnchor alignment;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public bool preserveAspect;
	}

	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, disabledColor = Color.gray };

		public Image image
		{
			get { return GetComponent<Image>(); }
		}

		public bool IsInteractable()
		{
			return interactable;
		}

		/// <summary>The next selectable below: the next sibling that is one, as the scene's navigation would give.</summary>
		public Selectable FindSelectableOnDown()
		{
			Transform p = transform.parentTransform;
			if (p == null) return null;
			for (int i = transform.GetSiblingIndex() + 1; i < p.childCount; i++)
			{
				Selectable s = p.GetChild(i).GetComponent<Selectable>();
				if (s != null && s.gameObject.activeInHierarchy) return s;
			}
			return null;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (interactable) onClick.Invoke();
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		bool on;

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				if (!value && group != null && !group.allowSwitchOff && group.Count(this) == 0) return;
				on = value;
				if (on && group != null) group.Switched(this);
				onValueChanged.Invoke(on);
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;

		List<Toggle> Members()
		{
			List<Toggle> list = new List<Toggle>();
			foreach (Toggle t in Object.FindObjectsOfType<Toggle>())
				if (t.group == this) list.Add(t);
			return list;
		}

		internal int Count(Toggle except)
		{
			int n = 0;
			foreach (Toggle t in Members())
				if (t != except && t.isOn) n++;
			return n;
		}

		internal void Switched(Toggle on)
		{
			foreach (Toggle t in Members())
				if (t != on && t.isOn)
				{
					bool keep = allowSwitchOff;
					allowSwitchOff = true;
					t.isOn = false;
					allowSwitchOff = keep;
				}
		}

		public IEnumerable<Toggle> ActiveToggles()
		{
			foreach (Toggle t in Members())
				if (t.isOn) yield return t;
		}
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		string value = string.Empty;

		public string text
		{
			get { return value; }
			set
			{
				string v = value ?? string.Empty;
				if (this.value == v) return;
				this.value = v;
				onValueChanged.Invoke(v);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		public class DropdownEvent : UnityEvent<int>
		{
		}

		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		int selected;

		public int value
		{
			get { return selected; }
			set
			{
				// Unity clamps the value to the options' range; this stub stores any number, even
				// with no options.
				if (selected == value) return;
				selected = value;
				onValueChanged.Invoke(value);
			}
		}

		public void AddOptions(List<string> list)
		{
			foreach (string s in list)
				options.Add(new OptionData(s));
		}
	}

	public class Slider : Selectable
	{
		/// <summary>
		/// A plain field here: Unity's Slider clamps the value to its range and raises
		/// onValueChanged when it changes, and neither happens.
		/// </summary>
		public float value;
	}

	public class Scrollbar : Selectable
	{
		/// <summary>
		/// Likewise Unity's Scrollbar clamps to 0–1 and raises an event on change; this field does
		/// neither.
		/// </summary>
		public float value;
	}

	public class ScrollRect : UIBehaviour
	{
		public Scrollbar horizontalScrollbar;
		public Scrollbar verticalScrollbar;
	}

	public class LayoutGroup : UIBehaviour
	{
		public TextAnchor childAlignment;
	}

	public class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode
		{
			Unconstrained, MinSize, PreferredSize
		}

		public FitMode verticalFit;
	}

	public class Mask : UIBehaviour
	{
	}

	/// <summary>Finds nothing under the pointer: no layout is computed.</summary>
	public class GraphicRaycaster : UIBehaviour
	{
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
		}
	}
}
