using UnityEngine;

public class Landscape : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Forces landscape at start.
        Screen.orientation = ScreenOrientation.Landscape;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
