/*
 * Each test seats a player through Game, then drives the client by clicks or by server.Push calls
 * whose JSON bodies Json builds around the current RoomName, and polls with game.Until until the
 * scene reflects the event. What the client sent is checked by taking server.Received.Count before
 * an action and skipping that many entries afterwards, so commands from earlier steps or tests are
 * not counted. xUnit builds a new instance for every test, so each test gets its own QuickTable,
 * which speeds the dealer and, on Dispose, leaves the table and restores the dealer times. Most
 * tests end by asserting that Engine.errors is empty.
 */
using System.Linq;
using Server;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// At a fun table: chat and table messages, discards and history, settings and options, money, pool and
// rematch events, info dialogs; clicked as a player would, with the server stand-in's dealer and its push command.
[Collection("server")]
public class AtTableTests : System.IDisposable
{
	/// <summary>
	/// One GameServer shared by every test in the "server" collection; tests push events through
	/// it, read its Received log and change its DealerTimes, which QuickTable puts back when
	/// disposed.
	/// </summary>
	readonly GameServer server;

	/// <summary>
	/// Created for every test; its constructor scales the dealer's times by 0.2 with 30-second
	/// turns, and its Dispose leaves any open table before the next test runs.
	/// </summary>
	readonly QuickTable table;

	/// <summary>
	/// The collection fixture passes the one running server; the QuickTable is built here so the
	/// dealer is already fast before the test body joins a table.
	/// </summary>
	public AtTableTests(ServerFixture fixture)
	{
		server = fixture.Server;
		table = new QuickTable(server);
	}

	public void Dispose()
	{
		// Leaving here matters because a seat at a dealt game outlasts the connection, so the next
		// test would otherwise find this one's seat.
		table.Dispose();
	}

	/// <summary>
	/// FindObjectOfType finds only active objects, so this returns null once the table window is
	/// gone, which the leaving tests wait for.
	/// </summary>
	static GameBoardController Board()
	{
		return Object.FindObjectOfType<GameBoardController>();
	}

	/// <summary>
	/// Pushed events carry this name in ROOM_NAME so the client applies them to the open table.
	/// </summary>
	static string RoomName()
	{
		return Board().getRoomName();
	}

	[Fact]
	public void ChatGoesToTheTableAndComesBackWithTheSendersName()
	{
		Game game = new Game("session-alice").JoinFunTable();
		// The board lists at least one active user once the seat is taken; chat before that has no
		// table to go to.
		game.Until(() => Board().activeUserSize() > 0, "the seat at the table");
		game.Do("click DialogBottomChats.openChatDialog");
		game.Wait(0.1f);
		game.Do("set DialogChatMessage.inputText Hello table");
		game.Do("click DialogChatMessage.sendMessage");
		// The row is looked up again on the next line because the lambda keeps nothing.
		game.Until(() => Object.FindObjectsOfType<ChatContent>().Any(c => c.ChatMessage.text == "Hello table"), "the chat row");
		ChatContent row = Object.FindObjectsOfType<ChatContent>().First(c => c.ChatMessage.text == "Hello table");
		Assert.Equal("alice", row.SenderName.text);
		// The input field must be emptied once the message is sent.
		Assert.Equal(string.Empty, game.Show("DialogChatMessage.inputText"));
	}

	/// <summary>
	/// Same join as the chat test: the first fun row with the default 500 buy-in, with a session id
	/// built from the user name.
	/// </summary>
	Game AtTable(string user)
	{
		Game game = new Game("session-" + user).JoinFunTable();
		game.Until(() => Board().activeUserSize() > 0, "the seat at the table");
		return game;
	}

	/// <summary>
	/// Room and rest are pasted in without escaping, and rest must be empty or begin with a comma;
	/// Json("r1", ",\"A\":\"1\"") gives {"ROOM_NAME":"r1","A":"1"}.
	/// </summary>
	static string Json(string room, string rest)
	{
		return "{\"ROOM_NAME\":\"" + room + "\"" + rest + "}";
	}

