/*
 * Rescales a UI hierarchy once at start, from a reference resolution to the actual screen size.
 * Every descendant RectTransform, including inactive ones, has its local position multiplied by
 * the width and height ratios. Square sizes stay square by using the smaller of the two scaled
 * sides, and other sizes stretch on each axis separately.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public sealed class IScaler : MonoBehaviour
{
    private static string TAG = "iScaler";

    public Vector2 m_ReferenceResolution;
    float wFactor, hFactor;

    public static IScaler Instance = null;
    // Use this for initialization
    void Start()
    {
        
        // Screen-to-reference ratios; for example, a 1920-wide screen with a 960 reference gives a
        // wFactor of 2.
        wFactor = Screen.width / m_ReferenceResolution.x;
        hFactor = Screen.height / m_ReferenceResolution.y;
        
        findChilds();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void findChilds()
    {
        Transform[] components = gameObject.GetComponentsInChildren<Transform>(true);
        Debug.Log(TAG + " Total Child=" + components.Length);
        Debug.Log(TAG + " Screen=" + Screen.width + "/" + Screen.height);
        foreach (Transform child in components)
        {
            // Skips the root so that only descendants are moved and resized.
            if (child.gameObject == gameObject) continue;
            RectTransform tempRectTransform = child.GetComponent<RectTransform>();
            
            if (tempRectTransform != null)
            {
                
                Vector3 tempPosition = tempRectTransform.localPosition;
                tempRectTransform.localPosition = new Vector3(tempPosition.x * wFactor, tempPosition.y * hFactor, tempPosition.z);
                
                
                Vector2 editSize = tempRectTransform.sizeDelta;
                if (editSize.x == editSize.y)
                {
                        
                    // Example: 100x100 with factors 2 and 1.5 gives 200 against 150, so the result
                    // is 150x150 and stays square.
                    if (editSize.x * wFactor < editSize.y * hFactor)
                        tempRectTransform.sizeDelta = new Vector2(editSize.x * wFactor, editSize.x * wFactor);
                    else
                        tempRectTransform.sizeDelta = new Vector2(editSize.y * hFactor, editSize.y * hFactor);
                }
                else
                {
                    // Non-square sizes scale each axis on its own, so their aspect ratio follows
                    // the screen's.
                    tempRectTransform.sizeDelta = new Vector2(editSize.x * wFactor, editSize.y * hFactor);
                }
                    
            }
        }
    }
}
