/*
 * Tests a tournament's detail window against a server loaded from Data, which runs in place of the
 * shared one for each test. The constructor stops the fixture's server, writes Data to a temp
 * file, starts a new GameServer on it and resets the count of game boards; Dispose reverses this.
 * Tests open the list from the dashboard and find a row by its tournament id. They read shown
 * texts by path through Game.Show and Game.Cell, and read account chips and received commands from
 * the server directly.
 */
using System;
using System.IO;
using System.Linq;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A tournament's detail window from its list row, registering, unregistering, cancelling and joining
// its table when it starts; against a server stand-in whose tournaments are timed from each test's start.
[Collection("server")]
public class TournamentTests : IDisposable
{
	// Minutes from the server's start. 601 starts in 1 day 2 h 3.5 min, 602 is announced, 603 is full, 604 starts in
	// seconds, 605 started 10 minutes ago, 606 90 minutes ago (past the hour in which one may still join).
	const string Data = @"{
		""users"": [
			{ ""id"": ""1001"", ""name"": ""alice"", ""password"": ""alice123"", ""email"": ""alice@example.com"", ""realChips"": 2500.50 },
			{ ""id"": ""1002"", ""name"": ""bobby"", ""password"": ""bobby123"", ""email"": ""bobby@example.com"", ""realChips"": 0 }
		],
		""tournaments"": [
			{ ""id"": ""601"", ""type"": ""cash"", ""entry"": 10, ""maxPlayers"": 60, ""registered"": 12, ""cashPrize"": 700, ""startingStack"": 1500, ""description"": ""Daily cash cup"",
				""regOpensInMinutes"": -120, ""startsInMinutes"": 1563.5, ""prizes"": [ 300, 300, 100 ],
				""levels"": [ { ""title"": ""Level 1"", ""minutes"": 15, ""bet"": 10, ""qualify"": 30, ""rebuy"": ""Yes"", ""reload"": ""No"" }, { ""title"": ""Final"", ""minutes"": 20, ""bet"": 20, ""qualify"": 6, ""rebuy"": ""No"", ""reload"": ""No"" } ] },
			{ ""id"": ""602"", ""type"": ""cash"", ""entry"": 10, ""maxPlayers"": 60, ""registered"": 0, ""cashPrize"": 100, ""startingStack"": 1000, ""description"": ""Announced"",
				""regOpensInMinutes"": 60, ""startsInMinutes"": 120, ""prizes"": [ 100 ], ""levels"": [ { ""title"": ""Final"", ""minutes"": 30, ""bet"": 5, ""qualify"": 1, ""rebuy"": ""No"", ""reload"": ""No"" } ] },
			{ ""id"": ""603"", ""type"": ""cash"", ""entry"": 10, ""maxPlayers"": 12, ""registered"": 12, ""cashPrize"": 100, ""startingStack"": 1000, ""description"": ""Full"",
				""regOpensInMinutes"": -60, ""startsInMinutes"": 30, ""prizes"": [ 100 ], ""levels"": [ { ""title"": ""Final"", ""minutes"": 30, ""bet"": 5, ""qualify"": 1, ""rebuy"": ""No"", ""reload"": ""No"" } ] },
			{ ""id"": ""604"", ""type"": ""cash"", ""entry"": 10, ""maxPlayers"": 60, ""registered"": 0, ""cashPrize"": 100, ""startingStack"": 2000, ""description"": ""Starts now"",
				""regOpensInMinutes"": -60, ""startsInMinutes"": 0.12, ""prizes"": [ 100 ], ""levels"": [ { ""title"": ""Final"", ""minutes"": 30, ""bet"": 5, ""qualify"": 1, ""rebuy"": ""No"", ""reload"": ""No"" } ] },
			{ ""id"": ""605"", ""type"": ""cash"", ""entry"": 10, ""maxPlayers"": 60, ""registered"": 5, ""cashPrize"": 100, ""startingStack"": 1000, ""description"": ""Running"",
				""regOpensInMinutes"": -300, ""startsInMinutes"": -10, ""prizes"": [ 100 ], ""levels"": [ { ""title"": ""Final"", ""minutes"": 60, ""bet"": 5, ""qualify"": 1, ""rebuy"": ""No"", ""reload"": ""No"" } ] },
			{ ""id"": ""606"", ""type"": ""cash"", ""entry"": 10, ""maxPlayers"": 60, ""registered"": 5, ""cashPrize"": 100, ""startingStack"": 1000, ""description"": ""Running long"",
				""regOpensInMinutes"": -300, ""startsInMinutes"": -90, ""prizes"": [ 100 ], ""levels"": [ { ""title"": ""Final"", ""minutes"": 180, ""bet"": 5, ""qualify"": 1, ""rebuy"": ""No"", ""reload"": ""No"" } ] }
		]
	}";

	/// <summary>
	/// The fixture's server is stopped while each test here runs and restarted when it is disposed.
	/// </summary>
	readonly GameServer shared;
	readonly GameServer server;

	public TournamentTests(ServerFixture fixture)
	{
		shared = fixture.Server;
		shared.Stop();
		// The process id in the file name keeps runs in separate processes from writing the same
		// file.
		string file = Path.Combine(Path.GetTempPath(), "rummy-tournaments-" + Environment.ProcessId + ".json");
		File.WriteAllText(file, Data);
		server = new GameServer(file);
		server.Start();
		ApplicationModel.gameBoards = 0;
	}

	public void Dispose()
	{
		// The test's server is stopped before the shared one starts again, so the next test class
		// finds the fixture's server running.
		server.Stop();
		shared.Start();
	}

	/// <summary>Logged in, the tournament list drawn, the detail window of a row (by its tournament) open.</summary>
	static Game Details(string name, string password, string tournament)
	{
		Game game = new Game().LoggedIn(name, password);
		game.Do("click DashboardView.tournamentsOpen");
		// Six rows, one for each tournament in Data, mark the list as loaded.
		game.Until(() => game.Rows("TableView.tournaListContainer") == 6, "the tournament list");
		Open(game, tournament);
		return game;
	}

	static void Open(Game game, string tournament)
	{
		// Matches the TrnyId cell, which reads the type "cash" followed by the id. First throws if
		// none of the six rows match.
		int row = Enumerable.Range(0, 6).First(i => game.Cell("TableView.tournaListContainer", i, "TrnyId") == "cash" + tournament);
		game.Do("press TableView.tournaListContainer #" + row + "/Details");
		// The window counts as open once its header has text and the active window id is "Trny"
		// plus the tournament id.
		game.Until(() => game.Show("TournaTableDetailView.headerText") != string.Empty && GameWindowsController.activeGameWindowId == "Trny" + tournament, "the details of " + tournament);
	}

	static string Cell(Game game, string container, int row, string part)
	{
		return game.Cell("TournaTableDetailView." + container, row, part);
	}

	bool Sent(string cmd, string tournament)
	{
		// Looks at every command this test's server has received since it started.
		return server.Received.Any(r => r.Cmd == cmd && r.Params.GetUtfString("TOURNAMENT_ID") == tournament);
	}

	[Fact]
	public void DetailWindowShowsDetailsLevelsPrizesAndTheCountdownToTheStart()
	{
		Game game = new Game().AtLogin();
		game.Do("click DashboardView.tournamentsOpen");
		game.Until(() => game.Rows("TableView.tournaListContainer") == 6, "the tournament list");
		// Pressing Details while logged out shows the login dialog and opens no window.
		game.Do("press TableView.tournaListContainer #0/Details");
		Assert.Equal("active", game.Show("DashboardView.dialogLogin"));
		Assert.Null(GameWindowsController.activeGameWindowId);

		game = Details("alice", "alice123", "601");
		Assert.Equal("CASH 10 Tourney", game.Show("TournaTableDetailView.headerText"));
		Assert.Equal("Register", game.Show("TournaTableDetailView.statusText"));
		Assert.Equal("12/60", game.Show("TournaTableDetailView.regPlayersText"));
		Assert.Equal("1500 Chips", game.Show("TournaTableDetailView.startingStackText"));
		// Tournament 601 starts in 1563.5 minutes, which is 1440 + 120 + 3.5. That gives days 1,
		// hours 2 and minute 3, with the half minute dropped.
		Assert.Equal("1 2 3", game.Show("TournaTableDetailView.days") + " " + game.Show("TournaTableDetailView.hours") + " " + game.Show("TournaTableDetailView.minute"));
		Assert.Equal(2, game.Rows("TournaTableDetailView.levelContainer"));
		Assert.Equal("Final 20 20 Min", Cell(game, "levelContainer", 1, "Level") + " " + Cell(game, "levelContainer", 1, "Bet") + " " + Cell(game, "levelContainer", 1, "Time"));
		game.Until(() => game.Show("TournaTableDetailView.levelText") == "Level 1(Bet 10)", "the level playing");
		// Equal prizes share a row of ranks.
		Assert.Equal(2, game.Rows("TournaTableDetailView.prizesContainer"));
		// The prizes in Data are 300, 300 and 100. Ranks 1 and 2 share the row "1-2", and rank 3
		// gets a row of its own.
		Assert.Equal("1-2 300", Cell(game, "prizesContainer", 0, "Position") + " " + Cell(game, "prizesContainer", 0, "PrizeRealChips"));
		Assert.Equal("3 100", Cell(game, "prizesContainer", 1, "Position") + " " + Cell(game, "prizesContainer", 1, "PrizeRealChips"));
		// No leaderboard rows exist before the start.
		Assert.Equal(0, game.Rows("TournaTableDetailView.leaderBoardContainer"));
	}

	[Fact]
	public void RegisteredPlayerJoinsItsTableWhenItStartsAndTheTableEventsFindTheWindow()
	{
		// Tournament 604 starts 0.12 minutes, about 7.2 seconds, after the server starts.
		Game game = Details("alice", "alice123", "604");
		game.Do("click TournaTableDetailView.registerTournament");
		game.Wait(0.1f);
		// Registering asks first in DialogJoinConfirm.
		game.Do("press DialogJoinConfirm Buttons/Yes");
		game.Until(() => game.Show("TournaTableDetailView.statusText") == "Unregister", "the registration");
		Assert.Equal("active: You are registered in tournament 604.", game.Show("DialogSimpleMessageView.messageText"));
		Assert.Equal("1/60", game.Show("TournaTableDetailView.regPlayersText"));
		// Registering alone sends no JOIN_TOURNAMENT.
		Assert.False(Sent("JOIN_TOURNAMENT", "604"));

		GameRecord record = ((TableController)Player.Script("TableController")).getListOfTourna().Cast<GameRecord>().First(r => r.tournaId == "604");
		// startDate is read from the list's record as milliseconds. The loop waits in 0.1-second
		// steps until GameUtil.milliSecond passes it.
		while (GameUtil.milliSecond() <= long.Parse(record.startDate))
			game.Wait(0.1f);
		Assert.Equal("0 0 0", game.Show("TournaTableDetailView.days") + " " + game.Show("TournaTableDetailView.hours") + " " + game.Show("TournaTableDetailView.minute"));
		// Once the tournament has started, the same button joins it.
		game.Do("click TournaTableDetailView.registerTournament");
		game.Until(() => game.Board() != null && GameWindowsController.activeGameWindowId == "604", "the tournament's table window");
		GameBoardController board = game.Board().GetComponent<GameBoardController>();
		Assert.Equal("604_1", board.getRoomName());
		// The table deals as the player sits down: the window opens with the hand, the joker and the open card.
		GameBoardView view = game.Board();
		game.Until(() => TableTests.Hand(view).Count == 13 && view.rightCardOpen.transform.childCount == 1 && view.leftCardOpen.transform.childCount == 1, "the dealt hand");
		Assert.Empty(Engine.errors);
		// The dealer's first event carries the tournament's id: it reaches this window (which asks for its settings again)
		// and opens no other.
		game.Until(() => server.Received.Count(r => r.Cmd == "GET_GAME_SETTINGS" && r.Params.GetUtfString("TOURNAMENT_ID") == "604") > 1, "the dealer's first event");
		game.Wait(0.5f);
		// A single table window exists, so the event did not open a second one.
		Assert.Single(Engine.Objects(), go => go.name == "gamePlay(Clone)");

		Open(game, "604");
		game.Until(() => game.Rows("TournaTableDetailView.tablesContainer") == 1, "the tournament's tables");
		// The leaderboard shows the starting stack of 2000 given in Data.
		Assert.Equal("alice 2000", Cell(game, "leaderBoardContainer", 0, "Player") + " " + Cell(game, "leaderBoardContainer", 0, "Chips"));
		// One player sits at the table, out of six seats.
		Assert.Equal("604_1 1/6", Cell(game, "tablesContainer", 0, "TableId") + " " + Cell(game, "tablesContainer", 0, "Players"));
		game.Until(() => game.Show("TournaTableDetailView.statusText") == "Running", "the status of the started tournament");

		// The server takes the player off the table: the window keyed by the tournament closes.
		server.Push("alice", "USER_LEAVE_ROOM", "{\"OPCODE\":\"200\",\"ROOM_NAME\":\"604_1\",\"GAME_CATEGORY_TYPE\":\"TOURNAMENT\",\"TOURNAMENT_ID\":\"604\"}");
		game.Until(() => !Engine.Objects().Any(go => go.name == "gamePlay(Clone)"), "the window closed");
	}

	decimal RealChips(string name)
	{
		// Reads the balance from the server's accounts, not from anything the client shows.
		return server.Accounts.FindByName(name).RealChips;
	}

	/// <summary>Closes the detail window shown, as its close button does.</summary>
	static void Close(Game game)
	{
		game.Do("click TournaTableDetailView.leaveTable");
		game.Wait(0.1f);
	}

	static void Confirm(Game game)
	{
		// Waits a tenth of a second for the confirm dialog to appear, then presses its Yes.
		game.Wait(0.1f);
		game.Do("press DialogJoinConfirm Buttons/Yes");
	}

	[Fact]
	public void EntryIsTakenOnRegistrationAndGivenBackOnUnregisterOrCancel()
	{
		Game game = Details("bobby", "bobby123", "601");
		game.Do("click TournaTableDetailView.registerTournament");
		Confirm(game);
		// The second account has 0 real chips in Data, so the entry of 10 is refused. The message
		// prints the balance with two decimals.
		game.Until(() => game.Show("DialogSimpleMessageView.messageText") == "active: Your cash balance of 0.00 does not pay the entry of 10.", "the refusal");
		Assert.Equal("Register", game.Show("TournaTableDetailView.statusText"));

		game = Details("alice", "alice123", "601");
		game.Do("click TournaTableDetailView.registerTournament");
		Confirm(game);
		game.Until(() => game.Show("TournaTableDetailView.statusText") == "Unregister", "the registration");
		// 2500.50 less the entry of 10 gives 2490.50, and the 12 registered in Data plus this one
		// gives 13.
		Assert.Equal(2490.50m, RealChips("alice"));
		Assert.Equal("13/60", game.Show("TournaTableDetailView.regPlayersText"));
		game.Do("click TournaTableDetailView.registerTournament");
		// Unregistering asks first, in the dashboard's message dialog.
		Assert.StartsWith("Do you want to UnRegister", GameUtil.findGameObject((GameObject)Player.Field("DashboardView.dialogMessage"), "Message").GetComponent<Text>().text);
		Confirm(game);
		game.Until(() => game.Show("TournaTableDetailView.statusText") == "Register", "the unregistration");
		Assert.Equal("active: Your registration in tournament 601 is cancelled; the entry of 10 is given back.", game.Show("DialogSimpleMessageView.messageText"));
		Assert.Equal("12/60", game.Show("TournaTableDetailView.regPlayersText"));
		Assert.Equal(2500.50m, RealChips("alice"));

		game.Do("click TournaTableDetailView.registerTournament");
		Confirm(game);
		game.Until(() => game.Show("TournaTableDetailView.statusText") == "Unregister", "the registration");
		game.Do("click TournaTableDetailView.cancelTournaTable");
		// Cancelling while registered gives the entry back, and the balance returns to 2500.50.
		game.Until(() => RealChips("alice") == 2500.50m, "the cancellation");
		game.Until(() => game.Show("DialogSimpleMessageView.messageText").Contains("cancelled"), "its message");
		game.Do("click TournaTableDetailView.cancelTournaTable");
		// A second cancel is refused, since the player is no longer registered.
		game.Until(() => game.Show("DialogSimpleMessageView.messageText") == "active: You are not registered in tournament 601.", "the second cancellation refused");
	}

	[Fact]
	public void RegistrationOpensOnItsDateClosesWhenFullAndJoinsInTheFirstHourAfterTheStart()
	{
		Game game = Details("alice", "alice123", "602");
		// Registration for 602 opens 60 minutes after the server starts, so the status reads
		// Announce and the click leaves the action button not interactable.
		Assert.Equal("Announce", game.Show("TournaTableDetailView.statusText"));
		game.Do("click TournaTableDetailView.registerTournament");
		Assert.False(((TournaTableDetailView)Player.Script("TournaTableDetailView")).actionText.interactable);
		Close(game);

		Open(game, "603");
		// Tournament 603 has 12 of 12 registered, so it shows Full and refuses the click.
		Assert.Equal("Full", game.Show("TournaTableDetailView.statusText"));
		game.Do("click TournaTableDetailView.registerTournament");
		Assert.Equal("active: Registration closed of this Tournament.", game.Show("DialogSimpleMessageView.messageText"));
		Close(game);

		Open(game, "606");
		// Tournament 606 started 90 minutes ago, past the first hour, so the click sends no
		// JOIN_TOURNAMENT.
		Assert.Equal("Running", game.Show("TournaTableDetailView.statusText"));
		game.Do("click TournaTableDetailView.registerTournament");
		Close(game);
		// The wait gives any command from these clicks time to arrive before the check finds none.
		game.Wait(0.4f);
		Assert.False(Sent("REGISTER_PLAYER_IN_TOURNAMENT", "602") || Sent("REGISTER_PLAYER_IN_TOURNAMENT", "603") || Sent("JOIN_TOURNAMENT", "606"));

		// In the hour after the start the button joins, registering late.
		Open(game, "605");
		// Tournament 605 started 10 minutes ago, within the first hour, so the click registers
		// late and joins the table.
		game.Do("click TournaTableDetailView.registerTournament");
		game.Until(() => GameWindowsController.activeGameWindowId == "605" && game.Board() != null, "the table window");
		// The late registration took the entry: 2500.50 less 10 is 2490.50.
		Assert.Equal(2490.50m, RealChips("alice"));
		Assert.Equal("605_1", game.Board().GetComponent<GameBoardController>().getRoomName());
		// Leaving the table frees the seat the window names by the tournament.
		game.Wait(0.5f);
		// Leaving asks for confirmation. The window is gone once no board remains.
		game.Do("click GameBoardView.leaveTable");
		Confirm(game);
		game.Until(() => game.Board() == null, "the window closed");
		Open(game, "605");
		game.Wait(0.5f);
		// The freed seat leaves the tournament with no tables listed.
		Assert.Equal(0, game.Rows("TournaTableDetailView.tablesContainer"));
	}
}
