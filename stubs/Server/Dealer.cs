// Stand-in of the game server: the dealer of one table: seats (a robot sits with a player who is alone), cut for seats, the deal, turns, drop, declare, the result and the next game. It does not judge melds: the declarer wins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Sfs2X.Entities.Data;

namespace Server
{
	// The lobby's entry point, called from its handlers (so under the server lock):
	//   Dealer dealer = server.Dealers.Open(table);
	//   ... send the JOIN_ROOM answer (it opens the client's table window), then
	//   if (!dealer.Sit(session, tableChips)) { the table is full }
	//   decimal chipsBack = dealer.Leave(session);   (LEAVE_ROOM; the chips left at the seat)
	// Every event the dealer sends carries ROOM_NAME (and GAME_CATEGORY_TYPE "TOURNAMENT" with
	// TOURNAMENT_ID when TournamentId is set), the keys the client's GameEventsFilter routes by.
	internal sealed class Dealer
	{
		private const string RobotName = "Robot";
		private const int FirstDrop = 20;
		private const int MiddleDrop = 40;
		// CURRENT_GAME_STATE as the client numbers it, by phase: 0 waiting for players (and again
		// once the game is over), 1 waiting for the start, 2 cut for seat, 3 dealt, 5 turns,
		// 10 show, 9 validating.
		private static readonly int[] States = { 0, 1, 2, 3, 5, 10, 9, 0 };

		private static int lastGameId = 100000;

		private readonly GameServer server;
		private readonly List<Seat> seats = new List<Seat>();
		private Phase phase = Phase.Waiting;
		// The seats dealt into the game under way or just ended, in turn order; players who left
		// stay here until the next deal.
		private List<Seat> dealt = new List<Seat>();
		private List<Card> deck = new List<Card>();
		private readonly List<Card> pile = new List<Card>();
		private readonly Dictionary<Card, string> discardedBy = new Dictionary<Card, string>();
		private Card joker;
		private Card finishCard;
		private Seat dealer;
		private Seat turn;
		private Seat declarer;
		private string gameId;
		// Chips paid by players who dropped or left, for the winner.
		private decimal pot;
		private Timer timer;
		private int timerGeneration;
		// When the step under way and the game under way began.
		private DateTime stepStarted;
		private DateTime dealtAt;

		internal Dealer(GameServer server, Table table)
		{
			this.server = server;
			Room = table;
			RoomName = table.Name;
			GameSubType = table.Group.SubType;
			Bet = table.Group.Bet;
			MaxPlayers = Math.Max(2, table.Group.MaxPlayers);
		}

		private enum Phase
		{
			Waiting,
			Starting,
			Cutting,
			Dealing,
			Playing,
			Showing,
			Validating,
			Result
		}

		// The lobby's room this dealer plays at; its State follows the game.
		internal Table Room { get; }
		internal string RoomName { get; }
		// PRJ, GUN: a loser pays count x Bet from his table chips to the winner. 101, 201, BT...:
		// counts add up (the result's total column shows them) and chips stay.
		internal string GameSubType { get; }
		internal decimal Bet { get; }
		internal int MaxPlayers { get; }
		// Set for a tournament's table: the client then routes its events by TOURNAMENT_ID.
		internal string TournamentId { get; set; }

		private DealerTimes Times
		{
			get { return server.DealerTimes; }
		}

		private bool PaysChips
		{
			get { return GameSubType != "101" && GameSubType != "201" && (GameSubType == null || !GameSubType.Contains("BT")); }
		}

		private bool Running
		{
			get { return phase >= Phase.Cutting && phase <= Phase.Validating; }
		}

		private int CutValue
		{
			get { return joker == null ? 0 : joker.Value; }
		}

		// Seats the player with his table chips. A player alone gets WAITING_FOR_PLAYER and, after
		// a while, the robot; two or more start the countdown; one who sits while a game is on
		// waits for the next deal. One seat per account: an account seated from another
		// connection stands up there (as Leave) and brings its chips along. False when the table
		// is full; true (and nothing changes) when this connection is seated already.
		internal bool Sit(Session session, decimal tableChips)
		{
			string name = NameOf(session);
			Seat seat = seats.FirstOrDefault(s => !s.Robot && s.Name == name);
			if (seat != null && seat.Session == session)
			{
				return true;
			}
			decimal carried = seat == null ? 0m : Leave(seat.Session);
			// The robot gives its seat up to a second player, except in a game.
			Seat robot = seats.FirstOrDefault(s => s.Robot);
			bool robotStands = robot != null && !Running;
			if (seats.Count - (robotStands ? 1 : 0) >= MaxPlayers)
			{
				Say("full, " + name + " is not seated");
				return false;
			}
			if (robotStands)
			{
				seats.Remove(robot);
			}
			seat = new Seat
			{
				Session = session,
				Name = name,
				UserId = session.Account == null ? "0" : session.Account.Id,
				Level = session.Account == null ? "1" : session.Account.Level,
				Chips = tableChips + carried,
			};
			seats.Add(seat);
			Say(name + " sits down with " + Account.Amount(tableChips));
			if (phase == Phase.Waiting || phase == Phase.Starting)
			{
				if (TournamentId != null)
				{
					// A tournament's table deals at once, the robot beside a player who is alone.
					if (seats.Count == 1)
					{
						SeatRobot();
					}
					Deal();
				}
				else if (seats.Count >= 2)
				{
					StartCountdown();
				}
				else
				{
					ToWaiting();
				}
			}
			else
			{
				Send(seat, TableEvents.WAITING_FOR_PLAYER, WaitingForPlayer("A game is on at this table. You are dealt in the next one."));
			}
			return true;
		}

