/*
 * Shows one player's discarded cards per tab. On Start and on each enable it shows one tab per
 * entry in the controller's user list, labels it with USER_NAME, marks the first tab active and
 * requests the discards of player 0. tab1 to tab6 do the same for players 0 to 5. Replies arrive
 * at discardCardsEvent, which rebuilds cardsContainer from DISCARDED_CARD_LIST. Unity calls
 * OnEnable before Start, so on the first enable gbController is still null and showTabs returns
 * early; Start then calls it.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class DialogDiscard : MonoBehaviour
{
    #region Inspector 
    public GameObject[] tabs;
    public GameObject gamePlay;
    public GameObject cardsContainer;
    public GameObject preFabsCardBack55;
    #endregion
    /// <summary>
    /// Taken in Start from tabs[0] and tabs[2], so the starting sprites on those two tabs define
    /// the inactive and active looks, and at least three tabs are needed.
    /// </summary>
    private Sprite deactiveSprite;
    private Sprite activeSprite;

    private GameBoardController gbController;
    private Coroutine coroutine;
    // Use this for initialization
    void Start()
    {
        this.deactiveSprite = tabs[0].GetComponent<Image>().sprite;
        this.activeSprite = tabs[2].GetComponent<Image>().sprite;
        this.gbController = gamePlay.GetComponent<GameBoardController>();
        hideAllTab();
        showTabs();
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Coroutines run on Animations.Instance, so a stored one would not stop with this object by
    /// itself.
    /// </summary>
    private void OnDestroy()
    {
        if (coroutine != null)
        {
            Animations.Instance.StopCoroutine(coroutine);
        }
    }
    void hideAllTab()
    {
        foreach (var item in tabs)
        {
            item.SetActive(false);
        }
    }


    void deactiveAllTab()
    {

        foreach (var item in tabs)
        {
            item.GetComponent<Image>().sprite = deactiveSprite;
        }
    }
    void showTabs()
    {
        if (this.gbController == null)
        {
            return;
        }

        ISFSArray list = this.gbController.getUserList();

        if (list == null)
        {
            return;
        }
        hideAllTab();
        // Tab i maps to user i. Tabs beyond the list size stay hidden.
        for (int i = 0; i < list.Size(); i++)
        {
            var sfsObj = list.GetSFSObject(i);
            tabs[i].SetActive(true);
            tabs[i].transform.GetChild(0).GetComponent<Text>().text = string.Empty + sfsObj.GetUtfString("USER_NAME");
        }
        if (list.Size() > 0)
        {

            deactiveAllTab();
            tabs[0].GetComponent<Image>().sprite = activeSprite;
            // discardCardsEvent is passed as the callback that receives the reply.
            this.gbController.requestDiscardCards(0, discardCardsEvent);
        }

    }
    void OnDisable()
    {

        Debug.Log("PrintOnDisable: script was disabled");
    }

    void OnEnable()
    {
        Debug.Log("PrintOnEnable: script was enabled");
        showTabs();
    }

    public void tab1()
    {
        deactiveAllTab();
        tabs[0].GetComponent<Image>().sprite = activeSprite;
        this.gbController.requestDiscardCards(0, discardCardsEvent);
    }
    public void tab2()
    {
        deactiveAllTab();
        tabs[1].GetComponent<Image>().sprite = activeSprite;
        this.gbController.requestDiscardCards(1, discardCardsEvent);
    }
    public void tab3()
    {
        deactiveAllTab();
        tabs[2].GetComponent<Image>().sprite = activeSprite;
        this.gbController.requestDiscardCards(2, discardCardsEvent);
    }

    public void tab4()
    {
        deactiveAllTab();
        tabs[3].GetComponent<Image>().sprite = activeSprite;
        this.gbController.requestDiscardCards(3, discardCardsEvent);
    }

    public void tab5()
    {
        deactiveAllTab();
        tabs[4].GetComponent<Image>().sprite = activeSprite;
        this.gbController.requestDiscardCards(4, discardCardsEvent);
    }

    public void tab6()
    {
        deactiveAllTab();
        tabs[5].GetComponent<Image>().sprite = activeSprite;
        this.gbController.requestDiscardCards(5, discardCardsEvent);
    }



    public void discardCardsEvent(ISFSObject param)
    {
        Debug.Log("Hello We receive discareded Cards from server =" + param);
        ISFSArray list = param.GetSFSArray("DISCARDED_CARD_LIST");
        showCards(list);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount does not shift while this loop
    /// indexes children. The new clones are added after the old ones.
    /// </summary>
    void showCards(ISFSArray list)
    {
        for (int i = 0; i < cardsContainer.transform.childCount; i++)
        {
            Destroy(cardsContainer.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < list.Size(); i++)
        {
            var cc = list.GetSFSObject(i);
            GameObject clone = null;
            clone = Instantiate(preFabsCardBack55, preFabsCardBack55.transform.position, preFabsCardBack55.transform.rotation) as GameObject;
            clone.transform.SetParent(cardsContainer.transform);
            clone.SetActive(true);
            clone.transform.localScale = new Vector3(cardsContainer.transform.localScale.x, 1f, cardsContainer.transform.localScale.y);
            CardProperty pp = clone.GetComponent<CardProperty>();
            pp.setData(cc);
            // cardNo comes from setData and names both the clone and the sprite path "sm/"+cardNo.
            clone.name = pp.cardNo;
            Image img = clone.GetComponent<Image>();
            img.preserveAspect = true;
            Sprite sprite = Resources.Load("sm/" + pp.cardNo, typeof(Sprite)) as Sprite;
            img.sprite = sprite;
        }
        // Resets the horizontal scroll position to 0 after each rebuild.
        cardsContainer.transform.parent.parent.GetComponent<ScrollRect>().horizontalScrollbar.value = 0;
    }
}
