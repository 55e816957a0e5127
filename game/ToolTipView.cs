/*
 * Draws a hover tooltip with immediate-mode GUI. Pointer enter copies toolTipText into the shown
 * text and exit clears it. OnGUI draws a box and a wrapped white label near the mouse while that
 * text is not empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToolTipView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public string toolTipText;
    private string currentToolTipText = string.Empty;
    private GUIStyle guiStyleFore;
    private GUIStyle guiStyleBack;

    // Use this for initialization
    void Start () {
        guiStyleFore = new GUIStyle();
        guiStyleFore.normal.textColor = Color.white;
        guiStyleFore.alignment = TextAnchor.UpperCenter;
        guiStyleFore.wordWrap = true;

        guiStyleBack = new GUIStyle();
        guiStyleBack.normal.textColor = Color.black;
        guiStyleBack.alignment = TextAnchor.UpperCenter;
        guiStyleBack.wordWrap = true;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnPointerEnter(PointerEventData eventData)
    {
        currentToolTipText = toolTipText;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        currentToolTipText = string.Empty;
    }

    float xP, wP, hP;
    int len;
    void OnGUI()
    {
        if (currentToolTipText != string.Empty)
        {

            float x = Event.current.mousePosition.x;
            float y = Event.current.mousePosition.y;
            
            GUI.backgroundColor = new Color32(0, 255, 0, 255);

            len = currentToolTipText.Length;

            // Width is 10 per character, capped at 300; for example, 12 characters give 120.
            if (len >= 30) {wP = 300; }
            else { wP = len * 10; }

            xP = wP / 2;

            // One 15-unit line per 30 characters plus 5 padding: 45 characters give 2 lines and a
            // height of 35, and exactly 60 also give 2 lines, not 3.
            hP = (len / 30) + 1;
            if (len % 30 == 0) { hP--; }
            hP = (hP * 15) + 5;
            // GUI y grows downward, so past 150 the box moves up 60, drawing it 40 above the
            // cursor instead of 20 below it.
            if (y > 150)
            {
                y = y-60;
            }
            
            

            // Subtracting xP, half the width, centers the box horizontally on the cursor.
            GUI.Box(new Rect(x -xP, y+20, wP, hP), new GUIContent());

            GUI.Label(new Rect(x - xP + 5, y + 21, wP-10, hP), currentToolTipText, guiStyleFore);

        }
    }
}