		// Stands the player up and returns the chips left at his seat (0 when he has no seat). In a
		// game he counts as dropped (paying for it) and the others get PLAYER_LEAVED.
		internal decimal Leave(Session session)
		{
			Seat seat = seats.FirstOrDefault(s => s.Session == session);
			if (seat == null)
			{
				return 0m;
			}
			Stand(seat);
			return seat.Chips;
		}

		// The connection seated under the account's name (closed or not), or null.
		internal Session SessionOf(string name)
		{
			Seat seat = seats.FirstOrDefault(s => !s.Robot && s.Name == name);
			return seat == null ? null : seat.Session;
		}

		internal bool IsSeated(Session session)
		{
			return session != null && Mine(session) != null;
		}

		// CARD_PICKED_BY_USER: CARD_LOCATION "DECK_LOCALION" (the closed deck's top card, the one
		// PICKED_CARD showed) or "DISCARD_LOCALION" (the open pile's top card).
		internal void Pick(Session session, ISFSObject p)
		{
			Seat seat = Mine(session);
			if (seat == null || phase != Phase.Playing || turn != seat || seat.Picked)
			{
				Say(NameOf(session) + ": pick refused, not his turn to pick");
				return;
			}
			string location = p.GetUtfString(TableKeys.CARD_LOCATION);
			if (location == TableValues.DISCARD_LOCALION && pile.Count > 0)
			{
				Card card = pile[pile.Count - 1];
				pile.RemoveAt(pile.Count - 1);
				Take(seat, card, location);
			}
			else if (location == TableValues.DECK_LOCALION && deck.Count > 0)
			{
				Take(seat, PopDeck(), location);
			}
			else
			{
				Say(seat.Name + ": pick refused, CARD_LOCATION " + location);
			}
		}

		// FINISH_PLAYER_TURN: DISCARDED_CARD (the card, found by its CARD_INDEX in the hand) and
		// IS_SHOW "TRUE" to declare with it as the finish card, the rest of the hand in GROUP_1..6.
		internal void Finish(Session session, ISFSObject p)
		{
			Seat seat = Mine(session);
			if (seat == null || phase != Phase.Playing || turn != seat || !seat.Picked)
			{
				Say(NameOf(session) + ": discard refused, not his turn to discard");
				return;
			}
			ISFSObject data = p.GetSFSObject(TableKeys.DISCARDED_CARD);
			string index = data == null ? null : data.GetUtfString(TableKeys.CARD_INDEX);
			Card card = seat.Hand.FirstOrDefault(c => c.Index == index);
			if (card == null)
			{
				Say(seat.Name + ": discard refused, card " + index + " is not in his hand");
				return;
			}
			seat.Hand.Remove(card);
			string show = p.GetUtfString(TableKeys.IS_SHOW);
			if (show != null && show.Contains(TableValues.TRUE))
			{
				Declare(seat, card, ReadGroups(p, seat.Hand));
			}
			else
			{
				Discard(seat, card);
			}
		}

		// DROP_GAME: the player gives up the game under way.
		internal void Drop(Session session)
		{
			Seat seat = Mine(session);
			if (seat == null || (phase != Phase.Dealing && phase != Phase.Playing) || !seat.InGame || seat.Out)
			{
				Say(NameOf(session) + ": drop refused, not in a game");
				return;
			}
			Out(seat, TableEvents.PLAYER_DROP);
		}

		// RESULT_CARD: the hand as the player has grouped it (GROUP_1..6 holding exactly his
		// cards); kept for his count. Answer RESULT_CARD: OPCODE ("200" when the groups were
		// taken, "400" otherwise), RESULT_MESSAGE, ROOM_NAME (the client only logs it). After
		// REQUSET_SHOW_CARD it is the declarer's show, and validation starts.
		internal void Arrange(Session session, ISFSObject p)
		{
			Seat seat = Mine(session);
			List<List<Card>> groups = null;
			if (seat != null && seat.InGame && !seat.Out && phase != Phase.Validating && phase != Phase.Result)
			{
				groups = ReadGroups(p, seat.Hand);
			}
			ISFSObject answer = AccountHandler.Result(groups != null ? Opcodes.OK : Opcodes.BAD_REQUEST, groups != null ? "Cards kept." : "Those are not the cards in your hand.");
			answer.PutUtfString(TableKeys.ROOM_NAME, RoomName);
			session.SendExtension(TableCommands.RESULT_CARD, answer);
			if (groups == null)
			{
				return;
			}
			seat.Groups = groups;
			if (phase == Phase.Showing && seat == declarer)
			{
				Validate();
			}
		}

		// DISCARDED_CARDS: the cards the named player discarded in this game.
		internal ISFSArray DiscardsOf(string userName)
		{
			Seat seat = dealt.FirstOrDefault(s => s.Name == userName);
			ISFSArray list = new SFSArray();
			foreach (Card card in seat == null ? new List<Card>() : seat.Discards)
			{
				list.AddSFSObject(PileCard(card));
			}
			return list;
		}

		// The GAME_RESULT of each game dealt at the table, oldest first (last hand, history).
		internal List<ISFSObject> Hands { get; } = new List<ISFSObject>();