	[Fact]
	public void InfoMessageAndTableMessageAreShown()
	{
		Game game = AtTable("alice");
		server.Push("alice", "INFO_MSG", Json(RoomName(), ",\"RESULT_MESSAGE\":\"Level 2 starts\""));
		// The wait accepts the text in either the simple message view or a join confirm dialog,
		// since either may show it.
		game.Until(() => game.Show("DialogSimpleMessageView.messageText").Contains("Level 2 starts") || Object.FindObjectsOfType<DialogJoinConfirm>().Any(d => d.message.text == "Level 2 starts"), "the info message");
		// The table message dialog is opened before the pushes, and its messageContainer is what
		// the asserts count.
		game.Do("click DialogBottomChats.openTableMessageDialog");
		game.Wait(0.1f);
		server.Push("alice", "TABLE_MESSAGE", Json(RoomName(), ",\"USER_NAME\":\"Dealer\",\"MESSAGE\":\"Robot picks\""));
		// A message for another room must not add a row.
		server.Push("alice", "TABLE_MESSAGE", Json("another-room", ",\"USER_NAME\":\"Dealer\",\"MESSAGE\":\"elsewhere\""));
		game.Until(() => Object.FindObjectOfType<DialogTableMessage>().messageContainer.transform.childCount == 1, "the table message row");
		// The extra half second gives the other room's message time to arrive; a count still at
		// one shows it was dropped.
		game.Wait(0.5f);
		Assert.Equal(1, Object.FindObjectOfType<DialogTableMessage>().messageContainer.transform.childCount);
	}

	static string Confirm(GameBoardController controller)
	{
		// Reads the text of the child named "Message" in the confirm dialog, which several tests
		// use to see which question or notice is shown.
		return GameUtil.findGameObject(controller.dialogGames.dialogConfirmMessage, "Message").GetComponent<Text>().text;
	}

