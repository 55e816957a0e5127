// Stand-in of Unity's engine (UnityEngine.EventSystems): the event system's selection, pointer data and handler interfaces.
// No pointer is tracked: the host raises the handlers a player's pointer would.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem instance;
		public GameObject currentSelectedGameObject { get; private set; }

		public static EventSystem current
		{
			get
			{
				// When no EventSystem exists, this stub finds or makes one; Unity's
				// EventSystem.current is then null.
				if (instance == null) instance = Object.FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
				return instance;
			}
			set { instance = value; }
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			SetSelectedGameObject(selected);
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			// Only records the object; Unity also sends deselect and select events to the old and
			// the new selection.
			currentSelectedGameObject = selected;
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public interface IDropHandler : IEventSystemHandler
	{
		void OnDrop(PointerEventData eventData);
	}
}