		// The connections of the players seated now (the robot has none).
		internal IList<Session> Players()
		{
			return Humans(seats).Select(s => s.Session).ToList();
		}

		// Adds the chips to the player's table chips (a rebuy); returns his table chips.
		internal decimal AddChips(Session session, decimal chips)
		{
			Seat seat = Mine(session);
			seat.Chips += chips;
			return seat.Chips;
		}

		// A pool game's player goes on with the highest total of the others plus one; the players
		// get GAME_PLAYER_LIST_UPDATED. Returns his new total.
		internal int Rejoin(Session session)
		{
			Seat seat = Mine(session);
			seat.Total = seats.Where(s => s != seat).Select(s => s.Total).DefaultIfEmpty(0).Max() + 1;
			SendAll(Humans(seats), TableEvents.GAME_PLAYER_LIST_UPDATED, PlayerList());
			Say(seat.Name + " rejoins with a total of " + seat.Total);
			return seat.Total;
		}

		// The table as a window is built from it (the lobby's Describing hook): CURRENT_GAME_STATE,
		// GAME_USER_LIST and, once a game was dealt, GAME_UNIQUE_ID, DUMMY_CARD, DISCARDED_CARD (the
		// open pile's top card), STATE_TIMER (seconds into the step), TOTAL_GAME_TIMER (seconds since
		// the deal), USER_CURRENT_GAME_COUNTER (the game's number at the table) and WIN_PRIZE. A
		// player seated here also gets his cards as he last grouped them in
		// DISCONNECTED_USER_CARD_GROUPS, and his seat follows this connection (a reconnection). A
		// spectator is sent GAME_PLAYER_LIST_UPDATED a moment after the answer has opened his
		// window, which draws the game there.
		internal void Describe(Session session, ISFSObject target)
		{
			Seat seat = seats.FirstOrDefault(s => !s.Robot && s.Name == NameOf(session));
			target.PutUtfString(Keys.CURRENT_GAME_STATE, Text(Room.State));
			target.PutSFSArray(TableKeys.GAME_USER_LIST, UserList());
			if (seat == null)
			{
				ISFSObject list = PlayerList();
				server.AfterAnswer(() => session.SendExtension(TableEvents.GAME_PLAYER_LIST_UPDATED, list));
			}
			else
			{
				seat.Session = session;
				target.PutSFSObject(TableKeys.DISCONNECTED_USER_CARD_GROUPS, Groups(GroupsOf(seat)));
			}
			if (joker == null)
			{
				return;
			}
			target.PutUtfString(TableKeys.GAME_UNIQUE_ID, gameId);
			target.PutSFSObject(TableKeys.DUMMY_CARD, joker.ToSFSObject());
			target.PutSFSObject(TableKeys.DISCARDED_CARD, PileCard(pile[pile.Count - 1]));
			target.PutUtfString(TableKeys.STATE_TIMER, Text((int)(DateTime.UtcNow - stepStarted).TotalSeconds));
			target.PutUtfString(TableKeys.TOTAL_GAME_TIMER, Text((int)(DateTime.UtcNow - dealtAt).TotalSeconds));
			target.PutUtfString(TableKeys.USER_CURRENT_GAME_COUNTER, Text(Hands.Count + (Running ? 1 : 0)));
			target.PutUtfString(Keys.WIN_PRIZE, TableGroup.Number(Room.Group.WinPrize));
		}

		// Sends the player the last table event he was sent again (after a reconnection).
		internal void SendLast(Session session)
		{
			Seat seat = Mine(session);
			if (seat.LastEvent != null)
			{
				Send(seat, seat.LastEvent, seat.LastParams);
			}
		}

		private void Stand(Seat seat)
		{
			seats.Remove(seat);
			seat.Left = true;
			Say(seat.Name + " stands up");
			if (Running && seat.InGame && !seat.Out)
			{
				Out(seat, TableEvents.PLAYER_LEAVED);
			}
			if (!seats.Any(s => !s.Robot))
			{
				Reset();
			}
			else if (phase == Phase.Starting)
			{
				if (seats.Count >= 2)
				{
					StartCountdown();
				}
				else
				{
					ToWaiting();
				}
			}
		}

		private void SetPhase(Phase next)
		{
			phase = next;
			Room.State = States[(int)next];
		}

		private void Reset()
		{
			CancelTimer();
			seats.Clear();
			dealt = new List<Seat>();
			SetPhase(Phase.Waiting);
			dealer = null;
			turn = null;
			declarer = null;
			pot = 0m;
			Say("empty, the dealer waits");
		}

		// WAITING_FOR_PLAYER to everyone seated; a player alone gets the robot after a while.
		private void ToWaiting()
		{
			CancelTimer();
			SetPhase(Phase.Waiting);
			foreach (Seat seat in Humans(seats))
			{
				Send(seat, TableEvents.WAITING_FOR_PLAYER, WaitingForPlayer(null));
			}
			if (seats.Count == 1 && seats.Count < MaxPlayers)
			{
				Schedule(Times.RobotJoinSeconds, AddRobot);
			}
		}

		private void AddRobot()
		{
			DropClosed();
			if (phase != Phase.Waiting || seats.Count != 1 || seats[0].Robot)
			{
				return;
			}
			SeatRobot();
			StartCountdown();
		}

		private void SeatRobot()
		{
			string name = RobotName;
			for (int i = 2; seats.Any(s => s.Name == name); i++)
			{
				name = RobotName + i;
			}
			seats.Add(new Seat { Robot = true, Name = name, UserId = "0", Level = "1", Chips = Math.Max(seats[0].Chips, HandCount.Max * Bet) });
			Say(name + " sits down");
		}

