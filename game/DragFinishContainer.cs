/*
 * Accepts cards dropped on the finish area. It marks the drop as landed, moves the card under this
 * container and raises the static DropCardFinishEventer with it. The card comes from the static
 * objectBeingDragged, which the dragged card sets when its drag begins and clears when it ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragFinishContainer : MonoBehaviour, IDropHandler, IPointerEnterHandler
{
    public GameBoardView view;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Drop target for finishing. It has the same 13-card guard and reparenting as the discard
    /// container.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        // This is set before the 13-card check, so even a blocked drop counts as landed and the
        // card's end-drag handler skips the return animation.
        DragFinishContainer.isDropEnd = true;
        Debug.Log("DragFinishContainer: Drop called at =" + this);
        Debug.Log("DragFinishContainer: Drop called at =" + view.countHandsCards());
        // With 13 cards in hand, finishing is blocked.
        if (view.countHandsCards() == 13)
        {
            return;
        }
        GameObject dropped = DragFinishContainer.objectBeingDragged;
        if (dropped != null)
        {
            GameObject parentContainer = dropped.transform.parent.gameObject;
            // A card already under this container is not moved again and raises no event.
            if (parentContainer != gameObject)
            {
                DragFinishContainer.objectBeingDragged.transform.SetParent(transform);
                if (DragFinishContainer.DropCardFinishEventer != null)
                {
                    DragFinishContainer.DropCardFinishEventer(dropped);
                }
            }
        }
    }

    private void Awake()
    {
        DragFinishContainer.objectBeingDragged = null;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("DragFinishContainer: OnPointerEnter");
    }
    
    public delegate void DropCardFinishEvent(GameObject card);
    public static event DropCardFinishEvent DropCardFinishEventer;
    public static GameObject objectBeingDragged { get; set; }
    public static bool isDropEnd { get; set; }
}
