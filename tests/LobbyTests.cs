/*
 * Drives the logged-in client through the Game helper's text commands ("click", "set", "press",
 * "key") against the shared GameServer of the "server" collection. It checks the lobby's tabs and
 * filters, the carousel, the banner links, private tables, the buy-in dialog and the limit on open
 * windows. State is read back through Game.Rows, Cell and Show, and through static objects such as
 * TableView.Instance, LobbyContoller.ins and ApplicationModel.gameBoards, which all tests share.
 * Until polls a condition and names it for the failure message. Extra players are opened in using
 * blocks so they leave their seats when the block ends.
 */
using System.Linq;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The lobby's lists, carousel, banner and links, private tables and joining tables.
[Collection("server")]
public class LobbyTests
{
	/// <summary>
	/// Gives the tests SiteUrl, the Received log, WaitForReceived, Push and Kick on the server that
	/// the collection fixture runs.
	/// </summary>
	readonly GameServer server;

	public LobbyTests(ServerFixture fixture)
	{
		server = fixture.Server;
	}

	/// <summary>
	/// Logs in and opens the cash tab, cash play and then the points-game list, in that order; the
	/// callers expect six "Points Rummy" rows in cashListContainer afterwards.
	/// </summary>
	static Game CashPoints(string name, string password)
	{
		Game game = new Game().LoggedIn(name, password);
		game.Do("click DashboardView.payForCashOpen");
		game.Do("click DashboardView.PlayCash");
		game.Do("click DashboardView.scoreGameOpen");
		return game;
	}

	[Fact]
	public void ListsAreDrawnPerTabAndNarrowedByTheFilters()
	{
		Game game = CashPoints("alice", "alice123");
		Assert.Equal(6, game.Rows("TableView.cashListContainer"));
		Assert.All(Enumerable.Range(0, 6), i => Assert.Equal("Points Rummy", game.Cell("TableView.cashListContainer", i, "GameType")));
		// The filters combine: the two-player toggle cuts six rows to three, the low-bet toggle
		// then leaves one row with bet "1", and view-all brings back all six.
		game.Do("click DashboardView.cashPlayer2Changed true");
		Assert.Equal(3, game.Rows("TableView.cashListContainer"));
		game.Do("click DashboardView.cashBetLawChanged true");
		Assert.Equal(1, game.Rows("TableView.cashListContainer"));
		Assert.Equal("1", game.Cell("TableView.cashListContainer", 0, "Bet"));
		game.Do("click DashboardView.cashViewAllChanged true");
		Assert.Equal(6, game.Rows("TableView.cashListContainer"));

		// The fun tab draws its own container, and after the Gun Shot toggle every row in it is a
		// Gun Shot game.
		game.Do("click DashboardView.payForFunOpen");
		game.Do("click DashboardView.fGunShotOpen");
		Assert.True(game.Rows("TableView.funListContainer") > 0);
		Assert.All(Enumerable.Range(0, game.Rows("TableView.funListContainer")), i => Assert.Equal("Gun Shot", game.Cell("TableView.funListContainer", i, "GameType")));
		game.Do("click DashboardView.tournamentsOpen");
		game.Do("click DashboardView.tViewAllChanged true");
		Assert.True(game.Rows("TableView.tournaListContainer") > 0);
	}

	[Fact]
	public void BetBandsAreThirdsOfTheTopBetAndAddUp()
	{
		Game game = CashPoints("alice", "alice123");
		// Medium alone shows only bet 20. Turning it off and high on shows only 50. Adding low to
		// high shows 1 and 50, so the bands add to each other rather than narrowing.
		game.Do("click DashboardView.cashBetMediumChanged true");
		Assert.Equal(new[] { "20" }, Bets(game));
		game.Do("click DashboardView.cashBetMediumChanged false");
		game.Do("click DashboardView.cashBetHeighChanged true");
		Assert.Equal(new[] { "50" }, Bets(game));
		game.Do("click DashboardView.cashBetLawChanged true");
		Assert.Equal(new[] { "1", "50" }, Bets(game));
	}