		// WAITING_FOR_GAME_TO_START to everyone seated, then the cut for seats.
		private void StartCountdown()
		{
			SetPhase(Phase.Starting);
			foreach (Seat seat in Humans(seats))
			{
				ISFSObject p = Table();
				p.PutSFSArray(TableKeys.GAME_USER_LIST, UserList());
				p.PutUtfString(TableKeys.STATE_TIMER, "0");
				p.PutUtfString(TableKeys.STATE_MODE_MAX_TIME, Text(Times.StartSeconds));
				Send(seat, TableEvents.WAITING_FOR_GAME_TO_START, p);
			}
			Say("the game starts in " + Times.StartSeconds + " s");
			Schedule(Times.StartSeconds, Begin);
		}

		private void Begin()
		{
			if (DropClosed() || phase != Phase.Starting)
			{
				return;
			}
			Cut();
		}

		// CUT_FOR_SEAT: a card for each seated player (in the order of the list the players have),
		// the highest wins the toss and plays first; the seats follow the cut and the last one
		// deals.
		private void Cut()
		{
			SetPhase(Phase.Cutting);
			gameId = NewGameId();
			List<Card> cards = Card.Deck(Random.Shared);
			for (int i = 0; i < seats.Count; i++)
			{
				seats[i].CutCard = cards[i];
			}
			List<Seat> order = seats.OrderByDescending(s => s.CutCard.Value).ThenByDescending(s => s.CutCard.SuitNumber).ToList();
			ISFSObject p = Table();
			p.PutUtfString(TableKeys.GAME_UNIQUE_ID, gameId);
			p.PutUtfString(TableKeys.USER_NAME, order[0].Name);
			p.PutSFSArray(TableKeys.CARD_LIST_CUT_FOR_SEAT, Card.ToSFSArray(seats.Select(s => s.CutCard)));
			p.PutSFSObject(TableKeys.SELECTED_CARD_CUT_FOR_SEAT, order[0].CutCard.ToSFSObject());
			SendAll(Humans(seats), TableEvents.CUT_FOR_SEAT, p);
			seats.Clear();
			seats.AddRange(order);
			dealer = seats[seats.Count - 1];
			Say("cut for seats: " + string.Join(", ", seats.Select(s => s.Name + " " + s.CutCard.Resource)) + "; " + dealer.Name + " deals");
			Schedule(Times.CutSeconds, Deal);
		}

		// GAME_PLAYER_LIST_UPDATED (seats, dealer, chips), then DISTRIBUTE_CARD to each player with
		// his own 13 cards, the joker card and the open card.
		private void Deal()
		{
			DropClosed();
			if (seats.Count < 2)
			{
				ToWaiting();
				return;
			}
			SetPhase(Phase.Dealing);
			if (gameId == null)
			{
				gameId = NewGameId();
			}
			if (dealer == null || !seats.Contains(dealer))
			{
				dealer = seats[seats.Count - 1];
			}
			int first = (seats.IndexOf(dealer) + 1) % seats.Count;
			dealt = seats.Skip(first).Concat(seats.Take(first)).ToList();
			dealtAt = DateTime.UtcNow;
			List<Card> shoe = Card.Shoe(Random.Shared);
			foreach (Seat seat in dealt)
			{
				seat.StartGame(Times.Lives);
			}
			for (int round = 0; round < 13; round++)
			{
				foreach (Seat seat in dealt)
				{
					seat.Hand.Add(Pop(shoe));
				}
			}
			joker = Pop(shoe);
			pile.Clear();
			discardedBy.Clear();
			AddToPile(Pop(shoe), TableValues.NONE_USER);
			deck = shoe;
			finishCard = null;
			declarer = null;
			turn = null;
			pot = 0m;
			SendAll(Humans(dealt), TableEvents.GAME_PLAYER_LIST_UPDATED, PlayerList());
			foreach (Seat seat in Humans(dealt))
			{
				ISFSObject p = Table();
				p.PutUtfString(TableKeys.GAME_UNIQUE_ID, gameId);
				p.PutSFSArray(TableKeys.CARD_LIST_FOR_PLAY, Card.ToSFSArray(seat.Hand));
				p.PutSFSObject(TableKeys.DUMMY_CARD, joker.ToSFSObject());
				p.PutSFSObject(TableKeys.DISCARDED_CARD, PileCard(pile[0]));
				p.PutUtfString(TableKeys.CLOSE_DECK_CARD_SIZE, Text(deck.Count));
				Send(seat, TableEvents.DISTRIBUTE_CARD, p);
			}
			Say("game " + gameId + " dealt by " + dealer.Name + "; joker " + joker.Resource + ", open card " + pile[0].Resource);
			Schedule(Times.DealSeconds, () => StartTurn(dealt.First(s => !s.Out)));
		}

