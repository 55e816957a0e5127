/*
 * Drives a tournament detail panel. It sends detail, leaderboard, table and level requests to
 * ServerManager for the current GameRecord, and the matching event handlers fill the level, prize,
 * leaderboard and table lists and the header labels from the replies. tournaDetailEvent copies the
 * detail reply into gr and into cUserStatus; registerTournament and unregisterTournament then read
 * both to decide whether to register, unregister or join. setGameRecord must run before the button
 * actions and handlers, because they all dereference gr. A countdown coroutine, hosted on
 * Animations.Instance, shows the days, hours and minutes left until the start time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;

public class TournaTableDetailView : MonoBehaviour
{
    static string TAG = "TournaTableDetailView";
    public GameObject mainCamera;

    /// <summary>
    /// Countdown labels, reset to "0" and then rewritten once a second by timer.
    /// </summary>
    public Text days;
    public Text hours;
    public Text minute;
    /// <summary>
    /// Action button whose first child Text holds the label chosen in tournaDetailEvent; its
    /// interactable flag is also switched by the registration time gates.
    /// </summary>
    public Button actionText;
    /// <summary>
    /// Each row prefab needs a Button component, because row striping edits its colors, and child
    /// objects with the names the mapping methods look up.
    /// </summary>
    public GameObject levelContainer, levelRowPref;
    public GameObject prizesContainer, prizesRowPref;
    public GameObject leaderBoardContainer, leaderBoardRowPref;
    public GameObject tablesContainer, tablesRowPref;
    public Text headerText, regPlayersText, entryText, statusText, levelText, startingStackText, yourRankText;

    /// <summary>
    /// Signature of the server-event handlers that callMethod can defer until Start has run.
    /// </summary>
    public delegate void CallMethodDelegate(ISFSObject sfsObject);

    /// <summary>
    /// The tournament on show; setGameRecord sets it and tournaDetailEvent overwrites its fields
    /// from each detail reply.
    /// </summary>
    GameRecord gr;
    DashboardView dashView;
    GameRecord lastJoinGameRecord;
    /// <summary>
    /// Handle of the countdown running on Animations.Instance, kept so startTimer and OnDestroy can
    /// stop it there.
    /// </summary>
    Coroutine coroutine;
    /// <summary>
    /// Set in Start after dashView is looked up; callMethod waits on it.
    /// </summary>
    bool isInit;
    /// <summary>
    /// Holds the IS_REGISTERED_IN_TOURNAMENT value from the last detail reply, compared against
    /// "TRUE" and "FALSE". It stays null until the first reply, and then neither comparison
    /// matches.
    /// </summary>
    string cUserStatus;
    /// <summary>
    /// Stripe toggle shared by makePrizeRow, displayLeader and displayTables, so the stripe phase
    /// carries over from one list and call to the next; displayLevels uses its own local flag
    /// instead.
    /// </summary>
    bool oddRow;

    // Use this for initialization
    void Start()
    {
        // mainCamera must carry a DashboardView, because every dialog goes through dashView.
        dashView = mainCamera.GetComponent<DashboardView>();
        isInit = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // The coroutine belongs to Animations.Instance, not to this object, so it must be stopped
        // here or it would keep writing to the countdown labels.
        if (coroutine != null)
            Animations.Instance.StopCoroutine(coroutine);
    }

    public void OnEnable()
    {
        // gr is null on the first enable, before setGameRecord has run, and setGameRecord sends
        // these same requests itself.
        if (gr != null)
        {
            ISFSObject obj = new SFSObject();
            obj.PutUtfString("TOURNAMENT_ID", gr.tournaId);
            ServerManager.Instance.tournaLeaderBoardRequest(obj);
            ServerManager.Instance.tournaTablesInfoRequest(obj);
            ServerManager.Instance.getTournaDetailRequest(obj);

            // The level-data request is the only one sent after these three keys are added.
            obj.PutUtfString("GAME_CATEGORY_TYPE", "TOURNAMENT");
            obj.PutUtfString("ROOM_NAME", string.Empty);
            obj.PutUtfString("GAME_TYPE", "PFC");
            ServerManager.Instance.tournaLevelDataRequest(obj);


        }
    }

    public void OnDisable()
    {

    }

    public void leaveTable()
    {
        GameWindowsController.leaveTable();
    }

    public void tournamentInfo()
    {

        // ExternalEval runs this string as JavaScript in the page that hosts the build, opening
        // the info URL in a new tab.
        Application.ExternalEval("window.open('" + Constants.SiteUrl.GAME_TOURNA_INFO_URL + "','_blank')");
    }


    public IEnumerator callMethod(CallMethodDelegate methodname, ISFSObject obj)
    {
        // Holds the handler back until Start has set isInit and resolved dashView.
        yield return new WaitWhile(() => !isInit);
        methodname(obj);
    }

    public void setGameRecord(GameRecord gr)
    {
        // Only gr.tournaId is read here; the other fields of gr are refreshed when
        // tournaDetailEvent handles the detail reply.
        this.gr = gr;
        ISFSObject obj = new SFSObject();
        obj.PutUtfString("TOURNAMENT_ID", gr.tournaId);
        ServerManager.Instance.getTournaDetailRequest(obj);
        ServerManager.Instance.tournaLeaderBoardRequest(obj);
        ServerManager.Instance.tournaTablesInfoRequest(obj);

        obj.PutUtfString("GAME_CATEGORY_TYPE", "TOURNAMENT");
        obj.PutUtfString("ROOM_NAME", string.Empty);
        obj.PutUtfString("GAME_TYPE", "PFC");
        ServerManager.Instance.tournaLevelDataRequest(obj);
    }

    public void registerTournament()
    {
        // When the player is already registered the button reads "Unregister", so the same click
        // is routed to unregistering.
        if (cUserStatus == "TRUE")
        {//Unregister
            unregisterTournament();
            return;
        }
        // Before registration opens, the button is disabled and nothing is sent. The date fields
        // are millisecond strings; long.Parse throws on an empty or null value.
        if (GameUtil.milliSecond() < long.Parse(gr.gameRegDate))
        {
            DateTime dt = GameUtil.dateTimeFromMilliSeconds(gr.gameRegDate);
            actionText.interactable = false;
            return;
        }
        // Between the registration start and startDate the button stays enabled, and control falls
        // through to the status check below.
        if (GameUtil.milliSecond() < long.Parse(gr.startDate))
        {
            actionText.interactable = true;//REGISTER & UNREGISTER
        }
        else if (GameUtil.milliSecond() < (long.Parse(gr.startDate) + (1000 * 60 * 60)))
        {//Register time 1 hours From table started.
            {
                // Within the hour after startDate (1000*60*60 = 3,600,000 ms) a click joins the
                // tournament table instead of registering.
                actionText.interactable = true;
                joinTournaTable();
            }
            return;
        }
        else
        {
            // More than an hour after the start, the button is disabled.
            actionText.interactable = false;
            return;
        }

        // Reached only while registration is open and the tournament has not started; status "1"
        // is the open state in tournaDetailEvent's switch.
        if (gr.status == "1")
        {
            // The "0" prefix makes an empty entry fee parse as 0. For example, an entry of "500"
            // against 300 realChips shows the balance message instead of registering.
            if (gr.gameType == "PFC" && (float.Parse("0" + gr.ISFSObject.GetUtfString("TOURNAMENT_ENTRY")) > dashView.controller.getUser().realChips))
            {
                dashView.openSimpleMessageDialog("Oop's " + "Your cash balances of INR " + dashView.controller.getUser().realChips +
                                                 " is not sufficient to join a game of the selected point value (INR " + gr.ISFSObject.GetUtfString("TOURNAMENT_ENTRY") + ")",
                                                 true, false);
            }
            else
            {
                // The callback runs only on confirmation. It sends the whole detail object, shows
                // a progress message and disables the button until a later detail reply sets it
                // again.
                dashView.openMessageDialog(() =>
                {
                    ServerManager.Instance.registerTournament(gr.ISFSObject);
                    dashView.openSimpleMessageDialog("Register Tournament Chip | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Tournament...", false, true);
                    actionText.interactable = false;
                }, "Do you want to Register Real Chip | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Table?");
            }
        }
        else {

            dashView.openSimpleMessageDialog("Registration closed of this Tournament.", true, false);

        }
    }

    public void unregisterTournament()
    {
        // A player who is not registered has nothing to unregister, so the click is ignored.
        if (cUserStatus == "FALSE")
        {//REGISTER
            return;
        }

        // Same time gates as registerTournament; inside the hour after the start the click joins
        // the table.
        if (GameUtil.milliSecond() < long.Parse(gr.gameRegDate))
        {
            DateTime dt = GameUtil.dateTimeFromMilliSeconds(gr.gameRegDate);
            actionText.interactable = false;
            return;
        }
        if (GameUtil.milliSecond() < long.Parse(gr.startDate))
        {
            actionText.interactable = true;//REGISTER & UNREGISTER
        }
        else if (GameUtil.milliSecond() < (long.Parse(gr.startDate) + (1000 * 60 * 60)))
        {//Register time 1 hours From table started.
            {
                actionText.interactable = true;
                joinTournaTable();
            }
            return;
        }
        else
        {
            actionText.interactable = false;
            return;
        }

        // Status "2" (Full) still allows unregistering, which matches tournaDetailEvent enabling
        // the button for registered players on a full tournament.
        if (gr.status == "1" || gr.status == "2")
        {
            dashView.openMessageDialog(() =>
            {
                ServerManager.Instance.unregisterTournament(gr.ISFSObject);
                dashView.openSimpleMessageDialog("UnRegister Tournament Chip | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Tournament...", false, true);
                actionText.interactable = false;
            }, "Do you want to UnRegister Real Chip | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Table?");
        }
        else
        {

            dashView.openSimpleMessageDialog("Registration closed of this Tournament.", true, false);

        }

    }

    public void joinTournaTable()
    {
        ServerManager.Instance.joinTournamentRequest(gr.ISFSObject);
    }

    public void cancelTournaTable()
    {
        ServerManager.Instance.cancelTournamentRequest(gr.ISFSObject);
    }

    public void startTimer()
    {
        // Stops any earlier countdown so that only one coroutine writes the labels.
        if (coroutine != null)
            Animations.Instance.StopCoroutine(coroutine);
        coroutine = Animations.Instance.StartCoroutine(timer());
    }

    IEnumerator timer()
    {
        days.text = "0";
        hours.text = "0";
        minute.text = "0";
        long currentTime = GameUtil.milliSecond();
        // The "0" prefix lets an empty start date parse as 0, which skips the countdown and leaves
        // all three labels at "0".
        long startTime = long.Parse("0" + gr.startDate);
        if (currentTime < startTime)
        {
            long timeLeft = startTime - currentTime;
            long dayRemainder = 0;
            // Example: with 90,061,000 ms left, days = 1 (86,400,000 ms), the remainder is
            // 3,661,000 ms, so hours = 1 and minutes = 1.
            while (currentTime < startTime)
            {
                timeLeft = startTime - currentTime;
                days.text = (timeLeft / (24 * 60 * 60 * 1000)) + "";
                dayRemainder = timeLeft % (24 * 60 * 60 * 1000);
                hours.text = (dayRemainder / (60 * 60 * 1000)) + "";
                minute.text = (dayRemainder % (60 * 60 * 1000) / (60 * 1000)) + "";
                yield return new WaitForSeconds(1);
                // The clock advances by a fixed 1000 ms per tick instead of being read again, so
                // the loop ends after about timeLeft/1000 ticks.
                currentTime = currentTime + 1000;
            }
        }

    }

    public void displayLevels()
    {
        // The container is cleared before the null check, so the list shows empty until a detail
        // reply has arrived.
        GameUtil.Clear(levelContainer.transform);
        bool oddRow = false;
        if (gr.ISFSObject == null)
            return;
        ISFSArray arr = gr.ISFSObject.GetSFSArray("TOURNAMENT_LEVEL_INFO");
        for (int i = 0; i < arr.Size(); i++)
        {
            GameObject rowObj = null;
            rowObj = Instantiate(levelRowPref, levelContainer.transform.position, levelContainer.transform.rotation) as GameObject;
            rowObj.transform.SetParent(levelContainer.transform);
            rowObj.SetActive(true);
            rowObj.transform.localScale = new Vector3(levelContainer.transform.localScale.x, 1, levelContainer.transform.localScale.y);
            if (oddRow)
            {
                // Every second row gets a light-green normal colour.
                ColorBlock cb = rowObj.GetComponent<Button>().colors;
                cb.normalColor = new Color(233f / 255, 1, 212f / 255);
                rowObj.GetComponent<Button>().colors = cb;
            }
            oddRow = !oddRow;

            ISFSObject obj = arr.GetSFSObject(i);
            levelMapping(obj, rowObj);
        }

    }

    private void levelMapping(ISFSObject obj, GameObject go)
    {
        GameUtil.findGameObject(go, "Level").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_LEVEL_TITLE");
        GameUtil.findGameObject(go, "Bet").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_LEVEL_BET");
        GameUtil.findGameObject(go, "Quality").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_LEVEL_QUALIFY");
        GameUtil.findGameObject(go, "ReBuy").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_LEVEL_REBUY");
        GameUtil.findGameObject(go, "Reload").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_LEVEL_RELOAD");
        // The duration arrives in milliseconds and integer division drops the seconds: 900000
        // becomes "15 Min" and 90000 becomes "1 Min". An empty value parses as 0.
        int time = int.Parse("0" + obj.GetUtfString("TOURNAMENT_LEVEL_DURATION"));
        time = time / 60000;
        GameUtil.findGameObject(go, "Time").GetComponent<Text>().text = "" + time + " Min";

    }

    public void displayPrizes()
    {
        GameUtil.Clear(prizesContainer.transform);
        if (gr.ISFSObject == null)
            return;
        Debug.Log("Prize Size=" + gr.ISFSObject.GetSFSArray("TOURNAMENT_PRIZE_INFO").Count);
        // Index of the first rank in the current run of equal prize strings.
        int groupStart = 0;

        ISFSArray arr = gr.ISFSObject.GetSFSArray("TOURNAMENT_PRIZE_INFO");

        // The array holds one prize per rank, and consecutive equal prizes collapse into one
        // ranged row. For [100,100,50,20]: i=2 emits "1-2"/100, i=3 emits "3"/50, and the tail
        // check adds "4"/20.
        for (int i = 0; i < arr.Count; i++)
        {

            string prize = arr.GetUtfString(i);

            if (i == 0)
            {

                // Each row shows the prize at groupStart, the start of the group that has just ended.
                if ((i != (arr.Size() - 1)))
                {
                    continue;
                }
                else
                {
                    // A single-entry array moves i to 1, so that one entry is shown as rank "1".
                    i++;
                }

            }
            else if (prize == (arr.GetUtfString(groupStart)))
            {

                if ((i != (arr.Size() - 1)))
                {
                    continue;
                }
                else
                {
                    // The last rank matches the open run, so i moves past it to make the range end
                    // cover it. For [100,50,50] this gives "2-3"/50; the loop then ends.
                    i++;
                }

            }

            GameObject rowObj = null;
            rowObj = makePrizeRow();
            // A group of one shows a single rank; otherwise it shows the range from groupStart+1 to i.
            string rankText = (groupStart + 1) + "" == "" + i ? i + "" : (groupStart + 1) + "-" + i;
            prizesMapping(rankText, arr.GetUtfString(groupStart), rowObj);

            groupStart = i;
            // A row always shows the prize at groupStart, so when the last two prizes differ the
            // final rank is still uncovered and gets its own row.
            if (i >= arr.Count - 1 && arr.Count != 1)
            {
                string lastItem = arr.GetUtfString(arr.Count - 2);
                string currentItem = arr.GetUtfString(arr.Count - 1);

                if (currentItem != lastItem)
                {
                    rowObj = makePrizeRow();
                    prizesMapping(arr.Count + "", currentItem, rowObj);
                }

            }

        }

    }

    private GameObject makePrizeRow()
    {
        GameObject rowObj = null;

        // The toggle is the shared oddRow field, so prize stripes continue from wherever the
        // previous list left off.
        rowObj = Instantiate(prizesRowPref, prizesContainer.transform.position, prizesContainer.transform.rotation) as GameObject;
        rowObj.transform.SetParent(prizesContainer.transform);
        rowObj.SetActive(true);
        rowObj.transform.localScale = new Vector3(prizesContainer.transform.localScale.x, 1, prizesContainer.transform.localScale.y);
        if ((oddRow))
        {
            ColorBlock cb = rowObj.GetComponent<Button>().colors;
            cb.normalColor = new Color(233f / 255, 1, 212f / 255);
            rowObj.GetComponent<Button>().colors = cb;
        }
        oddRow = !(oddRow);
        return rowObj;
    }

    private void prizesMapping(string positions, string prize, GameObject go)
    {
        GameUtil.findGameObject(go, "Position").GetComponent<Text>().text = "" + positions;
        GameUtil.findGameObject(go, "PrizeRealChips").GetComponent<Text>().text = "" + prize;

    }

    /// <summary>
    /// Asks for the details again so that tournaDetailEvent refreshes cUserStatus and the button
    /// label after the result.
    /// </summary>
    public void registerTournaPlayerEvent(ISFSObject obj)
    {
        dashView.openSimpleMessageDialog(obj.GetUtfString("RESULT_MESSAGE"), true, false);
        ISFSObject objIns = new SFSObject();
        objIns.PutUtfString("TOURNAMENT_ID", gr.tournaId);
        ServerManager.Instance.getTournaDetailRequest(objIns);
    }

    public void tournamentLevelDataEvent(ISFSObject obj)
    {
        // Shown in the form "title(Bet x)".
        levelText.text = obj.GetUtfString("TOURNAMENT_LEVEL_TITLE") + "(Bet " + obj.GetUtfString("TOURNAMENT_LEVEL_BET") + ")";
        yourRankText.text = obj.GetUtfString("TOURNAMENT_PLAYER_RANK");
    }

    public void cancelTournaPlayerEvent(ISFSObject obj)
    {
        dashView.openSimpleMessageDialog(obj.GetUtfString("RESULT_MESSAGE"), true, false);
    }

    public void tournaLeaderBoardEvent(ISFSObject obj)
    {
        displayLeader(obj.GetSFSArray("TOURNAMENT_LEADER_BOARD_PLAYER_LIST"));
    }
    public void tournaTableInfoEvent(ISFSObject obj)
    {
        displayTables(obj.GetSFSArray("TOURNAMENT_TABLE_GAME_DETAIL_LIST"));
    }

    public void tournaDetailEvent(ISFSObject objIns)
    {

        gr.ISFSObject = objIns;
        // gameType is overwritten with "TOURNAMENT" here.
        gr.gameType = "TOURNAMENT";
        gr.gameId = objIns.GetUtfString("TOURNAMENT_ID");
        gr.tournaId = objIns.GetUtfString("TOURNAMENT_ID");
        gr.bet = objIns.GetUtfString("TOURNAMENT_ENTRY");
        gr.gameSubType = objIns.GetUtfString("TOURNAMENT_TYPE");
        gr.maxPlayer = objIns.GetUtfString("TOURNAMENT_MAX_PLAYERS");
        gr.regTable = objIns.GetUtfString("TOURNAMENT_REGISTERED_PLAYER_COUNT");
        gr.cashPrize = objIns.GetUtfString("TOURNAMENT_CASH_PRIZE");
        gr.startDate = objIns.GetUtfString("TOURNAMENT_DATE_TIME");
        gr.description = objIns.GetUtfString("TOURNAMENT_DESCRIPTION");
        gr.status = objIns.GetUtfString("TOURNAMENT_STATUS");
        gr.gameRegDate = objIns.GetUtfString("TOURNAMENT_REG_START_DATE");
        string actionTextStr = string.Empty;
        // Read by the register and unregister paths to choose between the two actions.
        cUserStatus = objIns.GetUtfString("IS_REGISTERED_IN_TOURNAMENT");

        // Maps the status code to the button label and enabled state. For example, "2" with
        // cUserStatus "TRUE" shows an enabled "Unregister"; a code outside 0–7 leaves the label
        // empty and the enabled state unchanged.
        switch (gr.status)
        {
            case "0":
                actionTextStr = "Announce";
                actionText.interactable = false;
                break;
            case "1":
                actionTextStr = "Register";
                actionText.interactable = true;
                if (cUserStatus == "TRUE")
                {//Unregister
                    actionTextStr = "Unregister";
                }
                break;
            case "2":
                actionTextStr = "Full";//"Table is Full";
                actionText.interactable = false;
                if (cUserStatus == "TRUE")
                {
                    actionTextStr = "Unregister";
                    actionText.interactable = true;
                }
                break;
            case "3":
                actionTextStr = "Stop Reg.";//""Registration ended table not yet started""
                actionText.interactable = false;
                break;
            case "4":
                actionTextStr = "Stop Reg.";//"Registration ended table not yet started"
                actionText.interactable = false;
                break;
            case "5":
                actionTextStr = "Running";//"Table Started"
                actionText.interactable = false;
                break;
            case "6":
                actionTextStr = "Complete";//"Table completed"
                actionText.interactable = false;
                break;
            case "7":
                actionTextStr = "Reject";//"Table canceled"
                actionText.interactable = false;
                break;
        }

        actionText.transform.GetChild(0).GetComponent<Text>().text = actionTextStr;
        // The lists and the countdown are rebuilt on every detail reply, using the fields just
        // copied into gr.
        displayLevels();
        displayPrizes();
        startTimer();

        // An entry of "0" is shown as "Free", and the header reuses that text.
        entryText.text = objIns.GetUtfString("TOURNAMENT_ENTRY") == "0" ? "Free" : objIns.GetUtfString("TOURNAMENT_ENTRY");
        headerText.text = objIns.GetUtfString("TOURNAMENT_TYPE").ToUpper() + " " + entryText.text + " Tourney";
        regPlayersText.text = objIns.GetUtfString("TOURNAMENT_REGISTERED_PLAYER_COUNT") + "/" + objIns.GetUtfString("TOURNAMENT_MAX_PLAYERS");
        statusText.text = actionTextStr;
        startingStackText.text = objIns.GetUtfString("TOURNAMENT_STARTING_STACK") + " Chips";
    }

    public void tournaWindowOpenEvent(ISFSObject obj)
    {
    }



    public void displayLeader(ISFSArray arr)
    {
        GameUtil.Clear(leaderBoardContainer.transform);
        // The board is cleared first, so a null list leaves it empty.
        if (arr == null)
            return;
        Debug.Log("Leader Size=" + arr.Count);
        for (int i = 0; i < arr.Count; i++)
        {
            GameObject rowObj = null;
            rowObj = Instantiate(leaderBoardRowPref, leaderBoardContainer.transform.position, leaderBoardContainer.transform.rotation) as GameObject;
            rowObj.transform.SetParent(leaderBoardContainer.transform);
            rowObj.SetActive(true);
            rowObj.transform.localScale = new Vector3(leaderBoardContainer.transform.localScale.x, 1, leaderBoardContainer.transform.localScale.y);
            if (oddRow)
            {
                ColorBlock cb = rowObj.GetComponent<Button>().colors;
                cb.normalColor = new Color(233f / 255, 1, 212f / 255);
                rowObj.GetComponent<Button>().colors = cb;
            }
            oddRow = !oddRow;

            ISFSObject obj = arr.GetSFSObject(i);
            leaderMapping(obj, rowObj);
        }

    }

    private void leaderMapping(ISFSObject obj, GameObject go)
    {
        GameUtil.findGameObject(go, "Rank").GetComponent<Text>().text = "" + obj.GetUtfString("TOURNAMENT_PLAYER_RANK");
        GameUtil.findGameObject(go, "Player").GetComponent<Text>().text = "" + obj.GetUtfString("USER_NAME");
        GameUtil.findGameObject(go, "Chips").GetComponent<Text>().text = "" + obj.GetUtfString("TOURNAMENT_PLAYER_CHIPS");
    }

    public void displayTables(ISFSArray arr)
    {
        GameUtil.Clear(tablesContainer.transform);
        if (arr == null)
            return;
        Debug.Log("tABLES Size=" + arr.Count);
        for (int i = 0; i < arr.Count; i++)
        {
            GameObject rowObj = null;
            rowObj = Instantiate(tablesRowPref, tablesContainer.transform.position, tablesContainer.transform.rotation) as GameObject;
            rowObj.transform.SetParent(tablesContainer.transform);
            rowObj.SetActive(true);
            rowObj.transform.localScale = new Vector3(tablesContainer.transform.localScale.x, 1, tablesContainer.transform.localScale.y);
            if (oddRow)
            {
                ColorBlock cb = rowObj.GetComponent<Button>().colors;
                cb.normalColor = new Color(233f / 255, 1, 212f / 255);
                rowObj.GetComponent<Button>().colors = cb;
            }
            oddRow = !oddRow;

            ISFSObject obj = arr.GetSFSObject(i);
            tableMapping(obj, rowObj);
        }

    }

    private void tableMapping(ISFSObject obj, GameObject go)
    {
        GameUtil.findGameObject(go, "TableId").GetComponent<Text>().text = "" + obj.GetUtfString("GAME_UNIQUE_ID");
        // Shows the MIN_PLAYERS and MAX_PLAYERS values of a table as "min/max".
        GameUtil.findGameObject(go, "Players").GetComponent<Text>().text = "" + obj.GetUtfString("MIN_PLAYERS") + "/" + obj.GetUtfString("MAX_PLAYERS");
        GameUtil.findGameObject(go, "High").GetComponent<Text>().text = "" + obj.GetUtfString("TOURNAMENT_GAME_HIGH_CHIPS");
        GameUtil.findGameObject(go, "Low").GetComponent<Text>().text = "" + obj.GetUtfString("TOURNAMENT_GAME_LOW_CHIPS");
    }

}
