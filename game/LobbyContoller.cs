/*
 * Drives the lobby's game-type carousel. onClickGetList takes a game-type key and asks
 * DashboardView to open that category. It then reads the matching table list from TableView and
 * sets the tournament and private flags. For cash and fun types it splits tables into 2- and
 * 6-player lists, then enables or disables the card's controls. The shared index i walks
 * selectedList: onPlusButton and onMinusButton load the current GameRecord into gr and the card's
 * texts, and set the join label for tournament or private tables. onJoinButton hands gr to the
 * TableView join handler that fits the flags. onClickGetList must run first, because it sets
 * currentSelectedObj and selectedList, which the others read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
public class LobbyContoller : MonoBehaviour
{
    public static LobbyContoller ins;

    public TableController controller;
    public DashboardView view;
    public TableView _tableView;


    /// <summary>
    /// These text references are rebound to the current card's fields by onSelectedGameType, so
    /// they point at whichever card was loaded last.
    /// </summary>
    public GameObject currentGameType;
    public Text maxPlayers, playerJoined, betAmount;
    public Button joinBtn, plusBtn, minusBtn;
    public GameObject typeofGames;
    public GameObject[] games;
    /// <summary>
    /// The record currently on display; it stays unset until onPlusButton first succeeds, and
    /// onJoinButton passes whatever it holds.
    /// </summary>
    GameRecord gr;


    public List<GameObject> subCategories;
    public GameObject typeOfGames, backbutton;
    public bool isTournamanet;
    public bool isPrivate;

    GameObject currentSelectedObj;
    /// <summary>
    /// These are plain list references: currentList is reassigned to TableView's list, and
    /// selectedList points at one of the others rather than holding a copy.
    /// </summary>
    public List<GameRecord> currentList = new List<GameRecord>();
    public List<GameRecord> currentList_2 = new List<GameRecord>();
    public List<GameRecord> currentList_6 = new List<GameRecord>();
    public List<GameRecord> selectedList = new List<GameRecord>();
    /// <summary>
    /// Index into selectedList; -1 means nothing shown yet, so the first onPlusButton lands on
    /// entry 0.
    /// </summary>
    public int i = -1;
    private void Awake()
    {
        ins = this;
    }
    void Update()
    {
        // Escape returns to the game-type view by showing typeofGames and hiding every entry in
        // games.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            typeofGames.SetActive(true);
            foreach (var item in games)
            {
                item.SetActive(false);
            }
        }
    }
    public void onBackButton()
    {
        backbutton.SetActive(false);
        typeOfGames.SetActive(true);
        foreach (var item in subCategories)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// Binds the card's texts and then steps forward once; after onClickGetList resets i to -1,
    /// this shows entry 0, or changes nothing if selectedList is empty.
    /// </summary>
    public void onSelectedGameType(GameObject currentSelected)
    {
        currentGameType = currentSelected;
        maxPlayers = currentGameType.GetComponent<GameTypeAttributes>().maxPlayers;        
        playerJoined = currentGameType.GetComponent<GameTypeAttributes>().joinedPlayers;
        betAmount = currentGameType.GetComponent<GameTypeAttributes>().betAmount;
        onPlusButton();
    }
    /// <summary>
    /// In tournament mode the item named Players stays hidden whatever set is, and notAvailableText
    /// is always shown when set is false and hidden when it is true.
    /// </summary>
    public void EnableDisableButtons(GameObject currentSelectedList, bool set)
    {
        foreach (var item in currentSelectedList.GetComponent<GameTypeAttributes>().ActiveInactive)
        {
            if (isTournamanet && item.name == "Players")
                item.SetActive(false);
            else
                item.SetActive(set);
        }
        currentSelectedList.GetComponent<GameTypeAttributes>().notAvailableText.gameObject.SetActive(!set);

    }
    /// <summary>
    /// Only the Bet and JoinOrInvite items are toggled here; notAvailableText and all other items
    /// keep their state.
    /// </summary>
    private void EnableDisablePrivateButtons(GameObject currentSelectedList, bool enable)
    {
        foreach (var item in currentSelectedList.GetComponent<GameTypeAttributes>().ActiveInactive)
        {
            if (item.name == "Bet" || item.name == "JoinOrInvite")
                item.SetActive(enable); 
        }        
    } 
    public void onJoinButton()
    {
        // onClickGetList never sets both flags, so the final branch handles private tables only;
        // the tournament handler receives null as its first argument.
        if (!isTournamanet && !isPrivate)
            _tableView.onItemJoinClickListener(gr);
        else if (isTournamanet && !isPrivate)
            _tableView.onTournaItemJoinClickListener(null, gr);
        else
        {
            _tableView.onPrivateJoinClickListener(gr);
            print("private  table join reguest...");
        }
    }
    public void onPlusButton()
    {
        // With 3 records, i goes -1, 0, 1, 2 across successive presses and then stays at 2.
        if (i < selectedList.Count - 1)
        {
            i++;
            print("plus is called");
            gr = selectedList[i];
            // Player counts are written as fixed strings, not read from gr; only the bet comes
            // from the record.
            maxPlayers.text = "6";
            playerJoined.text = "2";
            betAmount.text = gr.bet;

            if (isTournamanet)
                setBtnName();

            if (isPrivate)
            {
                setBtnNamePrivate();
                // The card's child at index 1 must hold a Text, which gets the private sub-type as
                // its title.
                currentSelectedObj.transform.GetChild(1).GetComponent<Text>().text = "Private " + gr.gameSubType;
            }
        }
    } 
    public void onMinusButton()
    {
        // The lower bound is 0, so minus never returns i to -1.
        if (i > 0)
        {
            i--;
            gr = selectedList[i];
            maxPlayers.text = "6";
            playerJoined.text = "2";
            betAmount.text = gr.bet;

            if (isTournamanet)
                setBtnName();


            if (isPrivate)
            {
                setBtnNamePrivate();
                currentSelectedObj.transform.GetChild(1).GetComponent<Text>().text = "Private " + gr.gameSubType;
            }
        }
    }

    public void setBtnName()
    {
        // Maps gr.status codes to join-button labels; any unlisted code falls back to Complete,
        // the same as "6".
        switch (gr.status)
        {
            case "0"://announced 
                currentSelectedObj.GetComponent<GameTypeAttributes>().JoinBtn.transform.GetChild(0).GetComponent<Text>().text = "Announce";
                break;
            case "1":
                currentSelectedObj.GetComponent<GameTypeAttributes>().JoinBtn.transform.GetChild(0).GetComponent<Text>().text = "Register";
                break;
            case "2":
                currentSelectedObj.GetComponent<GameTypeAttributes>().JoinBtn.transform.GetChild(0).GetComponent<Text>().text = "Full";
                break;
            case "5":
                currentSelectedObj.GetComponent<GameTypeAttributes>().JoinBtn.transform.GetChild(0).GetComponent<Text>().text = "Running";
                break;
            case "6":
                currentSelectedObj.GetComponent<GameTypeAttributes>().JoinBtn.transform.GetChild(0).GetComponent<Text>().text = "Complete";
                break;
            case "3":
                currentSelectedObj.GetComponent<GameTypeAttributes>().JoinBtn.transform.GetChild(0).GetComponent<Text>().text = "Stop Reg.";
                break;
            case "7":
                currentSelectedObj.GetComponent<GameTypeAttributes>().JoinBtn.transform.GetChild(0).GetComponent<Text>().text = "Reject";
                break;
            default:
                currentSelectedObj.GetComponent<GameTypeAttributes>().JoinBtn.transform.GetChild(0).GetComponent<Text>().text = "Complete";
                break;
        }
    }
    void setBtnNamePrivate()
    {
        string btnStatus = string.Empty;
        // Both times are compared as longs, and long.Parse throws if gameStartTime is not a
        // number. 6 * 3600000 gives six hours in milliseconds.
        long CurrentTime = GameUtil.milliSecond();
        long StartTimeOfGame = long.Parse(gr.gameStartTime);
        // Before the start, the creator, matched by nickname, sees Invite and others see Join.
        // Strictly between the start and six hours later the label is Join. Anything else is
        // Running, including a current time exactly equal to the start: with a start of 1000 and a
        // current time of 1000, neither comparison holds.
        if (CurrentTime < StartTimeOfGame)
        {
            btnStatus = gr.createdByUser == view.controller.getUser().nickName ? "Invite" : "Join";
        }
        else if (CurrentTime > StartTimeOfGame && CurrentTime < (StartTimeOfGame + 6 * 3600000))
        {
            btnStatus = "Join";
        }
        else
        {
            btnStatus = "Running";
        }
        currentSelectedObj.GetComponent<GameTypeAttributes>().JoinBtn.transform.GetChild(0).GetComponent<Text>().text = btnStatus;
    }
    public void changeListto2()
    {
        // i is reset even when the 6- or 2-player list is empty. In that case selectedList, the
        // texts and the tick are left as they were.
        i = -1;
        if (currentList_2.Count != 0)
        {
            selectedList = currentList_2;
            onPlusButton();
            currentSelectedObj.GetComponent<GameTypeAttributes>().tick2();
        }
    }
    public void changeListto6()
    {
        i = -1;
        if (currentList_6.Count != 0)
        {
            selectedList = currentList_6;
            onPlusButton();
            currentSelectedObj.GetComponent<GameTypeAttributes>().tick6();
        }
    }
    /// <summary>
    /// Rebuilds all list state for a newly centred card: it clears the split lists, resets i, and
    /// clears isPrivate before matching the key.
    /// </summary>
    public void onClickGetList(string gameType, GameObject currentSelectedList)
    {
        currentSelectedObj = currentSelectedList;
        // Clear acts on whichever list currentList refers to at that moment, which after an
        // earlier call is TableView's list.
        currentList.Clear();
        currentList_2.Clear();
        currentList_6.Clear();
        i = -1;
        isPrivate = false;

        // Each recognised key opens its dashboard category and takes TableView.currentElemets. Any
        // unrecognised key, including an empty one, is treated as a private table.
        if (gameType == "CASH_101")
        {
            view.pool101Open();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = false;
        }
        else if (gameType == "CASH_201")
        {
            view.pool201Open();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = false;
        }
        else if (gameType == "CASH_POINTS")
        {
            view.scoreGameOpen();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = false;

        }
        else if (gameType == "CASH_GUN")
        {
            view.gunShotOpen();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = false;
        }
        else if (gameType == "CASH_BESTOFX")
        {
            view.dealGameOpen();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = false;
        }
        else if (gameType == "FUN_101")
        {
            view.fPool101Open();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = false;
        }
        else if (gameType == "FUN_201")
        {
            view.fPool201Open();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = false;
        }
        else if (gameType == "FUN_POINTS")
        {
            view.fPointsRummyOpen();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = false;
        }
        else if (gameType == "FUN_GUN")
        {
            view.fGunShotOpen();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = false;
        }
        else if (gameType == "FUN_BESTOFX")
        {
            view.fBestOfxOpen();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = false;
        }
        else if (gameType == "TOUR_FREE")
        {
            view.freeEntryOpen();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = true;
        }
        else if (gameType == "TOUR_CASH")
        {
            view.cashOpen();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = true;

        }
        else if (gameType == "TOUR_DHAMAKA")
        {
            view.damakaOpen();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = true;

        }
        else if (gameType == "TOUR_GIFT")
        {
            view.giftsOpen();
            currentList = _tableView.currentElemets;
            print(currentList.Count + "is length of list");
            isTournamanet = true;
        }
        else
        {
            isPrivate = true;
            isTournamanet = false;
            view.privateOpen();
            currentList = _tableView.currentElemetsPrivate;
            print("private tables ::::::::" + currentList.Count);
        }

        // Cash and fun tables split on maxPlayer: exactly "6" goes to the 6-player list, and any
        // other value goes to the 2-player list. The 2-player list is shown first, so a type with
        // only 6-player tables shows nothing until changeListto6 is pressed.
        if(!isTournamanet && !isPrivate)
        {
            if (this.currentList.Count != 0)
            {
                foreach (var item in this.currentList)
                {
                    if (item.maxPlayer == "6")
                    {
                        this.currentList_6.Add(item);
                    }
                    else
                    {
                        this.currentList_2.Add(item);
                    }
                }

                selectedList = currentList_2;
                this.EnableDisableButtons(currentSelectedList, true);
                this.onSelectedGameType(currentSelectedList);
            }
            else
            {
                this.EnableDisableButtons(currentSelectedList, false);
            }
        }
        else if(isTournamanet && !isPrivate)
        {
            // Tournaments are not split by player count; the whole list is stepped through.
            selectedList = currentList;
            if (this.currentList.Count != 0)
            {
                this.EnableDisableButtons(currentSelectedList, true);
                this.onSelectedGameType(currentSelectedList);
            }
            else
            {
                this.EnableDisableButtons(currentSelectedList, false);
            }
        }
        else if (isPrivate)
        {
            // Private tables call onSelectedGameType even when the list is empty, so the card's
            // text references are still rebound while the Bet and join controls are hidden.
            selectedList = currentList;
            if (currentList.Count != 0)
            {
                this.EnableDisablePrivateButtons(currentSelectedList, true);
                this.onSelectedGameType(currentSelectedList);
            }
            else
            {
                this.EnableDisablePrivateButtons(currentSelectedList, false);
                this.onSelectedGameType(currentSelectedList);
            }
        }


    }
}