		// PLAYER_TURN to every player of the game. PICKED_CARD says whose turn it is (USER_NAME);
		// for that player it is also the closed deck's top card, the one a deck pick gives him.
		// DISCARDED_CARD is the open pile's top card with USER_NAME of who discarded it.
		private void StartTurn(Seat seat)
		{
			SetPhase(Phase.Playing);
			turn = seat;
			seat.Picked = false;
			seat.LastPicked = null;
			if (deck.Count == 0)
			{
				Refill();
			}
			if (pile.Count == 0)
			{
				AddToPile(PopDeck(), TableValues.NONE_USER);
			}
			foreach (Seat to in Humans(dealt))
			{
				ISFSObject p = Table();
				p.PutUtfString(TableKeys.GAME_UNIQUE_ID, gameId);
				p.PutUtfString(TableKeys.USER_NAME, seat.Name);
				p.PutUtfString(TableKeys.STATE_MODE, TableValues.DEFAULT_USER_TURN_TIMER);
				p.PutUtfString(TableKeys.PLAYER_TURN_TIME_OUT, Text(Times.TurnSeconds));
				p.PutUtfString(TableKeys.CURRENT_STATE_MODE_TIME, "0");
				p.PutUtfString(TableKeys.PLAYER_REMAINING_LIFE_COUNT, Text(seat.Lives));
				p.PutUtfString(TableKeys.IS_CARD_PICKED, TableValues.FALSE);
				p.PutUtfString(TableKeys.CLOSE_DECK_CARD_SIZE, Text(deck.Count));
				ISFSObject picked = to == seat ? deck[deck.Count - 1].ToSFSObject() : new SFSObject();
				picked.PutUtfString(TableKeys.USER_NAME, seat.Name);
				p.PutSFSObject(TableKeys.PICKED_CARD, picked);
				p.PutSFSObject(TableKeys.DISCARDED_CARD, PileCard(pile[pile.Count - 1]));
				Send(to, TableEvents.PLAYER_TURN, p);
			}
			if (seat.Robot)
			{
				Schedule(Times.RobotSeconds, RobotPick);
			}
			else
			{
				Schedule(Times.TurnSeconds, TurnTimeout);
			}
		}

		// CARD_PICKED_BY_USER to every player of the game: USER_NAME, CARD_LOCATION and the closed
		// deck's size after the pick (not the card itself).
		private void Take(Seat seat, Card card, string location)
		{
			seat.Hand.Add(card);
			seat.Picked = true;
			seat.PickedAny = true;
			seat.LastPicked = card;
			ISFSObject p = Table();
			p.PutUtfString(TableKeys.GAME_UNIQUE_ID, gameId);
			p.PutUtfString(TableKeys.USER_NAME, seat.Name);
			p.PutUtfString(TableKeys.CARD_LOCATION, location);
			p.PutUtfString(TableKeys.CLOSE_DECK_CARD_SIZE, Text(deck.Count));
			SendAll(Humans(dealt), TableEvents.CARD_PICKED_BY_USER, p);
			Say(seat.Name + " picks " + card.Resource + (location == TableValues.DECK_LOCALION ? " from the deck" : " from the open pile"));
		}

		private void Discard(Seat seat, Card card)
		{
			AddToPile(card, seat.Name);
			seat.Discards.Add(card);
			Say(seat.Name + " discards " + card.Resource);
			StartTurn(Next(seat));
		}

		// The turn ran out: a missed turn costs a life and the dealer plays it (a deck pick unless
		// he picked, then that card goes); with no life left he is dropped.
		private void TurnTimeout()
		{
			Seat seat = turn;
			if (seat.Session != null && seat.Session.IsClosed)
			{
				StandLost(seat);
				return;
			}
			if (seat.Lives == 0)
			{
				Say(seat.Name + " has no missed turn left, dropped");
				Out(seat, TableEvents.PLAYER_DROP);
				return;
			}
			seat.Lives--;
			if (!seat.Picked)
			{
				Take(seat, PopDeck(), TableValues.DECK_LOCALION);
			}
			Card card = seat.LastPicked;
			seat.Hand.Remove(card);
			Discard(seat, card);
		}

		private void RobotPick()
		{
			Take(turn, PopDeck(), TableValues.DECK_LOCALION);
			Schedule(Times.RobotSeconds, RobotDiscard);
		}

		// The robot discards its highest loose card (not in a pure sequence, a set or its jokers).
		private void RobotDiscard()
		{
			Seat seat = turn;
			List<Card> loose = HandCount.Arrange(seat.Hand, CutValue).Last();
			if (loose.Count == 0)
			{
				loose = seat.Hand.Where(c => !c.IsJoker(CutValue)).ToList();
			}
			if (loose.Count == 0)
			{
				loose = seat.Hand;
			}
			Card card = loose.OrderByDescending(c => c.Points(CutValue)).ThenByDescending(c => c.Value).First();
			seat.Hand.Remove(card);
			Discard(seat, card);
		}

		// The player leaves the game (PLAYER_DROP or PLAYER_LEAVED to the others, with USER_NAME
		// and RESULT_TEXT "Drop" before his first pick, "Middle Drop" after); he pays his count at
		// once. The last player left in wins.
		private void Out(Seat seat, string eventName)
		{
			seat.Out = true;
			seat.Count = seat.PickedAny ? MiddleDrop : FirstDrop;
			seat.ResultText = seat.PickedAny ? "Middle Drop" : "Drop";
			Pay(seat);
			ISFSObject p = Table();
			p.PutUtfString(TableKeys.GAME_UNIQUE_ID, gameId);
			p.PutUtfString(TableKeys.USER_NAME, seat.Name);
			p.PutUtfString(TableKeys.RESULT_TEXT, seat.ResultText);
			SendAll(Humans(dealt), eventName, p);
			Say(seat.Name + (eventName == TableEvents.PLAYER_LEAVED ? " left the game (" : " drops (") + seat.ResultText + ")");
			if (seat == declarer)
			{
				// The declarer left before his show: the game goes on.
				declarer = null;
				AddToPile(finishCard, seat.Name);
				SetPhase(Phase.Playing);
			}
			List<Seat> left = dealt.Where(s => !s.Out).ToList();
			if (phase == Phase.Showing || phase == Phase.Validating)
			{
				return;
			}
			if (left.Count == 1)
			{
				End(left[0]);
			}
			else if (phase == Phase.Playing && turn == seat)
			{
				StartTurn(Next(seat));
			}
		}