	/// <summary>
	/// Collects each row's Bet cell, drops repeats and sorts by numeric value through float.Parse,
	/// so "1" comes before "50" whatever the string order; a non-numeric cell would throw
	/// FormatException.
	/// </summary>
	static string[] Bets(Game game)
	{
		return Enumerable.Range(0, game.Rows("TableView.cashListContainer")).Select(i => game.Cell("TableView.cashListContainer", i, "Bet")).Distinct().OrderBy(b => float.Parse(b)).ToArray();
	}

	[Fact]
	public void AnotherPlayerSittingDownUpdatesTheRowAndTheCounters()
	{
		Game game = CashPoints("alice", "alice123");
		// The count is read before the join so the wait looks for a change, not for a fixed
		// number.
		string before = game.Cell("TableView.cashListContainer", 0, "TotalPlayers");
		// Disposing carol makes him leave the room and disconnect, so later tests find the table
		// empty again.
		using (OtherPlayer carol = new OtherPlayer("carol", "carol123"))
		{
			// Takes the id from currentElemets[0] as the game of row 0 and buys in with 80 chips.
			carol.Join(TableView.Instance.currentElemets[0].gameId, "80");
			game.Until(() => game.Cell("TableView.cashListContainer", 0, "TotalPlayers") != before, "the row's live update");
			game.Until(() => game.Show("TableView.tables") == "1", "the table counter");
			Assert.Equal("2", game.Show("TableView.players"));
		}
	}

	[Fact]
	public void CarouselPagesTheCentredGameTypeAndJoinsIt()
	{
		Game game = new Game().LoggedIn("alice", "alice123");
		game.Do("click DashboardView.PlayCash");
		// PlayCash loads the centred card's list asynchronously, so paging is tested only after it
		// has records.
		game.Until(() => LobbyContoller.ins.selectedList.Count > 0, "the centred card's list");
		GameTypeAttributes card = Object.FindObjectsOfType<GameTypeAttributes>().First(a => a.name == "CASH_POINTS");
		// Before any paging i is -1 and the bet shown is record 0's. Two plus clicks bring i to 1,
		// showing record 1's bet.
		Assert.Equal(LobbyContoller.ins.selectedList[0].bet, game.Show("LobbyContoller.betAmount"));
		Assert.Equal(-1, LobbyContoller.ins.i);
		card.plus.onClick.Invoke();
		card.plus.onClick.Invoke();
		Assert.Equal(1, LobbyContoller.ins.i);
		Assert.Equal(LobbyContoller.ins.selectedList[1].bet, game.Show("LobbyContoller.betAmount"));
		// Two minus clicks from 1 stop at 0; i does not go back to -1.
		card.minus.onClick.Invoke();
		card.minus.onClick.Invoke();
		Assert.Equal(0, LobbyContoller.ins.i);
		// The card arriving again at the centre shows its list from the first record.
		card.plus.onClick.Invoke();
		// onClickGetList for the card that is already centred resets i to 0 and shows record 0's
		// bet again.
		LobbyContoller.ins.onClickGetList(card.name, card.gameObject);
		Assert.Equal(0, LobbyContoller.ins.i);
		Assert.Equal(LobbyContoller.ins.selectedList[0].bet, game.Show("LobbyContoller.betAmount"));
		// The six-player button narrows selectedList to records whose maxPlayer is "6"; Join then
		// opens the buy-in dialog.
		card.player_6.onClick.Invoke();
		Assert.All(LobbyContoller.ins.selectedList, r => Assert.Equal("6", r.maxPlayer));
		card.JoinBtn.onClick.Invoke();
		Assert.Equal("active", game.Show("DashboardView.dialogBuyIn"));
	}

	[Fact]
	public void BannerImageIsLoadedAndLinksCarryTheToken()
	{
		Game game = new Game().LoggedIn("alice", "alice123");
		// The texture is 2 pixels wide, matching the 2x1 banner image that is served.
		game.Until(() => ((Image)Player.Field("DashboardView.adImage")).sprite.texture.width == 2, "the banner image, 2x1");
		game.Do("click DashboardView.adOpen");
		// Application.opened records each URL handed to it, and Last is the most recent. The ad
		// link is the site's promotions page.
		Assert.Equal(server.SiteUrl + "/promotions", UnityEngine.Application.opened.Last());
		game.Do("click DashboardView.buyChips");
		// The buy-chips link carries alice's session token as its last path segment.
		Assert.Equal(server.SiteUrl + "/buy-chips/tok-alice-1001", UnityEngine.Application.opened.Last());
	}

