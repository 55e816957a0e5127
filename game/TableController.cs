/*
 * Fetches and caches the tournament, play-for-fun and cash table lists from ServerManager, checks
 * balances and the open-window limit before sending join, watch and private-table requests, and
 * opens game windows when the server answers. Server event handlers are attached in Start and
 * removed in OnDestroy. The two record-update handlers are attached only when a fun or cash list
 * is requested. Updates change the cached GameRecord objects in place and then ask the views to
 * redraw. ApplicationModel.gameBoards counts open game windows and goes up by one each time this
 * class opens one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Expects DashboardController, DashboardView and TableView components on the same GameObject,
/// fetched once in Start.
/// </summary>
public class TableController : MonoBehaviour
{
    private DashboardController dashController;
    private DashboardView dashView;
    private TableView tableView;

	/// <summary>
	/// List caches stay null until the first list response arrives; the update handlers test for
	/// null before looping.
	/// </summary>
	private ArrayList listOfTourna;
	private ArrayList listOfFun;
	private ArrayList listOfCash;

	/// <summary>
	/// Set before the user check in the join and watch paths, so it holds the record even when
	/// those calls return false. watchTableEvent and joinTournaTableDetail read it later.
	/// </summary>
	private GameRecord lastJoinGameRecord;

	public delegate void ReJoinTableEvent(ISFSObject sfsObject); 

	/// <summary>
	/// Raised after each window opened by reJoinTable or joinTournaTable, passing the raw server
	/// object for that table.
	/// </summary>
	public static event ReJoinTableEvent ReJoinTableEventer;

	static private String TAG = "TableController";
	// Use this for initialization
	void Start()
	{
		dashController = GetComponent<DashboardController>();
		dashView = GetComponent<DashboardView>();
 		tableView = GetComponent<TableView>();

		// Record-update events are not attached here. OnDestroy still removes them, and removing a
		// handler that was never added does nothing.
		ServerManager.WatchTableEventer += watchTableEvent;
		ServerManager.ReConnectTablesEventer += reJoinTable;
		ServerManager.JoinTournaTableEventer += joinTournaTable;
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void OnDestroy() {
		ServerManager.WatchTableEventer -= watchTableEvent;
		ServerManager.ReConnectTablesEventer -= reJoinTable;
		ServerManager.JoinTournaTableEventer -= joinTournaTable;
		ServerManager.GameRecordUpdate -= gameRecordUpdateEvent;
		ServerManager.GameRecordTournaUpdate -= gameRecordUpdateTournaEvent;
	}

	/**
	 *	FOR List of Tournaments
	**/
	public void listPlayForTourna(ServerManager.TournaList tournaList)
	{
		// The list is cached before the caller's callback runs, so getters and update handlers
		// called from that callback already see it.
		ServerManager.Instance.listPlayForTurna((ArrayList list,String error) => {
			listOfTourna = list;
			tournaList(list, error);
		},"1");
	}

	/**
	 *	FOR List of Play For Fun
	**/
	public void listPlayForFun(ServerManager.FunList funList)
	{
		// Removing before adding keeps at most one copy of this handler attached, however often
		// the list is requested. Fun-list requests attach the tournament update handler.
		ServerManager.GameRecordTournaUpdate -= gameRecordUpdateTournaEvent;
		ServerManager.Instance.listPlayForFun((ArrayList list,String error) => {
			listOfFun = list;
			funList(list, error);
		},"1");
		ServerManager.GameRecordTournaUpdate += gameRecordUpdateTournaEvent;
	}

	/**
	 *	FOR List of Play For Cash
	**/
	public void listPlayForCash(ServerManager.CashList cashList)
	{
		// Same remove-then-add pattern for the cash-list update handler.
		ServerManager.GameRecordUpdate -= gameRecordUpdateEvent;
		ServerManager.Instance.listPlayForCash((ArrayList list,String error) => {
			listOfCash = list;
			cashList(list, error);
		},"1");
		ServerManager.GameRecordUpdate += gameRecordUpdateEvent;
	}

	/// <summary>
	/// Getters return the cached list object itself, or null before any response.
	/// </summary>
	public ArrayList getListOfFun()
	{
		return listOfFun;
	}
	public ArrayList getListOfCash()
	{
		return listOfCash;
	}
	public ArrayList getListOfTourna()
	{
		return listOfTourna;
	}
	 
    /***********   JOIN TABLE PLAY   ***********/

    public bool joinTable(GameRecord gr) {
        // Returns false only when the dashboard has no user. It returns true in every other case,
        // including a null record, a refused join or an opened dialog, so true does not mean
        // joined.
        if (gr == null)
        {
            return true;
        }

        lastJoinGameRecord = gr;

        if (dashController.getUser() == null)
        {
            return false;
        }

		// Refuses once the number of open windows reaches ApplicationModel.MAX_GAMEBOARD.
		if (ApplicationModel.gameBoards >= ApplicationModel.MAX_GAMEBOARD) {
			dashView.openSimpleMessageDialog("You cannot open more than three game window.", true, false);
			return true;
		}

		// A minBuyin of exactly "0" means a fixed-bet join through a yes/no dialog. Any other
		// value goes through the buy-in amount dialog.
		if (gr.minBuyin == "0") {
			// Prefixing "0" lets null or empty strings parse as 0. For example, bet "25" becomes
			// "025" = 25, and an empty bet becomes "0" = 0, which never exceeds the balance.
			if(gr.gameType == "PFC" && (float.Parse("0" + gr.bet) > dashController.getUser().realChips)) {
				dashView.openSimpleMessageDialog("Oop's Your cash balances of INR "+dashController.getUser().realChips+" is not sufficient to join a game of the selected point value (INR "+gr.bet+")", true, false);
				return true;
			}
			if(gr.gameType == "PFF" && (float.Parse("0" + gr.bet) > dashController.getUser().playChips)) {
				dashView.openSimpleMessageDialog("You have not enough play chips for play this game.", true, false);
				return true;
			}

			// On confirm, the request uses tableView.selectedGameRecord as it stands at that
			// moment, not the gr checked above.
			dashView.openMessageDialog (() =>
			{
				gr = tableView.selectedGameRecord;
				// join the game room
				ServerManager.Instance.joinTable(gr, dashController.getUser().userid, 0, joinResponse);
				// The progress dialog opened here is closed by joinResponse when the server
				// answers.
				dashView.openSimpleMessageDialog("Joining Play Chip | " + gr.gameSubType + " | " + 
				gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
			} ,"Do you want to join Play Chip | " + gr.gameSubType + " | " + 
				gr.maxPlayer + " Player | " + gr.bet + " Bet Table?");
		
		} else {
			// With a buy-in, the balance is checked against the minimum buy-in rather than the
			// bet.
			if(gr.gameType == "PFC" && (float.Parse("0" + gr.minBuyin) > dashController.getUser().realChips)) {
				dashView.openSimpleMessageDialog("Oop's Your cash balances of INR "+dashController.getUser().realChips+" is not sufficient to join a game of the selected point value (INR "+gr.bet+")", true, false);
				return true;
			}
			if(gr.gameType == "PFF" && (float.Parse("0" + gr.minBuyin) > dashController.getUser().playChips)) {
				dashView.openSimpleMessageDialog("You have not enough play chips for play this game.", true, false);
				return true;
			}

			// Checks run in order: balance, minimum, then maximum. With minBuyin "100", maxBuyin
			// "1000" and realChips 500, an amount of 600 fails the balance check, 50 fails the
			// minimum, and 300 is sent.
			dashView.openBuyInDialog ( (amount) => {

				// check cash and play amount as per gametype
				if(gr.gameType == "PFC" && amount > dashController.getUser().realChips) {
					dashView.openSimpleMessageDialog("Please Enter an amount less then your balance.", true, false);
					return;
				}
				if(gr.gameType == "PFF" && amount > dashController.getUser().playChips) {
					dashView.openSimpleMessageDialog("Please Enter an amount less then your balance.", true, false);
					return;
				}
				if(float.Parse("0" + gr.minBuyin) > amount) {
					dashView.openSimpleMessageDialog("Please Enter Min Amount "+gr.minBuyin+" or greater.", true, false);
					return;
				}

				// cash limits
				if(float.Parse("0" + gr.maxBuyin) < amount) {
					dashView.openSimpleMessageDialog("Please Enter Max Amount "+gr.maxBuyin+" or less.", true, false);
					return;
				}
				// As with the fixed-bet path, the current table selection replaces the validated
				// record just before sending.
				gr = tableView.selectedGameRecord;
				// join the game room
				ServerManager.Instance.joinTable(gr, dashController.getUser().userid, amount, joinResponse);
				dashView.openSimpleMessageDialog("Joining Play Chip | " + gr.gameSubType + " | " + 
				gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
			} , gr, DashboardController.getUserStatic());
		}

		// The join itself finishes asynchronously in joinResponse.
		return true;
	}

	/// <summary>
	/// Callback for joinTable and joinPrivateTable requests; a null error means success. The window
	/// counter goes up before the window opens, so later limit checks include it.
	/// </summary>
	public void joinResponse(String groupid, String roomname, String error, GameRecord gr)
	{
		Debug.Log("*****joinResponse for open Window= error" + error);
		if (error == null)
		{
			dashView.hideDialogStanderd();

			ApplicationModel.gameBoards ++;
			GameWindowsController.openGameWindow (roomname, gr, null);
		}
		else
		{
			// On failure, both dialog kinds are closed before the server's error text is shown.
			dashView.hideDialogs();
			dashView.hideDialogStanderd();
			dashView.openSimpleMessageDialog("You have enter " + error, true, false);
		}
	}

	/***********   keep table open to watch   ***********/

	public bool watchTable(GameRecord gr) {
        // Same guards and return values as joinTable, but there is no balance check and no
        // confirmation. The request goes out immediately with amount 0, and the reply arrives
        // through watchTableEvent rather than a callback.
        if (gr == null)
        {
            return true;
        }

        lastJoinGameRecord = gr;
        
        if (dashController.getUser() == null)
        {
            return false;
        }

		if (ApplicationModel.gameBoards >= ApplicationModel.MAX_GAMEBOARD) {
			dashView.openSimpleMessageDialog("You cannot open more than three game window.", true, false);
			return true;
		}

        // join the game room
		ServerManager.Instance.watchTable(gr, dashController.getUser().userid, 0);
		dashView.openSimpleMessageDialog("Watch Request For Play Chip | " + gr.gameSubType + " | " + 
		gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);

		return true;
    }

	public void watchTableEvent(ISFSObject obj)
	{
		// Only the exact string "TRUE" counts as success. The window gets lastJoinGameRecord,
		// meaning whichever record the most recent join or watch call stored.
		if(obj.GetUtfString("RESULT") == "TRUE") {
			dashView.hideDialogStanderd();

			ApplicationModel.gameBoards ++;
			GameWindowsController.openGameWindow(obj.GetUtfString("ROOM_NAME"), lastJoinGameRecord, obj);
		} else {
			dashView.openSimpleMessageDialog("Sorry, Running table is not finding In this game, please choose another game for watch", true, false);
		}
	}

	/**
	 *	Games will capture only when Dashboard is open 
	 * 
	**/
	public void gameRecordUpdateEvent(SFSObject objIn)
	{
		// Picks the fun or cash cache by GAME_TYPE, finds the first record whose gameId matches,
		// and updates it in place. Other game types and unknown ids are ignored.
		ISFSObject msgObj = objIn;
		string upGameId = msgObj.GetUtfString("GAME_ID");
		if(msgObj.GetUtfString("GAME_TYPE") == "PFF") 
		{
			for(int i = 0; listOfFun != null && i < listOfFun.Count; i++)
			{
				GameRecord gr = (GameRecord)listOfFun[i];
				if(upGameId == gr.gameId) {
					// Concatenating with "" turns a null field into an empty string.
					gr.status = "" + msgObj.GetUtfString("TABLE_STATUS");
					// regTable becomes the length of the player list as text; three names give
					// "3".
					gr.regTable = "" + msgObj.GetSFSArray("GROUP_PLAYER_LIST").Count;
					gr.totalPlayer = "" + msgObj.GetUtfString("GROUP_PLAYER_COUNT");

					ISFSArray sfsArr = (SFSArray)msgObj.GetSFSArray("GROUP_PLAYER_LIST");
					// All six slots are cleared first so players who left do not remain. gr.users
					// must have at least six entries and at least as many as the incoming player
					// list.
					for(int k = 0; k < 6; k++ ) {
						gr.users[k] = "";
					}
					for(int k = 0; k < sfsArr.Count; k++ ) {
						gr.users[k] = sfsArr.GetUtfString(k);
					}

					// Views redraw from the mutated cached records; no new list is fetched.
					tableView.updateTableUsers();
					dashView.refreshFunList();
					break;
				}
			}
		} 
		else if(msgObj.GetUtfString("GAME_TYPE") == "PFC") 
		{
			// Cash branch mirrors the fun branch against the cash cache.
			for (int i = 0; listOfCash != null && i < listOfCash.Count; i++)
			{
				GameRecord gr = (GameRecord)listOfCash[i];

				if(upGameId == gr.gameId) {
					gr.status = "" + msgObj.GetUtfString("TABLE_STATUS");
					gr.regTable = "" + msgObj.GetSFSArray("GROUP_PLAYER_LIST").Count;
					gr.totalPlayer = "" + msgObj.GetUtfString("GROUP_PLAYER_COUNT");

					ISFSArray sfsArr = (SFSArray)msgObj.GetSFSArray("GROUP_PLAYER_LIST");
					for(int k = 0; k < 6; k++ ) {
						gr.users[k] = "";
					}
					for(int k = 0; k < sfsArr.Count; k++ ) {
						gr.users[k] = sfsArr.GetUtfString(k);
					}

					tableView.updateTableUsers();
					dashView.refreshCashList();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Matches on tournaId and overwrites the record's fields and its stored server object. status
	/// is assigned twice, and the later raw value without the "" prefix is the one kept.
	/// </summary>
	public void gameRecordUpdateTournaEvent(ISFSObject objIn)
	{
		ISFSObject msgObj = objIn;
		string upGameId = msgObj.GetUtfString("TOURNAMENT_ID");

		for (int i = 0; listOfTourna != null && i < listOfTourna.Count; i++)
		{
			GameRecord gr = (GameRecord)listOfTourna[i];

			if(upGameId == gr.tournaId) {
				gr.status = "" + msgObj.GetUtfString("TOURNAMENT_STATUS");
				gr.totalPlayer = "" + msgObj.GetUtfString("GROUP_PLAYER_COUNT");
				gr.bet = objIn.GetUtfString("TOURNAMENT_ENTRY");
				gr.maxPlayer = objIn.GetUtfString("TOURNAMENT_MAX_PLAYERS");
				gr.regTable = objIn.GetUtfString("TOURNAMENT_REGISTERED_PLAYER_COUNT");
				gr.cashPrize = objIn.GetUtfString("TOURNAMENT_CASH_PRIZE");
				gr.startDate = objIn.GetUtfString("TOURNAMENT_DATE_TIME");
				gr.description = objIn.GetUtfString("TOURNAMENT_DESCRIPTION");
				gr.status = objIn.GetUtfString("TOURNAMENT_STATUS");
				gr.gameRegDate = objIn.GetUtfString("TOURNAMENT_REG_START_DATE");
				gr.ISFSObject = objIn;
				
				// A status of "8" drops the record from the cache. The loop breaks right after, so
				// the shifted indices are never visited.
				if(gr.status == "8" ) {
					listOfTourna.RemoveAt(i);
				}

				dashView.refreshTournaList();
				break;
			}
		}
	}

    /// <summary>
    /// Handles the reconnect list. A missing or empty DISCONNECTED_ROOM_LIST leaves all tables and
    /// closes the disconnect dialog. Otherwise it rebuilds a GameRecord for each entry, opens a
    /// window for it and raises ReJoinTableEventer, with no window-limit check.
    /// </summary>
    public void reJoinTable(ISFSObject obj)
    {
		ISFSArray arr = obj.GetSFSArray("DISCONNECTED_ROOM_LIST");

		if (arr == null || arr.Size() == 0) {
            GameWindowsController.leaveTableAll();
			DialogDisconnectView.hide ();
			DialogDisconnectView.interactable(true);
			return;
		}

		for (int i = 0; i < arr.Size(); i++)
		{
			ISFSObject bObj = arr.GetSFSObject(i);
			GameRecord gr = new GameRecord();
			gr.gameType = bObj.GetUtfString("GAME_TYPE");
			gr.gameSubType = bObj.GetUtfString("GAME_SUB_TYPE");
			gr.gameCategoryType = bObj.GetUtfString("GAME_CATEGORY_TYPE");
			gr.bet = bObj.GetUtfString("BET");
			gr.maxPlayer = bObj.GetUtfString("MAX_PLAYERS");
			// The reconnect payload has no minimum player count, so it is fixed at "2".
			gr.minPlayer = "2";
			gr.gameId = bObj.GetUtfString("GAME_ID");
			gr.cashPrize = bObj.GetUtfString("CASH_PRIZE");
			gr.maxBuyin = bObj.GetUtfString("MAX_BUY_IN");
			gr.minBuyin = bObj.GetUtfString("MIN_BUY_IN");

			gr.tournaId = bObj.GetUtfString("TOURNAMENT_ID");

			gr.roomName = bObj.GetUtfString("ROOM_NAME");

			// JOIN NORMAL TABLE AFTER DISCONNECTED
			String categoryType = bObj.GetUtfString("GAME_CATEGORY_TYPE");
			String roomName = bObj.GetUtfString("ROOM_NAME");

			// Tournament entries open their window under TOURNAMENT_ID instead of ROOM_NAME.
			if("TOURNAMENT".Equals(categoryType)) {
				roomName = bObj.GetUtfString("TOURNAMENT_ID");
			}

			dashView.hideDialogStanderd();
			ApplicationModel.gameBoards ++;
			GameWindowsController.openGameWindow(roomName, gr, null);
			if(ReJoinTableEventer != null) {
				ReJoinTableEventer(bObj);
			}
		}
    }

	/// <summary>
	/// Builds a record from a server-pushed tournament join. gameId and tournaId both come from
	/// TOURNAMENT_ID, and maxPlayer is fixed at "6". The window is named by the tournament id, then
	/// ReJoinTableEventer fires with the same object.
	/// </summary>
	public void joinTournaTable(ISFSObject  iObj)
	{
		GameRecord gr = new GameRecord();
		gr.gameType = iObj.GetUtfString("GAME_TYPE");
		gr.gameCategoryType = iObj.GetUtfString("GAME_CATEGORY_TYPE");
		gr.gameSubType = iObj.GetUtfString("GAME_SUB_TYPE");
		gr.bet = iObj.GetUtfString("TOURNAMENT_ENTRY");
		gr.maxPlayer = "6";
		gr.minPlayer = "2";

		gr.gameId = iObj.GetUtfString("TOURNAMENT_ID");
		gr.cashPrize = iObj.GetUtfString("CASH_PRIZE");
		gr.maxBuyin = iObj.GetUtfString("MAX_BUY_IN");
		gr.minBuyin = iObj.GetUtfString("MIN_BUY_IN");
		gr.tournaId = iObj.GetUtfString("TOURNAMENT_ID");
		gr.roomName = iObj.GetUtfString("ROOM_NAME");

		dashView.hideDialogStanderd();
		ApplicationModel.gameBoards ++;
		GameWindowsController.openGameWindow(iObj.GetUtfString("TOURNAMENT_ID"), gr, null);
		if(ReJoinTableEventer != null) {
			ReJoinTableEventer(iObj);
		}
	}

	/***** PRIVATE TABLE *****/

	public bool joinPrivateTable(GameRecord gr) {
		// Asks for a passcode first, with no null check on gr. The overload is called only when
		// the input has more than three characters; shorter input does nothing. "No" closes both
		// dialog kinds.
		if (dashController.getUser() == null)
		{
			return false;
		}
		if (ApplicationModel.gameBoards >= ApplicationModel.MAX_GAMEBOARD) {
			dashView.openSimpleMessageDialog("You cannot open more than three game window.", true, false);
			return true;
		}

		DialogInputView dInput = dashView.openInputDialog ("Join this table, Please enter passcode which shared via sms, notification or email", "Passcode", true);
		dInput.SetupDelegateCallback (() =>
			{
				String passcode = dInput.getInputValue();
				if(passcode.Length > 3) {
					joinPrivateTable(gr, passcode);
				};
			});
		dInput.SetupDelegateCallbackNo(() =>
			{
				dashView.hideDialogStanderd();
				dashView.hideDialogs();
			});

		return true;
	}

	/// <summary>
	/// Same flow as joinTable, except the request goes through ServerManager.joinPrivateTable with
	/// the passcode and no user id.
	/// </summary>
	public bool joinPrivateTable(GameRecord gr, string passcode) {

		if (gr == null)
		{
			return true;
		}

        lastJoinGameRecord = gr;

        if (dashController.getUser() == null)
        {
            return false;
        }

		if (ApplicationModel.gameBoards >= ApplicationModel.MAX_GAMEBOARD) {
			dashView.openSimpleMessageDialog("You cannot open more than three game window.", true, false);
			return true;
		}

		if (gr.minBuyin == "0") {
			if(gr.gameType == "PFC" && (float.Parse("0" + gr.bet) > dashController.getUser().realChips)) {
				dashView.openSimpleMessageDialog("Oop's Your cash balances of INR "+dashController.getUser().realChips+" is not sufficient to join a game of the selected point value (INR "+gr.bet+")", true, false);
				return true;
			}
			if(gr.gameType == "PFF" && (float.Parse("0" + gr.bet) > dashController.getUser().playChips)) {
				dashView.openSimpleMessageDialog("You have not enough play chips for play this game.", true, false);
				return true;
			}

			dashView.openMessageDialog (() =>
				{
					// The current table selection is read at confirm time, as in joinTable.
					gr = tableView.selectedGameRecord;
					// join the game room
					ServerManager.Instance.joinPrivateTable(gr, 0, passcode , joinResponse);
					dashView.openSimpleMessageDialog("Joining Play Chip | " + gr.gameSubType + " | " + 
						gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
				} ,"Do you want to join Play Chip | " + gr.gameSubType + " | " + 
				gr.maxPlayer + " Player | " + gr.bet + " Bet Table?");

		} else {
			if(gr.gameType == "PFC" && (float.Parse("0" + gr.minBuyin) > dashController.getUser().realChips)) {
				dashView.openSimpleMessageDialog("Oop's Your cash balances of INR "+dashController.getUser().realChips+" is not sufficient to join a game of the selected point value (INR "+gr.bet+")", true, false);
				return true;
			}
			if(gr.gameType == "PFF" && (float.Parse("0" + gr.minBuyin) > dashController.getUser().playChips)) {
				dashView.openSimpleMessageDialog("You have not enough play chips for play this game.", true, false);
				return true;
			}

			dashView.openBuyInDialog ( (amount) => {

					// check cash and play amount as per gametype
					if(gr.gameType == "PFC" && amount > dashController.getUser().realChips) {
						dashView.openSimpleMessageDialog("Please Enter an amount less then your balance.", true, false);
						return;
					}
					if(gr.gameType == "PFF" && amount > dashController.getUser().playChips) {
						dashView.openSimpleMessageDialog("Please Enter an amount less then your balance.", true, false);
						return;
					}
					if(float.Parse("0" + gr.minBuyin) > amount) {
						dashView.openSimpleMessageDialog("Please Enter Min Amount "+gr.minBuyin+" or greater.", true, false);
						return;
					}

					// cash limits
					if(float.Parse("0" + gr.maxBuyin) < amount) {
						dashView.openSimpleMessageDialog("Please Enter Max Amount "+gr.maxBuyin+" or less.", true, false);
						return;
					}
					// The current selection is read again here after the amount checks pass.
					gr = tableView.selectedGameRecord;
					// join the game room
					ServerManager.Instance.joinPrivateTable(gr, amount, passcode, joinResponse);
					dashView.openSimpleMessageDialog("Joining Play Chip | " + gr.gameSubType + " | " + 
						gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
				} , gr, DashboardController.getUserStatic());
		}

		return true;
	}





	//:********************:ITournament Table Start:***********************:=>\\
	// Join Tournament table
	/***********   joinTournaTable to join table   ***********/
	public bool joinTournaTableDetail(GameRecord gr) {
		// Same guards as joinTable, then opens a table-detail window for gr.gameId. Unlike the
		// join paths, it does not increment gameBoards.
		if (gr == null)
		{
			return true;
		}

        lastJoinGameRecord = gr;

        if (dashController.getUser() == null)
        {
            return false;
        }

		if (ApplicationModel.gameBoards >= ApplicationModel.MAX_GAMEBOARD) {
			dashView.openSimpleMessageDialog("You cannot open more than three game window.", true, false);
			return true;
		}
		dashView.hideDialogStanderd();
		GameWindowsController.openTableDetailWindow (gr.gameId, lastJoinGameRecord, null);
		return true;

	}
	//:********************:ITournament Table End:***********************:<=\\

	// SEARCH PRIVATE TABLE
	public void findPrivateTable(String tableId) {
		// Sends the table id under PRIVATE_TABLE_ID; this class does not handle any reply.
		SFSObject sObj = new SFSObject();
		sObj.PutUtfString("PRIVATE_TABLE_ID", tableId);
		ServerManager.Instance.searchPrivateTable (sObj);
	}
}
