/*
 * Decides each frame whether scrolling is allowed from what UI lies under the pointer. While the
 * left mouse button is held, it raycasts the GraphicRaycaster at the mouse position. canScroll
 * turns false when any hit carries the BlockScroll tag, and true otherwise. ins exposes the
 * instance that woke last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class IgnoreScroll : MonoBehaviour
{
    public static IgnoreScroll ins;
    GraphicRaycaster m_Raycaster;
    PointerEventData m_PointerEventData;
    EventSystem m_EventSystem;
    public bool canScroll;
    // Use this for initialization
    private void Awake()
    {
        ins = this;
        // Both the GraphicRaycaster and the EventSystem are read from this same GameObject.
        m_Raycaster = GetComponent<GraphicRaycaster>();
        m_EventSystem = GetComponent<EventSystem>();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Mouse0))
        {
            m_PointerEventData = new PointerEventData(m_EventSystem);
            m_PointerEventData.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            if (results != null)
            {
                m_Raycaster.Raycast(m_PointerEventData, results);
                // With no hits, canScroll keeps its previous value; otherwise the first
                // BlockScroll hit stops the loop with false, and any earlier non-blocking hit has
                // already set it true.
                foreach (RaycastResult result in results)
                {
                    if (result.gameObject.tag == "BlockScroll")
                    {
                        Debug.Log("Hit " + result.gameObject.name);
                        canScroll = false;
                        break;
                    }
                    canScroll = true;
                }
            }

        }
    }
}
