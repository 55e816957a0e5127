/*
 * Unity component whose lifecycle methods and Main are empty; only openWindow does anything.
 */
using UnityEngine;

[System.Serializable]
public class Browser : MonoBehaviour
{

    public Browser()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void openWindow(string url)
    {
        // The URL is only written to the Unity console; no window is opened here.
        Debug.Log(url);
    }

    public virtual void Main()
    {
    }
}