	[Fact]
	public void PrivateTablesAreListedFoundAndJoinedWithTheirPasscode()
	{
		Game game = new Game().LoggedIn("alice", "alice123");
		game.Do("click DashboardView.privateOpen");
		// Three rows: tables alice created plus tables she is invited to. The created filter
		// leaves one.
		game.Until(() => game.Rows("TableView.privateListContainer") == 3, "the created and invited tables");
		game.Do("click DashboardView.createdChanged true");
		Assert.Equal(1, game.Rows("TableView.privateListContainer"));
		game.Do("click DashboardView.createdChanged false");
		game.Do("set TableView.searchTableInput 7002");
		game.Do("click TableView.findPrivateTable");
		// The search result arrives asynchronously, so the wait checks both the row count and the
		// found id.
		game.Until(() => game.Rows("TableView.privateListContainer") == 1 && TableView.Instance.currentElemetsPrivate[0].gameId == "7002", "the table found");
		game.Do("press TableView.privateListContainer #0/Action");
		Assert.StartsWith("active: Table open for join at", game.Show("DialogSimpleMessageView.messageText"));
	}

	[Fact]
	public void CreatesAPrivateTableChecksItsPasscodeAndInvitesUpToEight()
	{
		Game game = new Game().LoggedIn("carol", "carol123");
		game.Do("click DashboardView.openCreateTableDialog");
		// The short wait lets the create dialog open before its button is clicked.
		game.Wait(0.1f);
		game.Do("click CreateTableView.createTable");
		// Validation goes in order: with no game type or bet the first error shows. With passcode
		// "12" (under 4 characters) the passcode error shows. "2468" passes.
		Assert.Equal("Please select GameType and Bet", game.Show("CreateTableView.error"));
		game.Do("press CreateTableView.gameTypeRowConatiner #0");
		game.Do("press CreateTableView.betRowConatiner #1");
		game.Do("set CreateTableView.passcode 12");
		game.Do("click CreateTableView.createTable");
		Assert.Equal("Please enter minmum 4 character for passcode", game.Show("CreateTableView.error"));
		game.Do("set CreateTableView.passcode 2468");
		game.Do("click CreateTableView.createTable");
		game.Until(() => game.Show("DashboardView.dialogInvitePlayers") == "active", "the invite dialog");
		game.Wait(0.1f);
		// The table id is matched by \d+ because the server assigns it. Bet row #1 yields a bet of
		// 20.
		Assert.Matches(@"^Table ID : \d+ \| Points Rummy \| Bet : 20 Real Chips$", game.Show("InviteDialogView.tableDetail"));
		// Nine addresses are entered, but the container keeps eight, and the request lists eight
		// comma-separated names.
		for (int i = 0; i < 9; i++)
		{
			game.Do("set InviteDialogView.inputEmail friend" + i);
			game.Do("click InviteDialogView.addEmail");
		}
		Assert.Equal(8, game.Rows("InviteDialogView.emailIdContainer"));
		game.Do("click InviteDialogView.sendInvite");
		Assert.True(server.WaitForReceived(r => r.Cmd == "INVITE_USERS_IN_PRIVATE_TABLE" && r.Params.GetUtfString("INVITED_USERS_IN_PRIVATE_TABLE").Split(',').Length == 8, 5000));
		// None of them has an account: the refusal reopens the dialog, and Send sends the same eight again.
		int before = server.Received.Count;
		// The send button becomes interactable again once the refusal has been handled.
		game.Until(() => ((Button)Player.Field("InviteDialogView.sendButton")).interactable, "the refusal");
		game.Do("click InviteDialogView.sendInvite");
		game.Until(() => server.Received.Skip(before).Any(r => r.Cmd == "INVITE_USERS_IN_PRIVATE_TABLE" && r.Params.GetUtfString("INVITED_USERS_IN_PRIVATE_TABLE").Split(',').Length == 8), "the invite sent again");
	}

