/*
 * Subscribes a handler to ServerManager's extension events, and to TableController's rejoin-table
 * event, in the constructor, and unsubscribes the same set in removeGameEventsFilter, so the two
 * lists must change together. Each game handler builds a window key from the payload and asks the
 * GameWindowsController given to the constructor for the matching GameObject. It then starts that
 * window's GameBoardController.callMethod coroutine on Animations.Instance, with a delegate to the
 * matching board method. Tournament lobby handlers do the same against a TournaTableDetailView
 * found under prefix plus TOURNAMENT_ID. The only state the handlers share is the controller
 * reference and prefix; nothing is cached from one event to the next.
 */
using System;
using Sfs2X.Entities.Data;
using Sfs2X.Requests.Game;
using UnityEngine;

/// <summary>
/// Forwards SmartFoxServer extension events raised by ServerManager (plus the rejoin event from
/// TableController) to the open window they concern. Game windows are found by room name, or by
/// tournament id for tournament games; tournament detail windows are found by prefix followed by the
/// tournament id. An event whose window is not open is dropped, except in waitForPlayerEvent.
/// </summary>
public class GameEventsFilter
{
	private const String TAG = "GameEventsFilter";
	/// <summary>
	/// Window registry used by every handler. A null result from its getGameWindow means no window
	/// is open under that key, and the handler then drops the event (or, in waitForPlayerEvent,
	/// opens the window). It is set once by the constructor and dereferenced on every event, so it
	/// must not be null.
	/// </summary>
	private GameWindowsController gwc;
	/// <summary>
	/// Public and mutable, and read at call time by every detail-view lookup, which concatenates it
	/// with TOURNAMENT_ID. With the default "Trny" and id "42" the key is "Trny42". Changing it
	/// redirects all later lookups, and a detail window only receives events while it is held under
	/// the same prefixed key.
	/// </summary>
	public String prefix = "Trny";

