using System.Linq;
using Server;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 20 to 25 at a fun table: chat and table messages, discards and history, settings and options, money, pool and
// rematch events, info dialogs; clicked as a player would, with the server stand-in's dealer and its push command.
[Collection("server")]
public class AtTableTests
{
	readonly GameServer server;

	public AtTableTests(ServerFixture fixture)
	{
		server = fixture.Server;
		server.DealerTimes.Scale(0.2);
		ApplicationModel.gameBoards = 0;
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
}
