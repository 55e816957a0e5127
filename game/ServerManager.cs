/*
 * Keeps one SmartFox client for the whole app and turns its traffic into callbacks and static
 * events for the game screens. ConnectToSfs builds a fresh client, attaches the handlers and
 * connects. OnConnection then logs into LOGIN_ZONE, and once a custom login or sign-up succeeds
 * the code logs out so that OnLogout logs in again to LOBBY_ZONE under the name held in
 * sfsUserName. Update drains the client's event queue on the main thread, and OnExtensionResponse
 * switches on each reply's command: it either calls the single callback stored by the latest
 * matching request method or raises one of the static events with the payload. The public request
 * methods wrap their arguments in an SFSObject and send only while the client reports connected.
 * Lag reports from the monitor started in OnLogin, together with the focus handler, decide when
 * the client switches into and out of the automatic join-back mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using System;
using Sfs2X.Util;
using Sfs2X.Requests;
using Sfs2X.Entities.Invitation;

public class ServerManager : MonoBehaviour
{
	/// <summary>
	/// OnSuccess and OnFailure carry a plain status text. Only one of each is held at a time, in
	/// the two fields below, and any later assignment replaces the earlier one.
	/// </summary>
	public delegate void OnSuccess (string message);
	public delegate void OnFailure (string message);
	/// <summary>
	/// Every login-related result has one shape. A success gives the built user, a null error and
	/// false. A failed login or user-info request gives null and the server message with false. A
	/// logout or the reconnect list gives null, null and true. The third argument tells the
	/// receiver whether to hide its dialog.
	/// </summary>
	public delegate void LoginResponse (User user,string error, bool hideDailog=true);
	/// <summary>
	/// Called from OnLogin on every API login, with no null check, so LoginWithDetails or
	/// ConnectToSfs has to set it before the first login reply is processed.
	/// </summary>
	OnSuccess successCallback;
	/// <summary>
	/// Called by Wait about 1.5 seconds after a failed connection attempt, with the text
	/// "Connection Failed".
	/// </summary>
	OnFailure failurCallback;

	/// <summary>
	/// One slot shared by sign-up, custom login, session login, getUserInfo and logout, and each of
	/// them overwrites it. Replies to LOGIN, REGISTRATION, GET_USER_INFO, LOGOUT and
	/// RECONNECT_USER_GAME_LIST all report through whatever callback is stored here when they
	/// arrive, not through the one that was stored when their request was sent.
	/// </summary>
	public LoginResponse loginResponse;



	/// <summary>
	/// The three list callbacks follow one pattern. The matching list method stores its delegate,
	/// and OnExtensionResponse calls it with an ArrayList of GameRecord objects and a null error on
	/// OPCODE "200", or with a null list and the server message for any other opcode.
	/// </summary>
	public delegate void FunList (ArrayList list,string error);
	/// <summary>
	/// Holds only the delegate from the latest listPlayForFun call. An earlier caller whose reply
	/// arrives later gets nothing.
	/// </summary>
	FunList funList;


	public delegate void TournaList (ArrayList list,string error);
	/// <summary>
	/// Holds only the delegate from the latest listPlayForTurna call.
	/// </summary>
	TournaList tournaList;

	public delegate void CashList (ArrayList list,string error);
	/// <summary>
	/// Holds only the delegate from the latest listPlayForCash call.
	/// </summary>
	CashList cashList;


	/// <summary>
	/// A success passes the reply's GROUP_ID and ROOM_NAME, a null error and a GameRecord built
	/// from the reply. A failure passes null for the group, the room and the record, together with
	/// the server message.
	/// </summary>
	public delegate void OnTableJoin (string groupid, string roomname,string error,GameRecord gr);
	/// <summary>
	/// Written by joinTable, joinTournaTable and joinPrivateTable. Read only by the JOIN_ROOM and
	/// JOIN_PRIVATE_TABLE reply case.
	/// </summary>
	OnTableJoin onTableJoin;


	public delegate void ChangePasswordDelegate (ISFSObject obj);
	/// <summary>
	/// Receives the whole CHANGE_PASSWORD reply object, not a parsed result.
	/// </summary>
	ChangePasswordDelegate changePasswordDelegate ;

	/// <summary>
	/// The host is read from the SFS_HOST environment variable when the component is created. The
	/// fixed fallback is used only when that variable is not set, and the value is not read again
	/// on later connects.
	/// </summary>
	private string defaultHost = System.Environment.GetEnvironmentVariable("SFS_HOST") ?? "203.0.113.6";
	/// <summary>
	/// Copied into the static PORT by serverInit each time a new client is built. ConnectToSfs
	/// connects with that copy, so changing this field takes effect at the next connect.
	/// </summary>
	private int defaultTcpPort = 9933;
	private int defaultWsPort =8080;

	
	/// <summary>
	/// From here on every event is static, so screens subscribe through the class rather than
	/// through Instance. Each is raised only when it has at least one handler, on the main thread
	/// inside ProcessEvents, and with the server payload passed on unchanged unless a comment says
	/// otherwise.
	/// </summary>
	public static event InPLayChipsEvent InPLayChipsEventer;
	public delegate void InPLayChipsEvent (ISFSObject obj);
	
	/// <summary>
	/// Handlers must check for a null argument, since that is how OnLogout and the LOGOUT reply
	/// tell the screens to clear the private table list.
	/// </summary>
	public static event PrivateTableListEvent PrivateTableListEventer;
	public delegate void PrivateTableListEvent (ISFSObject obj);
	
	/// <summary>
	/// Raised with no arguments at the end of OnConnectionLost, after the client has been reset, so
	/// handlers find no client and isConnected returns false.
	/// </summary>
	public static event ConnectionLostEvent ConnectionLostEventer;
	public delegate void ConnectionLostEvent ();
	
	/// <summary>
	/// Raised inside OnLogin before the guest flag is set to true, so a handler that reads that
	/// flag still sees its old value.
	/// </summary>
	public static event GuestUserLoginEvent GuestUserLoginEventer;
	public delegate void GuestUserLoginEvent ();
	
	public static event DeckShuffledEvent DeckShuffledEventer;
	public delegate void DeckShuffledEvent (ISFSObject sfsObject);
	
	public static event BannerEvent BannerEventer;
	public delegate void BannerEvent (ISFSObject param);
	 
	/// <summary>
	/// Unlike most events, this one receives two strings read out of the payload: the total player
	/// count first, then the table count.
	/// </summary>
	public static event TablePlayerCountEvent TablePlayerCounter;
	public delegate void TablePlayerCountEvent (string playerCounter,string tableCounter);
	
	/// <summary>
	/// Takes the concrete SFSObject type. It is raised for GET_GROUP_AND_AVAILABLE_ROOM_INFO
	/// replies, which this class requests whenever a user joins or leaves a room.
	/// </summary>
	public static event GameRecordUpdateEvent GameRecordUpdate;
	public delegate void GameRecordUpdateEvent (SFSObject sfsObject);
	
	public static event GameRecordTournaUpdateEvent GameRecordTournaUpdate;
	public delegate void GameRecordTournaUpdateEvent (ISFSObject sfsObject);

	public static event WaitingForPlayerEvent WaitingForPlayerEventer;
	public delegate void WaitingForPlayerEvent (ISFSObject sfsObject);

	public static event WaitingForGameStartEvent WaitingForGameStartEventer;
	public delegate void WaitingForGameStartEvent (ISFSObject sfsObject);

	public static event CutForSeatEvent CutForSeatEventer;
	public delegate void CutForSeatEvent (ISFSObject sfsObject);

	public static event CardDistributetEvent CardDistributetEventer;
	public delegate void CardDistributetEvent (ISFSObject sfsObject);

	public static event PlayerTurnEvent PlayerTurnEventer;
	public delegate void PlayerTurnEvent (ISFSObject sfsObject);

	public static event BankTimerEvent BankTimerEventer;
	public delegate void BankTimerEvent (ISFSObject sfsObject);


	public static event PlayerPackEvent PlayerPackEventer;
	public delegate void PlayerPackEvent (ISFSObject sfsObject);

	public static event CardPickEvent CardPickEventer;
	public delegate void CardPickEvent (ISFSObject sfsObject);

	public static event  DisconnectEvent DisconnectEventer;
	public delegate void DisconnectEvent (ISFSObject sfsObject);

	public static event ShowCardEvent ShowCardEventer;
	public delegate void ShowCardEvent (ISFSObject sfsObject);

	public static event WaittingGameResultEvent WaittingGameResultEventer;
	public delegate void WaittingGameResultEvent (ISFSObject sfsObject);

	public static event GameResultEvent GameResultEventer;
	public delegate void GameResultEvent (ISFSObject sfsObject);

	public static event WaittingNextGameEvent WaittingNextGameEventer;
	public delegate void WaittingNextGameEvent (ISFSObject sfsObject);

	public static event DiscardCardEvent DiscardCardEventer;
	public delegate void DiscardCardEvent (ISFSObject sfsObject);

	public static event ValidatingCardEvent ValidatingCardEventer;
	public delegate void ValidatingCardEvent (ISFSObject sfsObject);

	public static event GetGameSettingEvent GetGameSettingEventer;
	public delegate void GetGameSettingEvent (ISFSObject sfsObject);

	public static event ChipsNeededEvent ChipsNeededEventer;
	public delegate void ChipsNeededEvent (ISFSObject sfsObject);

	public static event ReBuyChipsEvent ReBuyChipsEventer;
	public delegate void ReBuyChipsEvent (ISFSObject sfsObject);

	public static event ReJoinGameEvent ReJoinGameEventer;
	public delegate void ReJoinGameEvent (ISFSObject sfsObject);

	public static event UserSeatedOutEvent UserSeatedOutEventer;
	public delegate void UserSeatedOutEvent (ISFSObject sfsObject);

	public static event QuitFromGameEvent QuitFromGameEventer;
	public delegate void QuitFromGameEvent (ISFSObject sfsObject);

	public static event UpdateUserChipsEvent UpdateUserChipsEventer;
	public delegate void UpdateUserChipsEvent (ISFSObject sfsObject);

	public static event PlayerListUpdateEvent PlayerListUpdateEventer;
	public delegate void PlayerListUpdateEvent (ISFSObject sfsObject);


	/// <summary>
	/// Raised only for a USER_LEAVE_ROOM push with OPCODE "200", after the table window has been
	/// closed and both refresh requests have been sent.
	/// </summary>
	public static event UserLeaveRoomEvent UserLeaveRoomEventer;
	public delegate void UserLeaveRoomEvent (ISFSObject sfsObject);

	public static event WatchTableEvent WatchTableEventer;
	public delegate void WatchTableEvent (ISFSObject sfsObject);

	public static event PoolGameValueEvent PoolGameValueEventer;
	public delegate void PoolGameValueEvent (ISFSObject sfsObject);

	/// <summary>
	/// Receives every CHAT_MESSAGE command the server sends, as the raw payload.
	/// </summary>
	public static event ChatMessageEvent ChatMessageEventer;
	public delegate void ChatMessageEvent (ISFSObject sfsObject);

	public static event TabletMessageEvent TabletMessageEventer;
	public delegate void TabletMessageEvent (ISFSObject sfsObject);

	public static event ReportProblemEvent ReportProblemEventer;
	public delegate void ReportProblemEvent (ISFSObject sfsObject);

	public static event LastHandEvent LastHandEventer;
	public delegate void LastHandEvent (ISFSObject sfsObject);

	public static event GetHistoryEvent GetHistoryEventer;
	public delegate void GetHistoryEvent (ISFSObject sfsObject);

	public static event ReConnectTablesEvent ReConnectTablesEventer;
	public delegate void ReConnectTablesEvent (ISFSObject sfsObject);


	public static event InfoMessageEvent InfoMessageEventer;
	public delegate void InfoMessageEvent (ISFSObject sfsObject);

	public static event SaveBetAndSplitEvent SaveBetAndSplitEventer;
	public delegate void SaveBetAndSplitEvent (ISFSObject sfsObject);

	public static event SaveBetAndSplitChoiceEvent SaveBetAndSplitChoiceEventer;
	public delegate void SaveBetAndSplitChoiceEvent (ISFSObject sfsObject);

	public static event RematchEvent RematchEventer;
	public delegate void RematchEvent (ISFSObject sfsObject);

	public static event RematchAcceptEvent RematchAcceptEventer;
	public delegate void RematchAcceptEvent (ISFSObject sfsObject);


	/// <summary>
	/// Receives JOIN_TOURNAMENT replies. joinTournaTable and joinTournamentRequest send that same
	/// command, so their replies cannot be told apart by the command alone.
	/// </summary>
	public static event JoinTournaTableEvent JoinTournaTableEventer;
	public delegate void JoinTournaTableEvent (ISFSObject sfsObject);

	public static event PlayerEliminatedEvent PlayerEliminatedEventer;
	public delegate void PlayerEliminatedEvent (ISFSObject sfsObject);

	public static event PlayerWinGameEvent PlayerWinGameEventer;
	public delegate void PlayerWinGameEvent (ISFSObject sfsObject);


	public static event PrivateTableCreateEvent PrivateTableCreateEventer;
	public delegate void PrivateTableCreateEvent (ISFSObject sfsObject);

	public static event InviteUserEvent InviteUserEventer;
	public delegate void InviteUserEvent (ISFSObject sfsObject);

	/// <summary>
	/// Handlers receive two kinds of payload: the server's JOIN_BACK reply and, from OnPingPong,
	/// the locally built request that carries IS_JOIN_BACK "0" and OPCODE "200".
	/// </summary>
	public static event JoinBackEvent JoinBackEventer;
	public delegate void JoinBackEvent (ISFSObject sfsObject);

	/// <summary>
	/// Carries the averaged lag in milliseconds as an int rather than a payload object. It is
	/// raised on every lag report while the PING_PONG handler is attached.
	/// </summary>
	public static event LegValueEvent LegValueEventer;
	public delegate void LegValueEvent (int legValue);

	public static event RegisterTournaPlayerEvent RegisterTournaPlayerEventer;
	public delegate void RegisterTournaPlayerEvent (ISFSObject sfsObject);

	public static event CancelTournaPlayerEvent CancelTournaPlayerEventer;
	public delegate void CancelTournaPlayerEvent (ISFSObject sfsObject);

	public static event TournaLeaderBoardEvent TournaLeaderBoardEventer;
	public delegate void TournaLeaderBoardEvent (ISFSObject sfsObject);

	public static event TournaTableInfoEvent TournaTableInfoEventer;
	public delegate void TournaTableInfoEvent (ISFSObject sfsObject);

	public static event TournaDetailEvent TournaDetailEventer;
	public delegate void TournaDetailEvent (ISFSObject sfsObject);

	public static event TournamentLevelDataEvent TournamentLevelDataEventer;
	public delegate void TournamentLevelDataEvent (ISFSObject sfsObject);

	public static event PlayerListUpdateDataEvent PlayerListUpdateDataEventer;
	public delegate void PlayerListUpdateDataEvent (ISFSObject sfsObject);

    /// <summary>
    /// Set by the first Awake, and null until some ServerManager has woken.
    /// </summary>
    public static ServerManager Instance
    {
        get { return _instance; }
    }

	// Use this for initialization
	void Awake ()
	{
		sfsUserName = string.Empty;
		// Only the first ServerManager survives. Any copy in a later scene destroys its own
		// GameObject, so Instance always points at the one that holds the connection.
		if (_instance != null && _instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		else
		{
			_instance = this;
		}
		// The connection owner persists across scene loads. Without this, loading a scene would
		// destroy it and OnDestroy would disconnect.
		DontDestroyOnLoad(this.gameObject);
	
	}

	/// <summary>
	/// Only stores the two callbacks used by OnLogin and Wait. Nothing is sent to the server here.
	/// </summary>
	public void LoginWithDetails (string username, string password, OnSuccess Success, OnFailure Failure)
	{
		successCallback = Success;
		failurCallback = Failure;
	}

    // Use this for initialization
    void Start()
    {
        // The stored user id is cleared on every launch, so nothing signed in during an earlier
        // run is reused.
        PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, string.Empty);
        // Keeps Update, and so ProcessEvents, running while the app is unfocused. Otherwise server
        // events would pile up in the queue.
        Application.runInBackground = true;
    }

     /// <summary>
     /// Replaces sfs with a new client and points PORT at the TCP port. No listeners or settings
     /// are applied here, so ConnectToSfs has to add them before connecting.
     /// </summary>
     void serverInit () 
	{
		PORT=defaultTcpPort;
		sfs = new SmartFox ();
	
	}

    /// <summary>
    /// Returns false when no client exists, for example before ConnectToSfs or after reset, instead
    /// of reading the client.
    /// </summary>
    public bool isConnected()
    {
        if (sfs == null)
			return false;
        else
            return sfs.IsConnected;
    }

   
    // Update is called once per frame
    void Update()
    {
        if (sfs != null)
        {
            // With ThreadSafeMode on, the API queues its events, and they reach the listeners only
            // through ProcessEvents on the main thread. Without this call, no callback in this
            // class would run.
            sfs.ProcessEvents();
        }
    }

    void OnDestroy()
    {
        // Destroying the manager closes the socket, so the server sees the user leave instead of
        // waiting for a timeout.
        if (sfs != null)
        {
            sfs.Disconnect();
        }
    }

    /// <summary>
    /// Attaches the handlers for connection, login, logout, lag, room-join and extension events.
    /// ConnectToSfs calls it on each new client before Connect, so the CONNECTION result reaches
    /// OnConnection. Later, OnApplicationFocus removes and re-adds only the PING_PONG handler.
    /// </summary>
    void addSfsEventListener()
    {
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.AddEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
        sfs.AddEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
        sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
        sfs.AddEventListener (SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
	    sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
		sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

    public void OnRoomGamejoin(BaseEvent evt)
    {
        print("Event type is ::::" + evt.Params);
    }

    public void OnRoomJoin(BaseEvent evt)
    {

        ISFSObject request = new SFSObject();
        // When the client is in automatic mode, joining a room immediately repeats the
        // IS_JOIN_BACK "0" request so the new room also treats the player as away.
        if (automode)
        {
            request.PutUtfString(Constants.ConstantsParam.IS_JOIN_BACK, "0");
            joinBackRequest(request);
        }

    }


	/// <summary>
	/// Raises the pong change event.
	/// </summary>
	/// <param name="evt">Evt.</param>
	public void OnPingPong (BaseEvent evt)
	{
		// The lag monitor reports lagValue in milliseconds. It is forwarded to LegValueEventer on
		// every ping, before any automatic-mode decision.
		int lagValue = (int)evt.Params["lagValue"];
		if (LegValueEventer != null)
			LegValueEventer (lagValue);
		// Automatic mode starts only for a signed-in, non-guest player with at least one open
		// board whose lag goes above MAX_LAG_VALUE. It sends IS_JOIN_BACK "0" and fires
		// JoinBackEventer with that request so the screens can show the away state.
		if (!automode && !guest && lagValue > Constants.Application.MAX_LAG_VALUE && ApplicationModel.gameBoards > 0)
		{
			// Setting automode first means later reports cannot enter this branch again until the
			// exit branch below has cleared the flag.
			automode = true;
			ISFSObject request = new SFSObject ();
			request.PutUtfString (Constants.ConstantsParam.IS_JOIN_BACK, "0");
			joinBackRequest (request);
			// OPCODE "200" is put in after joinBackRequest has been called. This gives
			// JoinBackEventer handlers the same success code that a JOIN_BACK reply carries.
			request.PutUtfString (Constants.ConstantsParam.OPCODE, "200");
			if (JoinBackEventer != null)
				JoinBackEventer (request);
		}
		else if (automode && !guest && lagValue <= Constants.Application.MAX_LAG_VALUE && ApplicationModel.gameBoards > 0 && joinBack)
		{
			// Leaving automatic mode needs a report at or below MAX_LAG_VALUE that arrives while
			// joinBack is true. Both flags are cleared before IS_JOIN_BACK "1" is sent.
			automode = false;
			joinBack = false;
			ISFSObject request = new SFSObject ();
			request.PutUtfString (Constants.ConstantsParam.IS_JOIN_BACK, "1");
			joinBackRequest (request);
		}
		// joinBack is reset on every lag report, whichever branch ran, so a single request to
		// return lasts for one ping only.
		joinBack = false;
	}

    public void ConnectToSfs(OnSuccess onSuccess = null, OnFailure onFailure = null)
    {
        // Each connect builds a new SmartFox instance. Listeners attached to an earlier instance
        // are not carried over, which is why addSfsEventListener follows.
        serverInit();
        if (onSuccess != null)
        {
            successCallback = onSuccess;
        }
        if (onFailure != null)
        {
            failurCallback = onFailure;
        }

        // ThreadSafeMode must be set before Connect so that every event, including CONNECTION,
        // goes through the queue drained in Update.
        sfs.ThreadSafeMode = true;
        Debug.Log("Connecting..." + defaultHost);
        addSfsEventListener();
        // Connect to SFS2X
        sfs.Connect(defaultHost, PORT);
    }

    void OnErrorMessage(BaseEvent evt)
    {
        Debug.Log("ERRORYYYYYYYYYYYYYYYYYYYYYYYYYYYYYY CONNECTION" + evt);
    }

    void OnConnectionRetry(BaseEvent evt)
    {
        Debug.Log("RETRYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYY CONNECTION");
    }
    void OnConnectionResume(BaseEvent evt)
    {
        Debug.Log("RESUMEEEEEEEEEEEEEEEEEEEEEEEEEEEEE CONNECTION");
    }

    // SmartFox Connected 
    void OnConnection(BaseEvent e)
    {
        // The API reports the outcome in the success parameter. A false value covers any failed
        // attempt, and the else branch tears the client down.
        bool success = (bool)e.Params["success"];
        if (success)
        {
            Debug.Log("Successfully Connected");
            Debug.Log("SFS2X Version" + sfs.Version);
            if (sfs != null && sfs.IsConnected)
            {
                // The first login uses whatever sfsUserName holds at connect time, which Awake and
                // reset leave empty. That gives a temporary session in LOGIN_ZONE until a custom
                // login or sign-up names the user.
                sfs.Send(new Sfs2X.Requests.LoginRequest(sfsUserName, Constants.ServerConfig.GUEST_TEMP_PASSWORD, Constants.ServerConfig.LOGIN_ZONE));
            }
        }
        else
        {
            Debug.Log("Connection Failed ");
            // reset drops sfs, so the failure callback cannot depend on this connection. The call
            // is delayed through a coroutine on Animations.Instance by 1.5 seconds.
            reset();
            Animations.Instance.StartCoroutine(Wait());
            
        }
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1.5f);
        // failurCallback must be set before the connect attempt. ConnectToSfs keeps the previous
        // one when it is given null.
        failurCallback("Connection Failed");
    }


    void OnConnectionLost(BaseEvent evt)
    {
        Debug.Log("Connection Lost From Sfs Server");
        // A loss reported while the app is out of focus is ignored here. OnApplicationFocus
        // repeats the check when focus returns and calls this method with a null event.
        if (!focus)
        {
            Debug.Log("Connection Lost From Sfs Server****Focus Not Found");
            return;
        }

        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.LogoutRequest());
        }
        // Cleared even when there is no client to reset, so the next connection's first login is
        // anonymous.
        sfsUserName = string.Empty;
        // reset reads sfs directly, so it runs only while a client exists. When the focus check
        // found no client, only the event below fires.
        if (sfs != null)
        {
            reset();
        }
        if (ConnectionLostEventer != null)
            ConnectionLostEventer();
    }

    public void OnApplicationFocus(bool isfocus)
    {
        // Stored before the checks below, so the OnConnectionLost call made on regaining focus
        // does not return early.
        focus = isfocus;

        if (isfocus)
        {
            
            if (sfs != null)
            {
                // Removing before adding keeps exactly one OnPingPong listener, however many focus
                // changes happen.
                sfs.RemoveEventListener(SFSEvent.PING_PONG, OnPingPong);
                sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
            }
            // On regaining focus, a missing or closed socket is treated like a lost connection, so
            // the screens are told even if the event fired while the app was in the background.
            if (!(sfs != null && sfs.IsConnected))
            {
                OnConnectionLost(null);
                Debug.Log("Disconnect OnApplicationFocus=" + focus);
            }
        }
        else
        {
            if (sfs != null)
            {
                // Lag reports are not handled while unfocused, so no automatic-mode switch happens
                // in the background.
                sfs.RemoveEventListener(SFSEvent.PING_PONG, OnPingPong);
            }
        }
    }

    public void restartCurrentScene()
    {
    }


    /*
     * User Logged in on SFS Server
     */
    void OnLogin(BaseEvent e)
    {
        Debug.Log("Logged In: " + e.Params["user"]);
        Debug.Log("Zone Name: " + sfs.CurrentZone);
        // This runs for every API login, including the relogin that OnLogout makes after each
        // logout. So the success callback can fire more than once in a session, and it fires
        // before sfsUser is updated.
        successCallback("Successfully Connected");
        // The API user is kept in sfsUser. The guest test below reads the event parameter, not
        // this field.
        sfsUser = (Sfs2X.Entities.User)e.Params["user"];
        if (pingCoroutine != null)
        {
            StopCoroutine(pingCoroutine);
        }
        // A guest is recognised only by "Guest" appearing in the server user's string form. Guests
        // never enter automatic mode in OnPingPong.
        if (e.Params["user"].ToString().Contains("Guest"))
        {
            Debug.Log("Guest Find");
            if (GuestUserLoginEventer != null)
                GuestUserLoginEventer();

            guest = true;
        }
        else
        {
            guest = false;
        }
        // Lag is measured every 4 seconds and averaged over the last 10 samples, so a single slow
        // round trip does not push the value over the limit at once.
        sfs.EnableLagMonitor(true, 4, 10);
    }

    void OnLogout(BaseEvent e)
    {
        Debug.Log("Logout: " + e.Params["user"]);
        Debug.Log("Zonesssss Name: " + sfs.CurrentZone);
        if (sfs != null && sfs.IsConnected)
        {
            // This is the second half of the zone switch. A login is made after every logout while
            // the socket stays open, so an explicit logout also lands the client back in the lobby
            // zone, under an empty name once sfsUserName has been cleared.
            sfs.Send(new Sfs2X.Requests.LoginRequest(sfsUserName, Constants.ServerConfig.GUEST_TEMP_PASSWORD, Constants.ServerConfig.LOBBY_ZONE));

        }
        // Raised with null after every logout, including the zone switch that follows a successful
        // custom login, so private-table screens clear their list each time.
        if (PrivateTableListEventer != null)
            PrivateTableListEventer(null);
    }

    /// <summary>
    /// A rejected API login is only logged, and no callback is told.
    /// </summary>
    void OnLoginError(BaseEvent e)
    {
        Debug.Log("Logged In: " + e.Params["erorCode"] + "): " + e.Params["errorMessage"]);
    }

    //=============================
    void FixedUpdate()
    {
        // A PING_PONG extension request goes out about every pingResetTimeSec seconds. With the
        // default physics step of 0.02 s, that is 250 FixedUpdate calls for the 5-second period.
        if (tempElapsedTime >= pingResetTimeSec)
        {
            // Set to zero rather than reduced by the period, so any overshoot is dropped and each
            // interval counts from the step that fired.
            tempElapsedTime = 0;
            // Send Custome Request
            if (sfs != null)
            {
                // The ping request carries an empty object. Only the command name matters.
                ISFSObject param = new SFSObject();
                if (sfs != null && sfs.IsConnected)
                {
                    sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.PING_PONG, param));
                }
            }
            // If the singleton has been cleared, scene 0 is loaded asynchronously to rebuild the
            // app from its first scene.
            if (Instance == null)
            {
                Application.LoadLevelAsync(0);
            }
        }

        // Time is added after the check, so each comparison sees only the total from earlier
        // steps.
        tempElapsedTime += Time.fixedDeltaTime;
    }

    //===============================
    private void reset()
    {
        // Detaches this object's handlers from the old client before it is dropped, so those
        // events from that client no longer reach this manager.
        sfs.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.RemoveEventListener(SFSEvent.LOGOUT, OnLogout);
        sfs.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.RemoveLogListener(Sfs2X.Logging.LogLevel.ERROR, OnErrorMessage);
        sfs.RemoveEventListener(SFSEvent.PING_PONG, OnPingPong);
        sfs.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.RemoveEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        sfsUserName = string.Empty;
        // The stored id becomes "0" here, while Start, logout and the LOGOUT reply store an empty
        // string. Code that reads USER_ID may see either value when nobody is signed in.
        PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, "0");
        // After this line, sfs is null. Callers must not use sfs after calling reset.
        sfs = null;
    }

    /// <summary>
    /// Handles every extension reply and server push. The command name selects a case. Most cases
    /// log and forward the payload to one static event. The login, user-info, join and list cases
    /// instead build User or GameRecord objects and call the single callback stored by the latest
    /// request. Any command without a case falls through to default.
    /// </summary>
    private void OnExtensionResponse(BaseEvent e)
    {

        
        // Extension response command
        string cmd = (string)e.Params["cmd"];

        // The parameter block created on the server
        SFSObject dt = (SFSObject)e.Params["params"];

        switch (cmd)
        {

            // LOGIN and REGISTRATION replies share one handler, because sign-up and custom login
            // both end with the same logout-and-relogin session switch.
            case Constants.ClientRequestType.LOGIN:
            case Constants.ClientRequestType.REGISTRATION:
                Debug.Log("Constants.ClientRequestType.REGISTRATION=" + dt.GetUtfString(Constants.ServerResponceParams.OPCODE));

                // Success is found by comparing OPCODE with the string "200". Any other value,
                // including a missing one that reads as null, takes the failure branch.
                if (dt.GetUtfString(Constants.ServerResponceParams.OPCODE) == "200")
                {
                    PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, dt.GetUtfString("USER_ID"));
                    sfsUserName = dt.GetUtfString("USER_NAME");
                    // A successful custom login or sign-up ends the temporary session straight
                    // away. OnLogout then logs in again to LOBBY_ZONE under the sfsUserName set
                    // just above. Setting the name after the logout is sent would make the second
                    // login anonymous.
                    sfs.Send(new Sfs2X.Requests.LogoutRequest());
                    // When USER_INFO is missing, the logout and relogin still happen, but no login
                    // callback is made.
                    ISFSObject userdata = dt.GetSFSObject("USER_INFO");
                    if (userdata != null)
                    {
                        // A new User is built here. The GET_USER_INFO case below instead reuses
                        // the dashboard's object.
                        User user = new User();
                        user.userid = userdata.GetUtfString(Constants.ConstantsParam.USER_ID);
                        user.nickName = userdata.GetUtfString(Constants.ConstantsParam.USER_NAME);
                        user.userLevel = userdata.GetUtfString(Constants.ConstantsParam.USER_LEVEL);
                        user.token = userdata.GetUtfString("TOKEN");

                        // The token itself is never written to the log. Only whether it is empty
                        // is shown.
                        Debug.Log("user.token=" + (string.IsNullOrEmpty(user.token) ? "empty" : "***"));

                        user.playChipsStr = userdata.GetUtfString(Constants.ConstantsParam.PLAY_CHIPS);
                        user.realChipsStr = userdata.GetUtfString(Constants.ConstantsParam.REALS_CHIPS);
                        user.bonusChips = userdata.GetUtfString(Constants.ConstantsParam.BONUS_CHIPS);

                        // Blank balances become "0.00" before parsing. Each parse prefixes "0", so
                        // a leading-dot value works too: ".50" is parsed as "0.50", which gives
                        // 0.5, and "12.5" is parsed as "012.5", which gives 12.5.
                        if (user.playChipsStr.Trim() == string.Empty) user.playChipsStr = "0.00";
                        if (user.realChipsStr.Trim() == string.Empty) user.realChipsStr = "0.00";
                        if (user.bonusChips.Trim() == string.Empty) user.bonusChips = "0.00";

                        user.playChips = (double.Parse("0" + user.playChipsStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture));
                        user.realChips = (double.Parse("0" + user.realChipsStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture));
                        // Points have no blank check. They rely only on the "0" prefix, so an
                        // empty value parses as "0", which gives 0.
                        user.points = (double.Parse("0" + userdata.GetUtfString(Constants.ConstantsParam.POINT_CHIPS), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture));
                        Debug.Log("*********Play Chips= " + user.playChipsStr);
                        Debug.Log("*********realChipsStr Chips= " + user.realChipsStr);

                        // USER_ID is stored again from USER_INFO, replacing the top-level USER_ID
                        // saved above, so the nested record wins.
                        PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, userdata.GetUtfString(Constants.ConstantsParam.USER_ID));
                        // The false argument tells the receiver to keep its dialog open after
                        // login.
                        if (loginResponse != null)
                            loginResponse(user, null, false);
                    }

                }
                else
                {
                    Debug.Log("Not Login="+loginResponse);
                    // The server's RESULT_MESSAGE becomes the error text passed to the login
                    // callback.
                    string result = dt.GetUtfString(Constants.ServerResponceParams.RESULT_MESSAGE);
                    if (loginResponse != null)
                        loginResponse(null, result, false);
                    // A failed login or sign-up closes every open table window and hides the
                    // disconnect dialog, so no table UI is left tied to an unauthenticated
                    // session.
                    GameWindowsController.leaveTableAll();
                    DialogDisconnectView.hide();
                }
                break;
            case Constants.ClientRequestType.GET_USER_INFO:
                Debug.Log("Constants.ClientRequestType.GET_USER_INFO=" + dt.GetDump());

                if (dt.GetUtfString(Constants.ServerResponceParams.OPCODE) == "200")
                {

                    // The existing dashboard user object is updated in place when there is one, so
                    // screens holding that reference see the new balances. A new object is used
                    // only when none exists.
                    User user = DashboardController.getUserStatic();
                    if (user == null)
                    {
                        user = new User();
                    }
                    // All fields are read from the top level of the reply here, not from a nested
                    // USER_INFO object as in the login branch.
                    user.userid = dt.GetUtfString(Constants.ConstantsParam.USER_ID);
                    user.nickName = dt.GetUtfString(Constants.ConstantsParam.USER_NAME);
                    user.userLevel = dt.GetUtfString(Constants.ConstantsParam.USER_LEVEL);

                    user.playChipsStr = dt.GetUtfString(Constants.ConstantsParam.PLAY_CHIPS);
                    user.realChipsStr = dt.GetUtfString(Constants.ConstantsParam.REALS_CHIPS);
                    user.bonusChips = dt.GetUtfString(Constants.ConstantsParam.BONUS_CHIPS);


                    // Unlike the login branch, blanks here become "0". After the "0" prefix this
                    // still parses to 0.
                    if (user.playChipsStr.Trim() == string.Empty) user.playChipsStr = "0";
                    if (user.realChipsStr.Trim() == string.Empty) user.realChipsStr = "0";
                    if (user.bonusChips.Trim() == string.Empty) user.bonusChips = "0";

                    // For example, a PLAY_CHIPS value of "1500.25" is parsed as "01500.25", which
                    // gives 1500.25. The invariant culture keeps the dot as the decimal mark on
                    // every device.
                    user.playChips = (double.Parse("0" + user.playChipsStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture));
                    user.realChips = (double.Parse("0" + user.realChipsStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture));
                    user.points = (double.Parse("0" + dt.GetUtfString(Constants.ConstantsParam.POINT_CHIPS), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture));


                    // The stored USER_ID follows each user-info reply, so the next refresh, which
                    // reads it back from PlayerPrefs, asks for the same id.
                    PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, dt.GetUtfString(Constants.ConstantsParam.USER_ID));
                    if (loginResponse != null)
                        loginResponse(user, null, false);
                }
                else
                {
                    string result = dt.GetUtfString(Constants.ServerResponceParams.RESULT_MESSAGE);
                    if (loginResponse != null)
                        loginResponse(null, result, false);
                }
                break;
            case Constants.ClientRequestType.LOG_OUT_USER:
            // Both logout commands share this handler. A non-200 reply is only logged and changes
            // no state.
            case Constants.ClientRequestType.LOGOUT:
                Debug.Log("Constants.ClientRequestType.LOGOUT=" + dt.GetDump());

                if (dt.GetUtfString(Constants.ServerResponceParams.OPCODE) == "200")
                {
                    // The name is cleared before the logout is sent, so OnLogout logs in again to
                    // the lobby zone with no user name.
                    sfsUserName = string.Empty;
                    if (sfs != null && sfs.IsConnected)
                    {
                        sfs.Send(new Sfs2X.Requests.LogoutRequest());
                    }
                    PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, string.Empty);
                    if (loginResponse != null)
                        loginResponse(null, null, true);
                    if (PrivateTableListEventer != null)
                        PrivateTableListEventer(null);
                }
                else
                {
                    Debug.Log("LogoutRequest Failed");
                }
                break;
            case Constants.ClientRequestType.RECONNECT_USER_GAME_LIST:
                Debug.Log("Constants.EventType.RECONNECT_USER_GAME_LIST=" + dt.GetDump());
                if (ReConnectTablesEventer != null)
                    ReConnectTablesEventer(dt);

                // The reconnect list ends the login flow: the login callback gets no user and no
                // error, and true asks it to hide its dialog.
                if (loginResponse != null)
                    loginResponse(null, null, true);
                break;
            case Constants.ClientRequestType.JOIN_TOURNAMENT:
                Debug.Log("Constants.ClientRequestType.JOIN_TOURNAMENT=" + dt.GetDump());

                if (JoinTournaTableEventer != null)
                    JoinTournaTableEventer(dt);

                break;
            case Constants.ClientRequestType.CHANGE_PASSWORD:
                Debug.Log("Constants.ClientRequestType.CHANGE_PASSWORD=" + dt.GetDump());
                if (dt.GetUtfString(Constants.ServerResponceParams.OPCODE) == "200")
                {
                    // The change-password callback gets the full response whatever the opcode. The
                    // receiver must check OPCODE itself. It must have been set through
                    // changePasswordRequest before a response arrives.
                    changePasswordDelegate(dt);
                }
                else
                {
                    Debug.Log("CHANGE_PASSWORD Failed");
                    changePasswordDelegate(dt);
                }
                break;
            
            // The literal matches the command that watchTable sends.
            case "SPECTATOR_JOIN_ROOM":
                Debug.Log("Constants.ClientRequestType.SPECTATOR_JOIN_ROOM=" + dt.GetDump());
                if (WatchTableEventer != null)
                    WatchTableEventer(dt);
                break;
            
                
            case Constants.EventType.BANNER_EVENT:
                Debug.Log("Constants.EventType.BANNER_EVENT=" + dt.GetDump());
                if (BannerEventer != null)
                    BannerEventer(dt);
                break;


            case Constants.EventType.GAME_VALUES:
                Debug.Log("Constants.EventType.GAME_VALUES=" + dt.GetDump());
                if (PoolGameValueEventer != null)
                    PoolGameValueEventer(dt);
                break;

            case Constants.ClientRequestType.JOIN_PRIVATE_TABLE:
            case Constants.ClientRequestType.JOIN_ROOM:
                Debug.Log("Constants.ClientRequestType.JOIN_ROOM=" + dt.GetDump());
                if (dt.GetUtfString(Constants.ServerResponceParams.OPCODE) == "200")
                {
                    // The server can list rooms the player was removed from when joining. Their
                    // windows are closed before the new table is reported.
                    ISFSArray list = dt.GetSFSArray("DROP_ROOM_LIST");

                    if (list != null)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            GameWindowsController.leaveTable(list.GetUtfString(i));
                        }
                    }

                    // The record is rebuilt from the reply, not taken from the request. Every
                    // field is the string the server sent.
                    GameRecord gr = new GameRecord();
                    gr.minPlayer = dt.GetUtfString("MIN_PLAYERS");
                    gr.totalPlayer = dt.GetUtfString("TOTAL_PLAYER_COUNT");
                    gr.gameType = dt.GetUtfString("GAME_TYPE");
                    gr.gameId = dt.GetUtfString("GAME_ID");
                    gr.bet = dt.GetUtfString("BET");
                    gr.gameSubType = dt.GetUtfString("GAME_SUB_TYPE");
                    gr.maxPlayer = dt.GetUtfString("MAX_PLAYERS");
                    gr.minBuyin = dt.GetUtfString("MIN_BUY_IN");
                    gr.maxBuyin = dt.GetUtfString("MAX_BUY_IN");
                    gr.winPrize = dt.GetUtfString("WIN_PRIZE");
                    // Seated tables always report regTable "0". Only tournament list entries carry
                    // a registered-player count in this field.
                    gr.regTable = "0";
                    gr.status = dt.GetUtfString("TABLE_STATUS");
                    gr.gameCategoryType = dt.GetUtfString("GAME_CATEGORY_TYPE");
                    gr.tournaId = dt.GetUtfString("TOURNAMENT_ID");

                    // roomName and gameUniqueId are filled only on this path. The list records
                    // built further down leave them unset.
                    gr.roomName = dt.GetUtfString("ROOM_NAME");
                    gr.gameUniqueId = dt.GetUtfString("GAME_UNIQUE_ID");
                    gr.winPrize = dt.GetUtfString("WIN_PRIZE");

                    // Only the most recent joinTable, joinTournaTable or joinPrivateTable callback
                    // receives this result. A second join started before the reply replaces the
                    // first callback.
                    if (onTableJoin != null)
                        onTableJoin(dt.GetUtfString("GROUP_ID"), dt.GetUtfString("ROOM_NAME"), null, gr);

                }
                else
                {
                    // On failure the callback gets null for the group, the room and the record,
                    // with the message read under the RESULT_MESSAGE key.
                    if (onTableJoin != null)
                        onTableJoin(null, null, dt.GetUtfString("RESULT_MESSAGE"), null);
                }
               
                break;

            case Constants.ClientRequestType.CREATE_PRIVATE_TABLE:
                if (PrivateTableCreateEventer != null)
                    PrivateTableCreateEventer(dt);
                Debug.Log("CREATE_PRIVATE_TABLE=" + dt.GetDump());
                break;
            case Constants.ClientRequestType.GET_IN_PLAY_CHIPS:
                if (InPLayChipsEventer != null)
                    InPLayChipsEventer(dt);
                Debug.Log("GET_IN_PLAY_CHIPS=" + dt.GetDump());
                break;
            
            case Constants.ClientRequestType.INVITE_USERS_IN_PRIVATE_TABLE:
                if (InviteUserEventer != null)
                    InviteUserEventer(dt);
                break;
         


            case Constants.EventType.USER_JOIN_ROOM:
                Debug.Log("Constants.EventType.USER_JOIN_ROOM " + dt.GetDump());
                // When someone joins a room, the lobby details for that table are requested again.
                // The reply comes back as GET_GROUP_AND_AVAILABLE_ROOM_INFO and is passed to
                // GameRecordUpdate.
                ISFSObject para = new SFSObject();
                // The user id here comes from ApplicationModel.userId, while the getUserInfo call
                // below uses the id stored in PlayerPrefs.
                para.PutUtfString(Constants.ConstantsParam.USER_ID, ApplicationModel.userId);
                // Game id, type, sub-type, bet, player limit and group are copied from the push,
                // so the lobby request names the same table group that the user joined.
                para.PutUtfString(Constants.ConstantsParam.GAME_ID, dt.GetUtfString(Constants.ConstantsParam.GAME_ID));
                para.PutUtfString(Constants.ConstantsParam.GAME_TYPE, dt.GetUtfString(Constants.ConstantsParam.GAME_TYPE));
                para.PutUtfString(Constants.ConstantsParam.GAME_SUB_TYPE, dt.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE));
                para.PutUtfString(Constants.ConstantsParam.BET, dt.GetUtfString(Constants.ConstantsParam.BET));
                para.PutUtfString(Constants.ConstantsParam.MAX_PLAYERS, dt.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS));
                para.PutUtfString(Constants.ConstantsParam.GROUP_ID, dt.GetUtfString(Constants.ConstantsParam.GROUP_ID));
                if (sfs != null && sfs.IsConnected)
                {
                    sfs.Send(new Sfs2X.Requests.ExtensionRequest("GET_GROUP_AND_AVAILABLE_ROOM_INFO", para));
                }

                // getUserInfo is passed the current loginResponse so the login callback stays in
                // place for the user-info reply.
                getUserInfo(PlayerPrefs.GetString(Constants.PrefsKey.USER_ID), loginResponse);
                break;
          
            case Constants.EventType.WAITING_FOR_PLAYER:
                Debug.Log("Constants.EventType.WAITING_FOR_PLAYER=" + dt.GetDump());
                if (WaitingForPlayerEventer != null)
                    WaitingForPlayerEventer(dt);
                break;
          
            case Constants.EventType.WAITING_FOR_GAME_TO_START:
                Debug.Log("Constants.EventType.WAITING_FOR_GAME_TO_START=" + dt.GetDump());
                if (WaitingForGameStartEventer != null)
                    WaitingForGameStartEventer(dt);
                break;
            
            case Constants.EventType.GAME_PLAYER_LIST_UPDATED:
                Debug.Log("Constants.EventType.GAME_PLAYER_LIST_UPDATED=" + dt.GetDump());
                if (PlayerListUpdateEventer != null)
                    PlayerListUpdateEventer(dt);
                break;
            
            case Constants.EventType.CUT_FOR_SEAT:
                Debug.Log("Constants.EventType.CUT_FOR_SEAT=" + dt.GetDump());
                if (CutForSeatEventer != null)
                    CutForSeatEventer(dt);
                break;
            
            case Constants.ClientRequestType.DISCARDED_CARDS:
                Debug.Log("Constants.ClientRequestType.DISCARDED_CARDS=" + dt.GetDump());
                if (DiscardCardEventer != null)
                    DiscardCardEventer(dt);
                break;

            case Constants.EventType.DISTRIBUTE_CARD:
                Debug.Log("Constants.EventType.DISTRIBUTE_CARD=" + dt.GetDump());
                if (CardDistributetEventer != null)
                    CardDistributetEventer(dt);
                break;
            case Constants.EventType.PLAYER_TURN:
                Debug.Log("Constants.EventType.PLAYER_TURN=" + dt.GetDump());
                if (PlayerTurnEventer != null)
                    PlayerTurnEventer(dt);
                break;
            case Constants.EventType.BANK_TIMER:
                Debug.Log("Constants.EventType.BANK_TIMER=" + dt.GetDump());
                if (BankTimerEventer != null)
                    BankTimerEventer(dt);
                break;
            
            case Constants.EventType.UPDATED_USER_CHIPS_EVENT:
                Debug.Log("Constants.EventType.UPDATED_USER_CHIPS_EVENT=" + dt.GetDump());
                if (UpdateUserChipsEventer != null)
                    UpdateUserChipsEventer(dt);
                break;
            
            
            case Constants.EventType.PLAYER_DROP:
            // A drop and a pack reach the screens through the same event. Receivers tell them
            // apart from the payload.
            case Constants.EventType.PLAYER_PACKED:
                Debug.Log("Constants.EventType.PLAYER_PACKED=" + dt.GetDump());
                if (PlayerPackEventer != null)
                    PlayerPackEventer(dt);
                break;

          
          
            case Constants.EventType.PLAYER_DISCONNECTED:
                Debug.Log("Constants.EventType.PLAYER_DISCONNECTED=" + dt.GetDump());
                if (DisconnectEventer != null)
                    DisconnectEventer(dt);
                break;
            
            // A player leaving is reported through the same DisconnectEventer as a disconnect.
            case Constants.EventType.PLAYER_LEAVED:
                Debug.Log("Constants.EventType.PLAYER_LEAVED=" + dt.GetDump());
                if (DisconnectEventer != null)
                    DisconnectEventer(dt);
                break;

         
            
            case Constants.ClientRequestType.CARD_PICKED_BY_USER:
                Debug.Log("Constants.ClientRequestType.CARD_PICKED_BY_USER=" + dt.GetDump());
                if (CardPickEventer != null)
                    CardPickEventer(dt);
                break;
            
            // The FINISH_PLAYER_TURN reply is only logged, and no event is raised for it.
            case Constants.ClientRequestType.FINISH_PLAYER_TURN:
                Debug.Log("Constants.ClientRequestType.FINISH_PLAYER_TURN=" + dt.GetDump());
                break;
            // The literal matches the command that requestShowCard sends.
            case "REQUSET_SHOW_CARD":
                Debug.Log("Constants.ClientRequestType.REQUSET_SHOW_CARD=" + dt.GetDump());
                if (ShowCardEventer != null)
                    ShowCardEventer(dt);
                break;

            case Constants.EventType.VALIDATING_CARDS:
                Debug.Log("Constants.EventType.VALIDATING_CARDS=" + dt.GetDump());
                if (ValidatingCardEventer != null)
                    ValidatingCardEventer(dt);
                break;
            
            // RESULT_CARD replies are only logged.
            case Constants.EventType.RESULT_CARD:
                Debug.Log("Constants.EventType.RESULT_CARD=" + dt.GetDump());
                break;

            case Constants.EventType.WAITING_GAME_RESULT:
                Debug.Log("Room Joined by other user");
                Debug.Log("Constants.EventType.WAITING_GAME_RESULT=" + dt.GetDump());
                if (WaittingGameResultEventer != null)
                    WaittingGameResultEventer(dt);
                break;

            case Constants.EventType.GAME_RESULT:
                Debug.Log("Constants.EventType.GAME_RESULT=" + dt.GetDump());
                if (GameResultEventer != null)
                    GameResultEventer(dt);
                // Each game result also triggers a balance refresh, whose reply comes back through
                // the GET_USER_INFO case to the current login callback.
                getUserInfo(PlayerPrefs.GetString(Constants.PrefsKey.USER_ID), loginResponse);
                break;
            
            case Constants.EventType.REJOIN_GAME_EVENT:
                Debug.Log("Constants.EventType.REJOIN_GAME_EVENT=" + dt.GetDump());
                if (ReJoinGameEventer != null)
                    ReJoinGameEventer(dt);
                break;
            
            case Constants.EventType.QUIT_FROM_GAME:
                Debug.Log("Constants.EventType.QUIT_FROM_GAME=" + dt.GetDump());
                if (QuitFromGameEventer != null)
                    QuitFromGameEventer(dt);
                break;
            
            // A seated-out player is reported through QuitFromGameEventer, not
            // UserSeatedOutEventer.
            case Constants.EventType.USER_SEATED_OUT:
                Debug.Log("Constants.EventType.USER_SEATED_OUT=" + dt.GetDump());
                if (QuitFromGameEventer != null)
                    QuitFromGameEventer(dt);
                break;
          
            case Constants.EventType.WAITING_NEXT_GAME:
                Debug.Log("Constants.EventType.WAITING_NEXT_GAME=" + dt.GetDump());
                if (WaittingNextGameEventer != null)
                    WaittingNextGameEventer(dt);
                break;
            
          
            // Table settings arrive through PlayerTurnEventer, so turn handlers must also accept a
            // settings payload.
            case "GET_USER_TABLE_SETTINGS":
                Debug.Log("Constants.ClientRequestType.GET_USER_TABLE_SETTINGS=" + dt.GetDump());
                if (PlayerTurnEventer != null)
                    PlayerTurnEventer(dt);
                break;
            
            case Constants.ClientRequestType.GET_GAME_SETTINGS:
                Debug.Log("Constants.ClientRequestType.GET_GAME_SETTINGS=" + dt.GetDump());
                if (GetGameSettingEventer != null)
                    GetGameSettingEventer(dt);
                break;
            
            case Constants.EventType.CHIPS_NEEDED:
                Debug.Log("Constants.EventType.CHIPS_NEEDED=" + dt.GetDump());
                if (ChipsNeededEventer != null)
                    ChipsNeededEventer(dt);
                break;

            case Constants.EventType.RE_BUY_CHIPS:
                Debug.Log("Constants.ClientRequestType.RE_BUY_CHIPS=" + dt.GetDump());
                if (ReBuyChipsEventer != null)
                    ReBuyChipsEventer(dt);
                break;

            case Constants.EventType.TABLE_MESSAGE:
                Debug.Log("Constants.EventType.TABLE_MESSAGE=" + dt.GetDump());
                if (TabletMessageEventer != null)
                    TabletMessageEventer(dt);
                break;

            case Constants.ClientRequestType.REPORT_A_PROBLEM:
                Debug.Log("Constants.ClientRequestType.REPORT_A_PROBLEM=" + dt.GetDump());
                if (ReportProblemEventer != null)
                    ReportProblemEventer(dt);
                break;

            case Constants.ClientRequestType.GET_HISTORY:
                Debug.Log("Constants.ClientRequestType.GET_HISTORY=" + dt.GetDump());
                if (GetHistoryEventer != null)
                    GetHistoryEventer(dt);
                break;
            
            case Constants.ClientRequestType.GET_LAST_HAND:
                Debug.Log("Constants.ClientRequestType.GET_LAST_HAND=" + dt.GetDump());
                if (LastHandEventer != null)
                    LastHandEventer(dt);
                break;

            
            
            
            // Pushes with any OPCODE other than "200" fall through without any effect.
            case Constants.EventType.USER_LEAVE_ROOM:
                Debug.Log("Constants.EventType.USER_LEAVE_ROOM=" + dt.GetDump());
                if (dt.GetUtfString(Constants.ServerResponceParams.OPCODE) == "200")
                {
                    // The table window is closed first. Then the lobby data for that table and the
                    // user's balance are refreshed, and only after that are the screens told.
                    GameWindowsController.leaveTable(dt.GetUtfString(Constants.ConstantsParam.ROOM_NAME));
                    // The refresh request repeats the same field set used for USER_JOIN_ROOM.
                    ISFSObject para1 = new SFSObject();
                    para1.PutUtfString(Constants.ConstantsParam.USER_ID, ApplicationModel.userId);
                    para1.PutUtfString(Constants.ConstantsParam.GAME_ID, dt.GetUtfString(Constants.ConstantsParam.GAME_ID));
                    para1.PutUtfString(Constants.ConstantsParam.GAME_TYPE, dt.GetUtfString(Constants.ConstantsParam.GAME_TYPE));
                    para1.PutUtfString(Constants.ConstantsParam.GAME_SUB_TYPE, dt.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE));
                    para1.PutUtfString(Constants.ConstantsParam.BET, dt.GetUtfString(Constants.ConstantsParam.BET));
                    para1.PutUtfString(Constants.ConstantsParam.MAX_PLAYERS, dt.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS));
                    para1.PutUtfString(Constants.ConstantsParam.GROUP_ID, dt.GetUtfString(Constants.ConstantsParam.GROUP_ID));
                    if (sfs != null && sfs.IsConnected)
                    {
                        sfs.Send(new Sfs2X.Requests.ExtensionRequest("GET_GROUP_AND_AVAILABLE_ROOM_INFO", para1));
                    }

                    new WaitForSeconds(5);
                    getUserInfo(PlayerPrefs.GetString(Constants.PrefsKey.USER_ID), loginResponse);
                    if (UserLeaveRoomEventer != null)
                        UserLeaveRoomEventer(dt);
                }
                break;
            case "GET_GROUP_AND_AVAILABLE_ROOM_INFO":
                Debug.Log(" Constants.ClientRequestType.GET_GROUP_AND_AVAILABLE_ROOM_INFO   :- " + dt.GetDump());
                if (GameRecordUpdate != null)
                    GameRecordUpdate(dt);
                break;
           

            case Constants.EventType.TOTAL_USER_AND_TABLE_COUNT:
                Debug.Log("Constants.EventType.TOTAL_USER_AND_TABLE_COUNT =" + dt.GetDump());
                if (TablePlayerCounter != null)
                    TablePlayerCounter(dt.GetUtfString(Constants.ConstantsParam.TOTAL_PLAYER_COUNT), dt.GetUtfString(Constants.ConstantsParam.TOTAL_TABLE_COUNT));
                break;

            // A failed LEAVE_ROOM reply is ignored. A successful one only closes the window, and
            // no event is raised.
            case Constants.ClientRequestType.LEAVE_ROOM:
                Debug.Log("LeaveRoomRequest response=" + dt.GetDump());
                if (dt.GetUtfString(Constants.ServerResponceParams.OPCODE) == "200")
                {
                    string gameCategoryType = dt.GetUtfString(Constants.ConstantsParam.GAME_CATEGORY_TYPE);
                    string roomName = dt.GetUtfString(Constants.ConstantsParam.ROOM_NAME);
                    // Tournament table windows are keyed by tournament id, not room name, so
                    // leaving one closes the window under TOURNAMENT_ID.
                    if (gameCategoryType != null && gameCategoryType == Constants.ApplicationConstant.TOURNAMENT)
                    {
                        roomName = dt.GetUtfString(Constants.ConstantsParam.TOURNAMENT_ID);
                    }
                    GameWindowsController.leaveTable(roomName);
                }
                break;

            // The reply body is only logged. The new balance is fetched with a GET_USER_INFO
            // request and reaches loginResponse from there.
            case Constants.ClientRequestType.REFRESH_PLAY_CHIPS:
                Debug.Log("RefreshPlayChipsRequest response=" + dt.GetDump());
                getUserInfo(PlayerPrefs.GetString(Constants.PrefsKey.USER_ID), loginResponse);
                break;

            case Constants.ClientRequestType.CHAT_MESSAGE:
                Debug.Log("Constants.ClientRequestType.CHAT_MESSAGE =" + dt.GetDump());
                if (ChatMessageEventer != null)
                    ChatMessageEventer(dt);
                break;

            case Constants.EventType.PLAYER_ELIMINATED_FROM_GAME:
                Debug.Log("Constants.EventType.PLAYER_ELIMINATED_FROM_GAME =" + dt.GetDump());
                if (PlayerEliminatedEventer != null)
                    PlayerEliminatedEventer(dt);
                break;

            case Constants.EventType.PLAYER_WIN_GAME_EVENT:
                Debug.Log("Constants.EventType.PLAYER_WIN_GAME_EVENT =" + dt.GetDump());
                if (PlayerWinGameEventer != null)
                    PlayerWinGameEventer(dt);
                break;

            case Constants.EventType.REMATCH_REQUEST:
                Debug.Log("Constants.EventType.REMATCH_REQUEST =" + dt.GetDump());
                if (RematchEventer != null)
                    RematchEventer(dt);
                break;

            case Constants.EventType.REMATCH_REQUEST_ACCEPTED:
                Debug.Log("Constants.EventType.REMATCH_REQUEST_ACCEPTED =" + dt.GetDump());
                if (RematchAcceptEventer != null)
                    RematchAcceptEventer(dt);
                break;

            case Constants.EventType.DECK_SHUFFLED:
                Debug.Log("Constants.EventType.DECK_SHUFFLED=" + dt.GetDump());
                if (DeckShuffledEventer != null)
                    DeckShuffledEventer(dt);
                break;
            

            case "FIND_PRIVATE_TABLE_LIST":
            case Constants.ClientRequestType.GET_PRIVATE_TABLE_LIST:
                Debug.Log("Constants.ClientRequestType.GET_PRIVATE_TABLE_LIST =" + dt.GetDump());
                if (PrivateTableListEventer != null)
                    PrivateTableListEventer(dt);
                break;

            case Constants.ClientRequestType.JOIN_BACK:
                Debug.Log("Constants.ClientRequestType.JOIN_BACK =" + dt.GetDump());
                if (JoinBackEventer != null)
                    JoinBackEventer(dt);
                break;

            case Constants.ClientRequestType.REGISTER_PLAYER_IN_TOURNAMENT:
                Debug.Log("Constants.ClientRequestType.REGISTER_PLAYER_IN_TOURNAMENT =" + dt.GetDump());
                if (RegisterTournaPlayerEventer != null)
                    RegisterTournaPlayerEventer(dt);
                break;

            // Unregister replies share RegisterTournaPlayerEventer with registration. Receivers
            // must read the payload to tell them apart.
            case Constants.ClientRequestType.UN_REGISTER_PLAYER_IN_TOURNAMENT:
                Debug.Log("Constants.ClientRequestType.UN_REGISTER_PLAYER_IN_TOURNAMENT =" + dt.GetDump());
                if (RegisterTournaPlayerEventer != null)
                    RegisterTournaPlayerEventer(dt);
                break;

            case Constants.ClientRequestType.CANCEL_TOURNAMENT_REGISTRATION:
                Debug.Log("Constants.ClientRequestType.CANCEL_TOURNAMENT_REGISTRATION =" + dt.GetDump());
                if (CancelTournaPlayerEventer != null)
                    CancelTournaPlayerEventer(dt);
                break;

            // Leaderboard, table-info and level-data replies are forwarded without being logged.
            case Constants.ClientRequestType.TOURNAMENT_LEADER_BOARD:
                if (TournaLeaderBoardEventer != null)
                    TournaLeaderBoardEventer(dt);
                break;
            case Constants.ClientRequestType.TOURNAMENT_TABLES_INFO:
                if (TournaTableInfoEventer != null)
                    TournaTableInfoEventer(dt);
                break;
            // Tournament detail data feeds both the detail screen and the tournament game-record
            // updater, in that order.
            case "TOURNAMENT_MODEL_DATA":
                if (TournaDetailEventer != null)
                    TournaDetailEventer(dt);
                if (GameRecordTournaUpdate != null)
                    GameRecordTournaUpdate(dt);
                break;
            case Constants.ClientRequestType.TOURNAMEMT_LEVEL_DATA_EVENT:
                if (TournamentLevelDataEventer != null)
                    TournamentLevelDataEventer(dt);
                break;

            case Constants.EventType.INFO_MSG:
                Debug.Log("Constants.EventType.INFO_MSG =" + dt.GetDump());
                if (InfoMessageEventer != null)
                    InfoMessageEventer(dt);
                break;

            case Constants.EventType.SAVE_BET_AND_SPLIT:
                Debug.Log("Constants.EventType.SAVE_BET_AND_SPLIT =" + dt.GetDump());
                if (SaveBetAndSplitEventer != null)
                    SaveBetAndSplitEventer(dt);
                break;
            case Constants.EventType.SAVE_BET_AND_SPLIT_USER_CHOICE:
                Debug.Log("Constants.EventType.SAVE_BET_AND_SPLIT_USER_CHOICE =" + dt.GetDump());
                if (SaveBetAndSplitChoiceEventer != null)
                    SaveBetAndSplitChoiceEventer(dt);
                break;

            case Constants.EventType.GAME_PLAYER_LIST_UPDATED_DATA:
                Debug.Log("Constants.EventType.GAME_PLAYER_LIST_UPDATED_DATA =" + dt.GetDump());
                if (PlayerListUpdateDataEventer != null)
                    PlayerListUpdateDataEventer(dt);
                break;

            case Constants.ClientRequestType.GET_PLAY_FOR_CASH_LIST:
                if (dt.GetUtfString(Constants.ServerResponceParams.OPCODE) == "200")
                {
                    ArrayList list = new ArrayList();

                    // The cash list is the five game lists joined in a fixed order: PRJ, 201, 101,
                    // BEST_OF_X, GUN_SHOT. The callback receives the tables in that order.
                    ISFSArray jsonarray1 = dt.GetSFSArray(Constants.ConstantsParam.GAME_LIST_PRJ);
                    ISFSArray jsonarray2 = dt.GetSFSArray(Constants.ConstantsParam.GAME_LIST_201);
                    ISFSArray jsonarray3 = dt.GetSFSArray(Constants.ConstantsParam.GAME_LIST_101);
                    ISFSArray jsonarray4 = dt.GetSFSArray(Constants.ConstantsParam.GAME_LIST_BEST_OF_X);
                    ISFSArray jsonarray5 = dt.GetSFSArray(Constants.ConstantsParam.GAME_LIST_GUN_SHOT);
                    // The two locals are reused across all five loops, and each table gets a fresh
                    // GameRecord.
                    GameRecord lobbytable = null;
                    ISFSObject json = null;
                    // All five arrays are read without a null check, so the reply has to contain
                    // every one of them, even if empty.
                    for (int i = 0; i < jsonarray1.Count; i++)
                    {
                        json = (SFSObject)jsonarray1.GetSFSObject(i);
                        lobbytable = new GameRecord();
                        // "PFC" marks cash tables. The free list builds the same records with
                        // "PFF", and joinTable sends this value back as GAME_TYPE.
                        lobbytable.gameType = "PFC";
                        lobbytable.gameId = json.GetUtfString(Constants.ConstantsParam.GAME_ID);
                        lobbytable.bet = json.GetUtfString(Constants.ConstantsParam.BET);
                        lobbytable.gameSubType = json.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE);
                        lobbytable.maxPlayer = json.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS);
                        lobbytable.minBuyin = json.GetUtfString(Constants.ConstantsParam.MIN_BUY_IN);
                        lobbytable.maxBuyin = json.GetUtfString(Constants.ConstantsParam.MAX_BUY_IN);
                        lobbytable.minPlayer = json.GetUtfString(Constants.ConstantsParam.MIN_PLAYERS);
                        lobbytable.winPrize = json.GetUtfString(Constants.ConstantsParam.WIN_PRIZE);
                        lobbytable.regTable = "0";
                        lobbytable.status = json.GetUtfString(Constants.ConstantsParam.TABLE_STATUS);
                        // The seated count comes from GROUP_PLAYER_COUNT. The names in
                        // GROUP_PLAYER_LIST are copied by position, so three names set users[0],
                        // users[1] and users[2].
                        lobbytable.totalPlayer = json.GetUtfString(Constants.ConstantsParam.GROUP_PLAYER_COUNT);
                        ISFSArray users1 = (SFSArray)json.GetSFSArray(Constants.ConstantsParam.GROUP_PLAYER_LIST);
                        for (int j = 0; j < users1.Count; j++)
                        {
                            lobbytable.users[j] = users1.GetUtfString(j);
                        }
                        list.Add(lobbytable);
                    }

                    // Same mapping for the 201 list.
                    for (int i = 0; i < jsonarray2.Count; i++)
                    {
                        json = (SFSObject)jsonarray2.GetSFSObject(i);
                        lobbytable = new GameRecord();
                        lobbytable.gameType = "PFC";
                        lobbytable.gameId = json.GetUtfString(Constants.ConstantsParam.GAME_ID);
                        lobbytable.bet = json.GetUtfString(Constants.ConstantsParam.BET);
                        lobbytable.gameSubType = json.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE);
                        lobbytable.maxPlayer = json.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS);
                        lobbytable.minBuyin = json.GetUtfString(Constants.ConstantsParam.MIN_BUY_IN);
                        lobbytable.maxBuyin = json.GetUtfString(Constants.ConstantsParam.MAX_BUY_IN);
                        lobbytable.minPlayer = json.GetUtfString(Constants.ConstantsParam.MIN_PLAYERS);
                        lobbytable.winPrize = json.GetUtfString(Constants.ConstantsParam.WIN_PRIZE);
                        lobbytable.regTable = "0";
                        lobbytable.status = json.GetUtfString(Constants.ConstantsParam.TABLE_STATUS);
                        lobbytable.totalPlayer = json.GetUtfString(Constants.ConstantsParam.GROUP_PLAYER_COUNT);
                        ISFSArray users2 = (SFSArray)json.GetSFSArray(Constants.ConstantsParam.GROUP_PLAYER_LIST);
                        for (int k = 0; k < users2.Count; k++)
                        {
                            lobbytable.users[k] = users2.GetUtfString(k);
                        }
                        list.Add(lobbytable);
                    }

                    // Same mapping for the 101 list.
                    for (int i = 0; i < jsonarray3.Count; i++)
                    {
                        json = (SFSObject)jsonarray3.GetSFSObject(i);
                        lobbytable = new GameRecord();
                        lobbytable.gameType = "PFC";
                        lobbytable.gameId = json.GetUtfString(Constants.ConstantsParam.GAME_ID);
                        lobbytable.bet = json.GetUtfString(Constants.ConstantsParam.BET);
                        lobbytable.gameSubType = json.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE);
                        lobbytable.maxPlayer = json.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS);
                        lobbytable.minBuyin = json.GetUtfString(Constants.ConstantsParam.MIN_BUY_IN);
                        lobbytable.maxBuyin = json.GetUtfString(Constants.ConstantsParam.MAX_BUY_IN);
                        lobbytable.minPlayer = json.GetUtfString(Constants.ConstantsParam.MIN_PLAYERS);
                        lobbytable.winPrize = json.GetUtfString(Constants.ConstantsParam.WIN_PRIZE);
                        lobbytable.regTable = "0";
                        lobbytable.status = json.GetUtfString(Constants.ConstantsParam.TABLE_STATUS);
                        lobbytable.totalPlayer = json.GetUtfString(Constants.ConstantsParam.GROUP_PLAYER_COUNT);
                        ISFSArray users3 = (SFSArray)json.GetSFSArray(Constants.ConstantsParam.GROUP_PLAYER_LIST);
                        for (int k = 0; k < users3.Count; k++)
                        {
                            lobbytable.users[k] = users3.GetUtfString(k);
                        }
                        list.Add(lobbytable);
                    }
                    // Same mapping for the best-of-X list.
                    for (int i = 0; i < jsonarray4.Count; i++)
                    {
                        json = (SFSObject)jsonarray4.GetSFSObject(i);
                        lobbytable = new GameRecord();
                        lobbytable.gameType = "PFC";
                        lobbytable.gameId = json.GetUtfString(Constants.ConstantsParam.GAME_ID);
                        lobbytable.bet = json.GetUtfString(Constants.ConstantsParam.BET);
                        lobbytable.gameSubType = json.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE);
                        lobbytable.maxPlayer = json.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS);
                        lobbytable.minBuyin = json.GetUtfString(Constants.ConstantsParam.MIN_BUY_IN);
                        lobbytable.maxBuyin = json.GetUtfString(Constants.ConstantsParam.MAX_BUY_IN);
                        lobbytable.minPlayer = json.GetUtfString(Constants.ConstantsParam.MIN_PLAYERS);
                        lobbytable.winPrize = json.GetUtfString(Constants.ConstantsParam.WIN_PRIZE);
                        lobbytable.regTable = "0";
                        lobbytable.status = json.GetUtfString(Constants.ConstantsParam.TABLE_STATUS);
                        lobbytable.totalPlayer = json.GetUtfString(Constants.ConstantsParam.GROUP_PLAYER_COUNT);
                        ISFSArray users4 = (SFSArray)json.GetSFSArray(Constants.ConstantsParam.GROUP_PLAYER_LIST);
                        for (int k = 0; k < users4.Count; k++)
                        {
                            lobbytable.users[k] = users4.GetUtfString(k);
                        }
                        list.Add(lobbytable);
                    }
                    // Same mapping for the gun-shot list.
                    for (int i = 0; i < jsonarray5.Count; i++)
                    {
                        json = (SFSObject)jsonarray5.GetSFSObject(i);
                        lobbytable = new GameRecord();
                        lobbytable.gameType = "PFC";
                        lobbytable.gameId = json.GetUtfString(Constants.ConstantsParam.GAME_ID);
                        lobbytable.bet = json.GetUtfString(Constants.ConstantsParam.BET);
                        lobbytable.gameSubType = json.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE);
                        lobbytable.maxPlayer = json.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS);
                        lobbytable.minBuyin = json.GetUtfString(Constants.ConstantsParam.MIN_BUY_IN);
                        lobbytable.maxBuyin = json.GetUtfString(Constants.ConstantsParam.MAX_BUY_IN);
                        lobbytable.minPlayer = json.GetUtfString(Constants.ConstantsParam.MIN_PLAYERS);
                        lobbytable.winPrize = json.GetUtfString(Constants.ConstantsParam.WIN_PRIZE);
                        lobbytable.regTable = "0";
                        lobbytable.status = json.GetUtfString(Constants.ConstantsParam.TABLE_STATUS);
                        lobbytable.totalPlayer = json.GetUtfString(Constants.ConstantsParam.GROUP_PLAYER_COUNT);
                        ISFSArray users5 = (SFSArray)json.GetSFSArray(Constants.ConstantsParam.GROUP_PLAYER_LIST);
                        for (int k = 0; k < users5.Count; k++)
                        {
                            lobbytable.users[k] = users5.GetUtfString(k);
                        }
                        list.Add(lobbytable);
                    }
                    // The locals are cleared before the callback, and the records stay reachable
                    // through the list.
                    json = null;
                    lobbytable = null;
                    // Only the callback from the latest listPlayForCash gets the list. On a
                    // non-200 opcode it gets null and the server message instead.
                    if (cashList != null)
                        cashList(list, null);
                    
                }
                else
                {
                    string result = dt.GetUtfString(Constants.ServerResponceParams.RESULT_MESSAGE);
                    if (cashList != null)
                        cashList(null, result);
                }
                break;

            case Constants.ClientRequestType.GET_PLAY_FOR_FUN_LIST:
                if (dt.GetUtfString(Constants.ServerResponceParams.OPCODE) == "200")
                {
                    ArrayList list = new ArrayList();
                    
                    // Same layout and order as the cash list. Only the game type differs.
                    ISFSArray jsonarray1 = dt.GetSFSArray(Constants.ConstantsParam.GAME_LIST_PRJ);
                    ISFSArray jsonarray2 = dt.GetSFSArray(Constants.ConstantsParam.GAME_LIST_201);
                    ISFSArray jsonarray3 = dt.GetSFSArray(Constants.ConstantsParam.GAME_LIST_101);
                    ISFSArray jsonarray4 = dt.GetSFSArray(Constants.ConstantsParam.GAME_LIST_BEST_OF_X);
                    ISFSArray jsonarray5 = dt.GetSFSArray(Constants.ConstantsParam.GAME_LIST_GUN_SHOT);

                    GameRecord lobbytable = null;
                    ISFSObject json = null;
                    for (int i = 0; i < jsonarray1.Count; i++)
                    {
                        json = (SFSObject)jsonarray1.GetSFSObject(i);
                        lobbytable = new GameRecord();
                        // "PFF" marks free tables. Every other field matches the cash branch.
                        lobbytable.gameType = "PFF";
                        lobbytable.gameId = json.GetUtfString(Constants.ConstantsParam.GAME_ID);
                        lobbytable.bet = json.GetUtfString(Constants.ConstantsParam.BET);
                        lobbytable.gameSubType = json.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE);
                        lobbytable.maxPlayer = json.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS);
                        lobbytable.minBuyin = json.GetUtfString(Constants.ConstantsParam.MIN_BUY_IN);
                        lobbytable.maxBuyin = json.GetUtfString(Constants.ConstantsParam.MAX_BUY_IN);
                        lobbytable.minPlayer = json.GetUtfString(Constants.ConstantsParam.MIN_PLAYERS);
                        lobbytable.winPrize = json.GetUtfString(Constants.ConstantsParam.WIN_PRIZE);
                        lobbytable.regTable = "0";
                        lobbytable.status = json.GetUtfString(Constants.ConstantsParam.TABLE_STATUS);
                        lobbytable.totalPlayer = json.GetUtfString(Constants.ConstantsParam.GROUP_PLAYER_COUNT);
                        ISFSArray users1 = (SFSArray)json.GetSFSArray(Constants.ConstantsParam.GROUP_PLAYER_LIST);
                        for (int j = 0; j < users1.Count; j++)
                        {
                            lobbytable.users[j] = users1.GetUtfString(j);
                        }
                        list.Add(lobbytable);
                    }

                    for (int i = 0; i < jsonarray2.Count; i++)
                    {
                        json = (SFSObject)jsonarray2.GetSFSObject(i);
                        lobbytable = new GameRecord();
                        lobbytable.gameType = "PFF";
                        lobbytable.gameId = json.GetUtfString(Constants.ConstantsParam.GAME_ID);
                        lobbytable.bet = json.GetUtfString(Constants.ConstantsParam.BET);
                        lobbytable.gameSubType = json.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE);
                        lobbytable.maxPlayer = json.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS);
                        lobbytable.minBuyin = json.GetUtfString(Constants.ConstantsParam.MIN_BUY_IN);
                        lobbytable.maxBuyin = json.GetUtfString(Constants.ConstantsParam.MAX_BUY_IN);
                        lobbytable.minPlayer = json.GetUtfString(Constants.ConstantsParam.MIN_PLAYERS);
                        lobbytable.winPrize = json.GetUtfString(Constants.ConstantsParam.WIN_PRIZE);
                        lobbytable.regTable = "0";
                        lobbytable.status = json.GetUtfString(Constants.ConstantsParam.TABLE_STATUS);
                        lobbytable.totalPlayer = json.GetUtfString(Constants.ConstantsParam.GROUP_PLAYER_COUNT);
                        ISFSArray users2 = (SFSArray)json.GetSFSArray(Constants.ConstantsParam.GROUP_PLAYER_LIST);
                        for (int k = 0; k < users2.Count; k++)
                        {
                            lobbytable.users[k] = users2.GetUtfString(k);
                        }
                        list.Add(lobbytable);
                        users2 = null;
                    }

                    for (int i = 0; i < jsonarray3.Count; i++)
                    {
                        json = (SFSObject)jsonarray3.GetSFSObject(i);
                        lobbytable = new GameRecord();
                        lobbytable.gameType = "PFF";
                        lobbytable.gameId = json.GetUtfString(Constants.ConstantsParam.GAME_ID);
                        lobbytable.bet = json.GetUtfString(Constants.ConstantsParam.BET);
                        lobbytable.gameSubType = json.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE);
                        lobbytable.maxPlayer = json.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS);
                        lobbytable.minBuyin = json.GetUtfString(Constants.ConstantsParam.MIN_BUY_IN);
                        lobbytable.maxBuyin = json.GetUtfString(Constants.ConstantsParam.MAX_BUY_IN);
                        lobbytable.minPlayer = json.GetUtfString(Constants.ConstantsParam.MIN_PLAYERS);
                        lobbytable.winPrize = json.GetUtfString(Constants.ConstantsParam.WIN_PRIZE);
                        lobbytable.regTable = "0";
                        lobbytable.status = json.GetUtfString(Constants.ConstantsParam.TABLE_STATUS);
                        lobbytable.totalPlayer = json.GetUtfString(Constants.ConstantsParam.GROUP_PLAYER_COUNT);
                        ISFSArray users3 = (SFSArray)json.GetSFSArray(Constants.ConstantsParam.GROUP_PLAYER_LIST);
                        for (int k = 0; k < users3.Count; k++)
                        {
                            lobbytable.users[k] = users3.GetUtfString(k);
                        }
                        list.Add(lobbytable);
                    }
                    for (int i = 0; i < jsonarray4.Count; i++)
                    {
                        json = (SFSObject)jsonarray4.GetSFSObject(i);
                        lobbytable = new GameRecord();
                        lobbytable.gameType = "PFF";
                        lobbytable.gameId = json.GetUtfString(Constants.ConstantsParam.GAME_ID);
                        lobbytable.bet = json.GetUtfString(Constants.ConstantsParam.BET);
                        lobbytable.gameSubType = json.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE);
                        lobbytable.maxPlayer = json.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS);
                        lobbytable.minBuyin = json.GetUtfString(Constants.ConstantsParam.MIN_BUY_IN);
                        lobbytable.maxBuyin = json.GetUtfString(Constants.ConstantsParam.MAX_BUY_IN);
                        lobbytable.minPlayer = json.GetUtfString(Constants.ConstantsParam.MIN_PLAYERS);
                        lobbytable.winPrize = json.GetUtfString(Constants.ConstantsParam.WIN_PRIZE);
                        lobbytable.regTable = "0";
                        lobbytable.status = json.GetUtfString(Constants.ConstantsParam.TABLE_STATUS);
                        lobbytable.totalPlayer = json.GetUtfString(Constants.ConstantsParam.GROUP_PLAYER_COUNT);
                        ISFSArray users4 = (SFSArray)json.GetSFSArray(Constants.ConstantsParam.GROUP_PLAYER_LIST);
                        for (int k = 0; k < users4.Count; k++)
                        {
                            lobbytable.users[k] = users4.GetUtfString(k);
                        }
                        list.Add(lobbytable);
                    }
                    for (int i = 0; i < jsonarray5.Count; i++)
                    {
                        json = (SFSObject)jsonarray5.GetSFSObject(i);
                        lobbytable = new GameRecord();
                        lobbytable.gameType = "PFF";
                        lobbytable.gameId = json.GetUtfString(Constants.ConstantsParam.GAME_ID);
                        lobbytable.bet = json.GetUtfString(Constants.ConstantsParam.BET);
                        lobbytable.gameSubType = json.GetUtfString(Constants.ConstantsParam.GAME_SUB_TYPE);
                        lobbytable.maxPlayer = json.GetUtfString(Constants.ConstantsParam.MAX_PLAYERS);
                        lobbytable.minBuyin = json.GetUtfString(Constants.ConstantsParam.MIN_BUY_IN);
                        lobbytable.maxBuyin = json.GetUtfString(Constants.ConstantsParam.MAX_BUY_IN);
                        lobbytable.minPlayer = json.GetUtfString(Constants.ConstantsParam.MIN_PLAYERS);
                        lobbytable.winPrize = json.GetUtfString(Constants.ConstantsParam.WIN_PRIZE);
                        lobbytable.regTable = "0";
                        lobbytable.status = json.GetUtfString(Constants.ConstantsParam.TABLE_STATUS);
                        lobbytable.totalPlayer = json.GetUtfString(Constants.ConstantsParam.GROUP_PLAYER_COUNT);
                        ISFSArray users5 = (SFSArray)json.GetSFSArray(Constants.ConstantsParam.GROUP_PLAYER_LIST);
                        for (int k = 0; k < users5.Count; k++)
                        {
                            lobbytable.users[k] = users5.GetUtfString(k);
                        }
                        list.Add(lobbytable);
                    }
                    // Only the callback from the latest listPlayForFun receives the list.
                    if (funList != null)
                        funList(list, null);
                    
                }
                else
                {
                    string result = dt.GetUtfString(Constants.ServerResponceParams.RESULT_MESSAGE);
                    if (funList != null)
                        funList(null, result);
                }
                break;

            case Constants.ClientRequestType.GET_TOURNAMENT_LIST:
                Debug.Log("Constants.ClientRequestType.GET_TOURNAMENT_LIST=" + dt.GetDump());
                if (dt.GetUtfString(Constants.ServerResponceParams.OPCODE) == "200")
                {
                    ArrayList list = new ArrayList();
                    // Tournaments arrive in one TOURNAMENT_LIST array rather than in the five game
                    // lists, and one record is added per entry in server order.
                    ISFSArray jsonarray = dt.GetSFSArray("TOURNAMENT_LIST");

                    GameRecord lobbytable = null;
                    ISFSObject json = null;
                    // Tournament records reuse the table fields: gameId holds the tournament id,
                    // bet holds the entry fee, gameSubType holds the tournament type, and regTable
                    // holds the registered-player count.
                    for (int i = 0; i < jsonarray.Size(); i++)
                    {
                        json = (SFSObject)jsonarray.GetSFSObject(i);
                        lobbytable = new GameRecord();
                        // gameType is the TOURNAMENT constant for every entry, and tournaId
                        // mirrors gameId so that leaveTable can send it.
                        lobbytable.gameType = Constants.ApplicationConstant.TOURNAMENT;
                        lobbytable.gameId = json.GetUtfString(Constants.ConstantsParam.TOURNAMENT_ID);
                        lobbytable.tournaId = json.GetUtfString(Constants.ConstantsParam.TOURNAMENT_ID);
                        lobbytable.bet = json.GetUtfString(Constants.ConstantsParam.TOURNAMENT_ENTRY);
                        lobbytable.gameSubType = json.GetUtfString(Constants.ConstantsParam.TOURNAMENT_TYPE);
                        lobbytable.maxPlayer = json.GetUtfString(Constants.ConstantsParam.TOURNAMENT_MAX_PLAYERS);
                        lobbytable.regTable = json.GetUtfString("TOURNAMENT_REGISTERED_PLAYER_COUNT");
                        // Prize, start time, description, status and registration start are kept
                        // as the server's strings, with no parsing.
                        lobbytable.cashPrize = json.GetUtfString(Constants.ConstantsParam.TOURNAMENT_CASH_PRIZE);
                        lobbytable.startDate = json.GetUtfString(Constants.ConstantsParam.TOURNAMENT_DATE_TIME);
                        lobbytable.description = json.GetUtfString(Constants.ConstantsParam.TOURNAMENT_DESCRIPTION);
                        lobbytable.status = json.GetUtfString(Constants.ConstantsParam.TOURNAMENT_STATUS);
                        lobbytable.gameRegDate = json.GetUtfString(Constants.ConstantsParam.TOURNAMENT_REG_START_DATE);
                        // The raw server object is kept on the record so screens can read
                        // tournament fields that are not copied above.
                        lobbytable.ISFSObject = json;
                        list.Add(lobbytable);
                    }
                    lobbytable = null;
                    json = null;
                    if (tournaList != null)
                        tournaList(list, null);
                }
                else
                {
                    string result = dt.GetUtfString(Constants.ServerResponceParams.RESULT_MESSAGE);
                    if (tournaList != null)
                        tournaList(null, result);
                }
                break;
            // Unhandled commands are only logged, along with their payload.
            default:
                Debug.Log("Event Received Failed \"" + cmd +"\"");
                Debug.Log("Event Received Failed Values=" + dt.GetDump());
                break;
        }
    }

    /// <summary>
    /// The sign-up first logs in to LOGIN_ZONE under the new name, then sends the registration
    /// extension. The reply comes back under the REGISTRATION case, which shares its handling with
    /// LOGIN.
    /// </summary>
    public void SfsCustomSignUp(string email, string username, string password, string session = "YOUR_SESSION_ID", LoginResponse res = null)
    {
        // The name is set before anything is sent. A successful reply later replaces it with the
        // server's USER_NAME, before the logout that leads to the lobby relogin.
        sfsUserName = username;
        
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.LoginRequest(username, Constants.ServerConfig.GUEST_TEMP_PASSWORD, Constants.ServerConfig.LOGIN_ZONE));
        }
        
        // The registration parameters carry the real password, while the API login above uses the
        // shared temporary one.
        ISFSObject param = new SFSObject();
        param.PutUtfString (Constants.ConstantsParam.EMAIL, email);
        param.PutUtfString (Constants.ConstantsParam.PASSWORD, password);
        param.PutUtfString (Constants.ConstantsParam.USER_NAME, username);
        param.PutUtfString (Constants.ConstantsParam.SESSION_ID_PHP, session);
        
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.REGISTRATION, param));
        }
        
        // The callback is stored after sending. Replies are handled later in Update through
        // ProcessEvents, so it is in place before they are read.
        loginResponse = res;
        Debug.Log("Registration");
    }


    /// <summary>
    /// The password goes to the LOGIN extension. The API-level login always uses
    /// GUEST_TEMP_PASSWORD.
    /// </summary>
    public void SfsCustomLogin(string username, string password, string session = "YOUR_SESSION_ID", LoginResponse res = null)
    {
        // Set first, but a successful reply overwrites it with the server's USER_NAME, so the
        // lobby login uses the name as the server returns it.
        sfsUserName = username;
        ISFSObject param = new SFSObject ();
        param.PutUtfString (Constants.ConstantsParam.PASSWORD, password);
        param.PutUtfString (Constants.ConstantsParam.USER_NAME, username);
        param.PutUtfString (Constants.ConstantsParam.SESSION_ID_PHP, session);

        if (sfs != null && sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.LOGIN, param));
        }

        loginResponse = res;
        Debug.Log("Login");
    }
    /// <summary>
    /// Logs in with only a session id, with no name or password. sfsUserName is left as it is, so
    /// the relogin to the lobby zone after success uses whatever name was set before.
    /// </summary>
    public void SfsCustomLoginViaSession(string session, LoginResponse res)
    {
        // Unlike the other login methods, this one stores the callback before sending.
        loginResponse = res;
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ConstantsParam.SESSION_ID_PHP, session);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.LOGIN, param));
        }
        Debug.Log("Login with session");
    }


    /*
     * Get User Information
     * In response GET_USER_INFO event will get
     * Event Returns USER object
     */
    public void getUserInfo(string userid, LoginResponse res)
    {
        // The reply arrives as GET_USER_INFO and updates the dashboard user in place when one
        // exists.
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ConstantsParam.USER_ID, userid);
        // Replaces the shared login callback. The calls inside this class pass loginResponse
        // itself, so for them it stays unchanged.
        loginResponse = res;
        if (sfs != null && sfs.IsConnected)
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.GET_USER_INFO, param));
        Debug.Log("GetUserInfo Request");
    }

    /// <summary>
    /// Local sign-out does not wait for the server: the name and stored id are cleared and the
    /// callback gets true at once. OnLogout then relogs into the lobby zone anonymously.
    /// </summary>
    public void logout(string userid, LoginResponse res)
    {
        loginResponse = res;
        Debug.Log("Logout user id=" + userid);
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ConstantsParam.USER_ID, userid);
        sfsUserName = string.Empty;
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.LogoutRequest());
        }
        PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, string.Empty);
        if (loginResponse != null)
            loginResponse(null, null, true);
        Debug.Log("LogoutRequest<>");
    }



    /*---------------*/
    public void listPlayForCash(CashList delCashList, string userid = "1")
    {
        // The callback is stored even when nothing can be sent, so it waits for the reply to a
        // later request.
        cashList = delCashList;
        Debug.Log("Request for listPlayForCash");
        ISFSObject param = new SFSObject();
        // The user id defaults to "1" when the caller gives none, and the same default applies to
        // the fun and tournament lists.
        param.PutUtfString(Constants.ConstantsParam.USER_ID, userid);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.GET_PLAY_FOR_CASH_LIST, param));
        }
    }
    
    public void listPlayForFun(FunList delFunList, string userid = "1")
    {
        
        // Stored before sending, like the cash list, so a reply handled in a later Update finds
        // it.
        funList = delFunList;
        Debug.Log("Request for listPlayForFun");
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ConstantsParam.USER_ID, userid);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.GET_PLAY_FOR_FUN_LIST, param));
        }
    }
    
    public void listPlayForTurna(TournaList delTournaList, string userid = "1")
    {
        // The tournament reply reaches this delegate through the GET_TOURNAMENT_LIST case.
        tournaList = delTournaList;
        Debug.Log("Request for listPlayForTurna");
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ConstantsParam.USER_ID, userid);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.GET_TOURNAMENT_LIST, param));
        }
    }



    /// <summary>
    /// All table data is sent back as strings. A null winPrize is sent as "0", and the buy-in
    /// amount is sent as its float text, for example 250 is sent as "250".
    /// </summary>
    public void joinTable(GameRecord gr, string userid, float amount, ServerManager.OnTableJoin onJoinTable)
    {
        // Stored before sending, so a JOIN_ROOM reply, handled later in Update, finds it.
        onTableJoin = onJoinTable;
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ConstantsParam.USER_ID, userid);
        param.PutUtfString(Constants.ConstantsParam.GAME_ID, gr.gameId);
        param.PutUtfString(Constants.ConstantsParam.GAME_TYPE, gr.gameType);
        param.PutUtfString(Constants.ConstantsParam.GAME_SUB_TYPE, gr.gameSubType);
        param.PutUtfString(Constants.ConstantsParam.BET, gr.bet);
        param.PutUtfString(Constants.ConstantsParam.WIN_PRIZE, gr.winPrize == null ? "0" : gr.winPrize);
        param.PutUtfString(Constants.ConstantsParam.MIN_PLAYERS, gr.minPlayer);
        param.PutUtfString(Constants.ConstantsParam.MAX_PLAYERS, gr.maxPlayer);
        param.PutUtfString(Constants.ConstantsParam.MIN_BUY_IN, gr.minBuyin);
        param.PutUtfString(Constants.ConstantsParam.MAX_BUY_IN, gr.maxBuyin);
        // Formatted with the invariant culture, so 250.5 is sent as "250.5" even on a device that
        // uses a comma for decimals.
        param.PutUtfString(Constants.ConstantsParam.TABLE_CHIPS, amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Debug.Log("joinTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.JOIN_ROOM, param));
        }
    }
    /// <summary>
    /// Sends the same fields as joinTable as a spectator. The reply arrives as SPECTATOR_JOIN_ROOM
    /// and goes to WatchTableEventer, not the join callback.
    /// </summary>
    public void watchTable(GameRecord gr, string userid, float amount)
    {
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ConstantsParam.USER_ID, userid);
        param.PutUtfString(Constants.ConstantsParam.GAME_ID, gr.gameId);
        param.PutUtfString(Constants.ConstantsParam.GAME_TYPE, gr.gameType);
        param.PutUtfString(Constants.ConstantsParam.GAME_SUB_TYPE, gr.gameSubType);
        param.PutUtfString(Constants.ConstantsParam.BET, gr.bet);
        param.PutUtfString(Constants.ConstantsParam.WIN_PRIZE, gr.winPrize == null ? "0" : gr.winPrize);
        param.PutUtfString(Constants.ConstantsParam.MIN_PLAYERS, gr.minPlayer);
        param.PutUtfString(Constants.ConstantsParam.MAX_PLAYERS, gr.maxPlayer);
        param.PutUtfString(Constants.ConstantsParam.MIN_BUY_IN, gr.minBuyin);
        param.PutUtfString(Constants.ConstantsParam.MAX_BUY_IN, gr.maxBuyin);
        // Here the amount is joined to an empty string, which formats it with the current culture
        // rather than the invariant one that joinTable uses.
        param.PutUtfString(Constants.ConstantsParam.TABLE_CHIPS, "" + amount);
        Debug.Log("watchTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest("SPECTATOR_JOIN_ROOM", param));
        }
    }

    /// <summary>
    /// GAME_CATEGORY_TYPE and TOURNAMENT_ID are included so the LEAVE_ROOM reply can tell which
    /// window key to close.
    /// </summary>
    public void leaveTable(GameRecord gr, string roomname, string userid)
    {
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ConstantsParam.USER_ID, userid);
        param.PutUtfString(Constants.ConstantsParam.GAME_ID, gr.gameId);
        param.PutUtfString(Constants.ConstantsParam.GAME_TYPE, gr.gameType);
        param.PutUtfString(Constants.ConstantsParam.GAME_SUB_TYPE, gr.gameSubType);
        param.PutUtfString(Constants.ConstantsParam.GAME_CATEGORY_TYPE, gr.gameCategoryType);
        param.PutUtfString(Constants.ConstantsParam.BET, gr.bet);
        param.PutUtfString(Constants.ConstantsParam.WIN_PRIZE, gr.winPrize == null ? "0" : gr.winPrize);
        param.PutUtfString(Constants.ConstantsParam.MAX_PLAYERS, gr.maxPlayer);
        // The room name comes from the caller, not from the record.
        param.PutUtfString(Constants.ConstantsParam.ROOM_NAME, roomname);
        param.PutUtfString(Constants.ConstantsParam.TOURNAMENT_ID, gr.tournaId);

        Debug.Log("leaveTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.LEAVE_ROOM, param));
        }
    }

    /// <summary>
    /// Uses the JOIN_TOURNAMENT command. Its reply goes to JoinTournaTableEventer, so onJoinTable
    /// is stored here but is not called by that reply.
    /// </summary>
    public void joinTournaTable(GameRecord gr, string userid, float amount, ServerManager.OnTableJoin onJoinTable)
    {
        onTableJoin = onJoinTable;
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ConstantsParam.USER_ID, userid);
        param.PutUtfString(Constants.ConstantsParam.GAME_ID, gr.gameId);
        param.PutUtfString(Constants.ConstantsParam.GAME_TYPE, gr.gameType);
        param.PutUtfString(Constants.ConstantsParam.GAME_SUB_TYPE, gr.gameSubType);
        param.PutUtfString(Constants.ConstantsParam.BET, gr.bet);
        param.PutUtfString(Constants.ConstantsParam.WIN_PRIZE, gr.winPrize == null ? "0" : gr.winPrize);
        param.PutUtfString(Constants.ConstantsParam.MIN_PLAYERS, gr.minPlayer);
        param.PutUtfString(Constants.ConstantsParam.MAX_PLAYERS, gr.maxPlayer);
        param.PutUtfString(Constants.ConstantsParam.MIN_BUY_IN, gr.minBuyin);
        param.PutUtfString(Constants.ConstantsParam.MAX_BUY_IN, gr.maxBuyin);
        param.PutUtfString(Constants.ConstantsParam.TABLE_CHIPS, amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Debug.Log("joinTournaTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.JOIN_TOURNAMENT, param));
        }
    }
    /// <summary>
    /// The REFRESH_PLAY_CHIPS reply triggers a getUserInfo request, so the refreshed balance
    /// arrives through loginResponse.
    /// </summary>
    public void refreshChipsRequest(string userid)
    {
        Debug.Log("refreshChipsRequest for " + userid);
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ConstantsParam.USER_ID, userid);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.REFRESH_PLAY_CHIPS, param));
        }
	}
	/// <summary>
	/// The game-move senders below pass the caller's object through unchanged. The caller owns the
	/// payload format, and nothing is sent while disconnected.
	/// </summary>
	public void finishPlayerTurn(ISFSObject param)
	{
		// The payload is dumped to the log before the connection check, so param must not be null
		// even when offline. The same holds for every sender that logs param.
		Debug.Log ("finishPlayerTurn Request=" + param.GetDump ());
		if (sfs != null && sfs.IsConnected) {
			sfs.Send (new Sfs2X.Requests.ExtensionRequest (Constants.ClientRequestType.FINISH_PLAYER_TURN, param));
		}
	}
	public void requestPickCard(ISFSObject param)
	{
		Debug.Log ("requestPickCard Request=" + param.GetDump ());
		if (sfs != null && sfs.IsConnected) {
			sfs.Send (new Sfs2X.Requests.ExtensionRequest (Constants.ClientRequestType.CARD_PICKED_BY_USER, param));
		}
	}
	public void requestShowCard(ISFSObject param)
	{
		Debug.Log ("requestShowCard Request=" + param.GetDump ());
		if (sfs != null && sfs.IsConnected) {
			// The command text is spelled to match the REQUSET_SHOW_CARD reply case.
			sfs.Send (new Sfs2X.Requests.ExtensionRequest ("REQUSET_SHOW_CARD", param));
		}
	}
	public void requestResultCard(ISFSObject param)
	{
		Debug.Log ("requestResultCard Request=" + param.GetDump ());
		if (sfs != null && sfs.IsConnected) {
			sfs.Send (new Sfs2X.Requests.ExtensionRequest (Constants.ClientRequestType.RESULT_CARD, param));
		}
	}
	public void gameDropRequest(ISFSObject param)
	{
		Debug.Log ("gameDropRequest Request=" + param.GetDump ());
		if (sfs != null && sfs.IsConnected) {
			sfs.Send (new Sfs2X.Requests.ExtensionRequest ("DROP_GAME", param));
		}
	}
	public void getTableSettingRequest(ISFSObject param)
	{
		Debug.Log ("getTableSetting Request=" + param.GetDump ());
		if (sfs != null && sfs.IsConnected) {
			sfs.Send (new Sfs2X.Requests.ExtensionRequest ("GET_USER_TABLE_SETTINGS", param));
		}
	}
	
	public void getDiscardCards(ISFSObject param)
	{
		Debug.Log ("getDiscardCards Request=" + param.GetDump ());
		if (sfs != null && sfs.IsConnected) {
			sfs.Send (new Sfs2X.Requests.ExtensionRequest ("DISCARDED_CARDS", param));
		}
	}

    public void getLastEvent(ISFSObject param)
    {
        Debug.Log("getLastEvent Request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.RECONNECT_IN_GAME, param));
        }
    }

    public void getGameSettingRequest(ISFSObject param)
    {
        Debug.Log("GetGameSettingEventer=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.GET_GAME_SETTINGS, param));
        }
    }

    public void updateGameSettingRequest(ISFSObject param)
    {
        Debug.Log("updateGameSettingRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.UPDATE_GAME_SETTINGS, param));
        }
    }
    public void updateTableSettingRequest(ISFSObject param)
    {
        Debug.Log("updateTableSettingRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest("UPDATE_USER_TABLE_SETTINGS", param));
        }
    }
    public void reportProblemRequest(ISFSObject param)
    {
        Debug.Log("reportProblemRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.REPORT_A_PROBLEM, param));
        }
    }

    public void reBuyChipsRequest(ISFSObject param)
    {
        Debug.Log("reBuyChipsRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.RE_BUY_CHIPS, param));
        }
    }

    public void reJoinRequest(ISFSObject param)
    {
        Debug.Log("reBuyChipsRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest("REJOIN_POOL_GAME", param));
        }
    }

    

    public void chatMessageRequest(ISFSObject param)
    {
        Debug.Log("chatMessageRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.CHAT_MESSAGE, param));
        }
    }

    public void lastHandRequest(ISFSObject param)
    {
        Debug.Log("lastHandRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.GET_LAST_HAND, param));
        }
    }

    public void getHistoryRequest(ISFSObject param)
    {
        Debug.Log("getHistoryRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.GET_HISTORY, param));
        }
    }

    /// <summary>
    /// The callback must be set here before any CHANGE_PASSWORD reply arrives. The response handler
    /// calls it without a null check.
    /// </summary>
    public void changePasswordRequest(ISFSObject param, ChangePasswordDelegate del)
    {
        changePasswordDelegate = del;
        Debug.Log("changePasswordRequest");
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.CHANGE_PASSWORD, param));
        }
    }

    public void createPrivateTable(ISFSObject param)
    {
        Debug.Log("Create Private Table request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.CREATE_PRIVATE_TABLE, param));
        }
    }

    /// <summary>
    /// Sends an empty object. Results arrive under GET_PRIVATE_TABLE_LIST and go to
    /// PrivateTableListEventer, the same event that gets null on logout.
    /// </summary>
    public void getPrivateTableList()
    {
        Debug.Log("get Private Table request=");
        ISFSObject param = new SFSObject();
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.GET_PRIVATE_TABLE_LIST, param));
        }
    }

    public void inviteUserPrivateTable(ISFSObject param)
    {
        Debug.Log("inviteUserPrivateTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.INVITE_USERS_IN_PRIVATE_TABLE, param));
        }
    }

    /// <summary>
    /// Search replies come back as FIND_PRIVATE_TABLE_LIST and share the private-list event with
    /// the full list.
    /// </summary>
    public void searchPrivateTable(ISFSObject param)
    {
        Debug.Log("searchPrivateTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest("FIND_PRIVATE_TABLE_LIST", param));
        }
    }

    public void joinPrivateTable(GameRecord gr, float amount, string passcode, ServerManager.OnTableJoin onJoinTable)
    {
        onTableJoin = onJoinTable;
        ISFSObject param = new SFSObject();
        // Appending an empty string turns a null gameId into "" instead of a null value.
        param.PutUtfString(Constants.ConstantsParam.GAME_ID, gr.gameId + "");
        param.PutUtfString(Constants.ConstantsParam.GAME_TYPE, gr.gameType);
        param.PutUtfString(Constants.ConstantsParam.GAME_SUB_TYPE, gr.gameSubType);
        param.PutUtfString(Constants.ConstantsParam.BET, gr.bet);
        param.PutUtfString(Constants.ConstantsParam.WIN_PRIZE, gr.winPrize == null ? "0" : gr.winPrize);
        param.PutUtfString(Constants.ConstantsParam.MIN_PLAYERS, gr.minPlayer);
        param.PutUtfString(Constants.ConstantsParam.MAX_PLAYERS, gr.maxPlayer);
        param.PutUtfString(Constants.ConstantsParam.MIN_BUY_IN, gr.minBuyin);
        param.PutUtfString(Constants.ConstantsParam.MAX_BUY_IN, gr.maxBuyin);
        param.PutUtfString(Constants.ConstantsParam.TABLE_CHIPS, amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // The private table is identified by the record's roomName, sent as PRIVATE_TABLE_ID,
        // along with the passcode.
        param.PutUtfString(Constants.ConstantsParam.PRIVATE_TABLE_ID, gr.roomName);
        param.PutUtfString(Constants.ConstantsParam.GAME_START_DELAY_TIME, gr.gameStartDelayTime);
        param.PutUtfString(Constants.ConstantsParam.PASSCODE, passcode);
        

        Debug.Log("joinPrivateTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.JOIN_PRIVATE_TABLE, param));
        }
    }

    public void getInPlayChipsRequest()
    {
        // No parameters are sent, and the reply goes to InPLayChipsEventer.
        ISFSObject param = new SFSObject();
        Debug.Log ("getInPlayChipsRequest=");

        if (sfs != null && sfs.IsConnected) {
            sfs.Send (new Sfs2X.Requests.ExtensionRequest (Constants.ClientRequestType.GET_IN_PLAY_CHIPS, param));
        }
    }

    /// <summary>
    /// The diagnostics read sfs before the null check, so this must only be called while a client
    /// exists.
    /// </summary>
    public void joinBackRequest(ISFSObject param)
    {
        Debug.Log("joinBackRequest=" + param.GetDump());
        // The session token is masked. Only whether one exists is logged.
        Debug.Log("SessionToken=" + (string.IsNullOrEmpty(sfs.SessionToken) ? "none" : "***"));
        Debug.Log("IsConnected=" + sfs.IsConnected);
        Debug.Log("IsConnecting=" + sfs.IsConnecting);
        Debug.Log("IsJoining=" + sfs.IsJoining);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.JOIN_BACK, param));
        }
    }
    
    public void reMatchRequest(ISFSObject param)
    {
        Debug.Log("reMatchRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest("RE_MATCH", param));
        }
    }
	public void acceptReMatchRequest(ISFSObject param)
	{
		Debug.Log ("acceptReMatchRequest=" + param.GetDump ());
		if (sfs != null && sfs.IsConnected) {
			sfs.Send (new Sfs2X.Requests.ExtensionRequest ("ACCEPT_REMATCH", param));
		}
	}
    public void saveBetAndSplitChoiceRequest(ISFSObject param)
    {
        Debug.Log("saveBetAndSplitChoiceRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.SAVE_BET_AND_SPLIT_USER_CHOICE, param));
        }
    }
   
    /// <summary>
    /// The reply arrives under REGISTER_PLAYER_IN_TOURNAMENT and goes to
    /// RegisterTournaPlayerEventer.
    /// </summary>
    public void registerTournament(ISFSObject param)
    {
        Debug.Log("registerTournament request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.REGISTER_PLAYER_IN_TOURNAMENT, param));
        }
    }
    /// <summary>
    /// Sends JOIN_TOURNAMENT like joinTournaTable, but with the caller's own payload and without
    /// touching the join callback.
    /// </summary>
    public void joinTournamentRequest(ISFSObject param)
    {
        Debug.Log("joinTournamentRequest request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.JOIN_TOURNAMENT, param));
        }
    }
    /// <summary>
    /// The reply goes to CancelTournaPlayerEventer, not to the registration event.
    /// </summary>
    public void cancelTournamentRequest(ISFSObject param)
    {
        Debug.Log("cancelTournamentRequest request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.CANCEL_TOURNAMENT_REGISTRATION, param));
        }
    }
    public void tournaLeaderBoardRequest(ISFSObject param)
    {
        Debug.Log("tournaLeaderBoardRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.TOURNAMENT_LEADER_BOARD, param));
        }
    }
    public void tournaLevelDataRequest(ISFSObject param)
    {
        Debug.Log("tournaLevelDataRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.TOURNAMEMT_LEVEL_DATA_EVENT, param));
        }
    }

    public void tournaTablesInfoRequest(ISFSObject param)
    {
        Debug.Log("tournaTablesInfoRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.TOURNAMENT_TABLES_INFO, param));
        }
    }

    public void getTournaDetailRequest(ISFSObject param)
    {
        Debug.Log("getTournaDetailRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest("TOURNAMENT_MODEL_DATA", param));
        }
    }
    

    public void unregisterTournament(ISFSObject param)
    {
        Debug.Log("unregisterTournament request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(Constants.ClientRequestType.UN_REGISTER_PLAYER_IN_TOURNAMENT, param));
        }
    }


    /// <summary>
    /// Runs on this persistent object, so the request survives scene changes.
    /// </summary>
    public void wsPost(string url, Dictionary<string, string> data, Action<string> action = null)
    {
        StartCoroutine(wsPostRequest(url, data, action));
    }


    IEnumerator wsPostRequest(string url, Dictionary<string, string> data, Action<string> action = null)
    {
        var www = UnityEngine.Networking.UnityWebRequest.Post(url, data);
        // The body is form-encoded from the dictionary.
        www.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
        // Yields until the request finishes, so the rest of the coroutine runs on a later frame.
        yield return www.Send();

        // Only network-level failures give null. Any server reply, including an HTTP error status,
        // passes its body text to the action.
        if (www.isNetworkError)
        {
            Debug.Log(www.error);
            if (action != null)
                action(null);
        }
        else
        {
            
            if (action != null)
                action(www.downloadHandler.text);
        }
        // The body text has already been handed to the action before the request is disposed.
        www.Dispose();
    }


    
    /// <summary>
    /// The name used for every API LoginRequest. It is cleared on launch, reset, logout and
    /// connection loss, and set by sign-up, custom login and a successful login reply.
    /// </summary>
    private string sfsUserName = string.Empty;
    /// <summary>
    /// Null before ConnectToSfs and after reset. Each connect replaces it with a new client.
    /// </summary>
    private SmartFox sfs;
    private static string lastZoneName;

    private Sfs2X.Entities.User sfsUser;
    private Coroutine pingCoroutine = null;
    /// <summary>
    /// True while the client reports itself away after high lag. Only OnPingPong changes it.
    /// </summary>
    private bool automode = false;
    /// <summary>
    /// Set on every API login from the user's string form, and read by OnPingPong to keep guests
    /// out of automatic mode.
    /// </summary>
    private bool guest = false;

    /// <summary>
    /// PORT is shared by every instance and is set from defaultTcpPort each time the client is
    /// rebuilt.
    /// </summary>
    private static int PORT = 0;
    /// <summary>
    /// It is public and is never set to true in this class. OnPingPong reads it to leave automatic
    /// mode and clears it after each report.
    /// </summary>
    public bool joinBack = false;

    private static ServerManager _instance;
    /// <summary>
    /// The value starts as false, so connection losses are ignored until the first focus event
    /// arrives.
    /// </summary>
    private bool focus = false;

    /// <summary>
    /// The interval is in seconds and compared against time accumulated in FixedUpdate.
    /// </summary>
    private float pingResetTimeSec = 5;
    /// <summary>
    /// Seconds counted since the last ping request. FixedUpdate adds the fixed step each call and
    /// resets the count when it sends.
    /// </summary>
    private float tempElapsedTime = 0;
	private bool isStopPing=false;


	private static Dictionary<string, int> fk;

}
