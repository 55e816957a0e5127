/*
 * Lets the Enter key press one submit button under this object. Start collects every SubmitButton
 * in the hierarchy, including inactive ones. On each Enter press, the click of the first collected
 * button that is active and interactable is invoked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;


public class RootSubmitHandler : MonoBehaviour {

    /// <summary>
    /// Filled once in Start, so buttons added later are not seen.
    /// </summary>
    ArrayList childButtons;
	// Use this for initialization
	void Start () {
        childButtons = new ArrayList();
        findButtons();
        Debug.Log("Total Submit Buttons:="+childButtons.Count);
	}
	
	// Update is called once per frame
	void Update () {
        
	    // GetKeyDown is true only on the frame Enter goes down, so a held Enter clicks once.
	    if(Input.GetKeyDown(KeyCode.Return))
        {
            // The break means only the first eligible button fires per press.
            for(int i=0; i< childButtons.Count; i++)
            {
                SubmitButton tempSubumitButton = (SubmitButton) childButtons[i];
                GameObject go = tempSubumitButton.gameObject;
                if (go.activeInHierarchy && tempSubumitButton.IsInteractable())
                {
                    tempSubumitButton.onClick.Invoke();
                    Debug.Log("go=" + go.name);
                    break;
                }
            }
        }
	}

    private void findButtons()
    {
        Transform[] components = gameObject.GetComponentsInChildren<Transform>(true);
        Debug.Log("Total Child=" + components.Length);
        foreach (Transform child in components)
        {
            SubmitButton tempSubmit = child.GetComponent<SubmitButton>();
            if(tempSubmit != null)
            {
                // Inserting at the front reverses the hierarchy order, so the button found last is
                // tried first.
                childButtons.Insert(0, tempSubmit);
            }
        }
    }
}
