/*
 * Extends a toggle group with a change event: each child toggle that turns on raises OnChange with
 * the group's first active toggle, and toggles can also be switched on by object name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class BetterToggleGroup : ToggleGroup {
    public void Start()
    {
        // Assumes every direct child carries a Toggle component.
        foreach (Transform child in gameObject.transform)
        {
            Toggle toggle = child.gameObject.GetComponent<Toggle>();
            toggle.onValueChanged.AddListener((bool isSelected) => 
            {
                // Turn-off callbacks are ignored, so switching from one toggle to another raises a
                // single event, from the one turned on.
                if (!isSelected) return;
                Toggle active = base.ActiveToggles().FirstOrDefault();
                DoOnChange(active);
            });
        }
    }

    public Toggle Active()
    {
        return base.ActiveToggles().FirstOrDefault();
    }

    public delegate void ChangedEventHandler(Toggle newActive);
    public event ChangedEventHandler OnChange;

    protected virtual void DoOnChange(Toggle newactive)
    {
        if (OnChange != null)
            OnChange(newactive);
    }

    /// <summary>
    /// Sets isOn on every direct child whose name matches, and returns true whether or not any
    /// child matched.
    /// </summary>
    public bool select(string toggleName)
    {
        
        foreach (Transform child in gameObject.transform)
        {
            Toggle toggle = child.gameObject.GetComponent<Toggle>();
            if (toggle.name == toggleName)
            {
                toggle.isOn = true;
                Debug.Log(toggleName + " --------------------- "+toggle.isOn);
            }
        }
        return true;
    }
}