		// In a game for chips the loser pays his count x Bet (as far as his table chips go) into
		// the pot the winner takes.
		private void Pay(Seat seat)
		{
			if (PaysChips)
			{
				decimal paid = Math.Min(seat.Count * Bet, seat.Chips);
				seat.Chips -= paid;
				seat.Won = -paid;
				pot += paid;
			}
		}

		// IS_SHOW: REQUSET_SHOW_CARD to the declarer (he melds into the hangers and sends his
		// cards with RESULT_CARD); his declared groups count if none come in time.
		private void Declare(Seat seat, Card card, List<List<Card>> groups)
		{
			SetPhase(Phase.Showing);
			declarer = seat;
			finishCard = card;
			seat.Groups = groups ?? new List<List<Card>> { seat.Hand.ToList() };
			ISFSObject p = Table();
			p.PutUtfString(TableKeys.GAME_UNIQUE_ID, gameId);
			p.PutUtfString(TableKeys.USER_NAME, seat.Name);
			p.PutUtfString(TableKeys.STATE_MODE_MAX_TIME, Text(Times.ShowSeconds));
			p.PutUtfString(TableKeys.CURRENT_STATE_MODE_TIME, "0");
			Send(seat, TableEvents.REQUSET_SHOW_CARD, p);
			Say(seat.Name + " declares with " + card.Resource);
			Schedule(Times.ShowSeconds, Validate);
		}

		// VALIDATING_CARDS to every player of the game (USER_NAME the declarer), then the result.
		private void Validate()
		{
			SetPhase(Phase.Validating);
			ISFSObject p = Table();
			p.PutUtfString(TableKeys.GAME_UNIQUE_ID, gameId);
			p.PutUtfString(TableKeys.USER_NAME, declarer.Name);
			p.PutUtfString(TableKeys.STATE_MODE_MAX_TIME, Text(Times.ValidateSeconds));
			p.PutUtfString(TableKeys.CURRENT_STATE_MODE_TIME, "0");
			SendAll(Humans(dealt), TableEvents.VALIDATING_CARDS, p);
			Seat winner = declarer;
			Schedule(Times.ValidateSeconds, () => End(winner));
		}

		// GAME_RESULT to every player of the game: the winner counts 0, a dropped player his drop,
		// the others their hand as grouped (the robot's as it arranges it). Then, after a pause,
		// WAITING_NEXT_GAME with the same rows and the countdown, then the next deal.
		private void End(Seat winner)
		{
			SetPhase(Phase.Result);
			turn = null;
			foreach (Seat seat in dealt)
			{
				if (seat == winner)
				{
					seat.Count = 0;
					seat.ResultText = "Winner";
				}
				else if (!seat.Out)
				{
					seat.Count = HandCount.Count(GroupsOf(seat), CutValue);
					seat.ResultText = "Lost";
					Pay(seat);
				}
				seat.Total += seat.Count;
				seat.InGame = false;
			}
			winner.Chips += pot;
			winner.Won = pot;
			pot = 0m;
			ISFSObject result = Result();
			Hands.Add(result);
			SendAll(Humans(dealt), TableEvents.GAME_RESULT, result);
			Say("game " + gameId + ": " + string.Join(", ", dealt.Select(s => s.Name + " " + s.ResultText + " " + s.Count)));
			Schedule(Times.ResultSeconds, WaitNextGame);
		}

		private void WaitNextGame()
		{
			ISFSObject p = Result();
			p.PutUtfString(TableKeys.WAITING_NEXT_GAME_TIME_OUT, Text(Times.NextGameSeconds));
			SendAll(Humans(dealt), TableEvents.WAITING_NEXT_GAME, p);
			Schedule(Times.NextGameSeconds, NextGame);
		}

		// The robot stands up when two players are seated; the deal passes to the next seat.
		private void NextGame()
		{
			DropClosed();
			if (phase != Phase.Result)
			{
				return;
			}
			Seat robot = seats.FirstOrDefault(s => s.Robot);
			if (robot != null && seats.Count(s => !s.Robot) >= 2)
			{
				seats.Remove(robot);
			}
			gameId = null;
			if (seats.Count < 2)
			{
				ToWaiting();
				return;
			}
			int next = dealer == null || !seats.Contains(dealer) ? seats.Count - 1 : seats.IndexOf(dealer) + 1;
			dealer = seats[next % seats.Count];
			Deal();
		}

		// Players whose connection closed stand up. True when someone did.
		private bool DropClosed()
		{
			List<Seat> closed = seats.Where(s => s.Session != null && s.Session.IsClosed).ToList();
			foreach (Seat seat in closed)
			{
				StandLost(seat);
			}
			return closed.Count > 0;
		}

		// A player whose connection is gone stands up, and the lobby frees his seat with the chips
		// the game left him.
		private void StandLost(Seat seat)
		{
			Stand(seat);
			server.LobbyHandler.Abandoned(Room, seat.Name, seat.Chips);
		}