	/// <summary>
	/// Stores the controller, then attaches instance-method delegates to static events. Because the
	/// events are static, the delegates keep this instance reachable and firing until
	/// removeGameEventsFilter runs. Building a second filter without removing the first makes every
	/// event reach both, so each window would get the same payload twice.
	/// </summary>
	public GameEventsFilter (GameWindowsController gwc)
	{
		this.gwc = gwc;

		// Seating-phase events. waitForPlayerEvent is subscribed here like any other handler, but
		// its body opens a missing window before delivering.
		ServerManager.WaitingForPlayerEventer += new ServerManager.WaitingForPlayerEvent (waitForPlayerEvent);
		ServerManager.PlayerListUpdateEventer += new ServerManager.PlayerListUpdateEvent (playerListUpdateEvent);
		ServerManager.WaitingForGameStartEventer += new ServerManager.WaitingForGameStartEvent (waitForGameStartEvent);
		ServerManager.CutForSeatEventer += new ServerManager.CutForSeatEvent (cutForSeatEvent);

		// Dealing and turn events: each payload goes to the board method with the handler's own
		// name.
		ServerManager.CardDistributetEventer += new ServerManager.CardDistributetEvent (cardDistributetEvent);
		ServerManager.PlayerTurnEventer += new ServerManager.PlayerTurnEvent (playerTurnEvent);
		ServerManager.BankTimerEventer += new ServerManager.BankTimerEvent (bankTimerEvent);
		ServerManager.PlayerPackEventer += new ServerManager.PlayerPackEvent (playerPackEvent);
		ServerManager.CardPickEventer += new ServerManager.CardPickEvent (cardPickEvent);
		ServerManager.DiscardCardEventer += new ServerManager.DiscardCardEvent (discardCardEvent);

		// DisconnectEventer goes to playerDisconnectEvent, which calls the board's
		// disconnectPlayerEvent rather than a method named after the event.
		ServerManager.DisconnectEventer += new ServerManager.DisconnectEvent (playerDisconnectEvent);

		ServerManager.ShowCardEventer += new ServerManager.ShowCardEvent (showCardEvent);
		ServerManager.ValidatingCardEventer += new ServerManager.ValidatingCardEvent (validatingCardEvent);
		ServerManager.WaittingGameResultEventer += new ServerManager.WaittingGameResultEvent (waittingGameResultEvent);
		ServerManager.GameResultEventer += new ServerManager.GameResultEvent (gameResultEvent);
		ServerManager.WaittingNextGameEventer += new ServerManager.WaittingNextGameEvent (waittingNextGameEvent);
		// getGameSettingEvent forwards to the board's getSettingEvent; the handler and board names
		// differ here.
		ServerManager.GetGameSettingEventer += new ServerManager.GetGameSettingEvent (getGameSettingEvent);
		ServerManager.QuitFromGameEventer += new ServerManager.QuitFromGameEvent (quitFromGameEvent);
		ServerManager.UpdateUserChipsEventer += new ServerManager.UpdateUserChipsEvent (updateUserChipsEvent);
		ServerManager.ChipsNeededEventer += new ServerManager.ChipsNeededEvent (chipsNeededEvent);
		// PoolGameValueEventer is paired with gameValuesEvent; the pairing is made by this
		// delegate, not by matching names.
		ServerManager.PoolGameValueEventer += new ServerManager.PoolGameValueEvent (gameValuesEvent);
		// UserLeaveRoomEventer goes to leaveRoomEvent. It is the one game handler that calls
		// GameWindowsController.leaveTable instead of a board method.
		ServerManager.UserLeaveRoomEventer += new ServerManager.UserLeaveRoomEvent (leaveRoomEvent);
		ServerManager.LastHandEventer += new ServerManager.LastHandEvent (lastHandEvent);
		ServerManager.GetHistoryEventer += new ServerManager.GetHistoryEvent (getHistoryEvent);
		ServerManager.PlayerEliminatedEventer += new ServerManager.PlayerEliminatedEvent (playerEliminatedEvent);
		ServerManager.PlayerWinGameEventer += new ServerManager.PlayerWinGameEvent(playerWinGameEvent);
		ServerManager.RegisterTournaPlayerEventer += new ServerManager.RegisterTournaPlayerEvent(registerTournaPlayerEvent);
		ServerManager.CancelTournaPlayerEventer += new ServerManager.CancelTournaPlayerEvent(cancelTournaPlayerEvent);
		ServerManager.TournamentLevelDataEventer += new ServerManager.TournamentLevelDataEvent(tournamentLevelDataEvent);
		// There are two rejoin paths. This server event reaches the board's reJoinGameEvent, while
		// TableController's rejoin-table event reaches reSetupWindow through
		// disconnectedTableJoinEvent.
		ServerManager.ReJoinGameEventer += new ServerManager.ReJoinGameEvent(reJoinGameEvent);
		ServerManager.ReportProblemEventer += new ServerManager.ReportProblemEvent(reportProblemEvent);
		ServerManager.SaveBetAndSplitEventer += new ServerManager.SaveBetAndSplitEvent(saveBetAndSplitEvent);
		ServerManager.SaveBetAndSplitChoiceEventer += new ServerManager.SaveBetAndSplitChoiceEvent(saveBetAndSplitChoiceEvent);
		ServerManager.ChatMessageEventer += new ServerManager.ChatMessageEvent (receiveChatMessage);
		ServerManager.RematchEventer += new ServerManager.RematchEvent (rematchEvent);
		ServerManager.RematchAcceptEventer += new ServerManager.RematchAcceptEvent (rematchAcceptEvent);

		ServerManager.InfoMessageEventer += new ServerManager.InfoMessageEvent(infoMessageEvent);
		// The only subscription to an event not owned by ServerManager; removeGameEventsFilter
		// detaches it from TableController as well.
		TableController.ReJoinTableEventer += new TableController.ReJoinTableEvent (disconnectedTableJoinEvent);

		// Tournament lobby events. These are looked up under prefix plus TOURNAMENT_ID instead of
		// the game-window key.
		ServerManager.TournaLeaderBoardEventer += new ServerManager.TournaLeaderBoardEvent(tournaLeaderBoardEvent);
		ServerManager.TournaTableInfoEventer += new ServerManager.TournaTableInfoEvent(tournaTableInfoEvent);
		ServerManager.TournaDetailEventer += new ServerManager.TournaDetailEvent(tournaDetailEvent);
		ServerManager.PlayerListUpdateDataEventer += new ServerManager.PlayerListUpdateDataEvent (playerListUpdateDataEvent);
		ServerManager.DeckShuffledEventer += new ServerManager.DeckShuffledEvent (deckShuffledEventer);
    }
    
