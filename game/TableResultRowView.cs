/*
 * Fills one row of a game result table from an SFS object: player name, dealer marker, game count,
 * chip total, result text and a win marker. Rows with a drop result, or any row when isAllDroped
 * is true, show an empty text instead of cards. ACTIVE players show a waiting message. Other
 * players get their cards laid out: up to six card groups from CARDS_FOR_RESULT each become a copy
 * of the cardsContainer template filled with card images. The count field caps the cards across
 * all groups of one setData call at 13.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Entities.Data;
using System;
using UnityEngine.UI;

public class TableResultRowView : MonoBehaviour
{

    public GameObject col1;
    public Text counts;
    public Text totalChips;
    public Text resultText;
    public Text cardText;
    public GameObject resultWin;
    public GameObject resultWinText;
    public GameObject cardsContainer;
    /// <summary>
    /// Card prefab cloned once per card; its CardProperty supplies the card number used to load the
    /// sprite.
    /// </summary>
    public GameObject preFabsCardBack55;
    private Text userName;
    private GameObject dealerImage;
    private ISFSObject data;
    /// <summary>
    /// Cards placed so far in the current setData call; it is reset before the groups are built and
    /// shared by every makeGroup call.
    /// </summary>
    private int count;


    // Use this for initialization
    void Awake()
    {
       
    }

    void Start()
    {
       
    }
    // Update is called once per frame
    void Update()
    {

    }


    public void setData(ISFSObject data, bool isAllDroped = false)
    {
        if (cardsContainer == null)
            new WaitForSeconds(0.5f);
       
        // Name and dealer marker are looked up under col1 on every call rather than cached.
        dealerImage = GameUtil.findGameObject(col1, "Dealer");
        userName = GameUtil.findGameObject(col1, "Name").GetComponent<Text>();
        this.data = data;
        userName.text = data.GetUtfString("USER_NAME");
        counts.text = data.GetUtfString("GAME_COUNT");
        totalChips.text = data.GetUtfString("GAME_TOTAL_CHIPS");
        resultText.text = data.GetUtfString("RESULT_TEXT");
        string winner = data.GetUtfString("GAME_WINNER");

        // Only the exact string "TRUE" shows the dealer marker.
        dealerImage.SetActive((data.GetUtfString("IS_DEALER") == "TRUE") ? true : false); ;
        // resultWin and resultWinText are never shown together: WINNER shows resultWin, and any
        // other status shows resultWinText.
        if (data.GetUtfString("USER_STATUS") == "WINNER")
        {
            resultWin.SetActive(true);
            resultWinText.SetActive(false);
        }
        else
        {
            resultWin.SetActive(false);
            resultWinText.SetActive(true);
        }

        string resultString = resultText.text.ToLower();
        // The comparison ignores case, so "Drop" or "MIDDLE DROP" also hide the cards, and the
        // method returns before any card group is built.
        if (resultString == "drop" || resultString == "middle drop" || isAllDroped)
        {
            cardText.text = string.Empty;
            cardsContainer.transform.parent.gameObject.SetActive(false);
            cardText.gameObject.SetActive(true);
            return;
        }



        if (data.GetUtfString("USER_STATUS") == "ACTIVE")
        {
            cardText.text = "Waitting for update...";
            cardsContainer.transform.parent.gameObject.SetActive(false);
            cardText.gameObject.SetActive(true);
        }
        else
        {
            cardsContainer.transform.parent.gameObject.SetActive(true);
            cardText.gameObject.SetActive(false);
        }


        // Same condition as the else branch above: cards are built only when the status is not
        // ACTIVE.
        if (data.GetUtfString("USER_STATUS") != "ACTIVE")
        {
            ISFSObject cards = data.GetSFSObject("CARDS_FOR_RESULT");

            ISFSArray one = cards.GetSFSArray("GROUP_1");
            ISFSArray two = cards.GetSFSArray("GROUP_2");
            ISFSArray three = cards.GetSFSArray("GROUP_3");
            ISFSArray four = cards.GetSFSArray("GROUP_4");
            ISFSArray five = cards.GetSFSArray("GROUP_5");
            ISFSArray six = cards.GetSFSArray("GROUP_6");
            // Resetting here makes the 13-card cap span all six groups; for example, groups of 4,
            // 4, 4 and 3 show 4, 4, 4 and 1 cards.
            count = 0;

            makeGroup(GameUtil.arrayListFromIsfsArray(one));
            makeGroup(GameUtil.arrayListFromIsfsArray(two));
            makeGroup(GameUtil.arrayListFromIsfsArray(three));
            makeGroup(GameUtil.arrayListFromIsfsArray(four));
            makeGroup(GameUtil.arrayListFromIsfsArray(five));
            makeGroup(GameUtil.arrayListFromIsfsArray(six));
        }
    }

    public void makeGroup(ArrayList list)
    {
        // An empty group creates no container, so absent groups leave no gap in the row.
        if (list.Count == 0)
            return;
      
        GameObject cardsContainerParent = cardsContainer.transform.parent.gameObject;
        HorizontalLayoutGroup horizontalCardLayout = cardsContainerParent.GetComponent<HorizontalLayoutGroup>();
        horizontalCardLayout.enabled = true;
        // cardsContainer acts as a template: each group gets its own clone under the same
        // horizontally laid-out parent.
        GameObject go = (GameObject)GameObject.Instantiate(cardsContainer, cardsContainer.transform.position, cardsContainer.transform.rotation);
        go.transform.SetParent(cardsContainerParent.transform);
        go.SetActive(true);
        go.transform.localScale = new Vector3(cardsContainer.transform.localScale.x,1, cardsContainer.transform.localScale.y);
        horizontalCardLayout = go.GetComponent<HorizontalLayoutGroup>();
        horizontalCardLayout.enabled = true;

        // Removes the children copied from the template; Destroy takes effect only after the
        // current frame update.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Destroy(go.transform.GetChild(i).gameObject);
           
        }
        // Stops once 13 cards in total have been placed, counting across groups through the shared
        // count.
        for (int i = 0; i < list.Count && count < 13; i++)
        {
            count++;

            GameObject c = (GameObject)Instantiate(preFabsCardBack55);
            c.transform.SetParent(go.transform);
            // Each new card is moved to index 0, so the cards end up in the reverse of list order.
            c.transform.SetSiblingIndex(0);

            c.SetActive(true);
            CardProperty cp = c.GetComponent<CardProperty>();
            cp.setData((ISFSObject)list[i]);
            UnityEngine.UI.Image cardImage = c.GetComponent<UnityEngine.UI.Image>();
            // Sprites are loaded from the Resources path "sm/" followed by the card number.
            Sprite sprite = Resources.Load("sm/" + cp.cardNo, typeof(Sprite)) as Sprite;
            cardImage.sprite = sprite;
            c.transform.SetSiblingIndex(0);
            // A group with a single card gets its container width set to 55.
            if (list.Count == 1)
            {
                RectTransform rt = go.GetComponent<RectTransform>();
                Vector2 size = rt.sizeDelta;
                Debug.Log(go.transform.childCount + "Size Delta=" + (go.transform.childCount * 30 + 25));
                rt.sizeDelta = new Vector2(55, size.y);
            }
        }
       
         // Empties the caller's list once its cards are built.
         list.Clear();
    }

   

   


}
