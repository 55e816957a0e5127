/*
 * Switches sound toggle buttons and mutes or unmutes through SoundManager. changeSounds hides the
 * clicked toggle and shows the others.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToggleSounds : MonoBehaviour {

    public List<GameObject> toggles = new List<GameObject>();


    public void changeSounds(GameObject self)
    {
        foreach (GameObject sound in toggles)
        {

            // If the list holds only self, nothing changes.
            if (sound != self)
            {
                sound.SetActive(true);
                self.SetActive(false);
            }
        }
    }

    public void muteSound()
    {
        SoundManager.Instance.MuteAll();
    }

    public void unMuteSound()
    {
        SoundManager.Instance.UnMuteAll();

    }
}
