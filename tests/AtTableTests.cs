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

	public AtTableTests(ServerFixture fixture)
	{
		server = fixture.Server;
		ApplicationModel.gameBoards = 0;
	}

	/// <summary>The table is left, so that the next test finds no seat of this one.</summary>
	public void Dispose()
	{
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
}
