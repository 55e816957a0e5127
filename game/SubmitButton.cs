using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SubmitButton : Button {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Left empty so the event system's submit does not click; RootSubmitHandler clicks instead.
    /// </summary>
    public override void OnSubmit(BaseEventData eventData)
    {
        
    }

    public void submitCall()
    {
        this.onClick.Invoke();
        Debug.Log("Submit Calleddddddddddddddddddddd");
    }
}