    /// <summary>
    /// Must run before the filter is dropped or replaced, or the static events keep invoking this
    /// instance. Each line builds a new delegate for the same method on this object. C# delegate
    /// equality compares target and method, so -= removes the handler the constructor added, and
    /// removing one that is not attached leaves the event unchanged. Calling this twice is
    /// therefore harmless. Every subscription added to the constructor needs a matching line here.
    /// </summary>
    public void removeGameEventsFilter()
    {
		ServerManager.WaitingForPlayerEventer -= new ServerManager.WaitingForPlayerEvent (waitForPlayerEvent);
		ServerManager.PlayerListUpdateEventer -= new ServerManager.PlayerListUpdateEvent (playerListUpdateEvent);
		ServerManager.WaitingForGameStartEventer -= new ServerManager.WaitingForGameStartEvent (waitForGameStartEvent);
		ServerManager.CutForSeatEventer -= new ServerManager.CutForSeatEvent (cutForSeatEvent);
        
		ServerManager.CardDistributetEventer -= new ServerManager.CardDistributetEvent (cardDistributetEvent);
		ServerManager.PlayerTurnEventer -= new ServerManager.PlayerTurnEvent (playerTurnEvent);
		ServerManager.BankTimerEventer -= new ServerManager.BankTimerEvent (bankTimerEvent);
		ServerManager.PlayerPackEventer -= new ServerManager.PlayerPackEvent (playerPackEvent);
		ServerManager.CardPickEventer -= new ServerManager.CardPickEvent (cardPickEvent);
		ServerManager.DiscardCardEventer -= new ServerManager.DiscardCardEvent (discardCardEvent);

		ServerManager.DisconnectEventer -= new ServerManager.DisconnectEvent (playerDisconnectEvent);
        
		ServerManager.ShowCardEventer -= new ServerManager.ShowCardEvent (showCardEvent);
		ServerManager.ValidatingCardEventer -= new ServerManager.ValidatingCardEvent (validatingCardEvent);
		ServerManager.WaittingGameResultEventer -= new ServerManager.WaittingGameResultEvent (waittingGameResultEvent);
		ServerManager.GameResultEventer -= new ServerManager.GameResultEvent (gameResultEvent);
		ServerManager.WaittingNextGameEventer -= new ServerManager.WaittingNextGameEvent (waittingNextGameEvent);
		ServerManager.GetGameSettingEventer -= new ServerManager.GetGameSettingEvent (getGameSettingEvent);
		ServerManager.QuitFromGameEventer -= new ServerManager.QuitFromGameEvent (quitFromGameEvent);
		ServerManager.UpdateUserChipsEventer -= new ServerManager.UpdateUserChipsEvent (updateUserChipsEvent);
		ServerManager.ChipsNeededEventer -= new ServerManager.ChipsNeededEvent (chipsNeededEvent);
		ServerManager.PoolGameValueEventer -= new ServerManager.PoolGameValueEvent (gameValuesEvent);
		ServerManager.UserLeaveRoomEventer -= new ServerManager.UserLeaveRoomEvent (leaveRoomEvent);
		ServerManager.LastHandEventer -= new ServerManager.LastHandEvent (lastHandEvent);
		ServerManager.GetHistoryEventer -= new ServerManager.GetHistoryEvent (getHistoryEvent);
		ServerManager.PlayerEliminatedEventer -= new ServerManager.PlayerEliminatedEvent (playerEliminatedEvent);
		ServerManager.PlayerWinGameEventer -= new ServerManager.PlayerWinGameEvent(playerWinGameEvent);
        ServerManager.RegisterTournaPlayerEventer -= new ServerManager.RegisterTournaPlayerEvent(registerTournaPlayerEvent);
        ServerManager.CancelTournaPlayerEventer -= new ServerManager.CancelTournaPlayerEvent(cancelTournaPlayerEvent);
        ServerManager.TournamentLevelDataEventer -= new ServerManager.TournamentLevelDataEvent(tournamentLevelDataEvent);
		ServerManager.ReJoinGameEventer -= new ServerManager.ReJoinGameEvent(reJoinGameEvent);
		ServerManager.ReportProblemEventer -= new ServerManager.ReportProblemEvent(reportProblemEvent);
		ServerManager.SaveBetAndSplitEventer -= new ServerManager.SaveBetAndSplitEvent(saveBetAndSplitEvent);
		ServerManager.SaveBetAndSplitChoiceEventer -= new ServerManager.SaveBetAndSplitChoiceEvent(saveBetAndSplitChoiceEvent);
		ServerManager.ChatMessageEventer -= new ServerManager.ChatMessageEvent (receiveChatMessage);
		ServerManager.RematchEventer -= new ServerManager.RematchEvent (rematchEvent);
		ServerManager.RematchAcceptEventer -= new ServerManager.RematchAcceptEvent (rematchAcceptEvent);

		ServerManager.InfoMessageEventer -= new ServerManager.InfoMessageEvent(infoMessageEvent);
		TableController.ReJoinTableEventer -= new TableController.ReJoinTableEvent (disconnectedTableJoinEvent);

		ServerManager.TournaLeaderBoardEventer -= new ServerManager.TournaLeaderBoardEvent(tournaLeaderBoardEvent);
		ServerManager.TournaTableInfoEventer -= new ServerManager.TournaTableInfoEvent(tournaTableInfoEvent);
		ServerManager.TournaDetailEventer -= new ServerManager.TournaDetailEvent(tournaDetailEvent);
		ServerManager.PlayerListUpdateDataEventer -= new ServerManager.PlayerListUpdateDataEvent (playerListUpdateDataEvent);
		ServerManager.DeckShuffledEventer -= new ServerManager.DeckShuffledEvent (deckShuffledEventer);
    }

