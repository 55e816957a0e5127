/*
 * Builds and drives the private table creation form: on start it fills three row lists (game
 * types, bets and game options) from prefabs, hooks the start delay toggle group, and subscribes
 * to the server's table-created event. Choosing a game type rebuilds the bet rows from the
 * controller's cash list, filtered by that type, and choosing a bet stores the matching
 * GameRecord. createTable checks that a bet is chosen and that the passcode is long enough, then
 * sends the record's fields with the delay and passcode to ServerManager. When the server answers,
 * privateTableCreateEvent opens the invite dialog with the returned data.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using DG.Tweening;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

public class CreateTableView : MonoBehaviour
{

    public GameObject mainCamera;
    public GameObject gameTypeRowConatiner;
    public GameObject gameTypeRowPref;
    public GameObject betRowPref;
    public GameObject betRowConatiner;
    public GameObject gameOptionRowConatiner;
    public GameObject gameOptionRowPref;
    public GameObject delayTimeGameToggle;
    public InputField passcode;
    public Text error;
    private TableController tableController;

    /// <summary>
    /// Type code from the second entry of the chosen game type pair, such as "PRJ"; stays null
    /// until a type is clicked, so the first bet list is unfiltered.
    /// </summary>
    private string gameSubTypeSelected;
    /// <summary>
    /// The bet row the user picked; createTable refuses to run while this is null, and it is
    /// cleared whenever the type changes or the view is re-enabled.
    /// </summary>
    private GameRecord gameRecordSelected;
    private ListGroup gameSubTypeGroup;
    private ListGroup betRowGroup;
    private ListGroup gameOptionGroup;
    private DashboardView dashView;
    /// <summary>
    /// Delay in minutes, kept as a string and parsed in createTable; "0" when the custom toggle or
    /// an unknown toggle is chosen.
    /// </summary>
    private String delayTime;
    /// <summary>
    /// Set at the end of Start so OnEnable skips its refresh until the references it uses have been
    /// fetched.
    /// </summary>
    bool isInit;

    // Use this for initialization
    void Start()
    {
        tableController = mainCamera.GetComponent<TableController>();

        gameSubTypeGroup = gameTypeRowConatiner.GetComponent<ListGroup>();
        betRowGroup = betRowConatiner.GetComponent<ListGroup>();
        gameOptionGroup = gameOptionRowConatiner.GetComponent<ListGroup>();
        dashView = mainCamera.GetComponent<DashboardView>();
        // Each entry is a {label, code} pair: the label is shown on the row and the code is
        // matched against GameRecord.gameSubType.
        object[] gameTypeList = {new string[] { "Points Rummy", "PRJ"},
                                       new string[] { "Pool 201", "201"},
                                        new string[] { "Pool 101", "101"},
                                       new string[] { "Gun Shot", "GUN"}};
        createGameTypes(gameTypeList);
        // gameSubTypeSelected is still null here, so every record except two-player ones is
        // listed.
        createBets(tableController.getListOfCash(),gameSubTypeSelected);
        object[] gameOptionList = {new string[] { "Turbo", "PRJ"},
                                       new string[] { "No Joker", "201"},
                                        new string[] { "Re-Join", "101"},
                                       new string[] { "Auto Split", "GUN"}};

        createGameOptions(gameOptionList);


        Debug.Log("Start Called");
        BetterToggleGroup gameDelayTimeToggleGroup = delayTimeGameToggle.GetComponent<BetterToggleGroup>();
        gameDelayTimeToggleGroup.OnChange += delayTimeGameToggler;

        delayTime = "15";
        // Paired with the removal in OnDestroy so the static event holds no handler of a destroyed
        // view.
        ServerManager.PrivateTableCreateEventer += privateTableCreateEvent;
        isInit = true;
    }

   

    

    

    // Update is called once per frame
    void Update()
    {
    }

    

    

    void OnEnable()
    {
        Debug.Log("OnEnable");
        // A bet chosen on an earlier visit is dropped, so the user must pick again before
        // createTable will send.
        gameRecordSelected = null;

        // In Unity OnEnable runs before Start on the first activation, when tableController is not
        // yet set; the flag limits this rebuild to later activations.
        if (isInit)
        {
            createBets(tableController.getListOfCash(), gameSubTypeSelected);
            passcode.text = string.Empty;
        }

    }

    void OnDestroy()
    {
        ServerManager.PrivateTableCreateEventer -= privateTableCreateEvent;
    }

    /// <summary>
    /// Replaces the container's children with one button per {label, code} pair.
    /// </summary>
    void createGameTypes(object[] list)
    {
        GameUtil.Clear(gameTypeRowConatiner.transform);
        for (int i = 0; i < list.Length; i++)
        {
            // Declared inside the loop so each click handler captures its own pair and its own
            // popup, not the last ones.
            string[] gameSubType = ((string[])list[i]);
            GameObject popup = null;

            popup = Instantiate(gameTypeRowPref, gameTypeRowConatiner.transform.position, gameTypeRowConatiner.transform.rotation) as GameObject;
            popup.transform.SetParent(gameTypeRowConatiner.transform);
            popup.SetActive(true);

            popup.transform.localScale = new Vector3(gameTypeRowConatiner.transform.localScale.x, 1f, gameTypeRowConatiner.transform.localScale.y);
            GameUtil.findGameObject(popup, "GameName").GetComponent<Text>().text = gameSubType[0];
            popup.GetComponent<Button>().onClick.AddListener(() => {                
                onGameTypeClickListener( gameSubType);
                gameSubTypeGroup.selectItem(popup);
            });
        }
    }

    /// <summary>
    /// Stores the type code, drops any chosen bet and rebuilds the bet rows for that type.
    /// </summary>
    void onGameTypeClickListener( string[] gameType) {
        Debug.Log("V=" + gameType[1]);
        gameSubTypeSelected = gameType[1];
        gameRecordSelected = null;
        createBets(tableController.getListOfCash(),gameSubTypeSelected);
    }

    /// <summary>
    /// On a null list it returns before clearing, so rows already shown stay. A record is skipped
    /// when a type is set and its gameSubType does not contain that code, or when maxPlayer is "2".
    /// Example: with "201" selected, a record whose gameSubType contains "201" and maxPlayer "6"
    /// gets a row.
    /// </summary>
    void createBets(ArrayList list, string gameSubType)
    {
        Debug.Log("List=" + list);
        if (list == null)
        {
            return;
        }
        GameUtil.Clear(betRowConatiner.transform);
        for (int i = 0; i < list.Count; i++)
        {
            GameRecord gr = ((GameRecord)list[i]);
            GameObject popup = null;
            // Contains is a substring test, so any record whose gameSubType holds the code passes.
            if(gameSubType != null && !gr.gameSubType.Contains(gameSubType))
            {
                continue;
            }
            if(gr.maxPlayer == "2")
            {
                continue;
            }
            popup = Instantiate(betRowPref, betRowConatiner.transform.position, betRowConatiner.transform.rotation) as GameObject;
            popup.transform.SetParent(betRowConatiner.transform);
            popup.SetActive(true);

            popup.transform.localScale = new Vector3(betRowConatiner.transform.localScale.x, 1f, betRowConatiner.transform.localScale.y);
            GameUtil.findGameObject(popup, "Bet").GetComponent<Text>().text = gr.bet;
            // gr and popup are loop-local, so each button reports its own record and highlights
            // its own row.
            popup.GetComponent<Button>().onClick.AddListener(() =>
            {
                onBetClickListener(gr);
                betRowGroup.selectItem(popup);
            });
        }
    }

    void onBetClickListener(GameRecord gr)
    {
        Debug.Log("Gamerecord=" + gr.gameSubType + "/" + gr.bet);
        gameRecordSelected = gr;
    }
    
    /// <summary>
    /// Same row building as createGameTypes, with the label read from a child named "Text".
    /// </summary>
    void createGameOptions(object[] list)
    {
        GameUtil.Clear(gameOptionRowConatiner.transform);
        for (int i = 0; i < list.Length; i++)
        {
            string[] gameOption = ((string[])list[i]);
            GameObject popup = null;

            popup = Instantiate(gameOptionRowPref, gameOptionRowConatiner.transform.position, gameOptionRowConatiner.transform.rotation) as GameObject;
            popup.transform.SetParent(gameOptionRowConatiner.transform);
            popup.SetActive(true);

            popup.transform.localScale = new Vector3(gameOptionRowConatiner.transform.localScale.x, 1f, gameOptionRowConatiner.transform.localScale.y);
            GameUtil.findGameObject(popup, "Text").GetComponent<Text>().text = gameOption[0];
            popup.GetComponent<Button>().onClick.AddListener(() => {
                onGameOptionClickListener(gameOption);
                gameOptionGroup.selectItem(popup);
            });
        }
    }
    
    void onGameOptionClickListener( string[] gameOption)
    {
        Debug.Log("S=" + gameOption[0]);
    }
    
    /// <summary>
    /// Bound as a public UI action. The dialog is opened and the list is requested right after the
    /// send, without waiting for the server's reply.
    /// </summary>
    public void createTable()
    {
        if(gameRecordSelected == null)
        {
            error.text = "Please select GameType and Bet";
            return;
        }
        // Only length is checked; four or more characters of any kind are accepted.
        if(passcode.text.Length<4)
        {
            error.text = "Please enter minmum 4 character for passcode";
            return;
        }
        GameRecord gr = gameRecordSelected;
        error.text = string.Empty;
        
        ISFSObject gameCreateRequest = new SFSObject();

        gameCreateRequest.PutUtfString("GAME_ID", gr.gameId);
        gameCreateRequest.PutUtfString("GAME_TYPE", gr.gameType);
        gameCreateRequest.PutUtfString("GAME_SUB_TYPE", gr.gameSubType);
        gameCreateRequest.PutUtfString("BET", gr.bet);
        // A null winPrize is sent as "0".
        gameCreateRequest.PutUtfString("WIN_PRIZE", gr.winPrize==null?"0":gr.winPrize);
        gameCreateRequest.PutUtfString("MIN_PLAYERS", gr.minPlayer);
        gameCreateRequest.PutUtfString("MAX_PLAYERS", gr.maxPlayer);
        gameCreateRequest.PutUtfString("MIN_BUY_IN", gr.minBuyin);
        gameCreateRequest.PutUtfString("MAX_BUY_IN", gr.maxBuyin);
       gameCreateRequest.PutUtfString("TABLE_CHIPS", "" + 0);
        // Minutes are sent as milliseconds: "15" becomes 15*60*1000 = 900000, and custom sends 0.
        gameCreateRequest.PutUtfString("GAME_START_DELAY_TIME", "" + int.Parse(delayTime)*60*1000);
        gameCreateRequest.PutUtfString("PASSCODE", passcode.text);
        ServerManager.Instance.createPrivateTable(gameCreateRequest);

        dashView.openSimpleMessageDialog("Creating private table...", false, true);

        ServerManager.Instance.getPrivateTableList();
    }


    /// <summary>
    /// Maps the active toggle's GameObject name to minutes, so the toggle objects must be named
    /// "15m", "30m", "45m", "60m" or "custom".
    /// </summary>
    void delayTimeGameToggler(Toggle newActive)
    {
        Debug.Log(string.Format("Toggle {0} selected", newActive.name));

        switch (newActive.name)
        {
            case "15m":
                delayTime = "15";
                break;
            case "30m":
                delayTime = "30";
                break;
            case "45m":
                delayTime = "45";
                break;
            case "60m":
                delayTime = "60";
                break;
            case "custom":
                delayTime = "0";
                break;
            default:
                delayTime = "0";
                break;
        }
    }

    /// <summary>
    /// Reached through ServerManager.PrivateTableCreateEventer; the server's parameter object is
    /// passed unchanged to the invite dialog.
    /// </summary>
    public void privateTableCreateEvent(ISFSObject param)
    {
        Debug.Log("Private table Created" + param.GetDump());
        GameObject inviteDialog = dashView.openInvitePlayerDialog();
        InviteDialogView ivd = inviteDialog.GetComponent<InviteDialogView>();
        ivd.setData(param);
    }


}