	[Fact]
	public void PrivateTableJoinAsksThePasscodeAndTheServerChecksIt()
	{
		Game game = new Game().LoggedIn("alice", "alice123");
		game.Do("click DashboardView.privateOpen");
		game.Until(() => game.Rows("TableView.privateListContainer") == 3, "the private tables");
		// The row is looked up by game id instead of relying on list order.
		int row = TableView.Instance.currentElemetsPrivate.FindIndex(r => r.gameId == "7001");
		JoinWith(game, row, "9999");
		game.Until(() => game.Show("DialogSimpleMessageView.messageText").Contains("wrong passcode"), "the refusal");
		// ApplicationModel.gameBoards counts open table windows; a wrong passcode must leave it at
		// 0.
		Assert.Equal(0, ApplicationModel.gameBoards);
		JoinWith(game, row, "1234");
		game.Until(() => ApplicationModel.gameBoards == 1, "the private table's window");
		// The window that opens is identified by the table's roomName.
		Assert.Equal(TableView.Instance.currentElemetsPrivate[row].roomName, GameWindowsController.activeGameWindowId);
	}

	/// <summary>
	/// Presses the row's Action button, types the passcode into the input dialog and confirms it.
	/// It then finishes with whichever dialog opened: buy-in if that is active, otherwise the join
	/// confirmation. The 0.1 s waits let each dialog open first.
	/// </summary>
	static void JoinWith(Game game, int row, string passcode)
	{
		game.Do("press TableView.privateListContainer #" + row + "/Action");
		game.Wait(0.1f);
		game.Do("set DialogInputView.inputField " + passcode);
		game.Do("press DialogInputView Yes");
		game.Wait(0.1f);
		if (game.Show("DashboardView.dialogBuyIn") == "active")
		{
			// Entering the record's minBuyin keeps the amount inside the buy-in limits.
			game.Do("set DialogBuyIn.chips " + TableView.Instance.selectedGameRecord.minBuyin);
			game.Do("click DialogBuyIn.okButton.onClick");
		}
		else game.Do("press DialogJoinConfirm Buttons/Yes");
	}

