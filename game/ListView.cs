using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Builds a scroll view at runtime and fills it from an adapter. Start adds a ScrollRect and
/// creates a masked Viewport, a Content object that grows with its vertical layout, and a vertical
/// scrollbar with a sliding area and handle. setAdapter stores the adapter and starts drawList,
/// which waits until Content exists, then asks the adapter for each item's GameObject and parents
/// it under Content. The nested ListAdapter holds the item list and leaves item creation to
/// subclasses.
/// </summary>
public class ListView : MonoBehaviour {

    private ListAdapter listAdapter;
    /// <summary>
    /// startPosition stays 0 and endPosition becomes the item count, so the loop bound i &lt; count
    /// is the one that stops drawing.
    /// </summary>
    int startPosition, endPosition;
    GameObject emptyTemp, viewPort, content, scrollBarVertical, slidingArea, handle;

    // Use this for initialization
    void Start () {

        RectTransform rTransBase = this.gameObject.GetComponent<RectTransform>();
        float parentRectWidth = rTransBase.rect.width;
        float parentRectHeight = rTransBase.rect.height;

        this.gameObject.AddComponent<ScrollRect>();

        // A blank template for each Instantiate, destroyed at the end of Start; the copies are
        // separate objects and remain.
        emptyTemp = new GameObject();
        viewPort = Instantiate(emptyTemp, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
        viewPort.transform.SetParent(this.gameObject.transform);
        viewPort.AddComponent<Mask>();
        viewPort.AddComponent<Image>();
        viewPort.name = "Viewport";
        viewPort.SetActive(true);
        // Adding Image and Mask gave Viewport the RectTransform read here.
        RectTransform rTransViewPort = viewPort.GetComponent<RectTransform>();
        rTransViewPort.sizeDelta = new Vector2(parentRectWidth, parentRectHeight);
        viewPort.transform.localScale = new Vector3(this.gameObject.transform.localScale.x, 1f, this.gameObject.transform.localScale.y);

        
        content = Instantiate(emptyTemp, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
        content.transform.SetParent(viewPort.transform);
        content.AddComponent<ContentSizeFitter>();
        content.AddComponent<VerticalLayoutGroup>();
        content.name = "Content";
        ContentSizeFitter contentSizeFitter = content.GetComponent<ContentSizeFitter>();
        // PreferredSize makes Content's height follow the total preferred height of its children,
        // so the scroll range grows with the list.
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        content.transform.localScale = new Vector3(1f, 1f, 1f);
        RectTransform rTransContent = content.GetComponent<RectTransform>();
        // Pivot and anchors sit on the top edge, stretched across the width, so Content grows
        // downward from the top.
        rTransContent.pivot = new Vector2(0, 1);
        rTransContent.anchorMin = new Vector2(0, 1);
        rTransContent.anchorMax = new Vector2(1, 1);
        rTransContent.offsetMin = new Vector2(0, 0);
        rTransContent.offsetMax = new Vector2(0, 0);

        scrollBarVertical = Instantiate(emptyTemp, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
        scrollBarVertical.transform.SetParent(this.gameObject.transform);
        scrollBarVertical.AddComponent<Image>();
        scrollBarVertical.AddComponent<Scrollbar>();
        scrollBarVertical.name = "Scrollbar Vertical";

        scrollBarVertical.transform.localScale = new Vector3(1f, 1f, 1f);
        RectTransform rTransScrollBarVertical = scrollBarVertical.GetComponent<RectTransform>();
        // Anchored to the right edge and stretched from top to bottom; the sizeDelta of 11 makes
        // it 11 units wide.
        rTransScrollBarVertical.pivot = new Vector2(1, 1);
        rTransScrollBarVertical.anchorMin = new Vector2(1, 0);
        rTransScrollBarVertical.anchorMax = new Vector2(1, 1);
        rTransScrollBarVertical.offsetMin = new Vector2(0, 0);
        rTransScrollBarVertical.offsetMax = new Vector2(0, 0);
        rTransScrollBarVertical.sizeDelta = new Vector2(11, 0);

        slidingArea = Instantiate(emptyTemp, scrollBarVertical.transform.position, scrollBarVertical.transform.rotation) as GameObject;
        // Sliding Area gets no UI component, so its RectTransform must be added explicitly before
        // the cast below.
        slidingArea.AddComponent<RectTransform>();
        slidingArea.transform.SetParent(scrollBarVertical.transform);
        slidingArea.name = "Sliding Area";
        slidingArea.transform.localScale = new Vector3(1f, 1f, 1f);
        RectTransform rTransSlidingArea = slidingArea.GetComponent<RectTransform>();
        rTransSlidingArea.pivot = new Vector2(0.5f, 0.5f);
        rTransSlidingArea.anchorMin = new Vector2(0, 0);
        rTransSlidingArea.anchorMax = new Vector2(1, 1);
        // Insets the sliding area by 10 on each side of the scrollbar.
        rTransSlidingArea.offsetMin = new Vector2(10, 10);
        rTransSlidingArea.offsetMax = new Vector2(-10, -10);

        handle = Instantiate(emptyTemp, slidingArea.transform.position, slidingArea.transform.rotation) as GameObject;
        handle.transform.SetParent(slidingArea.transform);
        handle.AddComponent<Image>();
        handle.name = "Handle";
        handle.transform.localScale = new Vector3(1f, 1f, 1f);
        RectTransform rTransHandle = handle.GetComponent<RectTransform>();
        rTransHandle.pivot = new Vector2(0.5f, 0.5f);
        rTransHandle.anchorMin = new Vector2(0, 0);
        rTransHandle.anchorMax = new Vector2(1, 1);
        // The handle extends 10 past the sliding area on every side, undoing that inset.
        rTransHandle.offsetMin = new Vector2(-10, -10);
        rTransHandle.offsetMax = new Vector2(10, 10);

        Destroy(emptyTemp);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The adapter must not be null, and drawing runs in a coroutine, so this can be called before
    /// Start has built Content.
    /// </summary>
    public void setAdapter (ListAdapter listAdapter)
    {
        this.listAdapter = listAdapter;
        this.endPosition = listAdapter.getItemCount();
        this.notifyDataSetChanged();
    }

    public ListAdapter getAdapter()
    {
        return this.listAdapter;
    }

    public void notifyDataSetChanged()
    {
        StartCoroutine(drawList());
    }

    IEnumerator drawList()
    {
        Debug.Log("Now outer first content=" + content);
        // Polls once a second until Start has created Content.
        while (content == null)
        {
            Debug.Log("Now content=" + content);
            yield return new WaitForSeconds(1);
        }
        Debug.Log("Now outer content=" + content); 
        for (int i = this.startPosition; i < this.listAdapter.getItemCount() && i <= this.endPosition; i++)
        {
            // Passes null as the reused object, so the adapter must build and return a GameObject
            // on every call.
            GameObject tempObj = this.listAdapter.getGameObject(null, i);
            if (tempObj == null)
            {
                // Throwing ends the coroutine; items already parented stay in the list.
                throw new NullReferenceException("List Item GameObject is Null");
            }
            Debug.Log("Now GameObject=" + tempObj+"   content="+content);
            tempObj.transform.SetParent(content.transform);
            // Scale is reset after reparenting so that layout sizes stay as authored.
            tempObj.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        yield return new WaitForSeconds(0.0f);
    }


    /// <summary>
    /// Subclasses supply getGameObject for each position; count and item lookup read the list given
    /// to the constructor.
    /// </summary>
    public abstract class ListAdapter
    {
        private GameObject itemGameObject;
        private ArrayList itemList;

        public ListAdapter(GameObject itemGameObject, ArrayList list)
        {
            this.itemGameObject = itemGameObject;
            itemList = list;
        }

        public abstract GameObject getGameObject(GameObject go, int position);

        /// <summary>
        /// No bounds check; a position outside 0 to count - 1 throws from ArrayList.
        /// </summary>
        public object getItemAtPosition(int position)
        {
            return itemList[position];
        }

        public int getItemCount()
        {
            return this.itemList.Count;
        }
    }
}
