using System;
using System.Collections.Generic;
using System.Linq;
using Server;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Jobs 15 to 19: a hand played at the table window opened by joining a fun table, against the dealer and its robot.
[Collection("server")]
public class TableTests : IDisposable
{
	readonly GameServer server;
	readonly DealerTimes saved = new DealerTimes();

	public TableTests(ServerFixture fixture)
	{
		server = fixture.Server;
		ApplicationModel.gameBoards = 0;
		Copy(server.DealerTimes, saved);
		server.DealerTimes.Scale(0.2);
		server.DealerTimes.TurnSeconds = 30;
	}

	public void Dispose()
	{
		Copy(saved, server.DealerTimes);
	}

	static void Copy(DealerTimes from, DealerTimes to)
	{
		foreach (var p in typeof(DealerTimes).GetProperties())
			p.SetValue(to, p.GetValue(from));
	}

	static List<GameObject> Hand(GameBoardView board)
	{
		List<GameObject> cards = new List<GameObject>();
		Transform groups = board.unvisibleDestination.transform.parent;
		for (int i = 0; i < groups.childCount; i++)
			for (int j = 0; j < groups.GetChild(i).childCount; j++)
				if (IsCard(groups.GetChild(i).GetChild(j)))
					cards.Add(groups.GetChild(i).GetChild(j).gameObject);
		return cards;
	}

	// The seat lookups by name (resetView, resetUserTimer) leave a blank CardsContainer and TimerImage in the hand's template.
	static bool IsCard(Transform t)
	{
		return t.name != "CardsContainer" && t.name != "TimerImage";
	}

	static string Seat(GameBoardController controller, int i)
	{
		return controller.playerSeat[i].GetComponent<GameUserView>().getUserName();
	}

	static void Click(GameObject card)
	{
		card.GetComponent<CardClick>().OnPointerClick(new PointerEventData(EventSystem.current));
	}

	/// <summary>Waits for the player's turn with his 13 cards settled.</summary>
	static void MyTurn(Game game, GameBoardView board)
	{
		GameBoardController controller = board.GetComponent<GameBoardController>();
		game.Until(() => controller.getDeckCardForPick() != null && controller.getDeckCardForPick().GetUtfString("USER_NAME") == "alice" && Hand(board).Count == 13, "alice's turn");
		game.Wait(1);
	}

	ReceivedRecord Sent(Game game, string cmd, int after)
	{
		ReceivedRecord found = null;
		game.Until(() => (found = server.Received.Skip(after).LastOrDefault(r => r.Cmd == cmd && r.User == "alice")) != null, cmd);
		return found;
	}

	/// <summary>The scripts' exceptions, but for job 22's settings view (its toggles are not in the window yet).</summary>
	static List<Exception> Errors()
	{
		return Engine.errors.Where(e => !e.StackTrace.Contains("SettingView.setSetting")).ToList();
	}

	[Fact]
	public void DealsThirteenCardsIntoTheHandWithSeatsDealerJokerAndOpenCard()
	{
		Game game = new Game().LoggedIn("alice", "alice123").JoinFunTable();
		GameBoardView board = game.Board();
		GameBoardController controller = board.GetComponent<GameBoardController>();
		game.Until(() => Hand(board).Count == 13 && board.rightCardOpen.transform.childCount > 0 && board.leftCardOpen.transform.childCount > 0, "the deal");
		game.Wait(2);
		Assert.Equal("alice", Seat(controller, 0));
		Assert.Equal("Robot", Seat(controller, 3));
		Assert.Single(new[] { 0, 3 }, i => controller.playerSeat[i].GetComponent<GameUserView>().dealer.activeSelf);
		GameObject[] cut = board.GetComponent<CutForSeatView>().cardsDestination;
		Assert.StartsWith("sm/", cut[0].GetComponent<Image>().sprite.name);
		Assert.StartsWith("sm/", cut[3].GetComponent<Image>().sprite.name);
		List<GameObject> hand = Hand(board);
		Assert.Equal(13, hand.Select(c => c.GetComponent<CardProperty>().index).Distinct().Count());
		Assert.All(hand, c => Assert.Equal("sm/" + c.name, c.GetComponent<Image>().sprite.name));
		Assert.Equal(controller.getDummyCard().GetUtfString("CARD_RESOURCE_VALUE"), board.rightCardOpen.transform.GetChild(0).name);
		GameObject open = board.leftCardOpen.transform.GetChild(0).gameObject;
		Assert.Equal("sm/" + open.name, open.GetComponent<Image>().sprite.name);
		Assert.Empty(Errors());
	}

	[Fact]
	public void PicksFromDeckDiscardsByButtonSeesTheRobotAndDiscardsByDrag()
	{
		Game game = new Game().LoggedIn("alice", "alice123").JoinFunTable();
		GameBoardView board = game.Board();
		GameBoardController controller = board.GetComponent<GameBoardController>();
		MyTurn(game, board);
		int before = server.Received.Count;
		board.pickDeckCard();
		Assert.Equal("DECK_LOCALION", Sent(game, "CARD_PICKED_BY_USER", before).Params.GetUtfString("CARD_LOCATION"));
		game.Until(() => Hand(board).Count == 14, "the picked card in the hand");
		GameObject card = Hand(board)[0];
		Click(card);
		board.discardCard();
		ReceivedRecord finish = Sent(game, "FINISH_PLAYER_TURN", before);
		Assert.Equal(card.GetComponent<CardProperty>().index, finish.Params.GetSFSObject("DISCARDED_CARD").GetUtfString("CARD_INDEX"));
		Assert.Equal("FALSE", finish.Params.GetUtfString("IS_SHOW"));
		game.Until(() => Hand(board).Count == 13, "the discard gone from the hand");

		// The robot picks and discards; its discard is shown on the open pile and the turn comes back.
		MyTurn(game, board);
		string robotDiscard = controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE");
		Assert.Equal("Robot", controller.getLastDiscardedCard().GetUtfString("USER_NAME"));
		game.Until(() => board.leftCardOpen.transform.childCount > 0 && board.leftCardOpen.transform.GetChild(board.leftCardOpen.transform.childCount - 1).name == robotDiscard, "the robot's discard on the pile");

		before = server.Received.Count;
		board.pickDeckCard();
		game.Until(() => Hand(board).Count == 14, "the second pick");
		GameObject dragged = Hand(board)[3];
		DragOrderObject drag = dragged.GetComponent<DragOrderObject>();
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		drag.OnBeginDrag(pointer);
		board.leftCardOpen.GetComponent<DragDiscardContainer>().OnDrop(pointer);
		drag.OnEndDrag(pointer);
		finish = Sent(game, "FINISH_PLAYER_TURN", before);
		Assert.Equal(dragged.GetComponent<CardProperty>().index, finish.Params.GetSFSObject("DISCARDED_CARD").GetUtfString("CARD_INDEX"));
		game.Until(() => Hand(board).Count == 13, "the dragged card gone from the hand");
		Assert.Empty(Errors());
	}
}