	[Fact]
	public void DiscardsViewerShowsASeatsTabsThenLastHandAndHistoryOfTheDroppedGame()
	{
		// Set after QuickTable chose 30 seconds, so turns time out quickly and the robot discards
		// soon; QuickTable restores the saved times at the end.
		server.DealerTimes.TurnSeconds = 2;
		Game game = AtTable("alice");
		GameBoardController controller = Board();
		game.Until(() => controller.getLastDiscardedCard() != null && controller.getLastDiscardedCard().GetUtfString("USER_NAME") == "Robot", "the robot's discard");
		controller.openLeftPannel();
		game.Wait(0.2f);
		DialogDiscard discards = Object.FindObjectOfType<DialogDiscard>();
		// Only active tabs count, and they must name the seats in order, the player first.
		Assert.Equal(new[] { "alice", "Robot" }, discards.tabs.Where(t => t.activeSelf).Select(t => t.transform.GetChild(0).GetComponent<Text>().text));
		// tab2 selects the robot's tab, whose discards then fill the cards container.
		discards.tab2();
		game.Until(() => discards.cardsContainer.transform.childCount > 0, "the robot's discards");
		// The scene's third tab lends its look to the chosen one; the others take the first tab's.
		Assert.Equal(new[] { "Tab1.sprite", "Tab3.sprite" }, discards.tabs.Take(2).Select(t => t.GetComponent<Image>().sprite.name));

		// Dropping ends the hand; the last hand and history are read only after the board reaches
		// state 13.
		controller.gameDropRequest();
		game.Until(() => controller.getGameState() == 13, "the result");
		LeftPannelController.ins.onLastHandClick();
		DialogResultView last = LeftPannelController.ins._lastHand.GetComponent<DialogResultView>();
		game.Until(() => !string.IsNullOrEmpty(last.resultId.text), "the last hand");
		LeftPannelController.ins.onHistoryClick();
		DialogHistoryView history = LeftPannelController.ins._history.GetComponent<DialogHistoryView>();
		// The newest history row is the container's last child, and its GameId must match the last
		// hand's resultId.
		game.Until(() => history.container.transform.childCount > 0 && GameUtil.findGameObject(history.container.transform.GetChild(history.container.transform.childCount - 1).gameObject, "GameId").GetComponent<Text>().text == last.resultId.text, "the history row of the last hand");
		// A dropped game shows a net value that starts with a minus sign.
		Assert.StartsWith("-", history.netValue.text);
		// Opening the last hand and history must leave the discards panel hidden.
		Assert.False(LeftPannelController.ins._discards.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ChipsNeededAsksWithItsCountdownAndUpdatedChipsReachTheTable()
	{
		Game game = AtTable("alice");
		GameBoardController controller = Board();
		// STATE_MODE_MAX_TIME 20 with CURRENT_STATE_MODE_TIME 5 leaves 15 seconds on the
		// countdown.
		server.Push("alice", "CHIPS_NEEDED", Json(RoomName(), ",\"CHIPS_NEEDED\":\"100\",\"STATE_MODE_MAX_TIME\":\"20\",\"CURRENT_STATE_MODE_TIME\":\"5\""));
		game.Until(() => Confirm(controller).Contains("Required 100 more chips"), "the rebuy question");
		game.Wait(1.2f);
		// After 1.2 seconds one whole second has passed, so 15 becomes "14 Seconds".
		Assert.Equal("14 Seconds", controller.dialogGames.dialogConfirmMessage.GetComponent<DialogJoinConfirm>().temp.text);
		// Declining must hide the confirm dialog at once, without a frame stepped.
		controller.dialogGames.dialogConfirmMessage.GetComponent<DialogJoinConfirm>().dialogCallbackNo();
		Assert.False(controller.dialogGames.dialogConfirmMessage.activeSelf);
		server.Push("alice", "UPDATED_USER_CHIPS_EVENT", Json(RoomName(), ",\"USER_NAME\":\"alice\",\"TABLE_CHIPS\":\"777.00\""));
		// The first user list entry is the player, and her TABLE_CHIPS takes the pushed string as
		// it is.
		game.Until(() => controller.getUserList().GetSFSObject(0).GetUtfString("TABLE_CHIPS") == "777.00", "the table chips updated");
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PoolEventsSaveBetRematchRejoinEliminatedWinnerShuffleAndGameValues()
	{
		Game game = AtTable("alice");
		GameBoardController controller = Board();
		string room = RoomName();
		// One row for the player, with an empty choice, in the save bet list.
		server.Push("alice", "SAVE_BET_AND_SPLIT", Json(room, ",\"SAVE_SPLIT_FLAG\":\"SAVE_SPLIT\",\"GAME_UNIQUE_ID\":\"G1\",\"REMAINING_POOL_PRIZE\":\"50\",\"STATE_MODE_MAX_TIME\":\"20\",\"SAVE_BET_DATA\":[{\"USER_NAME\":\"alice\",\"PLAYER_TOTAL_SCORE\":\"80\",\"WINING_PRIZE\":\"30\",\"PLAYER_CHOICE\":\"\"}]"));
		game.Until(() => controller.saveBetSplitView != null && controller.saveBetSplitView.titleText.text == "Save bet/Split Request", "the save bet dialog");
		SaveBetSplitView save = controller.saveBetSplitView;
		Assert.Equal("Game will continue for remaining prize amount 50", save.messageText.text);
		game.Wait(1.1f);
		// With a 20-second limit, 1.1 seconds later the timer reads 19.
		Assert.Equal("19 seconds remainings", save.timerText.text);
		int before = server.Received.Count;
		save.confirm();
		// Confirming disables the button at once, before any frame runs.
		Assert.False(save.confirmButton.interactable);
		game.Until(() => GameUtil.findGameObject(save.saveTableContainer.transform.GetChild(0).gameObject, "PlayerChoice").transform.GetChild(0).GetComponent<Text>().text == "OK", "alice's choice in her row");
		// Last picks the latest choice command after the snapshot; the confirmed save bet must
		// send the SAVE_BET flag.
		Assert.Equal("SAVE_BET", server.Received.Skip(before).Last(r => r.Cmd == "SAVE_BET_AND_SPLIT_USER_CHOICE").Params.GetUtfString("SAVE_SPLIT_FLAG"));

		server.Push("alice", "REMATCH_REQUEST", Json(room, ",\"RESULT_MESSAGE\":\"Rematch?\",\"STATE_MODE_MAX_TIME\":\"20\",\"CURRENT_STATE_MODE_TIME\":\"2\""));
		game.Until(() => Confirm(controller) == "Rematch?", "the rematch question");
		before = server.Received.Count;
		controller.dialogGames.dialogConfirmMessage.GetComponent<DialogJoinConfirm>().dialogCallback();
		// Accepting the rematch question sends RE_MATCH with IS_REMATCH set to TRUE.
		game.Until(() => server.Received.Skip(before).Any(r => r.Cmd == "RE_MATCH" && r.Params.GetUtfString("IS_REMATCH") == "TRUE"), "the rematch sent");
		server.Push("alice", "REJOIN_GAME_EVENT", Json(room, ",\"STATE_MODE_MAX_TIME\":\"20\",\"CURRENT_STATE_MODE_TIME\":\"2\""));
		// Each later push replaces the confirm dialog's text, so each wait checks the newest
		// message.
		game.Until(() => Confirm(controller) == "Do you want to rejoin current table?", "the rejoin question");
		server.Push("alice", "PLAYER_ELIMINATED_FROM_GAME", Json(room, string.Empty));
		game.Until(() => Confirm(controller).StartsWith("You are eliminated"), "the eliminated message");
		server.Push("alice", "PLAYER_WIN_GAME_EVENT", Json(room, ",\"RESULT_MESSAGE\":\"You won the pool\""));
		game.Until(() => Confirm(controller) == "You won the pool", "the winner message");
		server.Push("alice", "DECK_SHUFFLED", Json(room, ",\"RESULT_MESSAGE\":\"Deck shuffled\""));
		game.Until(() => Confirm(controller) == "Deck shuffled", "the deck shuffled message");
		server.Push("alice", "GAME_VALUES", Json(room, ",\"WIN_PRIZE\":\"900\",\"USER_CURRENT_GAME_COUNTER\":\"3\""));
		// GAME_VALUES writes WIN_PRIZE into the game info's prize text.
		game.Until(() => controller.gameInfo.GetComponent<GameInfoView>().Prize.text == "900", "the prize");
		// The bank timer on the player's turn shows one life marker of three.
		GameObject bank = game.Board().bankTimer;
		server.Push("alice", "BANK_TIMER", Json(room, ",\"USER_NAME\":\"alice\",\"PLAYER_TURN_TIME_OUT\":\"30\",\"CURRENT_STATE_MODE_TIME\":\"5\",\"PLAYER_REMAINING_LIFE_COUNT\":\"1\""));
		// PLAYER_REMAINING_LIFE_COUNT 1 leaves only the first of the three markers active.
		game.Until(() => bank.activeSelf && bank.transform.childCount == 3 && bank.transform.GetChild(0).gameObject.activeSelf && !bank.transform.GetChild(1).gameObject.activeSelf && !bank.transform.GetChild(2).gameObject.activeSelf, "the bank timer with one life");
		Assert.Empty(Engine.errors);
	}

	static Toggle Choice(GameObject group, string name)
	{
		// A missing child makes Find return null and GetComponent throw a NullReferenceException,
		// which Until does not swallow, because Holds catches only ArgumentException.
		return group.transform.Find(name).GetComponent<Toggle>();
	}

	static string SimpleMessage(GameBoardController controller)
	{
		return GameUtil.findGameObject(controller.dialogGames.dialogSimpleMessage, "Message").GetComponent<Text>().text;
	}

	static bool Sent(GameServer server, int before, string cmd, string key, string value)
	{
		// Looks only at commands received after index before; with before at 12, the first 12
		// entries are skipped.
		return server.Received.Skip(before).Any(r => r.Cmd == cmd && r.Params.GetUtfString(key) == value);
	}

	[Fact]
	public void SoundOffIsKeptAndReloadedAtTheNextTableOptionsReportAndSoundButtonsReachTheServer()
	{
		Game game = AtTable("alice");
		// The buy-in's auto rebuy choice is applied once the settings came, and the panel closes.
		GameBoardController controller = Board();
		SettingView settings = controller.settingView;
		// The wait covers the buy-in's rebuy choice being applied and the settings panel closing.
		game.Until(() => !controller.settingViewGameObject.activeSelf, "the settings panel closed");
		int before = server.Received.Count;
		game.Do("click DialogTopHow.openSettingDialog");
		// Opening settings asks the server again with the table's room name.
		game.Until(() => Sent(server, before, "GET_GAME_SETTINGS", "ROOM_NAME", RoomName()), "the settings asked again");
		// The pause lets the answer set the toggles before they are read.
		game.Wait(0.3f);
		Assert.True(settings.isAudio());
		Assert.True(Choice(settings.soundToggle, "On").isOn);
		before = server.Received.Count;
		// Setting isOn runs the toggle's handler, which sends UPDATE_GAME_SETTINGS with GAME_SOUND
		// "0".
		Choice(settings.soundToggle, "Off").isOn = true;
		game.Until(() => Sent(server, before, "UPDATE_GAME_SETTINGS", "GAME_SOUND", "0"), "the sound setting sent");
		Assert.False(settings.isAudio());
		game.Do("click DialogTopHow.openSettingDialog");
		// The button is clicked twice before reading back; the Off toggle and the stored settings
		// must still say off.
		game.Do("click DialogTopHow.openSettingDialog");
		game.Wait(0.3f);
		Assert.True(Choice(settings.soundToggle, "Off").isOn);
		Assert.Equal("0", settings.getSettingISFSobject().GetUtfString("GAME_SOUND"));

		// The table options: auto drop, then drop and go, then none again.
		OptionView options = Object.FindObjectOfType<OptionView>();
		before = server.Received.Count;
		// Each change is checked on its own snapshot, so a flag sent by an earlier change cannot
		// satisfy the wait.
		options.autoDrop.isOn = true;
		game.Until(() => Sent(server, before, "UPDATE_USER_TABLE_SETTINGS", "IS_AUTO_DROP", "1"), "auto drop sent");
		before = server.Received.Count;
		Choice(options.dropGameToggle, "DropNGo").isOn = true;
		game.Until(() => Sent(server, before, "UPDATE_USER_TABLE_SETTINGS", "DROP_AND_GO", "1"), "drop and go sent");
		// After drop and go is chosen, the none toggle shows up unselected; choosing it sends
		// DROP_AND_GO "0" and hides it again.
		Assert.True(options.none.gameObject.activeSelf);
		Assert.False(options.none.isOn);
		before = server.Received.Count;
		options.none.isOn = true;
		game.Until(() => Sent(server, before, "UPDATE_USER_TABLE_SETTINGS", "DROP_AND_GO", "0"), "none sent");
		Assert.False(options.none.gameObject.activeSelf);

		// A report with no words is refused, one with words taken.
		controller.dialogGames.openReportProblemDialog();
		game.Wait(0.1f);
		ReportProblemView report = Object.FindObjectOfType<ReportProblemView>();
		// Sending with an empty comment must be refused with a message, not sent.
		report.send();
		game.Until(() => SimpleMessage(controller) == "Please describe the problem.", "the refusal");
		controller.dialogGames.openReportProblemDialog();
		// Index 1 is the category the confirmation names as Gaming.
		report.dropDownIndexChange(1);
		report.comment.text = "Cards froze";
		report.send();
		game.Until(() => SimpleMessage(controller) == "Thank you. Your problem (Gaming) has been reported.", "the report taken");
		// A report that was taken clears the comment box.
		Assert.Equal(string.Empty, report.comment.text);

		// The sound buttons: mute hides itself and shows the other.
		ToggleSounds sounds = Object.FindObjectOfType<ToggleSounds>();
		sounds.changeSounds(sounds.toggles[0]);
		sounds.muteSound();
		// Muting hides the first sound button and shows the second, and mutes the BellAudio
		// source.
		Assert.Equal(new[] { false, true }, sounds.toggles.Select(t => t.activeSelf));
		Assert.True(GameObject.Find("BellAudio").GetComponent<AudioSource>().mute);
		sounds.changeSounds(sounds.toggles[1]);
		sounds.unMuteSound();
		Assert.False(GameObject.Find("BellAudio").GetComponent<AudioSource>().mute);

		// The next table shows the sound off, as kept; it is put back on.
		controller.leaveTable();
		// Board() returns null once the table window is gone.
		game.Until(() => Board() == null, "the table left");
		// Joins the first row again with a 500 buy-in, as JoinFunTable does after its lobby
		// clicks.
		game.Do("press TableView.funListContainer #0/Join");
		game.Wait(0.1f);
		game.Do("set DialogBuyIn.chips 500");
		game.Do("click DialogBuyIn.okButton.onClick");
		// The settings object comes after the board, so the wait needs both before isAudio means
		// anything.
		game.Until(() => Board() != null && Board().settingView != null && Board().settingView.getSettingISFSobject() != null, "the next table's settings");
		controller = Board();
		settings = controller.settingView;
		// Audio off at the new table shows the off setting was kept and sent back by the server.
		Assert.False(settings.isAudio());
		game.Until(() => !controller.settingViewGameObject.activeSelf, "the next table's settings panel closed");
		game.Do("click DialogTopHow.openSettingDialog");
		game.Until(() => Choice(settings.soundToggle, "Off").isOn, "the sound off reloaded");
		Assert.False(Choice(settings.soundToggle, "On").isOn);
		before = server.Received.Count;
		// Turning sound back on sends GAME_SOUND "1", which leaves the account as the test found
		// it.
		Choice(settings.soundToggle, "On").isOn = true;
		game.Until(() => Sent(server, before, "UPDATE_GAME_SETTINGS", "GAME_SOUND", "1"), "the sound back on");
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SettingsFlagsAreOffOnlyForZeroAndUntilSettingsCome()
	{
		GameObject panel = new GameObject("settings");
		SettingView settings = panel.AddComponent<SettingView>();
		// Before any settings arrive, both flags read false.
		Assert.False(settings.isAudio());
		Assert.False(settings.isAutoReBuy());
		settings.soundToggle = new GameObject("sound");
		settings.discardToggle = new GameObject("discard");
		settings.autoRebuyToggle = new GameObject("rebuy");
		foreach (GameObject g in new[] { settings.soundToggle, settings.discardToggle, settings.autoRebuyToggle })
			g.AddComponent<BetterToggleGroup>();
		// One frame is stepped so the new components run their first frame before setSetting uses
		// the toggle groups.
		Engine.Step(Player.FrameTime);
		ISFSObject data = new SFSObject();
		data.PutUtfString("GAME_SOUND", "0");
		data.PutUtfString("AUTO_REBUY", "1");
		// GAME_SOUND "0" turns audio off and AUTO_REBUY "1" turns rebuy on.
		settings.setSetting(data);
		Assert.False(settings.isAudio());
		Assert.True(settings.isAutoReBuy());
		// With no keys at all, both flags read true: only "0" counts as off.
		settings.setSetting(new SFSObject());
		Assert.True(settings.isAudio());
		Assert.True(settings.isAutoReBuy());
	}

	[Fact]
	public void GameInfoShowsTheTableAndItsClockAndLevelDataFillsTheTournamentDialogAndCountsDown()
	{
		Game game = AtTable("alice");
		GameBoardController controller = Board();
		GameInfoView info = controller.gameInfo.GetComponent<GameInfoView>();
		GameRecord record = controller.getGameRecord();
		Assert.Equal(record.bet, info.Bet.text);
		Assert.Equal(record.gameType, info.GameType.text);
		// The table's subtype text must read "PRJ".
		Assert.Equal("PRJ", info.GameSubType.text);
		// A points game shows its clock in the prize's slot.
		Assert.True(info.timerGameObject.activeSelf);
		Assert.False(info.prizeGameObject.activeSelf);
		// The game clock is checked only after the deal has started the board's top-left timer.
		game.Until(() => controller.topLeftTimerCoroutine != null, "the deal");
		game.Until(() => info.Timer.text == "00:02", "the game clock at two seconds");
		// The info's own clock counts from zero.
		info.startTimer();
		Assert.Equal("00:00", info.Timer.text);

		// Duration 1800000 less current time 1680000 leaves 120000 milliseconds, two minutes, so
		// the level clock starts at 02:00.
		server.Push("alice", "TOURNAMEMT_LEVEL_DATA_EVENT", Json(RoomName(), ",\"TOURNAMENT_ID\":\"503\",\"TOURNAMENT_ENTRY\":\"100\",\"TOURNAMENT_LEVEL_TITLE\":\"Level 2\",\"TOURNAMENT_LEVEL_BET\":\"100\",\"TOURNAMENT_LEVEL_REBUY\":\"No\",\"TOURNAMENT_LEVEL_DURATION\":\"1800000\",\"TOURNAMENT_LEVEL_CURRENT_TIME\":\"1680000\",\"TOURNAMENT_MIN_CHIPS_FOR_NEXT_GAME\":\"500\",\"TOURNAMENT_MIN_CHIPS_FOR_NEXT_LEVEL\":\"2000\""));
		TournaDetailDialog dialog = controller.tournaDetailDialogView.GetComponent<TournaDetailDialog>();
		game.Until(() => dialog.levelText.text == "Level 2", "the level in the tournament dialog");
		// The next chips line joins the game and level minimums as 500/2000.
		Assert.Equal(new[] { "100", "No", "100", "Min Chips for next Game/Level  500/2000" }, new[] { dialog.entryText.text, dialog.rebuyText.text, dialog.betText.text, dialog.nextGameLevelChips.text });
		// The level's bet and title also update the game info.
		Assert.Equal("100", info.Bet.text);
		Assert.Equal("Level 2", info.currentLevel.text);
		// Two minutes left of the level, counted down once a second after half a second.
		game.Until(() => info.levelTime.text == "02:00", "the level timer");
		game.Wait(1.1f);
		// After 1.1 more seconds, one tick has passed: 02:00 becomes 01:59.
		Assert.Equal("01:59", info.levelTime.text);
		Assert.Empty(Engine.errors);
	}

	/// <summary>A new player alone at a table no other test joins (row 3, 800 to 4000): no robot joins, so no deal moves his chips or closes a dialog.</summary>
	Game Alone(string me)
	{
		// Set after QuickTable's scaling so no robot joins within the test; the old value comes
		// back when QuickTable is disposed.
		server.DealerTimes.RobotJoinSeconds = 600;
		// A freshly signed-up account joins row 3 with 800, so the chip totals checked later
		// belong to this test alone.
		Game game = new Game().SignedUp(me).JoinFunTable("800", 3);
		game.Until(() => Board() != null && GameUtil.findGameObject(Board().dialogGames.dialogMobSimpleMessage, "Message").GetComponent<Text>().text == "Please wait till another player(s) joins.", "the wait for another player");
		return game;
	}

	static string Rebuy(Game game, string amount)
	{
		// Opens the rebuy dialog from the board and submits the amount in the buy-in dialog.
		game.Do("click GameBoardView.reBuyDialog");
		game.Wait(0.1f);
		game.Do("set DialogBuyIn.chips " + amount);
		game.Do("click DialogBuyIn.okButton.onClick");
		game.Wait(0.1f);
		DashboardView dash = Object.FindObjectOfType<DashboardView>();
		// Returns the dashboard's simple message text when it is shown, or null when none is,
		// which the test reads as the amount being taken.
		return dash.dialogSimpleMessage.activeSelf ? dash.dialogSimpleMessage.GetComponent<DialogSimpleMessageView>().messageText.GetComponent<Text>().text : null;
	}

	[Fact]
	public void ChipsNeededAcceptedThenTheRebuyDialogRefusesBelowMinAboveMaxAndBalanceAndSendsAValidAmountGivenBackOnLeaving()
	{
		string me = "rebuyer";
		Game game = Alone(me);
		GameBoardController controller = Board();
		int before = server.Received.Count;
		server.Push(me, "CHIPS_NEEDED", Json(RoomName(), ",\"CHIPS_NEEDED\":\"100\",\"STATE_MODE_MAX_TIME\":\"20\",\"CURRENT_STATE_MODE_TIME\":\"5\""));
		game.Until(() => Confirm(controller).Contains("Required 100 more chips"), "the rebuy question");
		controller.dialogGames.dialogConfirmMessage.GetComponent<DialogJoinConfirm>().dialogCallback();
		// Accepting the question sends RE_BUY_CHIPS with CHIPS_NEEDED "100".
		game.Until(() => Sent(server, before, "RE_BUY_CHIPS", "CHIPS_NEEDED", "100"), "the needed chips sent");
		// The 800 buy-in plus 100 needed chips gives "900.00".
		game.Until(() => controller.getUserList().GetSFSObject(0).GetUtfString("TABLE_CHIPS") == "900.00", "the table chips with the needed chips");

		GameRecord record = controller.getGameRecord();
		// The limits come from the table record as strings and are parsed for the amounts below.
		float min = float.Parse(record.minBuyin), max = float.Parse(record.maxBuyin);
		before = server.Received.Count;
		// With limits 800 and 4000, the amounts tried are 799 and 4001, then the balance plus one.
		Assert.Equal("Please Enter Min Amount " + record.minBuyin + " or greater.", Rebuy(game, "" + (min - 1)));
		Assert.Equal("Please Enter Max Amount " + record.maxBuyin + " or less.", Rebuy(game, "" + (max + 1)));
		Assert.Equal("Please Enter an amount less then your balance.", Rebuy(game, "" + (DashboardController.getUserStatic().playChips + 1)));
		// None of the refused amounts may send RE_BUY_CHIPS.
		Assert.DoesNotContain(server.Received.Skip(before), r => r.Cmd == "RE_BUY_CHIPS");
		Assert.Null(Rebuy(game, "" + min));
		game.Until(() => Sent(server, before, "RE_BUY_CHIPS", "CHIPS_NEEDED", "" + min), "the rebuy sent");
		// Invariant two-decimal formatting matches the table's text; with min 800, 900 + 800 gives
		// "1700.00".
		game.Until(() => controller.getUserList().GetSFSObject(0).GetUtfString("TABLE_CHIPS") == (900 + min).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), "the table chips with the rebuy");

		// Leaving gives back the buy-in and both rebuys.
		controller.leaveTable();
		game.Until(() => Board() == null, "the table left");
		// After leaving, the account's play chips are back at 10000 and nothing is in play.
		game.Until(() => server.Accounts.FindByName(me).PlayChips == 10000m, "the chips given back");
		Assert.Equal(0m, server.Accounts.FindByName(me).InPlayPlayChips);
		Assert.Empty(Engine.errors);
	}

	static string RowChoice(GameObject container, int row)
	{
		// Reads the choice text of one row; row 0 is the player and row 1 is bob in these
		// payloads.
		return GameUtil.findGameObject(container.transform.GetChild(row).gameObject, "PlayerChoice").transform.GetChild(0).GetComponent<Text>().text;
	}

	static string LastChoice(GameServer server, int before, string key)
	{
		// Last throws if no choice command came after the snapshot.
		return server.Received.Skip(before).Last(r => r.Cmd == "SAVE_BET_AND_SPLIT_USER_CHOICE").Params.GetUtfString(key);
	}

	[Fact]
	public void SaveBetSplitChoicesSendTheirFlagsAndTheOtherPlayersChoicesShowInTheirRows()
	{
		string me = "splitter";
		Game game = Alone(me);
		GameBoardController controller = Board();
		string room = RoomName();
		string rows = ",\"GAME_UNIQUE_ID\":\"G1\",\"REMAINING_POOL_PRIZE\":\"50\",\"STATE_MODE_MAX_TIME\":\"20\"";
		foreach (string list in new[] { "SAVE_BET_DATA", "SPLIT_DATA", "OK_FOR_ANY_THING" })
			rows += ",\"" + list + "\":[{\"USER_NAME\":\"" + me + "\",\"PLAYER_TOTAL_SCORE\":\"80\",\"WINING_PRIZE\":\"30\",\"PLAYER_CHOICE\":\"\"},{\"USER_NAME\":\"bob\",\"PLAYER_TOTAL_SCORE\":\"90\",\"WINING_PRIZE\":\"20\",\"PLAYER_CHOICE\":\"\"}]";
		// flags and toggles are indexed together, and the container array below uses the same
		// order.
		string[] flags = { "MANUAL_SPLIT", "SAVE_BET", "OK_FOR_ANY_THING" };
		string[] toggles = { "Split", "SaveBet", "OkForAnyThing" };
		for (int i = 0; i < 3; i++)
		{
			// The current view is kept so the wait needs a new view instance, not the previous
			// round's.
			SaveBetSplitView shown = controller.saveBetSplitView;
			server.Push(me, "SAVE_BET_AND_SPLIT", Json(room, ",\"SAVE_SPLIT_FLAG\":\"SAVE_SPLIT\"" + rows));
			game.Until(() => controller.saveBetSplitView != shown && controller.saveBetSplitView.titleText.text == "Save bet/Split Request", "a new save bet/split dialog");
			// The pause lets the new view build its option toggles before they are switched.
			game.Wait(0.1f);
			SaveBetSplitView save = controller.saveBetSplitView;
			// SaveBet is chosen by a switch away and back, so that its toggle, not the default, sets the flag.
			if (toggles[i] == "SaveBet") Choice(save.optionButtons, "Split").isOn = true;
			Choice(save.optionButtons, toggles[i]).isOn = true;
			int before = server.Received.Count;
			save.confirm();
			// The split, save bet and ok-for-anything containers follow the flags' order.
			GameObject container = new[] { save.splitTableContainer, save.saveTableContainer, save.okAnythingTableContainer }[i];
			game.Until(() => RowChoice(container, 0) == "OK", "the player's choice in his row of " + flags[i]);
			Assert.Equal(flags[i], LastChoice(server, before, "SAVE_SPLIT_FLAG"));
			Assert.Equal("OK", LastChoice(server, before, "PLAYER_CHOICE"));
			// Bob's CANCEL for the same flag must show in row 1 of that container.
			server.Push(me, "SAVE_BET_AND_SPLIT_USER_CHOICE", Json(room, ",\"USER_NAME\":\"bob\",\"SAVE_SPLIT_FLAG\":\"" + flags[i] + "\",\"PLAYER_CHOICE\":\"CANCEL\""));
			game.Until(() => RowChoice(container, 1) == "CANCEL", "bob's choice in his row of " + flags[i]);
		}

		// A split offer skipped sends its flag with CANCEL.
		server.Push(me, "SAVE_BET_AND_SPLIT", Json(room, ",\"SAVE_SPLIT_FLAG\":\"MANUAL_SPLIT\"" + rows));
		// A MANUAL_SPLIT offer is titled "Split Request" rather than the save bet/split title.
		game.Until(() => controller.saveBetSplitView != null && controller.saveBetSplitView.titleText.text == "Split Request", "the split dialog");
		int last = server.Received.Count;
		controller.saveBetSplitView.skip();
		// Skipping sends the choice command on its own, with the offer's flag and CANCEL.
		game.Until(() => server.Received.Skip(last).Any(r => r.Cmd == "SAVE_BET_AND_SPLIT_USER_CHOICE"), "the skip sent");
		Assert.Equal("MANUAL_SPLIT", LastChoice(server, last, "SAVE_SPLIT_FLAG"));
		Assert.Equal("CANCEL", LastChoice(server, last, "PLAYER_CHOICE"));
		Assert.Empty(Engine.errors);
	}
}
