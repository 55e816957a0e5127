using System.Linq;
using Server;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 20 to 25 at a fun table: chat and table messages, discards and history, settings and options, money, pool and
// rematch events, info dialogs; clicked as a player would, with the server stand-in's dealer and its push command.
[Collection("server")]
public class AtTableTests : System.IDisposable
{
	readonly GameServer server;

	readonly DealerTimes saved = new DealerTimes();

	public AtTableTests(ServerFixture fixture)
	{
		server = fixture.Server;
		ApplicationModel.gameBoards = 0;
		Copy(server.DealerTimes, saved);
		server.DealerTimes.Scale(0.2);
		server.DealerTimes.TurnSeconds = 30;
	}

	static void Copy(DealerTimes from, DealerTimes to)
	{
		foreach (var p in typeof(DealerTimes).GetProperties())
			p.SetValue(to, p.GetValue(from));
	}

	/// <summary>The table is left, so that the next test finds no seat of this one.</summary>
	public void Dispose()
	{
		Copy(saved, server.DealerTimes);
		if (Board() != null) GameWindowsController.leaveTable();
		for (int i = 0; i < 30; i++) Engine.Step(Player.FrameTime);
		System.Threading.Thread.Sleep(300);
	}

	static GameBoardController Board()
	{
		return Object.FindObjectOfType<GameBoardController>();
	}

	static string RoomName()
	{
		return Board().getRoomName();
	}

	[Fact]
	public void ChatGoesToTheTableAndComesBackWithTheSendersName()
	{
		Game game = new Game("session-alice").JoinFunTable();
		game.Until(() => Board().activeUserSize() > 0, "the seat at the table");
		game.Do("click DialogBottomChats.openChatDialog");
		game.Wait(0.1f);
		game.Do("set DialogChatMessage.inputText Hello table");
		game.Do("click DialogChatMessage.sendMessage");
		game.Until(() => Object.FindObjectsOfType<ChatContent>().Any(c => c.ChatMessage.text == "Hello table"), "the chat row");
		ChatContent row = Object.FindObjectsOfType<ChatContent>().First(c => c.ChatMessage.text == "Hello table");
		Assert.Equal("alice", row.SenderName.text);
		Assert.Equal(string.Empty, game.Show("DialogChatMessage.inputText"));
	}

	Game AtTable(string user)
	{
		Game game = new Game("session-" + user).JoinFunTable();
		game.Until(() => Board().activeUserSize() > 0, "the seat at the table");
		return game;
	}

	static string Json(string room, string rest)
	{
		return "{\"ROOM_NAME\":\"" + room + "\"" + rest + "}";
	}

	[Fact]
	public void InfoMessageAndTableMessageAreShown()
	{
		Game game = AtTable("alice");
		server.Push("alice", "INFO_MSG", Json(RoomName(), ",\"RESULT_MESSAGE\":\"Level 2 starts\""));
		game.Until(() => game.Show("DialogSimpleMessageView.messageText").Contains("Level 2 starts") || Object.FindObjectsOfType<DialogJoinConfirm>().Any(d => d.message.text == "Level 2 starts"), "the info message");
		game.Do("click DialogBottomChats.openTableMessageDialog");
		game.Wait(0.1f);
		server.Push("alice", "TABLE_MESSAGE", Json(RoomName(), ",\"USER_NAME\":\"Dealer\",\"MESSAGE\":\"Robot picks\""));
		server.Push("alice", "TABLE_MESSAGE", Json("another-room", ",\"USER_NAME\":\"Dealer\",\"MESSAGE\":\"elsewhere\""));
		game.Until(() => Object.FindObjectOfType<DialogTableMessage>().messageContainer.transform.childCount == 1, "the table message row");
		game.Wait(0.5f);
		Assert.Equal(1, Object.FindObjectOfType<DialogTableMessage>().messageContainer.transform.childCount);
	}

	static string Confirm(GameBoardController controller)
	{
		return GameUtil.findGameObject(controller.dialogGames.dialogConfirmMessage, "Message").GetComponent<Text>().text;
	}

