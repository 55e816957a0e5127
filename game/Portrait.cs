using UnityEngine;

public class Portrait : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // OnEnable is called when the object becomes enabled and active
    public void OnEnable()
    {
        Debug.Log("OnEnable............");
        // Flips to portrait while this object is enabled, and sets landscape back when it is
        // disabled.
        Screen.orientation = ScreenOrientation.Portrait;
    }

    // OnDisable is called when the behaviour becomes disabled or inactive.
    public void OnDisable()
    {
        Debug.Log("OnDisable............");
        Screen.orientation = ScreenOrientation.Landscape;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