		private ISFSObject Result()
		{
			ISFSObject p = Table();
			p.PutUtfString(TableKeys.GAME_UNIQUE_ID, gameId);
			p.PutSFSObject(TableKeys.DUMMY_CARD, joker.ToSFSObject());
			Seat winner = dealt.FirstOrDefault(s => s.ResultText == "Winner");
			p.PutUtfString(TableKeys.GAME_WINNER, winner == null ? null : winner.Name);
			ISFSArray rows = new SFSArray();
			foreach (Seat seat in dealt)
			{
				ISFSObject row = new SFSObject();
				row.PutUtfString(TableKeys.USER_NAME, seat.Name);
				row.PutUtfString(TableKeys.USER_ID, seat.UserId);
				row.PutUtfString(TableKeys.USER_STATUS, seat == winner ? TableValues.WINNER : TableValues.PLAYING);
				row.PutUtfString(TableKeys.RESULT_TEXT, seat.ResultText);
				row.PutUtfString(TableKeys.GAME_COUNT, Text(seat.Count));
				row.PutUtfString(TableKeys.GAME_TOTAL_CHIPS, PaysChips ? Account.Amount(seat.Won) : Text(seat.Total));
				row.PutUtfString(TableKeys.IS_DEALER, seat == dealer ? TableValues.TRUE : TableValues.FALSE);
				row.PutUtfString(TableKeys.GAME_WINNER, winner == null ? null : winner.Name);
				row.PutSFSObject(TableKeys.CARDS_FOR_RESULT, Groups(GroupsOf(seat)));
				rows.AddSFSObject(row);
			}
			p.PutSFSArray(TableKeys.GAME_RESULT_USER_LIST, rows);
			return p;
		}

		// The hand as the player last grouped it, when that still is his hand; else (and always for
		// the robot) as the robot arranges it.
		private List<List<Card>> GroupsOf(Seat seat)
		{
			if (!seat.Robot && seat.Groups != null && seat.Groups.Sum(g => g.Count) == seat.Hand.Count && seat.Groups.All(g => g.All(seat.Hand.Contains)))
			{
				return seat.Groups;
			}
			return HandCount.Arrange(seat.Hand, CutValue);
		}

		// GROUP_1 .. GROUP_6, each an array of cards (empty when the hand has fewer groups).
		private static ISFSObject Groups(IList<List<Card>> groups)
		{
			ISFSObject p = new SFSObject();
			for (int i = 0; i < 6; i++)
			{
				p.PutSFSArray(TableKeys.GROUP_ + (i + 1), Card.ToSFSArray(i < groups.Count ? groups[i] : new List<Card>()));
			}
			return p;
		}

		// GROUP_1..6 of the request as cards of the hand; null unless they hold the hand exactly.
		private static List<List<Card>> ReadGroups(ISFSObject p, List<Card> hand)
		{
			List<List<Card>> groups = new List<List<Card>>();
			HashSet<Card> used = new HashSet<Card>();
			for (int i = 1; i <= 6; i++)
			{
				ISFSArray array = p.GetSFSArray(TableKeys.GROUP_ + i);
				List<Card> group = new List<Card>();
				for (int j = 0; array != null && j < array.Count; j++)
				{
					ISFSObject data = array.GetSFSObject(j);
					string index = data == null ? null : data.GetUtfString(TableKeys.CARD_INDEX);
					Card card = hand.FirstOrDefault(c => c.Index == index);
					if (card == null || !used.Add(card))
					{
						return null;
					}
					group.Add(card);
				}
				if (group.Count > 0)
				{
					groups.Add(group);
				}
			}
			return used.Count == hand.Count ? groups : null;
		}

		// The next player still in the game after this one.
		private Seat Next(Seat seat)
		{
			int at = dealt.IndexOf(seat);
			for (int i = 1; i <= dealt.Count; i++)
			{
				Seat next = dealt[(at + i) % dealt.Count];
				if (!next.Out)
				{
					return next;
				}
			}
			return seat;
		}

		private Card PopDeck()
		{
			if (deck.Count == 0)
			{
				Refill();
			}
			return Pop(deck);
		}

		// The closed deck ran out: the open pile but its top card is shuffled into it.
		private void Refill()
		{
			if (pile.Count < 2)
			{
				return;
			}
			Card top = pile[pile.Count - 1];
			deck = pile.Take(pile.Count - 1).ToList();
			Card.Shuffle(deck, Random.Shared);
			pile.Clear();
			pile.Add(top);
			Say("the deck ran out; the open pile is shuffled into it");
		}

		private static Card Pop(List<Card> cards)
		{
			Card card = cards[cards.Count - 1];
			cards.RemoveAt(cards.Count - 1);
			return card;
		}

		private void AddToPile(Card card, string by)
		{
			pile.Add(card);
			discardedBy[card] = by;
		}

		// A card of the open pile: the card, CARD_DRAW_TYPE "DISCARDED" and USER_NAME of who
		// discarded it ("NONE_USER" for the open card of the deal).
		private ISFSObject PileCard(Card card)
		{
			ISFSObject p = card.ToSFSObject();
			string by;
			p.PutUtfString(TableKeys.CARD_DRAW_TYPE, TableValues.DISCARDED);
			p.PutUtfString(TableKeys.USER_NAME, discardedBy.TryGetValue(card, out by) ? by : TableValues.NONE_USER);
			return p;
		}