	[Fact]
	public void DiscardsViewerShowsASeatsTabsThenLastHandAndHistoryOfTheDroppedGame()
	{
		server.DealerTimes.TurnSeconds = 2;
		Game game = AtTable("alice");
		GameBoardController controller = Board();
		game.Until(() => controller.getLastDiscardedCard() != null && controller.getLastDiscardedCard().GetUtfString("USER_NAME") == "Robot", "the robot's discard");
		controller.openLeftPannel();
		game.Wait(0.2f);
		DialogDiscard discards = Object.FindObjectOfType<DialogDiscard>();
		Assert.Equal(new[] { "alice", "Robot" }, discards.tabs.Where(t => t.activeSelf).Select(t => t.transform.GetChild(0).GetComponent<Text>().text));
		discards.tab2();
		game.Until(() => discards.cardsContainer.transform.childCount > 0, "the robot's discards");
		// The scene's third tab lends its look to the chosen one; the others take the first tab's.
		Assert.Equal(new[] { "Tab1.sprite", "Tab3.sprite" }, discards.tabs.Take(2).Select(t => t.GetComponent<Image>().sprite.name));

		controller.gameDropRequest();
		game.Until(() => controller.getGameState() == 13, "the result");
		LeftPannelController.ins.onLastHandClick();
		DialogResultView last = LeftPannelController.ins._lastHand.GetComponent<DialogResultView>();
		game.Until(() => !string.IsNullOrEmpty(last.resultId.text), "the last hand");
		LeftPannelController.ins.onHistoryClick();
		DialogHistoryView history = LeftPannelController.ins._history.GetComponent<DialogHistoryView>();
		game.Until(() => history.container.transform.childCount > 0 && GameUtil.findGameObject(history.container.transform.GetChild(history.container.transform.childCount - 1).gameObject, "GameId").GetComponent<Text>().text == last.resultId.text, "the history row of the last hand");
		Assert.StartsWith("-", history.netValue.text);
		Assert.False(LeftPannelController.ins._discards.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ChipsNeededAsksWithItsCountdownAndUpdatedChipsReachTheTable()
	{
		Game game = AtTable("alice");
		GameBoardController controller = Board();
		server.Push("alice", "CHIPS_NEEDED", Json(RoomName(), ",\"CHIPS_NEEDED\":\"100\",\"STATE_MODE_MAX_TIME\":\"20\",\"CURRENT_STATE_MODE_TIME\":\"5\""));
		game.Until(() => Confirm(controller).Contains("Required 100 more chips"), "the rebuy question");
		game.Wait(1.2f);
		Assert.Equal("14 Seconds", controller.dialogGames.dialogConfirmMessage.GetComponent<DialogJoinConfirm>().temp.text);
		// Declined: the server stand-in keeps a rebuy on the dealer's seat only, so the account would not get it back on leaving.
		controller.dialogGames.dialogConfirmMessage.GetComponent<DialogJoinConfirm>().dialogCallbackNo();
		Assert.False(controller.dialogGames.dialogConfirmMessage.activeSelf);
		server.Push("alice", "UPDATED_USER_CHIPS_EVENT", Json(RoomName(), ",\"USER_NAME\":\"alice\",\"TABLE_CHIPS\":\"777.00\""));
		game.Until(() => controller.getUserList().GetSFSObject(0).GetUtfString("TABLE_CHIPS") == "777.00", "the table chips updated");
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PoolEventsSaveBetRematchRejoinEliminatedWinnerShuffleAndGameValues()
	{
		Game game = AtTable("alice");
		GameBoardController controller = Board();
		string room = RoomName();
		server.Push("alice", "SAVE_BET_AND_SPLIT", Json(room, ",\"SAVE_SPLIT_FLAG\":\"SAVE_SPLIT\",\"GAME_UNIQUE_ID\":\"G1\",\"REMAINING_POOL_PRIZE\":\"50\",\"STATE_MODE_MAX_TIME\":\"20\",\"SAVE_BET_DATA\":[{\"USER_NAME\":\"alice\",\"PLAYER_TOTAL_SCORE\":\"80\",\"WINING_PRIZE\":\"30\",\"PLAYER_CHOICE\":\"\"}]"));
		game.Until(() => controller.saveBetSplitView != null && controller.saveBetSplitView.titleText.text == "Save bet/Split Request", "the save bet dialog");
		SaveBetSplitView save = controller.saveBetSplitView;
		Assert.Equal("Game will continue for remaining prize amount 50", save.messageText.text);
		game.Wait(1.1f);
		Assert.Equal("19 seconds remainings", save.timerText.text);
		int before = server.Received.Count;
		save.confirm();
		Assert.False(save.confirmButton.interactable);
		game.Until(() => GameUtil.findGameObject(save.saveTableContainer.transform.GetChild(0).gameObject, "PlayerChoice").transform.GetChild(0).GetComponent<Text>().text == "OK", "alice's choice in her row");
		Assert.Equal("SAVE_BET", server.Received.Skip(before).Last(r => r.Cmd == "SAVE_BET_AND_SPLIT_USER_CHOICE").Params.GetUtfString("SAVE_SPLIT_FLAG"));

		server.Push("alice", "REMATCH_REQUEST", Json(room, ",\"RESULT_MESSAGE\":\"Rematch?\",\"STATE_MODE_MAX_TIME\":\"20\",\"CURRENT_STATE_MODE_TIME\":\"2\""));
		game.Until(() => Confirm(controller) == "Rematch?", "the rematch question");
		before = server.Received.Count;
		controller.dialogGames.dialogConfirmMessage.GetComponent<DialogJoinConfirm>().dialogCallback();
		game.Until(() => server.Received.Skip(before).Any(r => r.Cmd == "RE_MATCH" && r.Params.GetUtfString("IS_REMATCH") == "TRUE"), "the rematch sent");
		server.Push("alice", "REJOIN_GAME_EVENT", Json(room, ",\"STATE_MODE_MAX_TIME\":\"20\",\"CURRENT_STATE_MODE_TIME\":\"2\""));
		game.Until(() => Confirm(controller) == "Do you want to rejoin current table?", "the rejoin question");
		server.Push("alice", "PLAYER_ELIMINATED_FROM_GAME", Json(room, string.Empty));
		game.Until(() => Confirm(controller).StartsWith("You are eliminated"), "the eliminated message");
		server.Push("alice", "PLAYER_WIN_GAME_EVENT", Json(room, ",\"RESULT_MESSAGE\":\"You won the pool\""));
		game.Until(() => Confirm(controller) == "You won the pool", "the winner message");
		server.Push("alice", "DECK_SHUFFLED", Json(room, ",\"RESULT_MESSAGE\":\"Deck shuffled\""));
		game.Until(() => Confirm(controller) == "Deck shuffled", "the deck shuffled message");
		server.Push("alice", "GAME_VALUES", Json(room, ",\"WIN_PRIZE\":\"900\",\"USER_CURRENT_GAME_COUNTER\":\"3\""));
		game.Until(() => controller.gameInfo.GetComponent<GameInfoView>().Prize.text == "900", "the prize");
		Assert.Empty(Engine.errors);
	}
}
