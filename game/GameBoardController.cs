/*
 * Drives one card table's client side: a server dispatcher calls the public *Event methods with
 * SmartFox ISFSObject payloads, and this controller updates its state and forwards the data to
 * GameBoardView, the dialogs, the seat views and the info panel. Player actions (pick, discard,
 * show, drop, chat, rebuy) go the other way: the matching *Request methods stamp room, game type,
 * category and tournament id onto a payload and send it through ServerManager. gameRecord,
 * userList and the card fields are shared by every handler. setGameRecord must run before Start,
 * because Start reads gameRecord straight away. Most timers run as coroutines on
 * Animations.Instance rather than on this component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using Sfs2X.Entities.Data;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


/// <summary>
/// Each handler sets gameState to the phase it announces: 0 waiting for players, 1 waiting for
/// start, 2 cut for seat, 3 dealing, 4 card picked, 5 player turn, 6 bank timer, 7 disconnect, 9
/// validating, 10 show, 11 pack, 12 waiting for result, 13 result, 14 waiting for next game, 15
/// quit.
/// </summary>
public class GameBoardController : MonoBehaviour {
	private const string TAG = "GameBoardController ";
	public GameObject tournaDetailDialogView;
	/// <summary>
	/// Callback stored by requestDiscardCards and invoked by discardCardEvent when the server
	/// returns that player's discards; playerTurnEvent reissues the request with the same callback.
	/// </summary>
	private DiscardedCardEvent discardedCarder;
    //To open saveBet/Split GUI
    public SaveBetSplitView saveBetSplitView;
    /// <summary>
    /// Set only through setGameRecord; read by Start and by nearly every request builder, so it
    /// must be assigned before this component starts.
    /// </summary>
    private GameRecord gameRecord;
    //game main GUI component
    private GameBoardView view;
	public CutForSeatView cutView;
	public DialogsGamePlay dialogGames;//public only for controll popups
	private DialogBottomChats dialogBottomChats;
	private TournaDetailDialog tournaDetailDialog;
	public GameObject gameInfo;
	public GameObject[] playerSeat;
	private GameInfoView gameInfoView;
	public GameObject settingViewGameObject;
	public SettingView settingView;
	/// <summary>
	/// Stored by setInitTimer; nothing in this class reads it.
	/// </summary>
	private int timerSeconds;
	/// <summary>
	/// Countdown coroutine for the pre-game wait, kept so the next state event or OnDestroy can
	/// stop it.
	/// </summary>
	private Coroutine timerCoroutine;
	/// <summary>
	/// Elapsed-game clock started by cardDistributetEvent and waitForReSetupWindow; each start
	/// first stops the previous one so only one clock writes the panel.
	/// </summary>
	public Coroutine topLeftTimerCoroutine;

	/// <summary>
	/// Player rows from the server, rotated by rearrangeUserList so the local user comes first;
	/// seat views and updateUserChipsEvent depend on that order.
	/// </summary>
	private ISFSArray userList;
	private ISFSArray cards;
	/// <summary>
	/// The local user's index in the server's own order, used to rotate the cut-for-seat cards the
	/// same way as the seats.
	/// </summary>
	private int userPositionAtServerList;
	private ISFSObject cutCardObj;
	private ISFSObject dummyCard;
	/// <summary>
	/// Card object the server reports as picked this turn; handlers reset it to null between phases
	/// and mark it with "NONE_USER" once the turn is over.
	/// </summary>
	private ISFSObject deckCardForPick;
	private ISFSObject lastDiscardedCard;
	/// <summary>
	/// Must be set through setCurrentPickedCard before showCardRequest, pickDeckCard or
	/// finishPlayerTurnRequest, which all write into or send it.
	/// </summary>
	private ISFSObject currentPickedCard;
	private GameObject cardSelected;
	/// <summary>
	/// Card GameObjects the user has tapped, in tap order; its count decides which action buttons
	/// userCardsClick enables.
	/// </summary>
	private ArrayList cardSelectedList;
	private string roomName;
	private bool isShowCardByCurrentUser;
	private byte gameState;
	/// <summary>
	/// Non-null exactly when this window is watching rather than playing; isSpectatorUser and the
	/// early returns in several handlers test it.
	/// </summary>
	private ISFSObject spectatorIsfsObject;
	public User currentUser;
	public GameObject discardCardOpen;
	private bool tabEnable;
	public int lastLagValue;

	public Transform LeftPannel;

	private Vector3 intialPositionLeftPannel;

	/// <summary>
	/// Countdown that writes into the open confirm dialog; stopped and replaced whenever a new
	/// rematch or rejoin dialog opens, and stopped by that dialog's buttons.
	/// </summary>
	private Coroutine dialogTimerCoroutine;
	/// <summary>
	/// Player index last passed to requestDiscardCards.
	/// </summary>
	private int index;
    private int counter;
    /// <summary>
    /// Seconds left in the pre-game countdown; the loop in checkDialogGameForWaitForGameStartEvent
    /// counts it down to zero.
    /// </summary>
    private int seconds;
    private Coroutine saveBetSplitCoroutine;

    public delegate void CallMethodDelegate(ISFSObject sfsObject);
    public delegate void TimerSecondsEvent(int seconds);
    public event TimerSecondsEvent timerSecondsEvent;
    public delegate void DiscardedCardEvent(ISFSObject param);
    /// <summary>
    /// Caches sibling components, fills the info panel from gameRecord, hides every seat until a
    /// player list arrives and subscribes to the network join-back and lag events that OnDestroy
    /// later removes.
    /// </summary>
    private void Start () {
		intialPositionLeftPannel = LeftPannel.position;
		view = GetComponent<GameBoardView> ();
		cutView = GetComponent<CutForSeatView> ();
		dialogGames = GetComponent<DialogsGamePlay> ();
		settingView = settingViewGameObject.GetComponent<SettingView> ();
		gameInfoView = gameInfo.GetComponent<GameInfoView> ();
		dialogBottomChats = GetComponent<DialogBottomChats> ();
		tournaDetailDialog = tournaDetailDialogView.GetComponent<TournaDetailDialog> ();
		gameInfoView.setBet (gameRecord.bet);
		gameInfoView.setGameId (gameRecord.gameId);
		gameInfoView.setGameSubType (gameRecord.gameSubType);
		gameInfoView.setGameType (gameRecord.gameType);
		gameInfoView.setPrize (string.Empty);
		gameInfoView.setTimer ("00:00");
		currentUser = view.dashView.controller.getUser ();
		// For sub type "PRJ" the prize field is switched off, and updateGameId shows the game id
		// without the counter suffix for this sub type.
		if (gameRecord.gameSubType == "PRJ") {
			gameInfoView.prizeEnable (false);
		}
		cardSelectedList = new ArrayList ();
		// Seats start hidden; seattingPlayerUpdate turns on only the ones that have a player.
		for (int i = 0; i < playerSeat.Length; i++) {
			GameObject us = playerSeat [i];
			us.SetActive (false);
		}
		view.init (gameRecord);

		updateGameId ("Initialize");

		dialogGames.openUnTouchable ();
		new WaitForSeconds (0.5f);
		dialogGames.openUnTouchable ();

		// Subscribed here rather than in OnEnable, so these two handlers stay attached while the
		// window is disabled and are removed only in OnDestroy.
		ServerManager.JoinBackEventer += joinBackEvent;

		ServerManager.LegValueEventer += legValueEvent;
	}

	private void Update () {
		
	}

	/// <summary>
	/// The two timer coroutines run on Animations.Instance, so destroying this object does not end
	/// them; they are stopped here explicitly, and only when that host still exists.
	/// </summary>
	public void OnDestroy () {
		CardClick.OnCardClickEventer -= userCardsClick;
		if (timerCoroutine != null && Animations.Instance != null) {
			Animations.Instance.StopCoroutine (timerCoroutine);
		}
		if (topLeftTimerCoroutine != null && Animations.Instance != null) {
			Animations.Instance.StopCoroutine (topLeftTimerCoroutine);
		}
		ServerManager.JoinBackEventer -= joinBackEvent;
		ServerManager.LegValueEventer -= legValueEvent;
	}

	/// <summary>
	/// Card clicks and drag starts are handled only while the window is enabled; OnDisable removes
	/// the same two handlers.
	/// </summary>
	public void OnEnable () {
		CardClick.OnCardClickEventer += userCardsClick;
		DragOrderObject.DragStartEventer += dragStartEvent;
		Debug.Log ("Enable From GameBoardController******************************************");
		tabEnable = true;
		Application.runInBackground = true;
	}

	public void OnDisable () {
		CardClick.OnCardClickEventer -= userCardsClick;
		DragOrderObject.DragStartEventer -= dragStartEvent;
		Debug.Log ("Disable From GameBoardController******************************************");
		tabEnable = false;
		Application.runInBackground = true;
	}

	public void leaveTable () {
		ServerManager.Instance.leaveTable (gameRecord, GameWindowsController.activeGameWindowId, ApplicationModel.userId);
	}

	/// <summary>
	/// Maps a lag reading to one of four signal levels by splitting MAX_LAG_VALUE into thirds. With
	/// a maximum of 300 the segment is 100: lag 300 or more gives level 1, 200 to 299 gives 2, 100
	/// to 199 gives 3, and below 100 gives 4.
	/// </summary>
	public void legValueEvent (int lagValue) {
		lastLagValue = lagValue;
		int segment = Constants.Application.MAX_LAG_VALUE / 3;
		if (lagValue >= Constants.Application.MAX_LAG_VALUE) {
			view.updateSignal (1);
		} else if (lagValue >= segment * 2) {
			view.updateSignal (2);
		} else if (lagValue >= segment) {
			view.updateSignal (3);
		} else {
			view.updateSignal (4);
		}
	}

	public void leaveTableResponse () {
	}

	/// <summary>
	/// Tells the left panel to show discards first, then slides it to the world origin over one
	/// second; closeLeftPannel returns it to the position saved in Start.
	/// </summary>
	public void openLeftPannel () {
		LeftPannelController.ins.onDiscardClick ();
		LeftPannel.DOMove (Vector3.zero, 1f);
	}

	public void closeLeftPannel () {
		LeftPannel.DOMove (intialPositionLeftPannel, 1f);
	}
    /**
     * Join back event
     **/
    public void joinBackEvent (ISFSObject param) {
		Debug.Log ("Join Res============" + param.GetDump ());
		if (isSpectatorUser ()) {
			return;
		}
		if (param.GetUtfString ("OPCODE") == "200" && param.GetUtfString ("IS_JOIN_BACK") == "0") {
			dialogGames.openSelfDialog (delegate {
				ServerManager.Instance.joinBack = true;
			}, "Network is slow. Now you'r in auto play mode.", false);
		} else if (param.GetUtfString ("OPCODE") == "200" && param.GetUtfString ("IS_JOIN_BACK") == "1") {
			dialogGames.closeSelfDialog ();
		}
	}

	public void setGameRecord (GameRecord gameRecord) {
		this.gameRecord = gameRecord;
	}

	/// <summary>
	/// Besides storing the room name, every call sends a game-setting request, and the state
	/// handlers call this on each event, so settings are requested again on every such event.
	/// </summary>
	public void setRoomId (string roomName) {
		this.roomName = roomName;
		ISFSObject param = new SFSObject ();
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("USER_ID", ApplicationModel.userId);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		Debug.Log ("setRoomId " + param.GetDump ());
		updateGameId ("Initialize");
		ServerManager.Instance.getGameSettingRequest (param);
	}

	public string getRoomName () {
		return roomName;
	}

	public GameRecord getGameRecord () {
		return gameRecord;
	}

	/// <summary>
	/// Counts up from startFromSeconds once a second and writes zero-padded minutes and seconds;
	/// 125 shows "02:05". It never ends on its own, so the caller must stop it through the stored
	/// coroutine.
	/// </summary>
	private IEnumerator Timer (int startFromSeconds = 0) {
		while (true) {
			int min = startFromSeconds / 60;
			int sec = startFromSeconds % 60;
			gameInfoView.setTimer ((min > 9 ? "" + min : "0" + min) + ":" + (sec > 9 ? "" + sec : "0" + sec));
			++startFromSeconds;
			yield return new WaitForSeconds (1f);
		}
	}

	public void setInitTimer (int time) {
		timerSeconds = time;
	}

	/// <summary>
	/// Runs a dispatcher-supplied handler once dialogGames is available, polling every 2 seconds at
	/// most 10 times; after about 20 seconds without it the handler is never called.
	/// </summary>
	public IEnumerator callMethod (CallMethodDelegate methodname, ISFSObject obj) {
        counter = 0;
        if (ServerManager.Instance != null)
        {
            while (dialogGames == null)
            {
                yield return new WaitForSeconds(2f);
                counter++;
                Debug.Log("dialogGames= Is Null=" + counter);
                if (counter >= 10)
                {
                    break;
                }
            }
            if (dialogGames == null)
            {
                yield break;
            }
            methodname(obj);
            string gameCatType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
            string roomName = obj.GetUtfString ("ROOM_NAME");
            if (gameCatType != null && gameCatType == "TOURNAMENT") {
                roomName = obj.GetUtfString ("TOURNAMENT_ID");
            }
        }
        else
        {
            yield return null;
        }
	}

	/// <summary>
	/// Resets the round to the waiting-for-players phase: clears the pick card, stops the pre-game
	/// countdown and replaces the player list from the payload.
	/// </summary>
	public void waitForPlayerEvent (ISFSObject obj) {
		gameState = 0;
		deckCardForPick = null;
		if (timerCoroutine != null) {
			Animations.Instance.StopCoroutine (timerCoroutine);
		}
		seconds = 20;
		new WaitForSeconds (1f);
		setRoomId (obj.GetUtfString ("ROOM_NAME"));
		gameRecord.roomName = obj.GetUtfString ("ROOM_NAME");
		userList = obj.GetSFSArray ("GAME_USER_LIST");
        Animations.Instance.StartCoroutine(checkDialogGameForWaitForPlayerEvent(obj.GetUtfString ("RESULT_MESSAGE")));
		// During a tournament level gap a break countdown starts; the "0" prefix makes a missing
		// value parse as 0. With max 300 and timer 120 the break shows 180 seconds, and a max
		// below 1 skips the break display.
		if (obj.GetUtfString ("GAME_CATEGORY_TYPE") == "TOURNAMENT" && obj.GetUtfString ("STATE_MODE") == "TOURNAMENT_LEVEL_GAP") {
			int timeLimit = int.Parse ("0" + obj.GetUtfString ("STATE_MODE_MAX_TIME"));
			if (timeLimit < 1) {
				return;
			}
			gameInfoView.setCurrentLevel ("Break");
			int runTime = int.Parse ("0" + obj.GetUtfString ("STATE_TIMER"));
			Debug.Log ("Break Start......" + (timeLimit - runTime));
			Animations.Instance.StartCoroutine (gameInfoView.startTimerLevel (timeLimit - runTime));
		}
	}
    /**
     * wait for plyer event called for check dialog gameplay is null or not in case if dialog is null then wait for not null
     **/
    private IEnumerator checkDialogGameForWaitForPlayerEvent(string msg)
    {
        // A spectator gets a leave-table dialog here and nothing else runs.
        if (isSpectatorUser())
        {
            dialogGames.openConfirmDialog(delegate
            {
                view.leaveTable();
            }, "This table has been finished. Choose another table for watch", false);
            yield break;

        }
        while (dialogGames == null)
        {
            yield return new WaitForSeconds(0.5f);
        }
        string messageStr = msg == null ? "Please wait till another player(s) joins." : msg;
        view.resetView();
        seattingPlayerUpdate();
        dialogGames.openMobSimpleMessageDialog(messageStr,false, false, true);
        cutView.hideCards();        
        gameRecord.gameUniqueId = "Initialize";
        updateGameId(gameRecord.gameUniqueId);
        gameInfoView.setGameId(gameRecord.gameUniqueId + "-" + gameRecord.counter);
        gameInfoView.setPrize(string.Empty);
        gameInfoView.setTimer("00:00");
        dialogBottomChats.hideAllDialog();
    }
    /// <summary>
    /// Replaces the player list and redraws the seats; for a spectator the card setup is replayed
    /// once, and CURRENT_GAME_STATE is then set to "0" so later list updates skip it.
    /// </summary>
    public void playerListUpdateEvent (ISFSObject obj) {
		userList = obj.GetSFSArray ("GAME_USER_LIST");
		seattingPlayerUpdate ();
		spectatorSetup (spectatorIsfsObject);
		if (spectatorIsfsObject != null) {
			spectatorIsfsObject.PutUtfString ("CURRENT_GAME_STATE", "0");
		}
	}

	/// <summary>
	/// Merges fresh fields into existing rows matched by USER_NAME instead of replacing the list,
	/// which keeps the rotated order and the seat layout. A name not already in userList is not
	/// added; if userList is still null the new list is taken as it is.
	/// </summary>
	public void playerListUpdateDataEvent (ISFSObject obj) {
		Debug.Log ("GameBoardController waitForPlayerEvent=" + obj);
		ISFSArray newUserList = obj.GetSFSArray ("GAME_USER_LIST");
	
		for (int i = 0; i < newUserList.Count; i++) {
			ISFSObject row = newUserList.GetSFSObject (i);
			string userName = row.GetUtfString ("USER_NAME");

			if (userList == null) {
				userList = newUserList;
			}
			for (int j = 0; j < userList.Count; j++) {
				ISFSObject existingRow = userList.GetSFSObject (j);
				if (userName == existingRow.GetUtfString ("USER_NAME")) {
					existingRow.PutUtfString ("TOURNAMENT_PLAYER_CHIPS", row.GetUtfString ("TOURNAMENT_PLAYER_CHIPS"));
					existingRow.PutUtfString ("USER_STATUS", row.GetUtfString ("USER_STATUS"));
					existingRow.PutUtfString ("REALS_CHIPS", row.GetUtfString ("REALS_CHIPS"));
					existingRow.PutUtfString ("TOURNAMENT_PLAYER_STATUS", row.GetUtfString ("TOURNAMENT_PLAYER_STATUS"));
					existingRow.PutUtfString ("IS_DEALER", row.GetUtfString ("IS_DEALER"));
					existingRow.PutUtfString ("USER_ID", row.GetUtfString ("USER_ID"));
					existingRow.PutUtfString ("USER_NAME", row.GetUtfString ("USER_NAME"));
					existingRow.PutUtfString ("USER_PROFILE_PIC_URL", row.GetUtfString ("USER_PROFILE_PIC_URL"));
					existingRow.PutUtfString ("TOURNAMENT_PLAYER_RANK", row.GetUtfString ("TOURNAMENT_PLAYER_RANK"));
					existingRow.PutUtfString ("PLAY_CHIPS", row.GetUtfString ("PLAY_CHIPS"));
					existingRow.PutUtfString ("USER_INDEX", row.GetUtfString ("USER_INDEX"));
					existingRow.PutUtfString ("TOURNAMENT_USER_REG_DATE", row.GetUtfString ("TOURNAMENT_USER_REG_DATE"));
					existingRow.PutUtfString ("TABLE_CHIPS", row.GetUtfString ("TABLE_CHIPS"));
					existingRow.PutUtfString ("RESULT_TEXT", row.GetUtfString ("RESULT_TEXT"));
					existingRow.PutUtfString("USER_LEVEL", row.GetUtfString("USER_LEVEL"));
					break;
				}
			}
		}
		updatePlayerInfo ();
		spectatorSetup (spectatorIsfsObject);
		if (spectatorIsfsObject != null) {
			spectatorIsfsObject.PutUtfString ("CURRENT_GAME_STATE", "0");
		}
	}

	/// <summary>
	/// Refreshes name, picture, chips, dealer flag and rank on each seat found by user name,
	/// without changing which seats are shown; every listed name must have a seat in the view.
	/// </summary>
	public void updatePlayerInfo () {
		for (int i = 0; i < userList.Size (); i++) { 
			ISFSObject userStat = userList.GetSFSObject (i);
			GameObject us = view.userSeatByName (userStat.GetUtfString ("USER_NAME"));
			GameUserView gameUserView = us.GetComponent<GameUserView> ();
			gameUserView.setUserName (userStat.GetUtfString ("USER_NAME"));
			gameUserView.setProfileUrl (userStat.GetUtfString ("USER_PROFILE_PIC_URL"));
			gameUserView.setUserTableChips (userStat.GetUtfString ("TABLE_CHIPS"));
			gameUserView.setDealer (bool.Parse (userStat.GetUtfString ("IS_DEALER") == null ? "false" : userStat.GetUtfString ("IS_DEALER")));
			gameUserView.setUserRank ("" + userStat.GetUtfString ("TOURNAMENT_PLAYER_RANK"));
		}
	}

	/// <summary>
	/// Stores the room and player list, then starts the start countdown in timerCoroutine so the
	/// next phase event can cancel it; STATE_MODE_MAX_TIME falls back to 20 when absent.
	/// </summary>
	public void waitForGameStartEvent (ISFSObject obj) {
		gameState = 1;
		deckCardForPick = null;
		if (timerCoroutine != null) {
			Animations.Instance.StopCoroutine (timerCoroutine);
		}
		setRoomId (obj.GetUtfString ("ROOM_NAME"));
		gameRecord.roomName = obj.GetUtfString ("ROOM_NAME");
		userList = obj.GetSFSArray ("GAME_USER_LIST");
		timerCoroutine = Animations.Instance.StartCoroutine (checkDialogGameForWaitForGameStartEvent (int.Parse (obj.GetUtfString ("STATE_TIMER")), int.Parse (obj.GetUtfString ("STATE_MODE_MAX_TIME") == null ? "20" : obj.GetUtfString ("STATE_MODE_MAX_TIME")), obj.GetUtfString ("RESULT_MESSAGE")));
		if (cutView != null) {
			cutView.hideCards ();
		}
	}
    /**
     * check dialog gameplay if it is null then wail for not null
     **/
    private IEnumerator checkDialogGameForWaitForGameStartEvent (int sec, int maxStateTime = 20, string msg = "") {
		while (dialogGames == null) {
			yield return new WaitForSeconds (0.5f);
		}
        dialogBottomChats.hideAllDialog();
		gameRecord.gameUniqueId = "Initialize";
		updateGameId (gameRecord.gameUniqueId);
		gameInfoView.setGameId (gameRecord.gameUniqueId + "-" + gameRecord.counter);
		gameInfoView.setPrize (string.Empty);
		gameInfoView.setTimer ("00:00");
		string messageStr = msg == null || msg == string.Empty ? "Game will start in" : msg;

		view.resetView ();
		seattingPlayerUpdate ();
		dialogGames.hideAllDialog ();
		// Remaining time is the maximum minus the time already run: max 20 and STATE_TIMER 5 show
		// 15 down to 1, one step per second.
		seconds = maxStateTime - sec;
		while (seconds > 0) {
			// For the last three seconds the standard dashboard dialog is hidden and the message
			// dialog is opened with its last flag false.
			if (seconds > 3) {			
				dialogGames.openMobSimpleMessageDialog (messageStr + " " + seconds + " second(s)",false, false, true);
			} else {
				view.dashView.hideDialogStanderd ();
				dialogGames.openMobSimpleMessageDialog (messageStr + " " + seconds + " second(s)",false, false, false);
			}
			--seconds;
			yield return new WaitForSeconds (1f);
		}
        dialogGames.hideAllDialog();
        dialogBottomChats.hideAllDialog();
    }

	/// <summary>
	/// Rotates the list so the local user comes first, hides all six seats, then fills and shows
	/// one seat per player. At a two-player table the second player goes to seat 3 instead of seat
	/// 1; otherwise player i uses seat i.
	/// </summary>
	private void seattingPlayerUpdate () {
		rearrangeUserList ();
		for (int i = 0; i < 6; ++i) {
			GameObject us = playerSeat [i];
			us.SetActive (false);
		}
		if (gameRecord.maxPlayer == "2") {
			for (int i = 0; i < userList.Size (); i++) { 
				GameObject us = null;
				if (i == 1) {
					us = playerSeat [3];
				} else {
					us = playerSeat [i];
				}
				GameUserView gameUserView = us.GetComponent<GameUserView> ();
				ISFSObject userStat = userList.GetSFSObject (i);
				// Only USER_STATUS "ACTIVE" marks a seat enabled; any other status greys it.
				if (userStat.GetUtfString ("USER_STATUS") == "ACTIVE") {
					gameUserView.setUserEnable (true);
				} else {
					gameUserView.setUserEnable (false);
				}
				gameUserView.setUserName (userStat.GetUtfString ("USER_NAME"));
				gameUserView.setProfileUrl (userStat.GetUtfString ("USER_PROFILE_PIC_URL"));
                gameUserView.setUserTableChips (userStat.GetUtfString ("TABLE_CHIPS"));
				// A missing IS_DEALER is read as "false"; any other value must be a text
				// bool.Parse accepts.
				gameUserView.setDealer (bool.Parse (userStat.GetUtfString ("IS_DEALER") == null ? "false" : userStat.GetUtfString ("IS_DEALER")));
				if (gameRecord != null && gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == "TOURNAMENT") {					
					gameUserView.setUserRank (userStat.GetUtfString ("TOURNAMENT_PLAYER_RANK"));
				}
				us.SetActive (true);
			}
		} else {
			for (int i = 0; i < userList.Size (); i++) {
				GameObject us = playerSeat [i];
				GameUserView gameUserView = us.GetComponent<GameUserView> ();
				ISFSObject userStat = userList.GetSFSObject (i);
				if (userStat.GetUtfString ("USER_STATUS") == "ACTIVE") {
					gameUserView.setUserEnable (true);
				} else {
					gameUserView.setUserEnable (false);
				}
				gameUserView.setUserName (userStat.GetUtfString ("USER_NAME"));
				gameUserView.setProfileUrl (userStat.GetUtfString ("USER_PROFILE_PIC_URL"));
				gameUserView.setUserTableChips (userStat.GetUtfString ("TABLE_CHIPS"));
				gameUserView.setDealer (bool.Parse (userStat.GetUtfString ("IS_DEALER") == null ? "false" : userStat.GetUtfString ("IS_DEALER")));
				if (gameRecord != null && gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == "TOURNAMENT") {
					gameUserView.setUserRank (userStat.GetUtfString ("TOURNAMENT_PLAYER_RANK"));
				}
				us.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Rotates userList so the local user's row comes first and the players after them follow, with
	/// the earlier ones moved to the end. For [A, B, Me, C] the result is [Me, C, A, B] and
	/// userPositionAtServerList becomes 2.
	/// </summary>
	private void rearrangeUserList () {
		ISFSArray newUserList = new SFSArray ();
		ISFSArray afterUserList = new SFSArray ();
		bool isUser = false;
		for (int i = 0; userList != null && i < userList.Size (); i++) {
			ISFSObject us = userList.GetSFSObject (i);
			if (us.GetUtfString ("USER_NAME") == DashboardController.getUserStatic ().nickName || isUser) {
				if (!isUser) {
					// When the user is already first the stored position is left as it was, not
					// set to 0.
					if (i != 0) {
						userPositionAtServerList = i;
					}
				}
				isUser = true;
				newUserList.AddSFSObject (us);
			} else {
				afterUserList.AddSFSObject (us);
			}
		}
		for (int i = 0; i < afterUserList.Size (); i++) {
			newUserList.AddSFSObject (afterUserList.GetSFSObject (i));
		}
		userList = newUserList;
	}

	/// <summary>
	/// Starts the cut-for-seat phase: resets the counter to "0", shows the toss winner, rebuilds
	/// seats and deals the cut cards, then takes GAME_UNIQUE_ID from the payload.
	/// </summary>
	public void cutForSeatEvent (ISFSObject obj) {
		setRoomId (obj.GetUtfString ("ROOM_NAME"));
		gameRecord.roomName = obj.GetUtfString ("ROOM_NAME");
		gameRecord.counter = "0";
		gameRecord.gameUniqueId = "Initialize";
		updateGameId (gameRecord.gameUniqueId);
		gameInfoView.setGameId (gameRecord.gameUniqueId + "-" + gameRecord.counter);
		gameInfoView.setPrize (string.Empty);
		gameInfoView.setTimer ("00:00");
		if (gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == "TOURNAMENT") {
			gameInfoView.setActiveTournaBox (true);
			gameInfoView.setTournaId (gameRecord.tournaId);
			gameInfoView.setCurrentLevel (gameRecord.currentLevel);
		}

		view.dashView.hideDialogStanderd ();
		gameState = 2;
		view.toastShow (obj.GetUtfString ("USER_NAME") + " has won the toss and will play first", 5f);
		deckCardForPick = null;
		view.resetView ();
		dialogGames.hideAllDialog ();
		dialogBottomChats.hideAllDialog ();
		seattingPlayerUpdate ();
		cutCardObj = obj;
		view.cardsDistributeForCutSeat ();
		// The cut cards come in server seat order; they are rotated by the user's server position
		// so each card lines up with the rotated seats.
		obj.PutSFSArray ("CARD_LIST_CUT_FOR_SEAT", cutForSeatCardsReorder (obj.GetSFSArray ("CARD_LIST_CUT_FOR_SEAT")));
		cutView.distributCards (obj);
		dialogGames.openUnTouchable ();
		new WaitForSeconds (0.5f);
		dialogGames.openUnTouchable ();
		gameRecord.gameUniqueId = obj.GetUtfString ("GAME_UNIQUE_ID");
		updateGameId (gameRecord.gameUniqueId);
		gameInfoView.setGameId (gameRecord.gameUniqueId + "-" + gameRecord.counter);
		view.dashView.hideDialogStanderd ();
		view.resetUserTimer ();
	}

	/// <summary>
	/// Rotates the list left by userPositionAtServerList. With position 2, cards [c0, c1, c2, c3]
	/// become [c2, c3, c0, c1], the same shift rearrangeUserList applied to the players.
	/// </summary>
	private ISFSArray cutForSeatCardsReorder (ISFSArray cutCardList) {
		ISFSArray newCardList = new SFSArray ();
		for (int i = userPositionAtServerList; i < cutCardList.Size (); ++i) {
			newCardList.AddSFSObject (cutCardList.GetSFSObject (i));
		}
		for (int i = 0; i < userPositionAtServerList; ++i) {
			newCardList.AddSFSObject (cutCardList.GetSFSObject (i));
		}		
		return newCardList;
	}

	/// <summary>
	/// Both buttons send a rematch request that differs only in IS_REMATCH TRUE or FALSE; each
	/// stops the dialog countdown and reopens the result dialog with no data first.
	/// </summary>
	public void rematchEvent (ISFSObject obj) {
        DialogJoinConfirm confirmDialog = dialogGames.openConfirmDialog (delegate {
			ISFSObject param = new SFSObject ();
			param.PutUtfString ("ROOM_NAME", roomName);
			param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
			param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
			param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
			param.PutUtfString ("IS_REMATCH", "TRUE");
			if (dialogTimerCoroutine != null) {
				Animations.Instance.StopCoroutine (dialogTimerCoroutine);
				dialogTimerCoroutine = null;
			}
			dialogGames.hideAllDialog ();
			dialogGames.openResultDialog (null, gameRecord, false);
			ServerManager.Instance.reMatchRequest (param);
		}, obj.GetUtfString ("RESULT_MESSAGE"), true, false, false, delegate {
			ISFSObject param = new SFSObject ();
			param.PutUtfString ("ROOM_NAME", roomName);
			param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
			param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
			param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
			param.PutUtfString ("IS_REMATCH", "FALSE");
			if (dialogTimerCoroutine != null) {
				Animations.Instance.StopCoroutine (dialogTimerCoroutine);
				dialogTimerCoroutine = null;
			}
			dialogGames.hideAllDialog ();
			dialogGames.openResultDialog (null, gameRecord, false);
			ServerManager.Instance.reMatchRequest (param);
		});
		// The countdown shown in the dialog starts from the time left, maximum minus elapsed, and
		// counts down; any earlier dialog countdown is stopped first.
		int maxStateTime = int.Parse (obj.GetUtfString ("STATE_MODE_MAX_TIME"));
		int runtime = int.Parse (obj.GetUtfString ("CURRENT_STATE_MODE_TIME"));
		if (dialogTimerCoroutine != null) {
			Animations.Instance.StopCoroutine (dialogTimerCoroutine);
			dialogTimerCoroutine = null;
		}
		dialogTimerCoroutine = Animations.Instance.StartCoroutine (timer (confirmDialog.temp, maxStateTime, maxStateTime - runtime, false));
	}

	/// <summary>
	/// Same flow as rematchEvent, but answers another player's rematch request through
	/// IS_REMATCH_REQUEST_ACCEPTED and acceptReMatchRequest.
	/// </summary>
	public void rematchAcceptEvent (ISFSObject obj) {
        DialogJoinConfirm confirmDialog = dialogGames.openConfirmDialog (delegate {
			ISFSObject param = new SFSObject ();
			param.PutUtfString ("ROOM_NAME", roomName);
			param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
			param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
			param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
			param.PutUtfString ("IS_REMATCH_REQUEST_ACCEPTED", "TRUE");
			if (dialogTimerCoroutine != null) {
				Animations.Instance.StopCoroutine (dialogTimerCoroutine);
				dialogTimerCoroutine = null;
			}
			dialogGames.hideAllDialog ();
			dialogGames.openResultDialog (null, gameRecord, false);
			ServerManager.Instance.acceptReMatchRequest (param);
		}, obj.GetUtfString ("RESULT_MESSAGE"), true, false, false, delegate {
			ISFSObject param = new SFSObject ();
			param.PutUtfString ("ROOM_NAME", roomName);
			param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
			param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
			param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
			param.PutUtfString ("IS_REMATCH_REQUEST_ACCEPTED", "FALSE");
			if (dialogTimerCoroutine != null) {
				Animations.Instance.StopCoroutine (dialogTimerCoroutine);
				dialogTimerCoroutine = null;
			}
			dialogGames.hideAllDialog ();
			dialogGames.openResultDialog (null, gameRecord, false);
			ServerManager.Instance.acceptReMatchRequest (param);
		});
		int maxStateTime = int.Parse (obj.GetUtfString ("STATE_MODE_MAX_TIME"));
		int runtime = int.Parse (obj.GetUtfString ("CURRENT_STATE_MODE_TIME"));
		if (dialogTimerCoroutine != null) {
			Animations.Instance.StopCoroutine (dialogTimerCoroutine);
			dialogTimerCoroutine = null;
		}
		dialogTimerCoroutine = Animations.Instance.StartCoroutine (timer (confirmDialog.temp, maxStateTime, maxStateTime - runtime, false));
	}

    //Save & Split
    public void saveBetAndSplitEvent(ISFSObject obj)
    {
        if (saveBetSplitView != null)
        {
            saveBetSplitView.close();
        }
        saveBetSplitView = DialogController.openSaveBetSplitDialog().GetComponent<SaveBetSplitView>();
        saveBetSplitView.optionButtonsEnable(false);
        saveBetSplitView.setData(obj);
        saveBetSplitView.setGameRecord(gameRecord);

        //this view work for multiUser
        if (obj.GetUtfString("SAVE_SPLIT_FLAG") == Constants.SaveSplitFlag.SAVE_BET)
        {
            // if losser is alone
            saveBetSplitView.enableSaveBetTable(true);
            saveBetSplitView.setTitle("Save Request");
            saveBetSplitView.setRequestInfo("Do you want to save bet? It will be save as follows");
            saveBetSplitView.setMessage("Game will continue for remaining prize amount " + obj.GetUtfString("REMAINING_POOL_PRIZE"));
        }
        else if (obj.GetUtfString("SAVE_SPLIT_FLAG") == Constants.SaveSplitFlag.MANUAL_SPLIT)
        {
            // if one loser is win rest winners
            saveBetSplitView.enableSplitTable(true);
            saveBetSplitView.setTitle("Split Request");
            saveBetSplitView.setRequestInfo("Do you want to split the prize? It will be split as follows");
        }
        else if (obj.GetUtfString("SAVE_SPLIT_FLAG") == Constants.SaveSplitFlag.SAVE_SPLIT)
        {
            //if one winner then choice between save bet and split
            saveBetSplitView.optionButtonsEnable(true);
            saveBetSplitView.setTitle("Save bet/Split Request");
            saveBetSplitView.setRequestInfo("Please choose between 'Save Bet' and 'Split'");
            saveBetSplitView.setMessage("Game will continue for remaining prize amount " + obj.GetUtfString("REMAINING_POOL_PRIZE"));
        }

        // The dialog's own timer is restarted from STATE_MODE_MAX_TIME; the previous one is
        // stopped so two timers never run for the same dialog.
        if (saveBetSplitCoroutine != null)
        {
            Animations.Instance.StopCoroutine(saveBetSplitCoroutine);
        }
        saveBetSplitCoroutine = Animations.Instance.StartCoroutine(saveBetSplitView.timer(int.Parse(obj.GetUtfString("STATE_MODE_MAX_TIME"))));

        saveBetSplitView.update();
    }

    /// <summary>
    /// Records one player's choice in the data held by the open save/split dialog, then redraws it.
    /// The flag picks the list: SPLIT_DATA, SAVE_BET_DATA or OK_FOR_ANY_THING. Only the first row
    /// with a matching USER_NAME is changed, and the event is dropped when no dialog is open.
    /// </summary>
    public void saveBetAndSplitChoiceEvent(ISFSObject obj)
    {
        if (saveBetSplitView == null) return;

        string user_name = obj.GetUtfString("USER_NAME");
        ISFSObject data = saveBetSplitView.getData();

        if (obj.GetUtfString("SAVE_SPLIT_FLAG") == Constants.SaveSplitFlag.MANUAL_SPLIT)
        {
            ISFSArray list = data.GetSFSArray("SPLIT_DATA");

            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    ISFSObject row = list.GetSFSObject(i);
                    if (row.GetUtfString("USER_NAME") == user_name)
                    {
                        row.PutUtfString("PLAYER_CHOICE", obj.GetUtfString("PLAYER_CHOICE"));
                        break;
                    }
                }
            }

        }
        else if (obj.GetUtfString("SAVE_SPLIT_FLAG") == Constants.SaveSplitFlag.SAVE_BET)
        {

            ISFSArray list = data.GetSFSArray("SAVE_BET_DATA");

            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    ISFSObject row = list.GetSFSObject(i);
                    if (row.GetUtfString("USER_NAME") == user_name)
                    {
                        row.PutUtfString("PLAYER_CHOICE", obj.GetUtfString("PLAYER_CHOICE"));
                        break;
                    }
                }
            }

        }
        //condition check for allway winner 1 loser if winner want to save /split
        else if (obj.GetUtfString("SAVE_SPLIT_FLAG") == Constants.SaveSplitFlag.OK_FOR_ANY_THING)
        {
            ISFSArray list = data.GetSFSArray("OK_FOR_ANY_THING");

            if (list != null)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    ISFSObject row = list.GetSFSObject(i);
                    if (row.GetUtfString("USER_NAME") == user_name)
                    {
                        row.PutUtfString("PLAYER_CHOICE", obj.GetUtfString("PLAYER_CHOICE"));
                        break;
                    }
                }
            }
        }

        saveBetSplitView.update();
    }

    /// <summary>
    /// Stores the prize and game counter and redraws the game id, so the panel shows the id with
    /// its new "-counter" suffix.
    /// </summary>
    public void gameValuesEvent (ISFSObject obj) {
		gameRecord.winPrize = obj.GetUtfString ("WIN_PRIZE");
		gameRecord.counter = obj.GetUtfString ("USER_CURRENT_GAME_COUNTER");
		Debug.Log ("pool Game Value Event GameId=" + gameRecord.gameUniqueId);
		Debug.Log ("pool Game Value Event Counter=" + (gameRecord.counter == null ? "0" : gameRecord.counter));
		updateGameId (gameRecord.gameUniqueId);
		if (gameInfoView != null) {
			gameInfoView.setPrize (gameRecord.winPrize);
		}
		Debug.Log ("poolGameValuesEvent-------------------------------------------------------------------------------");
	}

	/// <summary>
	/// Starts the play phase: shows the tournament box when needed, resets the board and seats,
	/// deals the hand and restarts the elapsed-game clock from zero.
	/// </summary>
	public void cardDistributetEvent (ISFSObject obj) {
		setRoomId (obj.GetUtfString ("ROOM_NAME"));
		gameRecord.roomName = obj.GetUtfString ("ROOM_NAME");
		if (gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == "TOURNAMENT") {
			gameInfoView.setActiveTournaBox (true);
			gameInfoView.setTournaId (gameRecord.tournaId);
			gameInfoView.setCurrentLevel (gameRecord.currentLevel);
		}
		if (settingView.isAudio ()) {
			SoundManager.Instance.playBellAudio ();
		}
		gameState = 3;
		deckCardForPick = null;
		isShowCardByCurrentUser = false;
		view.resetView ();
		dialogGames.hideAllDialog ();
		dialogBottomChats.hideAllDialog ();
		seattingPlayerUpdate ();
		dialogGames.openUnTouchable ();
		cutView.hideCards ();
		view.cardsDistribute (obj);
		gameInfoView.setGameId (gameRecord.gameUniqueId + "-" + gameRecord.counter);
		gameRecord.gameUniqueId = obj.GetUtfString ("GAME_UNIQUE_ID");
		updateGameId (gameRecord.gameUniqueId);
		// CARD_LIST_FOR_PLAY is copied into an array two slots longer than the hand; the dummy
		// card goes to index 13 and the open discard to 14, directly after a 13-card hand, and the
		// view takes the array in that layout.
		cards = obj.GetSFSArray ("CARD_LIST_FOR_PLAY");
		ArrayList userCards = new ArrayList ();
		for (int i = 0; i < cards.Size (); i++) {
			userCards.Add (cards.GetSFSObject (i));
		}
		ISFSObject[] cardsArry = new ISFSObject[userCards.Count + 2];
		for (int i = 0; i < userCards.Count; i++) {
			cardsArry [i] = ((ISFSObject)userCards [i]);
		}
		dummyCard = cardsArry [13] = obj.GetSFSObject ("DUMMY_CARD");
		cardsArry [14] = obj.GetSFSObject ("DISCARDED_CARD");
		view.cardsDistributeForPlay (cardsArry);
		if (topLeftTimerCoroutine != null) {
			Animations.Instance.StopCoroutine (topLeftTimerCoroutine);
		}
		topLeftTimerCoroutine = Animations.Instance.StartCoroutine (Timer (0));
	}

	public ISFSObject getDummyCard () {
		return dummyCard;
	}

	public bool getIsShowCardByCurrentUser () {
		return isShowCardByCurrentUser;
	}

	/// <summary>
	/// Picks the seat objects in use, with the same layout as seattingPlayerUpdate: slots 0 and 3
	/// at a two-player table, otherwise the first userList.Size() entries.
	/// </summary>
	public GameObject[] activeUserGameObjects (GameObject[] destinations) {
		GameObject[] gos = null;
		if (gameRecord.maxPlayer == "2") {
			gos = new GameObject[2];
			gos [0] = destinations [0];
			gos [1] = destinations [3];
		} else {
			gos = new GameObject[userList.Size ()];
			for (int i = 0; i < userList.Size (); i++) {
				gos [i] = destinations [i];
			}
		}
		return gos;
	}

	public void setTabEnable (bool enable) {
		tabEnable = enable;
	}

	public bool isTabEnable () {
		return tabEnable;
	}

	/// <summary>
	/// Handles a new turn by first requesting the discards again for the last index and callback
	/// given to requestDiscardCards, so userList must already hold that index.
	/// </summary>
	public void playerTurnEvent (ISFSObject obj) {
		requestDiscardCards (index, discardedCarder);
        if (settingView.isAudio ()) {
			SoundManager.Instance.playCardMoveAudio ();
		}
		if (gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == "TOURNAMENT") {
			gameInfoView.setActiveTournaBox (true);
			gameInfoView.setTournaId (gameRecord.tournaId);
			gameInfoView.setCurrentLevel (gameRecord.currentLevel);
		}
		updateGameId(obj.GetUtfString("GAME_UNIQUE_ID"));
		gameState = 5;
		dialogGames.hideAllDialog ();
		lastDiscardedCard = obj.GetSFSObject ("DISCARDED_CARD");
		deckCardForPick = obj.GetSFSObject ("PICKED_CARD");
				
		// In the default turn mode the view starts the turn and shows where the discard came from.
		// In any other mode that origin is shown only when another user discarded, the pick card
		// is marked "NONE_USER" and the user timers reset.
		if (obj.GetUtfString ("STATE_MODE").Equals ("DEFAULT_USER_TURN_TIMER")) {
			view.playerTurnEvent (obj, settingView);
			view.showDiscardCardFrom (obj, deckCardForPick, lastDiscardedCard, int.Parse (obj.GetUtfString ("PLAYER_TURN_TIME_OUT")), int.Parse (obj.GetUtfString ("CURRENT_STATE_MODE_TIME")));
		} else {
			string name = lastDiscardedCard.GetUtfString ("USER_NAME");
			if (name != view.dashView.controller.getUser ().nickName) {
				view.showDiscardCardFrom (obj, deckCardForPick, lastDiscardedCard, int.Parse (obj.GetUtfString ("PLAYER_TURN_TIME_OUT")), int.Parse (obj.GetUtfString ("CURRENT_STATE_MODE_TIME")));
			}
			deckCardForPick.PutUtfString ("USER_NAME", "NONE_USER");
			view.resetUserTimer ();
		}
		// Show, discard and add buttons are switched off at each turn start; userCardsClick turns
		// them on again as cards are selected.
		view.setEnableShow (false);
		view.cardDiscardButtonSetup (null, false);
		view.openAddButtons (null, false);
	}

	/// <summary>
	/// Bank time extends the current turn: the card fields are updated and the view's timer
	/// restarts for USER_NAME with the payload's time-out and elapsed time.
	/// </summary>
	public void bankTimerEvent (ISFSObject obj) {
		if (dialogGames == null) {
			return;
		}
		gameState = 6; 
		lastDiscardedCard = obj.GetSFSObject("DISCARDED_CARD");
		deckCardForPick = obj.GetSFSObject("PICKED_CARD");
		view.TimerTurnEvent(obj);
		view.startTimerFor(obj, obj.GetUtfString("USER_NAME"), int.Parse(obj.GetUtfString("PLAYER_TURN_TIME_OUT")), int.Parse(obj.GetUtfString("CURRENT_STATE_MODE_TIME")));
	}

	public void cardPickEvent (ISFSObject obj) {
		if (settingView.isAudio ()) {
			SoundManager.Instance.playCardMoveAudio ();
		}
		dialogGames.hideAllDialog ();
		gameState = 4;
		Debug.Log ("GameBoardController  cardPickEvent=" + obj.GetDump ());
		view.cardPickEvent (obj.GetUtfString ("USER_NAME"), obj.GetUtfString ("CARD_LOCATION"));
		view.setDeckRemainingSize (obj.GetUtfString ("CLOSE_DECK_CARD_SIZE"));
	}

    /// <summary>
    /// Clears the local selection and marks the pick card unowned before the pack animation, so no
    /// stale selection remains once a player drops.
    /// </summary>
    public void playerPackEvent (ISFSObject obj) {
		dialogGames.hideAllDialog ();
		gameState = 11;
		if (deckCardForPick != null) {
			deckCardForPick.PutUtfString ("USER_NAME", "NONE_USER");
		}
		view.setCardSelectedEnable (false);
		cardSelectedList.Clear ();
		view.packAnimation (obj.GetUtfString ("USER_NAME"));
	}

	public void disconnectPlayerEvent (ISFSObject obj) {
		dialogGames.hideAllDialog ();
		gameState = 7;
		view.disconnectPlayerEvent (obj.GetUtfString ("USER_NAME"));
	}

	/// <summary>
	/// Sends the end-of-turn move with the picked and last discarded cards attached. param must
	/// carry IS_SHOW; a value containing "TRUE" also tags the picked card with the local user and
	/// sets the flag that later makes validatingCardEvent skip its display.
	/// </summary>
	public void finishPlayerTurnRequest (ISFSObject param) {
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		param.PutSFSObject ("PICKED_CARD", currentPickedCard);
		param.PutSFSObject ("DISCARDED_CARD", lastDiscardedCard);
		Debug.Log ("Discard......Request Data=" + param.GetDump ());
		if (param.GetUtfString ("IS_SHOW").Contains ("TRUE")) {
			currentPickedCard.PutUtfString ("USER_NAME", currentUser.nickName);
			isShowCardByCurrentUser = true;
			Debug.Log ("showCardRequest.......... " + param.GetDump ());
		}
		ServerManager.Instance.finishPlayerTurn (param);
		view.setCardSelectedEnable (false);
		cardSelectedList.Clear ();
	}

	public void showCardEvent (ISFSObject obj) {
		dialogGames.hideAllDialog ();
		gameState = 10;
		ISFSObject param = new SFSObject ();
		view.showCardEvent ();
	}

	/// <summary>
	/// Only users who did not make the show see the validation display.
	/// </summary>
	public void validatingCardEvent (ISFSObject obj) {
		dialogGames.hideAllDialog ();
		gameState = 9; 
		deckCardForPick = null;
		if (!isShowCardByCurrentUser) {
			ISFSObject param = new SFSObject ();
			view.validatingCardEvent (obj);
		}
	}

	/// <summary>
	/// Sends the grouped hand for result only when the six groups hold exactly 13 cards in total;
	/// for example 4 + 3 + 3 + 3 + 0 + 0 is sent, while 12 is dropped silently. All six GROUP
	/// arrays must be in param.
	/// </summary>
	public void requestResultCard (ISFSObject param) {
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		int cardCount = param.GetSFSArray ("GROUP_1").Count;
		cardCount += param.GetSFSArray ("GROUP_2").Count;
		cardCount += param.GetSFSArray ("GROUP_3").Count;
		cardCount += param.GetSFSArray ("GROUP_4").Count;
		cardCount += param.GetSFSArray ("GROUP_5").Count;
		cardCount += param.GetSFSArray ("GROUP_6").Count;
		Debug.Log ("Cards=" + cardCount);
		if (cardCount == 13) {
			ServerManager.Instance.requestResultCard (param);
		}
	}

	public void reBuyChipsRequest (ISFSObject param) {
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		ServerManager.Instance.reBuyChipsRequest (param);
	}

	public void gameDropRequest () {
		ISFSObject param = new SFSObject ();
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		ServerManager.Instance.gameDropRequest (param);
	}

	public void waittingGameResultEvent (ISFSObject param) {
		dialogGames.hideAllDialog ();
		gameState = 12;
		deckCardForPick = null;
		view.waittingGameResultEvent (param);
		dialogGames.openResultDialog (param, gameRecord);
	}

	/// <summary>
	/// Shows the result and plays the win sound only when the local user's row has status "WINNER"
	/// and audio is on.
	/// </summary>
	public void gameResultEvent (ISFSObject param) {
		if (dialogGames == null) {
			return;
		}
		dialogGames.hideAllDialog ();
		gameState = 13;
		view.waittingGameResultEvent (param);
		dialogGames.openResultDialog (param, gameRecord);
		deckCardForPick = null;
		ISFSArray users = param.GetSFSArray ("GAME_RESULT_USER_LIST");
		for (int i = 0; i < users.Size (); i++) {
			ISFSObject user = users.GetSFSObject (i);
			if (user.GetUtfString ("USER_STATUS") == "WINNER" && user.GetUtfString ("USER_NAME") == currentUser.nickName && settingView.isAudio ()) {
				SoundManager.Instance.playWinAudio ();
			}
		}
	}

	public void waittingNextGameEvent (ISFSObject param) {
		gameState = 14;
		deckCardForPick = null;
		if (dialogGames == null) {
			return;
		}
		dialogGames.hideAllDialog ();
		dialogGames.openResultDialog (param, gameRecord, true);
		view.waittingNextGameEvent (param);
	}

	public void getSettingEvent (ISFSObject param) {
		if (settingView != null) {
			settingView.setSetting (param);
		}
	}

	public void quitFromGameEvent (ISFSObject param) {
		gameState = 15;
		deckCardForPick = null;
		if (isSpectatorUser ()) {
			return;
		}
		if (dialogGames == null) {
			return;
		}
		dialogGames.openConfirmDialog (delegate {
			GameWindowsController.leaveTable();
		}, param.GetUtfString ("RESULT_MESSAGE"), false);
	}

	public void lastHandEvent (ISFSObject param) {
		if (dialogGames == null) {
			return;
		}
		dialogGames.openLastHand = true;
		dialogGames.openResultDialog (param, gameRecord, false, true);
	}

	public void getHistoryEvent (ISFSObject param) {
		if (dialogGames == null) {
			return;
		}
		dialogGames.openDialogHistory (param);
	}

	/// <summary>
	/// Each message opens a chat dialog and runs its receive coroutine on Animations.Instance.
	/// </summary>
	public void receiveChatMessage (ISFSObject param) {
		GameObject go = dialogBottomChats.openChatDialogs ();
		Animations.Instance.StartCoroutine (go.GetComponent<DialogChatMessage> ().receiveMessage (param));
	}

	/// <summary>
	/// Writes the new table chips into row 0, which is the local user once rearrangeUserList has
	/// rotated the list, then redraws every seat.
	/// </summary>
	public void updateUserChipsEvent (ISFSObject param) {		
		ISFSObject userStat = userList.GetSFSObject (0);
		userStat.PutUtfString ("TABLE_CHIPS", param.GetUtfString ("TABLE_CHIPS"));
		seattingPlayerUpdate ();
	}

	/// <summary>
	/// Offers a chip rebuy; the accept button writes the amount back into the incoming payload and
	/// sends it as the rebuy request. This dialog's countdown is not kept in dialogTimerCoroutine,
	/// so it is not stopped by other dialogs.
	/// </summary>
	public void chipsNeededEvent (ISFSObject param) {
		string amount = param.GetUtfString ("CHIPS_NEEDED");
		if (isSpectatorUser ()) {
			return;
		}
		DialogJoinConfirm confirmDialog = dialogGames.openConfirmDialog (delegate {
			ISFSObject ob = new SFSObject ();
			param.PutUtfString ("CHIPS_NEEDED", "" + amount);
			reBuyChipsRequest (param);
			dialogGames.openResultDialog (null, gameRecord, false);
		}, "Your table chips low for next game\nRequired " + amount + " more chips, Add it?", true, false, false, delegate {
			dialogGames.openResultDialog (null, gameRecord, false);
		});
		int maxStateTime = int.Parse (param.GetUtfString ("STATE_MODE_MAX_TIME"));
		int runtime = int.Parse (param.GetUtfString ("CURRENT_STATE_MODE_TIME"));
		Animations.Instance.StartCoroutine (timer (confirmDialog.temp, maxStateTime, maxStateTime - runtime, false));
	}

	/// <summary>
	/// Offers a new table of the same kind through joinTable, or leaves the table.
	/// </summary>
	public void playerEliminatedEvent (ISFSObject param) {
		if (isSpectatorUser ()) {
			return;
		}
		deckCardForPick = null;
		dialogGames.openConfirmDialog (delegate {
			joinTable (gameRecord);
		}, "You are eliminated from this game. Do you want to join same type game?", true, false, false, delegate {
			GameWindowsController.leaveTable();
		});
	}

	public void deckShuffledEventer (ISFSObject param) {
		if (dialogGames == null) {
			return;
		}
		view.deckShuffledEventer (param);
		dialogGames.openConfirmDialog (delegate {
			dialogGames.hideAllDialog ();
		}, param.GetUtfString ("RESULT_MESSAGE"), false);
	}

	/// <summary>
	/// Accepting sends the incoming payload back with room, game type and IS_REJOIN "TRUE";
	/// declining leaves the table. Both paths stop the dialog countdown, which starts from the time
	/// left.
	/// </summary>
	public void reJoinGameEvent (ISFSObject param) {
		if (isSpectatorUser ()) {
			return;
		}
		DialogJoinConfirm confirmDialog = dialogGames.openConfirmDialog (delegate {
			param.PutUtfString ("ROOM_NAME", roomName);
			param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
			param.PutUtfString ("IS_REJOIN", "TRUE");
			ServerManager.Instance.reJoinRequest (param);
			dialogGames.hideAllDialog ();
			dialogGames.openResultDialog (null, gameRecord, false);
			if (dialogTimerCoroutine != null) {
				Animations.Instance.StopCoroutine (dialogTimerCoroutine);
				dialogTimerCoroutine = null;
			}
		}, "Do you want to rejoin current table?", true, false, false, delegate {
			GameWindowsController.leaveTable();
			dialogGames.hideAllDialog ();
			dialogGames.openResultDialog (null, gameRecord, false);
			if (dialogTimerCoroutine != null) {
				Animations.Instance.StopCoroutine (dialogTimerCoroutine);
				dialogTimerCoroutine = null;
			}
		});
		int maxStateTime = int.Parse (param.GetUtfString ("STATE_MODE_MAX_TIME"));
		int runtime = int.Parse (param.GetUtfString ("CURRENT_STATE_MODE_TIME"));
		if (dialogTimerCoroutine != null) {
			Animations.Instance.StopCoroutine (dialogTimerCoroutine);
			dialogTimerCoroutine = null;
		}
		dialogTimerCoroutine = Animations.Instance.StartCoroutine (timer (confirmDialog.temp, maxStateTime, maxStateTime - runtime, false));
	}

	/// <summary>
	/// Writes "N Seconds" into text every second until start reaches max (counting up) or falls
	/// below 0, then clears the text. Descending example: max 30 and runtime 10 give start 20,
	/// which shows 20 down to 0.
	/// </summary>
	private IEnumerator timer (Text text, int max, int start, bool isAssending = true) {
		int change = 0;
		if (isAssending) {
			change = 1;
		} else {
			change = -1;
		}
		// When descending the start != max test is skipped, so only start dropping below zero ends
		// the loop; when ascending it stops on reaching max and shows values from start up to max
		// - 1.
		while ((!isAssending || start != max) && start > -1) {
			if (text != null) {
				text.text = "" + start + " Seconds";
			}
			start = start + change;
			yield return new WaitForSeconds (1.0f);
		}
		if (text != null) {
			text.text = string.Empty;
		}
	}

	public void playerWinGameEvent (ISFSObject param) {
		if (isSpectatorUser ()) {
			return;
		}
		dialogGames.openConfirmDialog (delegate {
			joinTable (gameRecord);
		}, param.GetUtfString ("RESULT_MESSAGE"), false);
	}

	public void reportProblemEvent (ISFSObject param) {
		if (isSpectatorUser ()) {
			return;
		}
		dialogGames.openSimpleMessageDialog (param.GetUtfString ("RESULT_MESSAGE"), true);
	}

	/// <summary>
	/// Updates level, bet and tournament id, then starts the level timer. Duration and current time
	/// are in milliseconds and a missing value counts as 0: 600000 and 150000 give 450 seconds.
	/// </summary>
	public void tournamentLevelDataEvent (ISFSObject param) {
		tournaDetailDialog.setData (param);
		if (gameRecord != null) {
			gameRecord.currentLevel = param.GetUtfString ("TOURNAMENT_LEVEL_TITLE");
			gameRecord.bet = param.GetUtfString ("TOURNAMENT_LEVEL_BET");
			gameInfoView.setBet(gameRecord.bet);
			gameInfoView.setCurrentLevel (gameRecord.currentLevel);
			gameInfoView.setTournaId (gameRecord.tournaId);
			int timeLimit = int.Parse ("0" + param.GetUtfString ("TOURNAMENT_LEVEL_DURATION"));
			int runTime = int.Parse ("0" + param.GetUtfString ("TOURNAMENT_LEVEL_CURRENT_TIME"));
			Animations.Instance.StartCoroutine (gameInfoView.startTimerLevel ((timeLimit - runTime) / 1000));
		}
	}

	/// <summary>
	/// The message goes to two places: a game info dialog with only a close button, and the simple
	/// message dialog.
	/// </summary>
	public void infoMessageEvent (ISFSObject param) {
		DialogJoinConfirm infoDialog = DialogController.openGameInfoDialog ().GetComponent<DialogJoinConfirm> ();
		infoDialog.setMessage (param.GetUtfString ("RESULT_MESSAGE"));
		infoDialog.positiveEnable (false);
		infoDialog.negativeEnable (false);
		infoDialog.enableCloseButton (true);
		dialogGames.openSimpleMessageDialog (param.GetUtfString ("RESULT_MESSAGE"), true);
	}

	public void setLastDiscardedCard (ISFSObject card) {
		lastDiscardedCard = card;
	}

	public ISFSObject getLastDiscardedCard () {
		return lastDiscardedCard;
	}

	public void setCurrentPickedCard (ISFSObject card) {
		currentPickedCard = card;
	}

	public ISFSObject getDeckCardForPick () {
		return deckCardForPick;
	}

	public ISFSArray getCurrentUserCards () {
		return cards;
	}

	public void reportProblem (ISFSObject param) {
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_SUB_TYPE", gameRecord.gameSubType);
		param.PutUtfString ("GAME_UNIQUE_ID", gameRecord.gameUniqueId);
		ServerManager.Instance.reportProblemRequest (param);
	}

	/// <summary>
	/// Toggles the tapped card in the selection. Exactly one selected card enables show, add and
	/// discard for that card; two or more enable grouping on the last one tapped, provided the
	/// number of groups is below the limit.
	/// </summary>
	public void userCardsClick (GameObject card) {
		bool isSelected = false;
		for (int i = 0; i < cardSelectedList.Count; i++) {
			if ((GameObject)cardSelectedList [i] == card) {
				isSelected = true;
				break;
			}
		}
		if (isSelected) {
			view.deSelectCard (card);
			cardSelectedList.Remove (card);
		} else {
			cardSelectedList.Add (card);
			view.selectCard (card);
		}
		if (cardSelectedList.Count == 1) {
			cardSelected = (GameObject)cardSelectedList [0];
			view.setEnableShow (true);
			view.openAddButtons (cardSelected, true);
			view.cardDiscardButtonSetup (cardSelected, true);
		} else {
			cardSelected = null;
			view.setEnableShow (false);
			view.openAddButtons (null, false);
			view.cardDiscardButtonSetup (null, false);
		}
		// The limit is 6, plus 1 when the hidden group container is empty. With an empty container
		// and 6 groups under its parent the limit is 7, so 6 < 7 and grouping is allowed.
		int maxGroup = 6;
		int extraGroup;
		if (view.unvisibleDestination.transform.childCount == 0) {
			extraGroup = 1;
		} else {
			extraGroup = 0;
		}
		int groupLimit = maxGroup + extraGroup;
		Debug.Log ("maxGroup=" + groupLimit);
		if (cardSelectedList.Count > 1 && view.unvisibleDestination.transform.parent.transform.childCount < groupLimit) {
			Debug.Log ("maxGroup Inner=" + groupLimit);
			view.cardGroupButtonSetup ((GameObject)cardSelectedList [cardSelectedList.Count - 1], true);
		} else {
			view.cardGroupButtonSetup (null, false);
		}
		if (cardSelectedList.Count > 0) {
			view.setCardSelectedEnable (true);
		} else {
			view.setCardSelectedEnable (false);
		}
		Debug.Log (cardSelectedList.Count + " clicked Card=" + card.GetComponent<CardProperty> ().cardNo + " cardSelected=" + cardSelected);
	}

	/// <summary>
	/// A drag cancels any tapped selection and hides every selection-based button, so a drag and a
	/// tap selection never apply at the same time.
	/// </summary>
	public void dragStartEvent () {
		cardSelectedList.Clear ();
		view.setCardSelectedEnable (false);
		view.cardGroupButtonSetup (null, false);
		view.openAddButtons (null, false);
		view.cardDiscardButtonSetup (null, false);
	}

	public GameObject getSelectedCard () {
		return cardSelected;
	}

	/// <summary>
	/// Clears the selected card only when it is the given one; any other value leaves the selection
	/// unchanged.
	/// </summary>
	public void setSelectedCard (GameObject cardGo) {
		if (cardSelected == cardGo) {
			cardSelected = null;
		}
	}

	public void setFinishCard (GameObject cardGo) {
		cardSelected = cardGo;
	}

	/// <summary>
	/// Tags the current picked card with the local user before sending, so currentPickedCard must
	/// already be set.
	/// </summary>
	public void showCardRequest (ISFSObject param) {
		currentPickedCard.PutUtfString ("USER_NAME", currentUser.nickName);
		isShowCardByCurrentUser = true;
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		Debug.Log ("showCardRequest.......... " + param.GetDump ());
		ServerManager.Instance.requestShowCard (param);
	}

	/// <summary>
	/// Sends a pick from the closed deck, tagging the picked card with the local user first;
	/// pickDiscardCard sends the same request for the discard pile and leaves the tag alone.
	/// </summary>
	public void pickDeckCard () {
		currentPickedCard.PutUtfString ("USER_NAME", currentUser.nickName);
		ISFSObject param = new SFSObject ();
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		param.PutUtfString ("CARD_LOCATION", "DECK_LOCALION");
		param.PutSFSObject ("PICKED_CARD", currentPickedCard);
		ServerManager.Instance.requestPickCard (param);
	}

	public void pickDiscardCard () {
		ISFSObject param = new SFSObject ();
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		param.PutUtfString ("CARD_LOCATION", "DISCARD_LOCALION");
		param.PutSFSObject ("PICKED_CARD", currentPickedCard);
		ServerManager.Instance.requestPickCard (param);
	}

	/// <summary>
	/// Remembers the index and callback so discardCardEvent can pass the reply on and
	/// playerTurnEvent can request again, then asks for the discards of the player at that userList
	/// index.
	/// </summary>
	public void requestDiscardCards (int index, DiscardedCardEvent discarded) {
        discardedCarder = discarded;
		this.index = index;
		ISFSObject data = userList.GetSFSObject (index);
		ISFSObject param = new SFSObject ();
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		param.PutUtfString ("DISCARDED_CARD_USER_NAME", data.GetUtfString ("USER_NAME"));
		ServerManager.Instance.getDiscardCards (param);
	}

	/// <summary>
	/// The move sound plays even when no callback has been stored.
	/// </summary>
	public void discardCardEvent(ISFSObject param) {
		if (settingView.isAudio()) {
			SoundManager.Instance.playCardMoveAudio();
		}
        if (discardedCarder != null)
        {
            discardedCarder(param);
        }
	}

	public ArrayList getCardSelectedList () {
		return cardSelectedList;
	}

	public ISFSArray getUserList () {
		return userList;
	}

	public void updateTableSetting (ISFSObject param) {
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		ServerManager.Instance.updateTableSettingRequest (param);
	}

	public byte getGameState () {
		return gameState;
	}

	public int activeUserSize () {
		if (userList == null) {
			return 0;
		}
		return userList.Size ();
	}

	public void setAutoBuy (bool enable) {
		Animations.Instance.StartCoroutine (waitForSettingData (enable));
	}

	/// <summary>
	/// Polls every 2 seconds until settingView returns setting data, applying the auto-buy flag on
	/// each poll, so the flag is in place once settings have loaded.
	/// </summary>
	private IEnumerator waitForSettingData (bool enable) {
		ISFSObject data = null;
		while (data == null) {
			yield return new WaitForSeconds (2.0f);
			if (settingView != null) {
				data = settingView.getSettingISFSobject ();
				settingView.setAutoBuy (enable);
			}
		}
	}

	/// <summary>
	/// Storing a non-null object switches this window to spectator mode for every isSpectatorUser
	/// check.
	/// </summary>
	public void setSpectatorISFSObject (ISFSObject obj) {
		spectatorIsfsObject = obj;
		updateGameId (obj.GetUtfString ("GAME_UNIQUE_ID"));
	}

	public bool isSpectatorUser () {
		return spectatorIsfsObject == null ? false : true;
	}

	/// <summary>
	/// Does nothing when not spectating; for a CURRENT_GAME_STATE above 2 it places the dummy and
	/// discard cards and lays out the user cards. The state must be a numeric string.
	/// </summary>
	public void spectatorSetup (ISFSObject obj) {
		if (obj == null) {
			return;
		}
		if (int.Parse (obj.GetUtfString ("CURRENT_GAME_STATE")) > 2) {
			ISFSObject dummy = obj.GetSFSObject ("DUMMY_CARD");
			view.setDummyCard (dummy);
			ISFSObject discard = obj.GetSFSObject ("DISCARDED_CARD");
			view.setDiscardCard (discard);
			view.userCardsSetup ();
		}
	}

	public void chatMessageRequest (ISFSObject param) {
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		ServerManager.Instance.chatMessageRequest (param);
	}

	public void getHistoryRequest () {
		ISFSObject param = new SFSObject ();
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		ServerManager.Instance.getHistoryRequest (param);
	}

	public void getTournaLevelDataRequest () {
		ISFSObject param = new SFSObject ();
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		ServerManager.Instance.tournaLevelDataRequest (param);
	}

	public void getLastHandRequest () {
		ISFSObject param = new SFSObject ();
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		ServerManager.Instance.lastHandRequest (param);
	}

	/// <summary>
	/// Restores a table after reconnecting; the work waits in a coroutine until the view exists,
	/// because Start may not have run yet.
	/// </summary>
	public void reSetupWindow (ISFSObject obj) {
		Animations.Instance.StartCoroutine (waitForReSetupWindow (obj));
	}

	private IEnumerator waitForReSetupWindow (ISFSObject obj) {
		yield return new WaitWhile (() => view == null);
		view.resetView ();
		view.setDummyCard (obj.GetSFSObject ("DUMMY_CARD"));
		view.setDiscardCard (obj.GetSFSObject ("DISCARDED_CARD"));
		// The player list goes through playerListUpdateEvent, so seats are rotated and redrawn
		// before the saved card groups are laid out.
		playerListUpdateEvent (obj);
		ISFSObject cardGroups = obj.GetSFSObject ("DISCONNECTED_USER_CARD_GROUPS");
		view.setup13Cards (cardGroups);
		view.userCardsSetup ();
		int stateTimer = int.Parse (obj.GetUtfString ("STATE_TIMER"));
		deckCardForPick = obj.GetSFSObject ("PICKED_CARD");
		lastDiscardedCard = obj.GetSFSObject ("DISCARDED_CARD");
		dialogGames.openSimpleMessageDialog ("Please wait while setup table.", false, false, false);
		// After a 2-second pause, players whose status is DROP or MIDDLE_DROP are shown packed
		// again.
		yield return new WaitForSeconds (2.0f);
		for (int i = 0; i < userList.Size (); i++) { 
			ISFSObject userStat = userList.GetSFSObject (i);
			Debug.Log ("User Status:=" + userStat.GetUtfString ("USER_STATUS"));
			if (userStat.GetUtfString ("USER_STATUS")
				== "DROP" || userStat.GetUtfString ("USER_STATUS")
				== "MIDDLE_DROP") {
				view.packAnimation (userStat.GetUtfString ("USER_NAME"));
			}
		}
		updateGameId (obj.GetUtfString ("GAME_UNIQUE_ID"));
		ISFSObject param = new SFSObject ();
		param.PutUtfString ("ROOM_NAME", roomName);
		param.PutUtfString ("GAME_TYPE", gameRecord.gameType);
		param.PutUtfString ("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
		param.PutUtfString ("TOURNAMENT_ID", gameRecord.tournaId);
		// Asks the server to replay its last event, which brings the restored table back to the
		// current phase.
		ServerManager.Instance.getLastEvent (param);
		dialogBottomChats.hideAllDialog ();
		gameRecord.gameUniqueId = obj.GetUtfString ("GAME_UNIQUE_ID");
		gameRecord.counter = obj.GetUtfString ("USER_CURRENT_GAME_COUNTER");
		gameRecord.winPrize = obj.GetUtfString ("WIN_PRIZE");
		updateGameId (gameRecord.gameUniqueId);
		if (topLeftTimerCoroutine != null) {
			Animations.Instance.StopCoroutine (topLeftTimerCoroutine);
		}
		// The elapsed clock continues from TOTAL_GAME_TIMER rather than zero; the "0" prefix makes
		// a missing value start at 0.
		topLeftTimerCoroutine = Animations.Instance.StartCoroutine (Timer (int.Parse ("0" + obj.GetUtfString ("TOTAL_GAME_TIMER"))));
		DialogDisconnectView.interactable (true);
		cutView.hideCards ();
		// Call tournament level data request.
		if (gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == "TOURNAMENT") {
			getTournaLevelDataRequest ();
			gameInfoView.setActiveTournaBox (true);
		}
	}

	/// <summary>
	/// Returns true in every case; a null record only skips the dialog. Accepting joins a table
	/// described by gr with joinResponse as the callback, and declining leaves this table.
	/// </summary>
	public bool joinTable (GameRecord gr) {
		if (gr == null) {
			return true;
		}
		dialogGames.openConfirmDialog (delegate {
			dialogGames.hideAllDialog ();
			ServerManager.Instance.joinTable (gr, view.dashView.controller.getUser ().userid, 0f, new ServerManager.OnTableJoin (joinResponse));
			view.dashView.openSimpleMessageDialog ("Joining Play Chip | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
		}, @"Do you want to join Play Chip | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table?", true, false , false , delegate {
			dialogGames.hideAllDialog ();
			GameWindowsController.leaveTable();
		});
		return true;
	}

	/// <summary>
	/// On success leaves this table, increments the open board count and opens a new window for the
	/// returned room using this controller's gameRecord rather than grc; any error leaves
	/// everything unchanged.
	/// </summary>
	public void joinResponse (string groupid, string roomname, string error, GameRecord grc) {
		if (error == null) {
			GameRecord gr = gameRecord;
			view.dashView.hideDialogStanderd ();
			GameWindowsController.leaveTable();
			ApplicationModel.gameBoards++;
			GameWindowsController.openGameWindow (roomname, gr);
		}
	}
    /**
     * this method is for if game title is null wait for not null then proceed for work
     **/
    private void updateGameId(string gameUniqueId)
    {

        if (gameRecord != null && gameInfoView != null)
        {
            // A null id is replaced with "Initialize" before it is formatted.
            gameRecord.gameUniqueId = gameRecord.gameUniqueId == null ? "Initialize" : gameRecord.gameUniqueId;
            Debug.Log("GameCounter=" + gameRecord.counter);
            Debug.Log("gameUniqueId=" + gameRecord.gameUniqueId);
            Debug.Log("winPrize=" + gameRecord.winPrize);
            gameInfoView.setGameId(gameRecord.gameUniqueId + "-" + (gameRecord.counter == null ? "0" : gameRecord.counter.Trim() == string.Empty ? "0" : gameRecord.counter));
            GameWindowsController.setGameId(roomName, gameRecord.gameUniqueId + "-" + (gameRecord.counter == null ? "0" : gameRecord.counter.Trim() == string.Empty ? "0" : gameRecord.counter));
            gameInfoView.setPrize(gameRecord.winPrize);
            if (gameRecord.gameSubType == "PRJ" || gameRecord.gameSubType == "GUN")
            {
                gameInfoView.setGameId(gameRecord.gameUniqueId);
                GameWindowsController.setGameId(roomName, gameRecord.gameUniqueId);
            }
        }
        else
        {
            // Before Start has run, the panel or record may be missing; the update is then
            // repeated once both exist.
            Animations.Instance.StartCoroutine(waitForGameInfoView(gameUniqueId));
        }
    }
    /// <summary>
    /// Waits until both gameInfoView and gameRecord exist, then runs the same display steps as
    /// updateGameId.
    /// </summary>
    private IEnumerator waitForGameInfoView(string gameUniqueId)
    {
        yield return new WaitWhile(() => gameInfoView == null || gameRecord == null);

        if (gameRecord != null && gameInfoView != null)
        {
            gameRecord.gameUniqueId = gameRecord.gameUniqueId == null ? "Initialize" : gameRecord.gameUniqueId;
            Debug.Log("GameCounter=" + gameRecord.counter);
            Debug.Log("gameUniqueId=" + gameRecord.gameUniqueId);
            Debug.Log("winPrize=" + gameRecord.winPrize);
            gameInfoView.setGameId(gameRecord.gameUniqueId + "-" + (gameRecord.counter == null ? "0" : gameRecord.counter.Trim() == string.Empty ? "0" : gameRecord.counter));
            GameWindowsController.setGameId(roomName, gameRecord.gameUniqueId + "-" + (gameRecord.counter == null ? "0" : gameRecord.counter.Trim() == string.Empty ? "0" : gameRecord.counter));
            gameInfoView.setPrize(gameRecord.winPrize);
            if (gameRecord.gameSubType == "PRJ" || gameRecord.gameSubType == "GUN")
            {
                gameInfoView.setGameId(gameRecord.gameUniqueId);
                GameWindowsController.setGameId(roomName, gameRecord.gameUniqueId);
            }
        }
    }
}
