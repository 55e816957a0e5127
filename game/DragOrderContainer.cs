/*
 * Reorders cards between hand containers. A dragged card moves under this container as soon as the
 * pointer enters it rather than on drop. DropCardEventer then fires with no arguments, so
 * listeners are not told which card moved.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragOrderContainer : MonoBehaviour, IDropHandler, IPointerEnterHandler
{
    public delegate void DropCardEvent();
    public static event DropCardEvent DropCardEventer;
    public static GameObject objectBeingDragged { get; set; }
    public static bool isDropEnd {get;set;}

    private void Awake()
    {
        DragOrderContainer.objectBeingDragged = null;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Only flags the drop as handled, which makes DragOrderObject destroy its drag image
        // instead of animating it back.
        DragOrderContainer.isDropEnd = true;
		Debug.Log("DragOrderContainer: Drop called at =" + this);
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("DragOrderContaine: OnPointerEnter=" + this);
        GameObject dropped = DragOrderContainer.objectBeingDragged;
        if (dropped != null)
        {
            GameObject parentContainer = dropped.transform.parent.gameObject;
            if (parentContainer != gameObject)
            {
                DragOrderContainer.objectBeingDragged.transform.SetParent(transform);
                if (DropCardEventer != null) {
                    DropCardEventer();
                }
            }
        }
    }
}
