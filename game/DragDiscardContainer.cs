/*
 * Accepts a dragged card as a discard. DragOrderObject sets the shared static objectBeingDragged
 * and clears isDropEnd when a drag begins. OnDrop marks the drop handled, moves the card under
 * this container and raises DropDiscardCardEventer with that card.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragDiscardContainer : MonoBehaviour, IDropHandler, IPointerEnterHandler
{
    public GameBoardView view;

    // Use this for initialization
    void Start()
    {
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Set before the hand-size check, so even a refused drop stops DragOrderObject from
        // animating the card back.
        DragDiscardContainer.isDropEnd = true;
        Debug.Log("DragDiscardContainer: Drop called at =" + this);
        Debug.Log("DragDiscardContainer: Drop called at =" + view.countHandsCards());
        // With 13 cards in hand the drop is ignored and the card stays where it is.
        if (view.countHandsCards() == 13)
        {
            return;
        }
        GameObject dropped = DragDiscardContainer.objectBeingDragged;
        if (dropped != null)
        {
            GameObject parentContainer = dropped.transform.parent.gameObject;
            // A card already inside this container is neither reparented nor reported.
            if (parentContainer != gameObject)
            {
                DragDiscardContainer.objectBeingDragged.transform.SetParent(transform);
                if (DragDiscardContainer.DropDiscardCardEventer != null)
                {
                    DragDiscardContainer.DropDiscardCardEventer(dropped);
                }
            }
        }
    }

    private void Awake()
    {
        DragDiscardContainer.objectBeingDragged = null;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("DragDiscardContainer: OnPointerEnter");
    }

    public delegate void DropDiscardCardEvent(GameObject card);
    public static event DropDiscardCardEvent DropDiscardCardEventer;
    public static GameObject objectBeingDragged { get; set; }
    public static bool isDropEnd { get; set; }
}