	[Fact]
	public void WatchingATableInADealtGameOpensItsWindowWithoutASeatShowingTheJokerAndOpenCard()
	{
		Game game = CashPoints("alice", "alice123");
		// Nested usings dispose in reverse order, so carol leaves before the QuickTable object is
		// disposed.
		using (new QuickTable(server))
		using (OtherPlayer carol = new OtherPlayer("carol", "carol123"))
		{
			carol.Join(TableView.Instance.currentElemets[0].gameId, "80");
			// Waiting for DISTRIBUTE_CARD makes sure the game is dealt before alice watches.
			carol.WaitFor("DISTRIBUTE_CARD");
			// watchTable acts on selectedGameRecord, so the test sets it directly to the first
			// row's record.
			TableView.Instance.selectedGameRecord = TableView.Instance.currentElemets[0];
			game.Do("click TableView.watchTable");
			game.Until(() => ApplicationModel.gameBoards == 1, "the watched table's window");
			GameBoardView board = game.Board();
			Assert.True(board.GetComponent<GameBoardController>().isSpectatorUser());
			// One child on each open pile: the joker on one side and the open card on the other.
			game.Until(() => board.rightCardOpen.transform.childCount == 1 && board.leftCardOpen.transform.childCount == 1, "the joker and the open card");
			// The table finished under the spectator: he is asked to leave, and no waiting message follows.
			GameBoardController controller = board.GetComponent<GameBoardController>();
			// A WAITING_FOR_PLAYER push with an empty user list for the watched room stands for
			// the table ending.
			server.Push("alice", "WAITING_FOR_PLAYER", "{\"ROOM_NAME\":\"" + controller.getRoomName() + "\",\"GAME_USER_LIST\":[]}");
			game.Until(() => controller.dialogGames.dialogConfirmMessage.activeSelf, "the table finished");
			// The one-second wait gives a late waiting message time to appear before the negative
			// check.
			game.Wait(1);
			Assert.True(controller.dialogGames.dialogConfirmMessage.activeSelf);
			Assert.False(controller.dialogGames.dialogMobSimpleMessage.activeSelf);
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void ALostConnectionDuringADealtGameBringsTheWindowBackWithTheHandAndPlayGoesOn()
	{
		using (new QuickTable(server))
		{
			Game game = new Game("session-alice").JoinFunTable();
			GameBoardController controller = game.Board().GetComponent<GameBoardController>();
			// Play starts only after the full 13-card hand is dealt and a deck card is offered for
			// picking.
			game.Until(() => TableTests.Hand(game.Board()).Count == 13 && controller.getDeckCardForPick() != null, "the deal and the first turn");
			server.Kick("alice");
			game.Until(() => game.Show("DialogOuterController.dialogDisconnect").StartsWith("active"), "the disconnect dialog");
			// The client's RECONNECT_IN_GAME request shows it is rebuilding the window after the
			// kick.
			game.Until(() => server.Received.Any(r => r.Cmd == "RECONNECT_IN_GAME"), "the window rebuilt");
			// The window is rebuilt, so the board and controller are fetched again; the earlier
			// references are not reused.
			GameBoardView board = game.Board();
			game.Until(() => TableTests.Hand(board).Count == 13 && board.rightCardOpen.transform.childCount == 1 && board.leftCardOpen.transform.childCount == 1, "the hand, the joker and the open card back");
			controller = board.GetComponent<GameBoardController>();
			// Waits until the offered deck card names alice, meaning it is her turn, before she
			// picks.
			game.Until(() => controller.getDeckCardForPick() != null && controller.getDeckCardForPick().GetUtfString("USER_NAME") == "alice", "her turn");
			game.Wait(1);
			board.pickDeckCard();
			game.Until(() => TableTests.Hand(board).Count == 14, "the picked card in the hand");
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void BuyInIsCheckedThenTheTableWindowAndItsTabOpen()
	{
		Game game = CashPoints("alice", "alice123");
		game.Do("press TableView.cashListContainer #0/Join");
		game.Wait(0.1f);
		// The dialog opens with 240 chips. Below, 5 is under the minimum of 80, 500 is over the
		// maximum of 400, and 5000 is more than her balance.
		Assert.Equal("240", game.Show("DialogBuyIn.chips"));
		Check(game, "5", "Please Enter Min Amount 80 or greater.");
		Check(game, "500", "Please Enter Max Amount 400 or less.");
		Check(game, "5000", "Please Enter an amount less then your balance.");
		game.Do("set DialogBuyIn.chips 100");
		game.Do("click DialogBuyIn.okButton.onClick");
		game.Until(() => ApplicationModel.gameBoards == 1, "the table window");
		Assert.Equal("active", game.Show("GameBoardController.gameObject"));
		Assert.Equal(1, game.Rows("GameWindowsController.tabButtonParent"));
		// The lobby button hides the table window without closing it. leaveTableAll then closes it
		// along with its tab.
		game.Do("click GameWindowsController.lobbyButton.Button.onClick");
		Assert.Equal("inactive", game.Show("GameBoardController.gameObject"));
		GameWindowsController.leaveTableAll();
		game.Wait(0.1f);
		Assert.Equal(0, ApplicationModel.gameBoards);
		Assert.Equal(0, game.Rows("GameWindowsController.tabButtonParent"));
	}

	/// <summary>
	/// Enters an amount, submits it, expects the given message, then presses Join again so each
	/// check starts with the buy-in dialog open.
	/// </summary>
	static void Check(Game game, string chips, string message)
	{
		game.Do("set DialogBuyIn.chips " + chips);
		game.Do("click DialogBuyIn.okButton.onClick");
		Assert.Equal("active: " + message, game.Show("DialogSimpleMessageView.messageText"));
		game.Do("press TableView.cashListContainer #0/Join");
		game.Wait(0.1f);
	}

	[Fact]
	public void NoMoreThanThreeTablesOpen()
	{
		Game game = CashPoints("alice", "alice123");
		// Setting the counter to 3 directly makes the next join hit the three-window limit without
		// opening any tables.
		ApplicationModel.gameBoards = 3;
		game.Do("press TableView.cashListContainer #0/Join");
		Assert.Equal("active: You cannot open more than three game window.", game.Show("DialogSimpleMessageView.messageText"));
		Assert.Equal("inactive", game.Show("DashboardView.dialogBuyIn"));
		// Reset so later tests start with no windows counted.
		ApplicationModel.gameBoards = 0;
	}
}
