using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabSelect : MonoBehaviour {
    EventSystem eventSystem;
    
	// Use this for initialization
	void Start () {
        eventSystem = EventSystem.current;
    }
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyDown(KeyCode.Tab))
        {
            // Follows the Down navigation of the currently selected control. With nothing selected,
            // or no Selectable on it, Tab does nothing.
            GameObject selected = eventSystem.currentSelectedGameObject;
            Selectable current = selected == null ? null : selected.GetComponent<Selectable>();
            Selectable nextSelectable = current == null ? null : current.FindSelectableOnDown();
            if(nextSelectable != null)
            {
                InputField inputField = nextSelectable.GetComponent<InputField>();
                // The simulated click puts the InputField into edit mode, so typing goes straight
                // into it.
                if(inputField!= null) inputField.OnPointerClick(new PointerEventData(eventSystem));

                eventSystem.SetSelectedGameObject(nextSelectable.gameObject, new BaseEventData(eventSystem));

            }
        }
	}
}
