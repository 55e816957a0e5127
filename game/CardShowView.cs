/*
 * Holds up to four card groups in four slots, turns the cards of one slot into an SFSArray, and
 * shows a seconds countdown. addGroupSet puts a non-empty group into the first empty slot, and
 * each removeHanger method moves a slot's group back to superContainer and then calls
 * gameView.makeGroup with an empty list. getHanger reads the cards of one slot for sending.
 * startTimer first destroys any group still sitting in a slot, then starts a one-second countdown
 * on Animations.Instance unless one is already running. Start must run before any remove call,
 * because it looks up gameView on the parent object.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class CardShowView : MonoBehaviour
{
    #region inspector
    /// <summary>
    /// Each slot is meant to hold at most one group as its only child, so the methods treat
    /// childCount == 1 as "filled".
    /// </summary>
    public GameObject hanger1;
    public GameObject hanger2;
    public GameObject hanger3;
    public GameObject hanger4;
    public Text timerValues;

    /// <summary>
    /// A group removed from a slot is moved back under this object.
    /// </summary>
    public GameObject superContainer;
    #endregion

    private GameObject parent;
    private GameBoardView gameView;

    /// <summary>
    /// Handle of the running countdown, or null when none runs. startTimer uses it as a guard, and
    /// timer clears it when the countdown ends.
    /// </summary>
    private Coroutine coroutine;

    void Start()
    {
         // Assumes this object has a parent carrying GameBoardView, which the remove methods call
         // through gameView.
         parent = this.gameObject.transform.parent.gameObject;
         gameView = parent.GetComponent<GameBoardView>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void addGroupSet(GameObject set)
    {
        // A group with no cards is ignored and stays where it is.
        if(set.transform.childCount == 0)
        {
            return;
        }
        // Slots fill in order 1 to 4. If all four are full, the set is left under its current
        // parent.
        if(hanger1.transform.childCount == 0)
        {
            set.transform.SetParent(hanger1.transform);
        }
        else if (hanger2.transform.childCount == 0)
        {
            set.transform.SetParent(hanger2.transform);
        }
        else if (hanger3.transform.childCount == 0)
        {
            set.transform.SetParent(hanger3.transform);
        }
        else if (hanger4.transform.childCount == 0)
        {
            set.transform.SetParent(hanger4.transform);
        }
    }
    /// <summary>
    /// Moves slot 1's group, if there is one, back to superContainer. It calls makeGroup with an
    /// empty list even when the slot was already empty.
    /// </summary>
    public void removeHanger1()
    {
        if(hanger1.transform.childCount == 1)
            hanger1.transform.GetChild(0).transform.SetParent(superContainer.transform);
        gameView.makeGroup(new System.Collections.ArrayList());
    }
    /// <summary>
    /// Same as removeHanger1, for slot 2.
    /// </summary>
    public void removeHanger2()
    {
        if (hanger2.transform.childCount == 1)
            hanger2.transform.GetChild(0).transform.SetParent(superContainer.transform);
        gameView.makeGroup(new System.Collections.ArrayList());
    }
    /// <summary>
    /// Same as removeHanger1, for slot 3.
    /// </summary>
    public void removeHanger3()
    {
        if (hanger3.transform.childCount == 1)
            hanger3.transform.GetChild(0).transform.SetParent(superContainer.transform);
        gameView.makeGroup(new System.Collections.ArrayList());
    }
    /// <summary>
    /// Same as removeHanger1, for slot 4.
    /// </summary>
    public void removeHanger4()
    {
        if (hanger4.transform.childCount == 1)
            hanger4.transform.GetChild(0).transform.SetParent(superContainer.transform);
        gameView.makeGroup(new System.Collections.ArrayList());
    }

    /// <summary>
    /// Returns the cards of slot id (1 to 4) in child order; any other id, or an empty slot, gives
    /// an empty array. Cards whose CARD_INDEX is null or blank are logged and left out. For
    /// example, a group of three cards whose middle card has CARD_INDEX " " yields two entries.
    /// </summary>
    public ISFSArray getHanger(int id)
    {
        ISFSArray array = new SFSArray();

        switch (id) {
            case 1:
            if (hanger1.transform.childCount == 1)
            {
                Transform group = hanger1.transform.GetChild(0);
                for (int i = 0; i < group.childCount; i++)
                {
                    CardProperty pro = group.GetChild(i).gameObject.GetComponent<CardProperty>();
                    // This writes to the card component itself, so the change stays on the card
                    // after this call.
                    pro.userName = "NONE";
                    var obj = pro.getData();
                    // Blank means empty after Trim, so a whitespace-only index counts as missing.
                    if (obj.GetUtfString("CARD_INDEX") == null || obj.GetUtfString("CARD_INDEX").Trim() == string.Empty)
                    {
                        Debug.Log("hanger1 Card Index not find*******************************************************************************" + obj.GetDump());
                            continue;
                    }
                    array.AddSFSObject(obj);
                }
            }
            break;
            case 2:
                if (hanger2.transform.childCount == 1)
                {
                    Transform group = hanger2.transform.GetChild(0);
                    for (int i = 0; i < group.childCount; i++)
                    {
                        CardProperty pro = group.GetChild(i).gameObject.GetComponent<CardProperty>();
                        pro.userName = "NONE";
                        var obj = pro.getData();
                        if (obj.GetUtfString("CARD_INDEX") == null || obj.GetUtfString("CARD_INDEX").Trim() == string.Empty)
                        {
                            Debug.Log("hanger2 Card Index not find*******************************************************************************" + obj.GetDump());
                            continue;
                        }
                        array.AddSFSObject(obj);
                    }
                }
                break;

            case 3:
                if (hanger3.transform.childCount == 1)
                {
                Transform group = hanger3.transform.GetChild(0);
                for (int i = 0; i < group.childCount; i++)
                    {
                        CardProperty pro = group.GetChild(i).gameObject.GetComponent<CardProperty>();
                        pro.userName = "NONE";
                        var obj = pro.getData();
                        if (obj.GetUtfString("CARD_INDEX") == null || obj.GetUtfString("CARD_INDEX").Trim() == string.Empty)
                        {
                            Debug.Log("hanger3 Card Index not find*******************************************************************************" + obj.GetDump());
                            continue;
                        }
                        array.AddSFSObject(obj);
                    }
                 }
                break;
            case 4:
            if (hanger4.transform.childCount == 1)
            {
                Transform group = hanger4.transform.GetChild(0);
                for (int i = 0; i < group.childCount; i++)
                {
                    CardProperty pro = group.GetChild(i).gameObject.GetComponent<CardProperty>();
                    pro.userName = "NONE";
                    var obj = pro.getData();
                    if (obj.GetUtfString("CARD_INDEX") == null || obj.GetUtfString("CARD_INDEX").Trim() == string.Empty)
                    {
                        Debug.Log("hanger4 Card Index not find*******************************************************************************" + obj.GetDump());
                        continue;
                    }
                    array.AddSFSObject(obj);
                }
            }
            break;
        }
        return array;
    }

    /// <summary>
    /// Slots are cleared on every call, even while a countdown runs. A second call during a
    /// countdown neither restarts it nor changes its length.
    /// </summary>
    public void startTimer(int sec)
    {
        resetHangers();

        if (coroutine == null)
            coroutine = Animations.Instance.StartCoroutine(timer(sec));
    }
    /// <summary>
    /// Shows sec, sec-1, down to 1, one value per second, then clears coroutine. For example, sec =
    /// 3 shows 3, 2, 1 over about three seconds, and the text stays at "1 seconds" afterwards. With
    /// sec &lt;= 0 nothing is shown and coroutine is cleared at once.
    /// </summary>
    private System.Collections.IEnumerator timer(int sec)
    {
        int seconds = sec;
        while (seconds > 0)
        {
            // Unity's == null also holds for a destroyed Text, so the countdown ends early if the
            // label is gone.
            if(timerValues == null) { 
                break;
            }
            timerValues.text = "Your time left " + seconds +" seconds";
            seconds = seconds - 1;
            yield return new WaitForSeconds(1);
        }
        coroutine = null;
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so the groups still count as children until
    /// then. An addGroupSet in the same frame would see those slots as full.
    /// </summary>
    private void resetHangers()
    {
        if (hanger1.transform.childCount == 1)
        {
            Destroy(hanger1.transform.GetChild(0).gameObject);
        }
        if (hanger2.transform.childCount == 1)
        {
            Destroy(hanger2.transform.GetChild(0).gameObject);
        }
        if (hanger3.transform.childCount == 1)
        {
            Destroy(hanger3.transform.GetChild(0).gameObject);
        }
        if (hanger4.transform.childCount == 1)
        {
            Destroy(hanger4.transform.GetChild(0).gameObject);
        }
    }
  
}
