/*
 * Makes a card draggable over the order, finish and discard containers. OnBeginDrag records this
 * card in all three containers' statics, clears their drop flags and builds a floating copy of the
 * card image. OnDrag moves that copy with the pointer, and OnEndDrag animates it back or destroys
 * it. Hovering over another card reorders the hand by sibling index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class DragOrderObject : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	public delegate void DragStartEvent();
	public static event DragStartEvent DragStartEventer;

	private static GameObject dragCard;
	private RectTransform rParent;
	private float singlePointX;
	private float singlePointY;
	private static bool isDropEnd;
	private static System.Action fi;
	// Use this for initialization
	void Start () {			
	}
	public void OnBeginDrag(PointerEventData eventData)
	{

		DragOrderContainer.objectBeingDragged = this.gameObject;
		DragFinishContainer.objectBeingDragged = this.gameObject;
		DragDiscardContainer.objectBeingDragged = this.gameObject;

		DragOrderContainer.isDropEnd = false;
		DragFinishContainer.isDropEnd = false;
		DragDiscardContainer.isDropEnd = false;

        Debug.Log("OnBeginDrag");
		if(DragStartEventer != null){
			DragStartEventer();
		}
        // The drag image is a 67 by 96 copy of this card's sprite, parented to the card's
        // great-grandparent, while the original card is greyed out until the drag ends.
        dragCard = new GameObject();
        rParent = gameObject.transform.parent.parent.parent.GetComponent<RectTransform>();
        singlePointX = (Screen.width-rParent.rect.width)/Screen.width;
        singlePointY = (Screen.height-rParent.rect.height)/Screen.height;
        RectTransform r = dragCard.AddComponent<RectTransform>();

        r.sizeDelta = new Vector2(67,96);
        Image im = dragCard.AddComponent<Image>();
        im.sprite = gameObject.GetComponent<Image>().sprite;
        gameObject.GetComponent<Image>().color = new Color32(200, 200, 200, 250);
        dragCard.transform.SetParent(gameObject.transform.parent.parent.parent);
        // Index childCount-4 leaves the last three siblings drawn above the drag image.
        dragCard.transform.SetSiblingIndex(gameObject.transform.parent.parent.parent.childCount-4);
        dragCard.transform.localScale = new Vector3(gameObject.transform.localScale.x,1,gameObject.transform.localScale.y);
    }

    public void OnDrag(PointerEventData data)
    {
        // Maps screen x from 0..Screen.width onto -w/2..w/2 of the parent rect. With Screen.width
        // 1920 and w 1280, singlePointX is 1/3, so pointer x 960 gives 960-640-320=0 and x 1920
        // gives 640.
        dragCard.transform.localPosition = new Vector3(data.position.x - rParent.rect.width/2-singlePointX*data.position.x ,data.position.y- rParent.rect.height/2 - singlePointY*data.position.y,0);

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("DragOrderObject: OnEndDrag................................");
        gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        dragCard.SetActive(false);
		// When neither a container nor a hovered card claimed the drop, the image glides back to
		// the card before being destroyed.
		if (!isDropEnd && !DragOrderContainer.isDropEnd && !DragFinishContainer.isDropEnd && !DragDiscardContainer.isDropEnd)
        {
			// dragCard is static and a new drag replaces it, so the callback destroys the captured
			// copy.
			GameObject copy = dragCard;
			Animations.Instance.StartCoroutine(Animations.Instance.cardMove(dragCard.transform.parent.gameObject,dragCard,gameObject,()=>{
                Debug.Log("Hello This from On End drag=");
                Destroy(copy);
            }));
		}
        else{
            Destroy(dragCard);    
        }
		Debug.Log("DragOrderContainer:DragOrderObject: OnEndDrag=" + DragOrderContainer.objectBeingDragged);
		Debug.Log("DragDiscardContainer:DragOrderObject: OnEndDrag=" + DragDiscardContainer.objectBeingDragged);
		Debug.Log("DragFinishContainer:DragOrderObject: OnEndDrag=" + DragFinishContainer.objectBeingDragged);
		// Cleared only while still pointing at this card, so a newer drag's reference is left
		// alone.
		if(DragOrderContainer.objectBeingDragged==this.gameObject){
			DragOrderContainer.objectBeingDragged= null;
		}
		if(DragFinishContainer.objectBeingDragged==this.gameObject){
			DragFinishContainer.objectBeingDragged= null;
		}
		if(DragDiscardContainer.objectBeingDragged==this.gameObject){
			DragDiscardContainer.objectBeingDragged= null;
		}
        
    }

   

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering another card counts as a handled drop for OnEndDrag, and the dragged card takes
        // this card's sibling index, shifting the rest along.
        isDropEnd = true;
        Debug.Log("DragOrderObject: OnPointerEnter"+dragCard);
        GameObject dropped = DragOrderContainer.objectBeingDragged;
        if(dropped!=null && dropped!=gameObject){
            dropped.transform.SetSiblingIndex(transform.GetSiblingIndex());
        }
        if(dragCard != null){
            dragCard.SetActive(false);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isDropEnd = false;

        if(dragCard != null){
            dragCard.SetActive(true);
        }
    }
}