		// GAME_USER_LIST: a row per seat in seat order: USER_NAME, USER_ID, USER_STATUS ("ACTIVE",
		// "DROP" once dropped), TABLE_CHIPS, IS_DEALER ("TRUE"/"FALSE"), USER_PROFILE_PIC_URL
		// (empty: no picture), USER_LEVEL.
		private ISFSArray UserList()
		{
			ISFSArray list = new SFSArray();
			foreach (Seat seat in seats)
			{
				ISFSObject row = new SFSObject();
				row.PutUtfString(TableKeys.USER_NAME, seat.Name);
				row.PutUtfString(TableKeys.USER_ID, seat.UserId);
				row.PutUtfString(TableKeys.USER_STATUS, seat.InGame && seat.Out ? TableValues.DROP : TableValues.ACTIVE);
				row.PutUtfString(TableKeys.TABLE_CHIPS, Account.Amount(seat.Chips));
				row.PutUtfString(TableKeys.IS_DEALER, seat == dealer ? TableValues.TRUE : TableValues.FALSE);
				row.PutUtfString(TableKeys.USER_PROFILE_PIC_URL, string.Empty);
				row.PutUtfString(TableKeys.USER_LEVEL, seat.Level);
				list.AddSFSObject(row);
			}
			return list;
		}

		// GAME_PLAYER_LIST_UPDATED: the table's keys and GAME_USER_LIST.
		private ISFSObject PlayerList()
		{
			ISFSObject p = Table();
			p.PutSFSArray(TableKeys.GAME_USER_LIST, UserList());
			return p;
		}

		private ISFSObject WaitingForPlayer(string message)
		{
			ISFSObject p = Table();
			p.PutSFSArray(TableKeys.GAME_USER_LIST, UserList());
			p.PutUtfString(TableKeys.RESULT_MESSAGE, message);
			return p;
		}

		// A new event's parameters with the keys the client routes table events by.
		private ISFSObject Table()
		{
			ISFSObject p = new SFSObject();
			p.PutUtfString(TableKeys.ROOM_NAME, RoomName);
			if (TournamentId != null)
			{
				p.PutUtfString(TableKeys.GAME_CATEGORY_TYPE, TableValues.TOURNAMENT);
				p.PutUtfString(TableKeys.TOURNAMENT_ID, TournamentId);
			}
			return p;
		}

		// The seat of this connection, or null.
		private Seat Mine(Session session)
		{
			return seats.FirstOrDefault(s => s.Session == session);
		}

		private static IEnumerable<Seat> Humans(IEnumerable<Seat> list)
		{
			return list.Where(s => !s.Robot && !s.Left).ToList();
		}

		private void Send(Seat seat, string eventName, ISFSObject p)
		{
			seat.LastEvent = eventName;
			seat.LastParams = p;
			seat.Session.SendExtension(eventName, p);
		}

		private void SendAll(IEnumerable<Seat> to, string eventName, ISFSObject p)
		{
			foreach (Seat seat in to)
			{
				Send(seat, eventName, p);
			}
		}

		// Runs the step after the delay, under the server lock; a later Schedule or CancelTimer
		// cancels it.
		private void Schedule(double seconds, Action step)
		{
			CancelTimer();
			stepStarted = DateTime.UtcNow;
			int generation = timerGeneration;
			timer = new Timer(state =>
			{
				lock (server.Sync)
				{
					if (generation != timerGeneration)
					{
						return;
					}
					try
					{
						step();
					}
					catch (Exception e)
					{
						Say("fault: " + e);
					}
				}
			}, null, (long)Math.Max(0, seconds * 1000), Timeout.Infinite);
		}

		private void CancelTimer()
		{
			timerGeneration++;
			if (timer != null)
			{
				timer.Dispose();
				timer = null;
			}
		}

		private void Say(string text)
		{
			server.Say("table " + RoomName + ": " + text);
		}

		private static string NameOf(Session session)
		{
			return session.Account == null ? session.UserName : session.Account.Name;
		}

		private static string NewGameId()
		{
			return "G" + Interlocked.Increment(ref lastGameId);
		}

		private static string Text(int value)
		{
			return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		private sealed class Seat
		{
			internal Session Session;
			internal bool Robot;
			internal string Name;
			internal string UserId;
			internal string Level;
			internal decimal Chips;
			internal Card CutCard;
			// Dealt into the game under way; out of it (dropped or gone); gone from the table.
			internal bool InGame;
			internal bool Out;
			internal bool Left;
			internal List<Card> Hand = new List<Card>();
			// The hand as last grouped (RESULT_CARD, the declaration, or the robot's arrangement).
			internal List<List<Card>> Groups;
			internal List<Card> Discards = new List<Card>();
			internal bool Picked;
			internal bool PickedAny;
			internal Card LastPicked;
			internal int Lives;
			internal int Count;
			internal string ResultText;
			// Chips won (or lost, negative) in the game; counts of all games at the table.
			internal decimal Won;
			internal int Total;
			// The last event sent to the player, for RECONNECT_IN_GAME.
			internal string LastEvent;
			internal ISFSObject LastParams;

			internal void StartGame(int lives)
			{
				InGame = true;
				Out = false;
				Hand.Clear();
				Groups = null;
				Discards.Clear();
				Picked = false;
				PickedAny = false;
				LastPicked = null;
				Lives = lives;
				Count = 0;
				ResultText = null;
				Won = 0m;
			}
		}
	}
}
