/*
 * Plays hands at a fun table through the board's own view and controller methods, checking both
 * what the board shows and what the server recorded. Each test logs in or signs up, joins a table
 * and waits on the board. Helpers read the hand from the children of the group panels, wait for
 * the last command of a name sent by this player, and compare the board's groups with those a
 * RESULT_CARD carried. A count of server.Received taken before an action marks where that action's
 * commands begin, so earlier commands are never matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// A hand played at the table window opened by joining a fun table, against the dealer and its robot.
[Collection("server")]
public class TableTests : IDisposable
{
	// The player at the table: alice, or a new player where a test finishes a hand (that moves chips).
	string Me = "alice";
	/// <summary>
	/// The fixture's shared server: its Received list grows through the whole run, which is why
	/// lookups skip to a count taken within the test.
	/// </summary>
	readonly GameServer server;
	/// <summary>
	/// Built on the shared server for each test and disposed when the test ends.
	/// </summary>
	readonly QuickTable table;

	public TableTests(ServerFixture fixture)
	{
		server = fixture.Server;
		table = new QuickTable(server);
	}

	public void Dispose()
	{
		table.Dispose();
	}

	/// <summary>
	/// The parent of unvisibleDestination holds one child per group, and each group holds its cards
	/// as children. The list therefore runs group by group in board order, and empty groups add
	/// nothing. The tournament tests use this same helper to count a tournament table's hand.
	/// </summary>
	internal static List<GameObject> Hand(GameBoardView board)
	{
		List<GameObject> cards = new List<GameObject>();
		Transform groups = board.unvisibleDestination.transform.parent;
		for (int i = 0; i < groups.childCount; i++)
			for (int j = 0; j < groups.GetChild(i).childCount; j++)
				cards.Add(groups.GetChild(i).GetChild(j).gameObject);
		return cards;
	}

	/// <summary>
	/// Reads the user name shown on seat i. In the deal test, seat 0 is the player's own and seat 3
	/// is the robot's.
	/// </summary>
	static string Seat(GameBoardController controller, int i)
	{
		return controller.playerSeat[i].GetComponent<GameUserView>().getUserName();
	}

	/// <summary>
	/// Calls the card's click handler directly with a pointer event on the current event system; a
	/// later discardCard sends exactly this card, so the click selects it.
	/// </summary>
	static void Click(GameObject card)
	{
		card.GetComponent<CardClick>().OnPointerClick(new PointerEventData(EventSystem.current));
	}

	/// <summary>Waits for the player's turn with his 13 cards settled.</summary>
	void MyTurn(Game game, GameBoardView board)
	{
		GameBoardController controller = board.GetComponent<GameBoardController>();
		// The turn is read from the deck card offered for picking: it must name this player, and
		// the hand must be back at 13 so a turn is not taken while a discard is still leaving the
		// hand. The message string is built once when Until is called, so it reports the state at
		// the start of the wait.
		game.Until(() => controller.getDeckCardForPick() != null && controller.getDeckCardForPick().GetUtfString("USER_NAME") == Me && Hand(board).Count == 13, "the player's turn (" + (controller.getDeckCardForPick() == null ? "no turn" : controller.getDeckCardForPick().GetUtfString("USER_NAME")) + ", " + Hand(board).Count + " cards, " + Me + ")");
		game.Wait(1);
	}

	ReceivedRecord Sent(Game game, string cmd, int after)
	{
		ReceivedRecord found = null;
		// The assignment inside the lambda carries the match out of Until. LastOrDefault returns
		// the newest matching record after the given index, so a repeated command yields its
		// latest copy.
		game.Until(() => (found = server.Received.Skip(after).LastOrDefault(r => r.Cmd == cmd && r.User == Me)) != null, cmd);
		return found;
	}

	[Fact]
	public void DealsThirteenCardsIntoTheHandWithSeatsDealerJokerAndOpenCard()
	{
		Game game = new Game().LoggedIn(Me, Me + "123").JoinFunTable();
		GameBoardView board = game.Board();
		GameBoardController controller = board.GetComponent<GameBoardController>();
		// The deal counts as done when the hand holds 13 cards and both open slots have a card.
		game.Until(() => Hand(board).Count == 13 && board.rightCardOpen.transform.childCount > 0 && board.leftCardOpen.transform.childCount > 0, "the deal");
		game.Wait(2);
		Assert.Equal(Me, Seat(controller, 0));
		Assert.Equal("Robot", Seat(controller, 3));
		// Exactly one of the two occupied seats, 0 and 3, shows the dealer mark.
		Assert.Single(new[] { 0, 3 }, i => controller.playerSeat[i].GetComponent<GameUserView>().dealer.activeSelf);
		GameObject[] cut = board.GetComponent<CutForSeatView>().cardsDestination;
		Assert.StartsWith("sm/", cut[0].GetComponent<Image>().sprite.name);
		Assert.StartsWith("sm/", cut[3].GetComponent<Image>().sprite.name);
		List<GameObject> hand = Hand(board);
		// Thirteen distinct indexes mean no card was placed twice.
		Assert.Equal(13, hand.Select(c => c.GetComponent<CardProperty>().index).Distinct().Count());
		Assert.All(hand, c => Assert.Equal("sm/" + c.name, c.GetComponent<Image>().sprite.name));
		// The right slot shows the dummy card: its child is named by the resource value the
		// controller holds for it.
		Assert.Equal(controller.getDummyCard().GetUtfString("CARD_RESOURCE_VALUE"), board.rightCardOpen.transform.GetChild(0).name);
		GameObject open = board.leftCardOpen.transform.GetChild(0).gameObject;
		Assert.Equal("sm/" + open.name, open.GetComponent<Image>().sprite.name);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PicksFromDeckDiscardsByButtonSeesTheRobotAndDiscardsByDrag()
	{
		Game game = new Game().LoggedIn(Me, Me + "123").JoinFunTable();
		GameBoardView board = game.Board();
		GameBoardController controller = board.GetComponent<GameBoardController>();
		MyTurn(game, board);
		// Both the pick and the discard that follows are looked up from this count.
		int before = server.Received.Count;
		board.pickDeckCard();
		Assert.Equal("DECK_LOCALION", Sent(game, "CARD_PICKED_BY_USER", before).Params.GetUtfString("CARD_LOCATION"));
		game.Until(() => Hand(board).Count == 14, "the picked card in the hand");
		// A card with no index is passed over, since the discard is matched by its index.
		GameObject card = Hand(board).First(c => c.GetComponent<CardProperty>().index != null);
		string index = card.GetComponent<CardProperty>().index;
		Click(card);
		// Clicking and then calling discardCard sends FINISH_PLAYER_TURN with the card as
		// DISCARDED_CARD and IS_SHOW FALSE, which is an ordinary discard rather than a show.
		board.discardCard();
		ReceivedRecord finish = Sent(game, "FINISH_PLAYER_TURN", before);
		Assert.Equal(index, finish.Params.GetSFSObject("DISCARDED_CARD").GetUtfString("CARD_INDEX"));
		Assert.Equal("FALSE", finish.Params.GetUtfString("IS_SHOW"));
		game.Until(() => Hand(board).Count == 13, "the discard gone from the hand");

		// The robot picks and discards; its discard is shown on the open pile and the turn comes back.
		MyTurn(game, board);
		// After the robot's turn, the last discarded card belongs to the robot. The top of the
		// left pile, its last child, must then take that card's name.
		string robotDiscard = controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE");
		Assert.Equal("Robot", controller.getLastDiscardedCard().GetUtfString("USER_NAME"));
		game.Until(() => board.leftCardOpen.transform.childCount > 0 && board.leftCardOpen.transform.GetChild(board.leftCardOpen.transform.childCount - 1).name == robotDiscard, "the robot's discard on the pile");

		before = server.Received.Count;
		board.pickDeckCard();
		game.Until(() => Hand(board).Count == 14, "the second pick");
		GameObject dragged = Hand(board).Where(c => c.GetComponent<CardProperty>().index != null).ElementAt(3);
		string draggedIndex = dragged.GetComponent<CardProperty>().index;
		DragOrderObject drag = dragged.GetComponent<DragOrderObject>();
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		// The drag is acted out as the event system would: begin on the card, drop on the left
		// pile's container, then end on the card. The sent index shows that the drop turned the
		// drag into a discard.
		drag.OnBeginDrag(pointer);
		board.leftCardOpen.GetComponent<DragDiscardContainer>().OnDrop(pointer);
		drag.OnEndDrag(pointer);
		finish = Sent(game, "FINISH_PLAYER_TURN", before);
		Assert.Equal(draggedIndex, finish.Params.GetSFSObject("DISCARDED_CARD").GetUtfString("CARD_INDEX"));
		game.Until(() => Hand(board).Count == 13, "the dragged card gone from the hand");

		// The bank timer says the deck's card was picked already: it joins the hand, and no pick is sent again.
		MyTurn(game, board);
		ISFSObject deck = controller.getDeckCardForPick();
		before = server.Received.Count;
		// Pushes a BANK_TIMER for this player with IS_CARD_PICKED TRUE and the offered deck card
		// as PICKED_CARD. The client must add that card to the hand by itself.
		server.Push(Me, "BANK_TIMER", "{\"ROOM_NAME\":\"" + controller.getRoomName() + "\",\"USER_NAME\":\"" + Me + "\",\"PLAYER_TURN_TIME_OUT\":\"30\",\"CURRENT_STATE_MODE_TIME\":\"5\",\"PLAYER_REMAINING_LIFE_COUNT\":\"2\",\"IS_CARD_PICKED\":\"TRUE\",\"CARD_PICKED_EVENT_DATA\":{\"CARD_LOCATION\":\"DECK_LOCALION\"},\"PICKED_CARD\":" + Json(deck) + ",\"DISCARDED_CARD\":" + Json(controller.getLastDiscardedCard()) + "}");
		game.Until(() => Hand(board).Count == 14, "the picked card in the hand");
		Assert.Contains(Hand(board), c => c.GetComponent<CardProperty>().index == deck.GetUtfString("CARD_INDEX"));
		// No CARD_PICKED_BY_USER follows the push, so the client does not report again a pick the
		// server already reported.
		Assert.DoesNotContain(server.Received.Skip(before), r => r.Cmd == "CARD_PICKED_BY_USER");
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Writes a card in the JSON shape the pushed event uses, with suit and value as numbers and
	/// the rest as strings. The values go in unescaped, so they must hold no quote.
	/// </summary>
	static string Json(ISFSObject card)
	{
		return "{\"CARD_RESOURCE_VALUE\":\"" + card.GetUtfString("CARD_RESOURCE_VALUE") + "\",\"CARD_SUIT\":" + card.GetInt("CARD_SUIT") + ",\"CARD_VALUE\":" + card.GetInt("CARD_VALUE") + ",\"CARD_INDEX\":\"" + card.GetUtfString("CARD_INDEX") + "\",\"USER_NAME\":\"" + card.GetUtfString("USER_NAME") + "\"}";
	}

	/// <summary>
	/// Reads the board's groups as card names in panel order. A panel emptied by a move is left
	/// out, so it does not count as a group.
	/// </summary>
	static List<List<string>> Groups(GameBoardView board)
	{
		List<List<string>> groups = new List<List<string>>();
		Transform panel = board.unvisibleDestination.transform.parent;
		for (int i = 0; i < panel.childCount; i++)
		{
			List<string> g = new List<string>();
			for (int j = 0; j < panel.GetChild(i).childCount; j++)
				g.Add(panel.GetChild(i).GetChild(j).name);
			if (g.Count > 0) groups.Add(g);
		}
		return groups;
	}

	/// <summary>The groups a RESULT_CARD carried, by card resource, empty ones left out.</summary>
	static List<List<string>> Groups(ISFSObject sent)
	{
		List<List<string>> groups = new List<List<string>>();
		// Only GROUP_1 to GROUP_6 are read, so at most six groups come back.
		for (int k = 1; k <= 6; k++)
		{
			ISFSArray g = sent.GetSFSArray("GROUP_" + k);
			List<string> cards = new List<string>();
			for (int j = 0; j < g.Size(); j++)
				cards.Add(g.GetSFSObject(j).GetUtfString("CARD_RESOURCE_VALUE"));
			if (cards.Count > 0) groups.Add(cards);
		}
		return groups;
	}

	/// <summary>Waits for the dealer to get the hand's groups as the board shows them (their order aside: after a sort the last layout sent still has the spades last).</summary>
	void SentLayout(Game game, GameBoardView board, int after)
	{
		// Both sides are ordered by their first card name, so only each group's content and inner
		// order matter. Sent runs inside the condition and re-reads the newest RESULT_CARD on each
		// poll. Same compares two lists element by element.
		game.Until(() => Groups(board).OrderBy(g => g[0]).SequenceEqual(Groups(Sent(game, "RESULT_CARD", after).Params).OrderBy(g => g[0]), new Same()), "the layout sent");
	}

	class Same : IEqualityComparer<List<string>>
	{
		public bool Equals(List<string> a, List<string> b) { return a.SequenceEqual(b); }
		public int GetHashCode(List<string> a) { return 0; }
	}

	/// <summary>
	/// Finds the Yes button under Buttons in the dialog and invokes its onClick, without any
	/// pointer input.
	/// </summary>
	static void Yes(GameObject dialog)
	{
		dialog.transform.Find("Buttons").Find("Yes").GetComponent<Button>().onClick.Invoke();
	}

	static DialogResultView Result(GameBoardView board)
	{
		return board.GetComponent<DialogsGamePlay>().dialogResult.GetComponent<DialogResultView>();
	}

	static List<TableResultRowView> Rows(GameBoardView board)
	{
		Transform rows = Result(board).resultRowContainer;
		// One row view per child of the result dialog's row container, in display order.
		return Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).GetComponent<TableResultRowView>()).ToList();
	}

	[Fact]
	public void SortsMakesAGroupAndDragsToReorder()
	{
		Game game = new Game().LoggedIn(Me, Me + "123").JoinFunTable();
		GameBoardView board = game.Board();
		MyTurn(game, board);

		// Sort: one group a suit, each in card order.
		board.sort();
		game.Wait(1);
		List<List<string>> sorted = Groups(board);
		Assert.True(sorted.Count >= 2);
		// The first character of a card name is taken as its suit. Each sorted group holds a
		// single suit, its names are in ordinal order, and all 13 cards remain.
		Assert.All(sorted, g => Assert.Single(g.Select(c => c[0]).Distinct()));
		Assert.All(sorted, g => Assert.Equal(g.OrderBy(c => c, StringComparer.Ordinal), g));
		Assert.Equal(13, sorted.Sum(g => g.Count));

		// Make a group of two cards of different suits: it comes first.
		GameObject a = Hand(board).First(), b = Hand(board).Last();
		Click(a);
		Click(b);
		int before = server.Received.Count;
		board.makeGroup();
		game.Wait(0.5f);
		// makeGroup puts the two selected cards into a new first group, in the order they were
		// selected.
		Assert.Equal(new[] { a.name, b.name }, Groups(board)[0]);
		// The new layout reaches the server as a RESULT_CARD sent after before.
		SentLayout(game, board, before);

		// Drag the group's last card onto its first: it takes the first place.
		Transform first = a.transform.parent;
		// The group holds only the two selected cards, so the dragged card is the second one
		// clicked and the target is the first.
		GameObject dragged = first.GetChild(first.childCount - 1).gameObject, target = first.GetChild(0).gameObject;
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		before = server.Received.Count;
		dragged.GetComponent<DragOrderObject>().OnBeginDrag(pointer);
		// No drop handler is called here: entering the target while dragging and then ending the
		// drag is enough to move the card into the target's place.
		target.GetComponent<DragOrderObject>().OnPointerEnter(pointer);
		dragged.GetComponent<DragOrderObject>().OnEndDrag(pointer);
		Assert.Equal(dragged.name, Groups(board)[0][0]);
		Assert.Equal(13, Hand(board).Count);

		// Over its own group a card keeps its place; let go off any card, its copy flies back, and a drag
		// begun meanwhile keeps its own copy.
		before = server.Received.Count;
		dragged.GetComponent<DragOrderObject>().OnBeginDrag(pointer);
		first.GetComponent<DragOrderContainer>().OnPointerEnter(pointer);
		Assert.Equal(dragged.name, Groups(board)[0][0]);
		target.GetComponent<DragOrderObject>().OnPointerExit(pointer);
		dragged.GetComponent<DragOrderObject>().OnEndDrag(pointer);
		target.GetComponent<DragOrderObject>().OnBeginDrag(pointer);
		game.Wait(0.5f);
		// dragCard is a private static field, so one copy serves every card. It is read by
		// reflection and must still be set half a second after the earlier drag ended, while the
		// drag begun on the target is held.
		Assert.True((GameObject)typeof(DragOrderObject).GetField("dragCard", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null) != null);
		target.GetComponent<DragOrderObject>().OnDrag(pointer);
		target.GetComponent<DragOrderObject>().OnEndDrag(pointer);
		game.Wait(0.5f);
		// None of these moves changed the layout, so no RESULT_CARD went out after before.
		Assert.DoesNotContain(server.Received.Skip(before), r => r.Cmd == "RESULT_CARD");

		// Add a card of another group to the first group: it lands there.
		GameObject added = Groups(board)[1].Select(n => Hand(board).First(c => c.name == n)).Last();
		Click(added);
		board.addCardToGroup1();
		game.Wait(1);
		Assert.Contains(added.name, Groups(board)[0]);
		Assert.Equal(13, Hand(board).Count);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DropsAfterConfirmingAndTheResultShowsTheDropWithoutCards()
	{
		Game game = NewPlayer().JoinFunTable("500", 1);
		GameBoardView board = game.Board();
		MyTurn(game, board);
		int before = server.Received.Count;
		// gameDropRequest only opens a question. Nothing is sent until Yes is pressed on the
		// dashboard's message dialog.
		board.gameDropRequest();
		game.Wait(0.2f);
		Assert.DoesNotContain(server.Received.Skip(before), r => r.Cmd == "DROP_GAME");
		Yes(UnityEngine.Object.FindObjectOfType<DashboardView>().dialogMessage);
		Sent(game, "DROP_GAME", before);
		game.Until(() => board.GetComponent<DialogsGamePlay>().dialogResult.activeSelf && Rows(board).Count == 2, "the result");
		// Two result rows, one for each seat: the dropping player and the robot, which wins.
		TableResultRowView drop = Rows(board).Single(r => r.resultText.text == "Drop");
		Assert.Equal("20", drop.counts.text);
		// The drop row hides the panel holding its cards: its cardsContainer's parent is inactive.
		Assert.False(drop.cardsContainer.transform.parent.gameObject.activeSelf);
		TableResultRowView robot = Rows(board).Single(r => r.resultText.text == "Winner");
		Assert.Equal("0", robot.counts.text);
		Assert.True(robot.resultWin.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DeclaresMeldsIntoTheHangersSeesTheResultAndTheCountdownAndLeaves()
	{
		Game game = NewPlayer().JoinFunTable("500", 1);
		GameBoardView board = game.Board();
		GameBoardController controller = board.GetComponent<GameBoardController>();
		MyTurn(game, board);
		board.sort();
		game.Wait(1);
		int before = server.Received.Count;
		board.pickDeckCard();
		game.Until(() => Hand(board).Count == 14, "the picked card in the hand");

		// The finish card: selected, put on the finish slot and confirmed, it goes as the show.
		GameObject finish = Hand(board)[0];
		// After the sort and the pick, the hand's first card is the one used to finish.
		Click(finish);
		board.showCardRequest();
		game.Wait(0.5f);
		Yes(controller.dialogGames.dialogConfirmMessage);
		ReceivedRecord show = Sent(game, "FINISH_PLAYER_TURN", before);
		Assert.Equal("TRUE", show.Params.GetUtfString("IS_SHOW"));
		Assert.Equal(finish.GetComponent<CardProperty>().index, show.Params.GetSFSObject("DISCARDED_CARD").GetUtfString("CARD_INDEX"));
		// The hangers container appears once the show has gone out.
		game.Until(() => board.showCardsContainer.activeSelf, "the hangers");

		// The groups go into the four hangers; the rest is sent with them, 13 cards in all.
		List<List<string>> groups = Groups(board).Where(g => !g.Contains(finish.name)).ToList();
		// Each call melds into the next hanger, four calls for four hangers.
		for (int i = 0; i < 4; i++)
			board.meldGroup1();
		game.Wait(0.5f);
		// SendGroups returns the count from before its send, so the RESULT_CARD it caused is
		// looked up from there.
		before = SendGroups(game, board);
		List<List<string>> sent = Groups(Sent(game, "RESULT_CARD", before).Params);
		// Thirteen cards: the 14 held after the pick, less the finish card.
		Assert.Equal(13, sent.Sum(g => g.Count));

		// Validation, then the result with each player's cards, then the next game's countdown.
		game.Until(() => controller.getGameState() == 9, "the validation");
		// Game states 9 and then 13 are awaited in turn, and the result rows are read only once
		// the second is reached.
		game.Until(() => controller.getGameState() == 13 && Rows(board).Count == 2, "the result");
		TableResultRowView mine = Rows(board).Single(r => r.resultText.text == "Winner");
		Assert.Equal("0", mine.counts.text);
		// The winner's cards are shown: the parent of cardsContainer is active and holds more than
		// the container itself.
		Assert.True(mine.cardsContainer.transform.parent.gameObject.activeSelf);
		Assert.True(mine.cardsContainer.transform.parent.childCount > 1);
		TableResultRowView robot = Rows(board).Single(r => r.resultText.text == "Lost");
		Assert.True(int.Parse(robot.counts.text) > 0);
		game.Until(() => Result(board).timerValues.text.StartsWith("Next game starts in"), "the countdown");

		// Leave from the result.
		before = server.Received.Count;
		// The window counts as closed once no GameBoardController remains in the scene.
		controller.leaveTable();
		game.Until(() => UnityEngine.Object.FindObjectOfType<GameBoardController>() == null, "the window closed");
		Assert.Empty(Engine.errors);
	}

	/// <summary>Sends the hand's groups with the board's Send, confirmed; gives the count of what reached the server before.</summary>
	int SendGroups(Game game, GameBoardView board)
	{
		int before = server.Received.Count;
		// requestResultCard first opens a confirm dialog. The short wait lets it appear before Yes
		// is pressed.
		board.requestResultCard();
		game.Wait(0.2f);
		Yes(board.GetComponent<GameBoardController>().dialogGames.dialogConfirmMessage);
		return before;
	}

	Game NewPlayer()
	{
		// players is static, so each new player in the run gets a fresh numbered name.
		Me = "player" + ++players;
		// SignedUp creates the account rather than logging into an existing one.
		return new Game().SignedUp(Me);
	}

	static int players;

	[Fact]
	public void RefusesAJokerFromTheDiscardPileAndSendsNoGroupsShortOfThirteen()
	{
		Game game = new Game().LoggedIn(Me, Me + "123").JoinFunTable();
		GameBoardView board = game.Board();
		GameBoardController controller = board.GetComponent<GameBoardController>();
		MyTurn(game, board);
		board.pickDeckCard();
		game.Until(() => Hand(board).Count == 14, "the pick");
		Click(Hand(board)[0]);
		board.discardCard();
		game.Until(() => Hand(board).Count == 13, "the discard");
		MyTurn(game, board);

		// A joker on top of the pile (a printed one, then one of the dealt joker's rank) is not picked.
		int before = server.Received.Count;
		string top = controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE");
		// The rank is the dummy card's resource value without its first character, the suit by the
		// sort test's reading. A value "D07", for instance, gives "07".
		string rank = controller.getDummyCard().GetUtfString("CARD_RESOURCE_VALUE").Substring(1);
		// Two cards are tried: J01, then the dummy's rank in another suit, S for rank 01 and H for
		// any other. Rewriting the top discard's value in place makes the client see it on the
		// pile without any server event.
		foreach (string joker in new[] { "J01", (rank == "01" ? "S" : "H") + rank })
		{
			controller.getLastDiscardedCard().PutUtfString("CARD_RESOURCE_VALUE", joker);
			board.pickDiscardCard();
			game.Wait(0.5f);
			Assert.Equal(13, Hand(board).Count);
		}
		Assert.DoesNotContain(server.Received.Skip(before), r => r.Cmd == "CARD_PICKED_BY_USER");
		// The real value is put back so later reads see the actual pile.
		controller.getLastDiscardedCard().PutUtfString("CARD_RESOURCE_VALUE", top);

		// Groups are sent only when they hold the 13 cards.
		ISFSObject groups = new SFSObject();
		// A request in the RESULT_CARD shape, with six group arrays. The first array gets 12
		// cards.
		for (int k = 1; k <= 6; k++)
			groups.PutSFSArray("GROUP_" + k, new SFSArray());
		foreach (GameObject card in Hand(board).Take(12))
			groups.GetSFSArray("GROUP_1").AddSFSObject(card.GetComponent<CardProperty>().getData());
		before = server.Received.Count;
		controller.requestResultCard(groups);
		game.Wait(0.5f);
		// With 12 cards nothing is sent. Adding the 13th to GROUP_2 then makes the request go.
		Assert.DoesNotContain(server.Received.Skip(before), r => r.Cmd == "RESULT_CARD");
		groups.GetSFSArray("GROUP_2").AddSFSObject(Hand(board)[12].GetComponent<CardProperty>().getData());
		controller.requestResultCard(groups);
		Assert.Equal(13, Groups(Sent(game, "RESULT_CARD", before).Params).Sum(g => g.Count));

		// Sending a hand of more groups than the six sent: the dialog closes and nothing goes.
		while (Groups(board).Count < 7)
		{
			// Each pass selects the first card sitting in a group of two or more and makes a group
			// of it, until seven groups show.
			Click(Hand(board).First(c => c.transform.parent.childCount > 1));
			board.makeGroup();
			game.Wait(0.2f);
		}
		// Seven groups are more than the six group arrays, so even the confirmed send puts out no
		// RESULT_CARD.
		before = SendGroups(game, board);
		game.Wait(0.5f);
		Assert.DoesNotContain(server.Received.Skip(before), r => r.Cmd == "RESULT_CARD");
		Assert.Empty(Engine.errors);
	}
}