	/// <summary>
	/// Uses the same key rule as the other game handlers, but a missing window is opened instead of
	/// dropping the event. openGameWindow is called statically with the key,
	/// TableView.Instance.selectedGameRecord and null. The record therefore depends on TableView's
	/// selection at that moment, not on anything in obj. The method then calls itself with the same
	/// payload so the lookup runs again.
	/// </summary>
	public void waitForPlayerEvent(ISFSObject obj)
	{
		// GetDump is called on obj before any check, so a null payload throws here; every handler
		// in this class begins this way.
		Debug.Log ("GameEventsFilter** waitForPlayerEvent=" + obj.GetDump ());
		// This key rule is shared by all game handlers. The key is ROOM_NAME, replaced by
		// TOURNAMENT_ID only when GAME_CATEGORY_TYPE is exactly "TOURNAMENT" (ordinal,
		// case-sensitive). Example: category "TOURNAMENT", ROOM_NAME "R7", TOURNAMENT_ID "42"
		// gives key "42". Category "tournament" or a null category keeps "R7".
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		// The null test comes first so a payload without a category does not throw on Equals.
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		// A tournament board is therefore held under its tournament id, and a cash or other table
		// under its room name.
		GameObject windowObject = gwc.getGameWindow(roomName);
	    if (windowObject == null) {
	    	GameWindowsController.openGameWindow(roomName, TableView.Instance.selectedGameRecord, null);
	        Debug.Log("Game Window not open retry again*********************************************");

	        // Re-entry repeats the logging and key derivation, then takes the else branch once the
	        // window is registered under roomName.
	        waitForPlayerEvent(obj);
	    }
	    else
	    {
			// callMethod receives the board's waitForPlayerEvent as a CallMethodDelegate plus the
			// payload, and returns an enumerator. The enumerator is started on
			// Animations.Instance, so the coroutine's lifetime follows that object rather than the
			// window's own MonoBehaviour. GetComponent runs twice on the same window, which must
			// carry a GameBoardController or the call throws. Every game handler below delivers in
			// this same form.
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().waitForPlayerEvent), obj));
	    }
	}

	/// <summary>
	/// Forwards to the board's playerListUpdateEvent. If no window is open the update is lost;
	/// nothing here queues it for a window opened later.
	/// </summary>
	public void playerListUpdateEvent(ISFSObject obj)
	{
		Debug.Log ("GameEventsFilter** playerListUpdateEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
	    if (windowObject != null)
	    {
	        Animations.Instance.StartCoroutine(windowObject.GetComponent<GameBoardController>().callMethod(new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().playerListUpdateEvent), obj));
	    }
	}

	/// <summary>
	/// A separate server event from playerListUpdateEvent, with its own board method
	/// playerListUpdateDataEvent. Both are routed the same way, so a table receives each only while
	/// its window is open.
	/// </summary>
	public void playerListUpdateDataEvent(ISFSObject obj)
	{
		Debug.Log ("GameEventsFilter** playerListUpdateDataEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
	    if (windowObject != null)
	    {
	        Animations.Instance.StartCoroutine(windowObject.GetComponent<GameBoardController>().callMethod(new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().playerListUpdateDataEvent), obj));
	    }
	}

	/// <summary>
	/// Unlike waitForPlayerEvent, this start notice never opens a window; with no board under the
	/// key the event is dropped.
	/// </summary>
	public void waitForGameStartEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** waitForGameStartEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().waitForGameStartEvent), obj));
        }
    }

	/// <summary>
	/// Passes the seat-cut payload unchanged to the board's cutForSeatEvent; this class reads only
	/// the routing fields from it.
	/// </summary>
	public void cutForSeatEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** cutForSeatEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().cutForSeatEvent), obj));
        }
    }

	/// <summary>
	/// Card-deal payloads go to the board's cardDistributetEvent. Each event starts its own
	/// coroutine as soon as it arrives, and any ordering between deliveries is left to callMethod.
	/// </summary>
	public void cardDistributetEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** cardDistributetEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().cardDistributetEvent), obj));
        }
    }

	/// <summary>
	/// Turn changes go to the board's playerTurnEvent for the table named in the payload, so with
	/// several tables open each board gets only its own turns.
	/// </summary>
	public void playerTurnEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** playerTurnEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().playerTurnEvent), obj));
        }
    }

	/// <summary>
	/// Forwards timer updates to the board's bankTimerEvent. Each one logs a full payload dump and
	/// starts a new coroutine.
	/// </summary>
	public void bankTimerEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** bankTimerEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().bankTimerEvent), obj));
        }
    }

	/// <summary>
	/// Picks and discards arrive on separate events and are forwarded independently; this handler
	/// sends only the pick, to the board's cardPickEvent.
	/// </summary>
	public void cardPickEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** cardPickEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().cardPickEvent), obj));
        }
    }

	/// <summary>
	/// Routed by the shared key rule to the board's playerPackEvent.
	/// </summary>
	public void playerPackEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** playerPackEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().playerPackEvent), obj));
        }
    }

	/// <summary>
	/// The board method is named disconnectPlayerEvent. The rejoin events are handled separately by
	/// reJoinGameEvent and disconnectedTableJoinEvent.
	/// </summary>
	public void playerDisconnectEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** playerDisconnectEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().disconnectPlayerEvent), obj));
        }
    }

	/// <summary>
	/// Forwards to the board's showCardEvent. With two tables open, the ROOM_NAME or TOURNAMENT_ID
	/// in the payload decides which board receives it.
	/// </summary>
	public void showCardEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** showCardEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().showCardEvent), obj));
        }
    }

	/// <summary>
	/// Forwards the payload unmodified to the board's validatingCardEvent.
	/// </summary>
	public void validatingCardEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** validatingCardEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().validatingCardEvent), obj));
        }
    }

	/// <summary>
	/// Forwards to the board's waittingGameResultEvent. The result itself arrives through
	/// gameResultEvent as a separate delivery.
	/// </summary>
	public void waittingGameResultEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** waittingGameResultEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().waittingGameResultEvent), obj));
        }
    }

	/// <summary>
	/// Forwards to gameResultEvent on the board. A tournament result is matched by TOURNAMENT_ID,
	/// so it reaches the board held under "42" whatever its ROOM_NAME holds.
	/// </summary>
	public void gameResultEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** gameResultEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
		if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().gameResultEvent), obj));
        }
    }

	/// <summary>
	/// Routed like the other game events to the board's discardCardEvent.
	/// </summary>
	public void discardCardEvent(ISFSObject obj) 
	{
		Debug.Log ("GameEventsFilter** discardCardEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().discardCardEvent), obj));
        }
	}

	/// <summary>
	/// Forwards to the board's waittingNextGameEvent; dropped when the table's window has been
	/// closed.
	/// </summary>
	public void waittingNextGameEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** waittingNextGameEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().waittingNextGameEvent), obj));
        }
    }

	/// <summary>
	/// The receiving board method is getSettingEvent, not getGameSettingEvent.
	/// </summary>
	public void getGameSettingEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** getGameSettingEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().getSettingEvent), obj));
        }
    }

	/// <summary>
	/// Only forwards the quit payload to the board's quitFromGameEvent. Unlike leaveRoomEvent, it
	/// does not call GameWindowsController.leaveTable itself.
	/// </summary>
	public void quitFromGameEvent(ISFSObject obj)
    {		
		Debug.Log ("GameEventsFilter** quitFromGameEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().quitFromGameEvent), obj));
        }
    }

	/// <summary>
	/// Forwards to the board's lastHandEvent using the shared key rule.
	/// </summary>
	public void lastHandEvent(ISFSObject obj)
    {

		Debug.Log ("GameEventsFilter** lastHandEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().lastHandEvent), obj));
        }
    }

	/// <summary>
	/// Forwards history data to the board's getHistoryEvent; it is dropped if the window is not
	/// open.
	/// </summary>
	public void getHistoryEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** getHistoryEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().getHistoryEvent), obj));
        }
    }

	/// <summary>
	/// Chat payloads need the same routing fields as game events; a chat line for a table whose
	/// window is closed is dropped.
	/// </summary>
	public void receiveChatMessage (ISFSObject obj)
	{
		Debug.Log ("GameEventsFilter** receiveChatMessage=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
		if (windowObject != null)
		{
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().receiveChatMessage), obj));
		}
	}

	/// <summary>
	/// Forwards chip updates to the board's updateUserChipsEvent. Only the window for the table
	/// named in the payload is updated.
	/// </summary>
	public void updateUserChipsEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** updateUserChipsEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().updateUserChipsEvent), obj));
        }
    }

	/// <summary>
	/// Forwards to the board's chipsNeededEvent by the shared key rule.
	/// </summary>
	public void chipsNeededEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** chipsNeededEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().chipsNeededEvent), obj));
        }
    }

	/// <summary>
	/// Subscribed to PoolGameValueEventer, and forwards to the board's gameValuesEvent.
	/// </summary>
	public void gameValuesEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** GameValuesEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().gameValuesEvent), obj));
        }
    }

	/// <summary>
	/// Forwards to the board's rematchEvent. The offer and its acceptance are separate events with
	/// separate board methods.
	/// </summary>
	public void rematchEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** RematchEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().rematchEvent), obj));
        }
    }

	/// <summary>
	/// Forwards to the board's rematchAcceptEvent; dropped if the table's window has already been
	/// closed.
	/// </summary>
	public void rematchAcceptEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** RematchAcceptEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().rematchAcceptEvent), obj));
        }
    }

	/// <summary>
	/// Forwards to the board's saveBetAndSplitEvent.
	/// </summary>
	public void saveBetAndSplitEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** saveBetAndSplitEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().saveBetAndSplitEvent), obj));
        }
    }

	/// <summary>
	/// A separate event from saveBetAndSplitEvent, forwarded to the board's
	/// saveBetAndSplitChoiceEvent.
	/// </summary>
	public void saveBetAndSplitChoiceEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** saveBetAndSplitEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().saveBetAndSplitChoiceEvent), obj));
        }
    }

	/// <summary>
	/// For a tournament payload the board is found by TOURNAMENT_ID, so elimination reaches the
	/// board held for that tournament.
	/// </summary>
	public void playerEliminatedEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** playerEliminatedEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().playerEliminatedEvent), obj));
        }
    }

	/// <summary>
	/// Handler for DeckShuffledEventer; forwards to the board's deckShuffledEventer.
	/// </summary>
	public void deckShuffledEventer(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** deckShuffledEventer=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {	Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().deckShuffledEventer), obj));

        }
    }

    /// <summary>
    /// Delivers only when a board is already open under the key. It never opens one the way
    /// waitForPlayerEvent does, so a rejoin for a closed table is dropped here.
    /// </summary>
    public void reJoinGameEvent(ISFSObject obj)
    {
        Debug.Log ("GameEventsFilter** reJoinGameEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().reJoinGameEvent), obj));
        }
    }

	/// <summary>
	/// Forwards to the board's playerWinGameEvent by the shared key rule.
	/// </summary>
	public void playerWinGameEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** playerWinGameEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().playerWinGameEvent), obj));
        }
    }

	/// <summary>
	/// Forwards to the board's reportProblemEvent.
	/// </summary>
	public void reportProblemEvent(ISFSObject obj)
    {
		Debug.Log ("GameEventsFilter** reportProblemEvent=" + obj.GetDump ());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
        if (windowObject != null)
        {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().reportProblemEvent), obj));
        }
    }


    /// <summary>
    /// This handler never looks the window up for delivery. leaveTable is given the window's key
    /// as every game event works it out (TOURNAMENT_ID for tournament events). It runs whether or
    /// not a window is open.
    /// </summary>
    public void leaveRoomEvent(ISFSObject obj)
	{
		Debug.Log("GameEventsFilter** leaveRoomEvent=" + obj.GetDump());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
		// Example: with category "TOURNAMENT" and TOURNAMENT_ID "42", leaveTable receives "42"
		// whatever ROOM_NAME holds.
		GameWindowsController.leaveTable(roomName);
	}


	/// <summary>
	/// Forwards to the board's infoMessageEvent; dropped when no window is open under the key.
	/// </summary>
	public void infoMessageEvent(ISFSObject obj)
	{
		Debug.Log("GameEventsFilter** infoMessageEvent=" + obj.GetDump());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
		if (windowObject != null)
		{
			Animations.Instance.StartCoroutine(windowObject.GetComponent<GameBoardController>().callMethod(new GameBoardController.CallMethodDelegate(windowObject.GetComponent<GameBoardController>().infoMessageEvent), obj));
		}
	}

	/// <summary>
	/// Raised by TableController, not ServerManager, and sent to the board's reSetupWindow rather
	/// than a method of the same name. The payload must carry the same ROOM_NAME / TOURNAMENT_ID
	/// fields as server events, or the lookup finds no window.
	/// </summary>
	public void disconnectedTableJoinEvent(ISFSObject obj)
	{
		Debug.Log("GameEventsFilter** disconnectedTableJoinEvent=" + obj.GetDump());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow(roomName);
		if (windowObject != null)
		{
			Animations.Instance.StartCoroutine(windowObject.GetComponent<GameBoardController>().callMethod(new GameBoardController.CallMethodDelegate(windowObject.GetComponent<GameBoardController>().reSetupWindow), obj));
		}
	}

	/// <summary>
	/// The only event delivered to two windows: the game board (keyed like every game event) and
	/// the tournament detail view (keyed by prefix plus TOURNAMENT_ID). Either, both or neither may
	/// be open, and each delivery is independent.
	/// </summary>
	public void tournamentLevelDataEvent(ISFSObject obj)
	{
		Debug.Log("GameEventsFilter** tournamentLevelDataEvent=" + obj.GetDump());
		String gameCategoryType = obj.GetUtfString ("GAME_CATEGORY_TYPE");
		String roomName = obj.GetUtfString ("ROOM_NAME");
		if (gameCategoryType != null && gameCategoryType.Equals ("TOURNAMENT")) {
			roomName = obj.GetUtfString ("TOURNAMENT_ID");
		}
		GameObject windowObject = gwc.getGameWindow (roomName);
		if (windowObject != null) {
			Animations.Instance.StartCoroutine (windowObject.GetComponent<GameBoardController> ().callMethod (new GameBoardController.CallMethodDelegate (windowObject.GetComponent<GameBoardController> ().tournamentLevelDataEvent), obj));
		}

		// Reuses the variable for the second lookup. The first delivery has already been started,
		// so this does not affect it.
		windowObject = null;
		// The detail key is prefix plus TOURNAMENT_ID whatever the category. A tournament payload
		// with TOURNAMENT_ID "42" reaches board "42" and detail view "Trny42". A payload without
		// the tournament category finds the board by ROOM_NAME but the detail view still by
		// TOURNAMENT_ID.
		windowObject = gwc.getGameWindow(prefix + obj.GetUtfString("TOURNAMENT_ID"));
		if (windowObject != null)
		{
			// Uses TournaTableDetailView's own callMethod and delegate type, so the window under
			// this key must carry that component, not a GameBoardController.
			Animations.Instance.StartCoroutine(windowObject.GetComponent<TournaTableDetailView>().callMethod(new TournaTableDetailView.CallMethodDelegate(windowObject.GetComponent<TournaTableDetailView>().tournamentLevelDataEvent), obj));
		}
	}

	/// <summary>
	/// Tournament lobby events go only to the detail view keyed by prefix plus TOURNAMENT_ID, and
	/// are dropped when it is not open.
	/// </summary>
	public void registerTournaPlayerEvent(ISFSObject obj)
	{
		Debug.Log("GameEventsFilter** registerTournaPlayerEvent=" + obj.GetDump());
		// If TOURNAMENT_ID comes back null, string concatenation yields just "Trny", so only a
		// window held under the bare prefix would match.
		GameObject windowObject = gwc.getGameWindow(prefix + obj.GetUtfString("TOURNAMENT_ID"));
		if (windowObject != null)
		{
			Animations.Instance.StartCoroutine(windowObject.GetComponent<TournaTableDetailView>().callMethod(new TournaTableDetailView.CallMethodDelegate(windowObject.GetComponent<TournaTableDetailView>().registerTournaPlayerEvent), obj));
		}
	}

	/// <summary>
	/// Counterpart of registerTournaPlayerEvent with identical routing; the detail view's
	/// cancelTournaPlayerEvent receives the payload.
	/// </summary>
	public void cancelTournaPlayerEvent(ISFSObject obj)
	{
		Debug.Log("GameEventsFilter** cancelTournaPlayerEvent=" + obj.GetDump());
		GameObject windowObject = gwc.getGameWindow(prefix + obj.GetUtfString("TOURNAMENT_ID"));
		if (windowObject != null)
		{
			Animations.Instance.StartCoroutine(windowObject.GetComponent<TournaTableDetailView>().callMethod(new TournaTableDetailView.CallMethodDelegate(windowObject.GetComponent<TournaTableDetailView>().cancelTournaPlayerEvent), obj));
		}
	}

	/// <summary>
	/// Only logs the payload; no window is looked up and nothing is forwarded.
	/// </summary>
	public void tournaWindowOpenEvent(ISFSObject obj)
	{
		Debug.Log("GameEventsFilter** tournaWindowOpenEvent=" + obj.GetDump());
	}

	/// <summary>
	/// Leaderboard data goes only to the detail view under prefix plus TOURNAMENT_ID; game boards
	/// never receive it.
	/// </summary>
	public void tournaLeaderBoardEvent(ISFSObject obj)
	{
		Debug.Log("GameEventsFilter** tournaLeaderBoardEvent=" + obj.GetDump());
		GameObject windowObject = gwc.getGameWindow(prefix + obj.GetUtfString("TOURNAMENT_ID"));
		// Logs the computed key before the null check, so the key appears in the log even when no
		// window is found.
		Debug.Log("GameEventsFilter cardDistributetEvent window id=" + prefix + obj.GetUtfString("TOURNAMENT_ID"));
		if (windowObject != null)
		{
			Animations.Instance.StartCoroutine(windowObject.GetComponent<TournaTableDetailView>().callMethod(new TournaTableDetailView.CallMethodDelegate(windowObject.GetComponent<TournaTableDetailView>().tournaLeaderBoardEvent), obj));
		}
	}

	/// <summary>
	/// Forwards table info to the detail view's tournaTableInfoEvent; dropped if that view is not
	/// open.
	/// </summary>
	public void tournaTableInfoEvent(ISFSObject obj)
	{
		Debug.Log("GameEventsFilter** tournaTableInfoEvent=" + obj.GetDump());

		GameObject windowObject = gwc.getGameWindow(prefix + obj.GetUtfString("TOURNAMENT_ID"));
		if (windowObject != null)
		{
			Animations.Instance.StartCoroutine(windowObject.GetComponent<TournaTableDetailView>().callMethod(new TournaTableDetailView.CallMethodDelegate(windowObject.GetComponent<TournaTableDetailView>().tournaTableInfoEvent), obj));
		}
	}

	/// <summary>
	/// With prefix "Trny" and TOURNAMENT_ID "42", only a window held as "Trny42" receives this. A
	/// game board held as "42" does not.
	/// </summary>
	public void tournaDetailEvent(ISFSObject obj)
	{
		Debug.Log("GameEventsFilter** tournaDetailEvent=" + obj.GetDump());

		GameObject windowObject = gwc.getGameWindow(prefix + obj.GetUtfString("TOURNAMENT_ID"));
		if (windowObject != null)
		{
			Animations.Instance.StartCoroutine(windowObject.GetComponent<TournaTableDetailView>().callMethod(new TournaTableDetailView.CallMethodDelegate(windowObject.GetComponent<TournaTableDetailView>().tournaDetailEvent), obj));
		}
	}
}
