// Stand-in of the game server's zone extension: the lobby commands (the table and tournament lists, joining, watching and leaving a table) and what it sends after a login (banner, counters, the tables to reconnect to).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities.Data;

namespace Server
{
	// Answers go back under the command they answer, with OPCODE and RESULT_MESSAGE; every value
	// is a utf string. A refused join's RESULT_MESSAGE follows the client's own words: it shows
	// "You have enter " + the message.
	internal sealed class LobbyHandler
	{
		// Tables one user may sit at, as the client's window limit.
		internal const int MaxTables = 3;

		private readonly GameServer server;
		private readonly Lobby lobby;
		private int lastPlayers = -1;
		private int lastTables = -1;

		internal LobbyHandler(GameServer server)
		{
			this.server = server;
			lobby = server.Lobby;
			server.On(Commands.GET_PLAY_FOR_CASH_LIST, (session, p) => TableList(session, Commands.GET_PLAY_FOR_CASH_LIST, lobby.Cash));
			server.On(Commands.GET_PLAY_FOR_FUN_LIST, (session, p) => TableList(session, Commands.GET_PLAY_FOR_FUN_LIST, lobby.Fun));
			server.On(Commands.GET_TOURNAMENT_LIST, TournamentList);
			server.On(Commands.GET_GROUP_AND_AVAILABLE_ROOM_INFO, GroupInfo);
			server.On(Commands.JOIN_ROOM, JoinRoom);
			server.On(Commands.SPECTATOR_JOIN_ROOM, Watch);
			server.On(Commands.LEAVE_ROOM, LeaveRoom);
			server.ZoneLoggedIn += ZoneLoggedIn;
			server.SessionClosed += SessionClosed;
		}

		// Hooks for the dealer of each table (GameServer joins them to the dealers). All run under
		// the server's lock, like the commands.
		// A user sat down; the JOIN answer and the lobby updates have gone out.
		internal event Action<Table, Seat> Seated;
		// A seat is about to be freed (LEAVE_ROOM, or a lost connection while no cards are
		// dealt); the seat's chips go back to the account after it.
		internal event Action<Table, Seat> Leaving;
		// Add the running game's state to a spectator's SPECTATOR_JOIN_ROOM answer, to a seat's
		// RECONNECT_USER_GAME_LIST item or to a JOIN_TOURNAMENT answer, which the client builds
		// the window from; the session is the one the answer goes to.
		internal event Action<Table, Session, ISFSObject> Describing;

		// Answer: OPCODE, RESULT_MESSAGE and the rows (see TableGroup.PutRow) by sub type in
		// GAME_LIST_PRJ, GAME_LIST_201, GAME_LIST_101, GAME_LIST_BEST_OF_X (BT2, BT3),
		// GAME_LIST_GUN_SHOT.
		private void TableList(Session session, string cmd, IList<TableGroup> groups)
		{
			ISFSObject answer = AccountHandler.Result(Opcodes.OK, groups.Count + " tables.");
			answer.PutSFSArray(Keys.GAME_LIST_PRJ, Rows(groups.Where(g => g.SubType == "PRJ")));
			answer.PutSFSArray(Keys.GAME_LIST_201, Rows(groups.Where(g => g.SubType == "201")));
			answer.PutSFSArray(Keys.GAME_LIST_101, Rows(groups.Where(g => g.SubType == "101")));
			answer.PutSFSArray(Keys.GAME_LIST_BEST_OF_X, Rows(groups.Where(g => g.SubType.StartsWith("BT", StringComparison.Ordinal))));
			answer.PutSFSArray(Keys.GAME_LIST_GUN_SHOT, Rows(groups.Where(g => g.SubType == "GUN")));
			session.SendExtension(cmd, answer);
		}

		// Answer: OPCODE, RESULT_MESSAGE, TOURNAMENT_LIST (see Tournament.Put).
		private void TournamentList(Session session, ISFSObject p)
		{
			long now = Lobby.Now();
			ISFSArray list = new SFSArray();
			foreach (Tournament tournament in lobby.Tournaments)
			{
				ISFSObject row = new SFSObject();
				tournament.Put(row, now);
				list.AddSFSObject(row);
			}
			ISFSObject answer = AccountHandler.Result(Opcodes.OK, lobby.Tournaments.Count + " tournaments.");
			answer.PutSFSArray(Keys.TOURNAMENT_LIST, list);
			session.SendExtension(Commands.GET_TOURNAMENT_LIST, answer);
		}

		// Asked by the client after USER_JOIN_ROOM, with GROUP_ID and GAME_ID. Answer: OPCODE,
		// RESULT_MESSAGE and the group's lobby row. The same message goes unasked to every lobby
		// user when a player sits down or leaves.
		private void GroupInfo(Session session, ISFSObject p)
		{
			TableGroup group = lobby.FindGroup(p.GetUtfString(Keys.GROUP_ID)) ?? lobby.FindGroup(p.GetUtfString(Keys.GAME_ID));
			if (group == null)
			{
				ISFSObject refusal = AccountHandler.Result(Opcodes.NOT_FOUND, "No table " + p.GetUtfString(Keys.GAME_ID) + ".");
				session.SendExtension(Commands.GET_GROUP_AND_AVAILABLE_ROOM_INFO, refusal);
				return;
			}
			session.SendExtension(Commands.GET_GROUP_AND_AVAILABLE_ROOM_INFO, GroupMessage(group));
		}

		// GAME_ID of a lobby row and TABLE_CHIPS, the buy-in (the client sends "0" at a
		// fixed-bet table, where the bet is taken). The stakes are the server's own, not the
		// ones the request repeats.
		private void JoinRoom(Session session, ISFSObject p)
		{
			TableGroup group = lobby.FindGroup(p.GetUtfString(Keys.GAME_ID));
			if (group == null || group.IsPrivate)
			{
				Refuse(session, Commands.JOIN_ROOM, Opcodes.NOT_FOUND, "a table that does not exist.");
				return;
			}
			Join(session, Commands.JOIN_ROOM, group, p.GetUtfString(Keys.TABLE_CHIPS));
		}

		// Seats the user at the group's room that is filling up (a new room when all are full;
		// a private table has only its one) with the buy-in taken from the account: real chips
		// at a cash table, play chips at a fun table. Answer under cmd: OPCODE, RESULT_MESSAGE and
		// the room (see Table.PutRoom). Then USER_JOIN_ROOM to the joiner (the client asks for
		// the group's row and the user's balance), the group's row to everyone else, the
		// counters, and the Seated hook.
		internal void Join(Session session, string cmd, TableGroup group, string amountText)
		{
			Account account = session.Account;
			if (account == null)
			{
				Refuse(session, cmd, Opcodes.NOT_LOGGED_IN, "a table without logging in. Please login.");
				return;
			}
			IList<Seat> seats = lobby.SeatsOf(account);
			if (seats.Any(s => s.Table.Group == group))
			{
				Refuse(session, cmd, Opcodes.CONFLICT, "a table you already sit at.");
				return;
			}
			if (seats.Count >= MaxTables)
			{
				Refuse(session, cmd, Opcodes.BAD_REQUEST, "more than " + MaxTables + " tables. Please leave one first.");
				return;
			}
			Table table = group.FreeTable();
			if (table == null && group.IsPrivate)
			{
				Refuse(session, cmd, Opcodes.CONFLICT, "a full table.");
				return;
			}
			decimal balance = group.IsCash ? account.RealChips : account.PlayChips;
			decimal amount;
			if (group.FixedBet)
			{
				amount = group.Bet;
				if (amount > balance)
				{
					Refuse(session, cmd, Opcodes.BAD_REQUEST, "a table whose bet of " + TableGroup.Number(amount) + " is above your balance of " + Account.Amount(balance) + ".");
					return;
				}
			}
			else
			{
				if (!decimal.TryParse(amountText, NumberStyles.Float, CultureInfo.InvariantCulture, out amount))
				{
					Refuse(session, cmd, Opcodes.BAD_REQUEST, "no amount to buy in with.");
					return;
				}
				amount = Math.Round(amount, 2);
				if (amount < group.MinBuyIn)
				{
					Refuse(session, cmd, Opcodes.BAD_REQUEST, "an amount below the minimum buy-in of " + TableGroup.Number(group.MinBuyIn) + ".");
					return;
				}
				if (amount > group.MaxBuyIn)
				{
					Refuse(session, cmd, Opcodes.BAD_REQUEST, "an amount above the maximum buy-in of " + TableGroup.Number(group.MaxBuyIn) + ".");
					return;
				}
				if (amount > balance)
				{
					Refuse(session, cmd, Opcodes.BAD_REQUEST, "an amount above your balance of " + Account.Amount(balance) + ".");
					return;
				}
			}
			if (table == null)
			{
				table = group.OpenTable();
			}
			if (group.IsCash)
			{
				account.RealChips -= amount;
				account.InPlayRealChips += amount;
			}
			else
			{
				account.PlayChips -= amount;
				account.InPlayPlayChips += amount;
			}
			Sit(session, cmd, table, amount);
		}

		// Seats the session's user at the table with the chips brought (already taken from
		// where they come from) and tells it: the answer under cmd (a tournament's with the game
		// its dealer has dealt, the Describing hook), USER_JOIN_ROOM, the group's row to everyone
		// else, the counters, the Seated hook.
		internal void Sit(Session session, string cmd, Table table, decimal chips)
		{
			Account account = session.Account;
			Seat seat = table.Sit(account, chips);
			server.Say(account.Name + " sits at " + table.Name + " (seat " + seat.Index + ") with " + Account.Amount(chips));

			ISFSObject answer = AccountHandler.Result(Opcodes.OK, "Joined table " + table.Name + ".");
			table.PutRoom(answer);
			if (table.Group.Tournament != null)
			{
				Describing?.Invoke(table, session, answer);
			}
			session.SendExtension(cmd, answer);
			ISFSObject joined = new SFSObject();
			table.PutRoom(joined);
			joined.PutUtfString(Keys.USER_NAME, account.Name);
			session.SendExtension(Events.USER_JOIN_ROOM, joined);
			TableChanged(table.Group, session);
			Seated?.Invoke(table, seat);
		}

		// The same values as JOIN_ROOM. Watches the group's room with the most players. Answer
		// SPECTATOR_JOIN_ROOM: RESULT "TRUE", ROOM_NAME, CURRENT_GAME_STATE and the room (plus
		// the game's state from the Describing hook); RESULT "FALSE" when no room has players.
		private void Watch(Session session, ISFSObject p)
		{
			TableGroup group = lobby.FindGroup(p.GetUtfString(Keys.GAME_ID));
			Table table = group == null ? null : group.Tables.Where(t => t.Players.Any()).OrderByDescending(t => t.Players.Count()).FirstOrDefault();
			ISFSObject answer;
			if (session.Account == null)
			{
				answer = AccountHandler.Result(Opcodes.NOT_LOGGED_IN, "Please login to watch a table.");
			}
			else if (table == null)
			{
				answer = AccountHandler.Result(Opcodes.NOT_FOUND, "No game is running at this table.");
			}
			else if (table.SeatOf(session.Account) != null)
			{
				answer = AccountHandler.Result(Opcodes.CONFLICT, "You sit at this table.");
			}
			else
			{
				if (!table.Spectators.Contains(session))
				{
					table.Spectators.Add(session);
				}
				server.Say(session.UserName + " watches " + table.Name);
				answer = AccountHandler.Result(Opcodes.OK, "Watching table " + table.Name + ".");
				answer.PutUtfString(Keys.RESULT, "TRUE");
				table.PutRoom(answer);
				answer.PutUtfString(Keys.CURRENT_GAME_STATE, table.State.ToString(CultureInfo.InvariantCulture));
				Describing?.Invoke(table, session, answer);
				session.SendExtension(Commands.SPECTATOR_JOIN_ROOM, answer);
				return;
			}
			answer.PutUtfString(Keys.RESULT, "FALSE");
			session.SendExtension(Commands.SPECTATOR_JOIN_ROOM, answer);
		}

		// ROOM_NAME (and GAME_CATEGORY_TYPE, TOURNAMENT_ID, which the answer repeats for the
		// client to find its window). Frees the user's seat there, giving back the seat's chips,
		// or stops watching. Leaving a table one is not at still succeeds, so the client can
		// close a window the server no longer knows. Answer: OPCODE, RESULT_MESSAGE, ROOM_NAME,
		// GAME_CATEGORY_TYPE, TOURNAMENT_ID.
		private void LeaveRoom(Session session, ISFSObject p)
		{
			string roomName = p.GetUtfString(Keys.ROOM_NAME);
			Table table = lobby.FindTable(roomName);
			// The client names a tournament's table by the tournament's id, its window's key.
			Tournament tournament = lobby.FindTournament(p.GetUtfString(Keys.TOURNAMENT_ID));
			if (table == null && tournament != null && tournament.SeatOf(session.Account) != null)
			{
				table = tournament.SeatOf(session.Account).Table;
			}
			Seat seat = table == null || session.Account == null ? null : table.SeatOf(session.Account);
			string message;
			if (seat != null)
			{
				message = "You left table " + roomName + " with " + Account.Amount(seat.Chips) + " chips.";
				Free(seat);
			}
			else if (table != null && table.Spectators.Remove(session))
			{
				message = "You stopped watching table " + roomName + ".";
			}
			else
			{
				message = "You are not at table " + roomName + ".";
			}
			ISFSObject answer = AccountHandler.Result(Opcodes.OK, message);
			answer.PutUtfString(Keys.ROOM_NAME, roomName);
			answer.PutUtfString(Keys.GAME_CATEGORY_TYPE, table == null ? p.GetUtfString(Keys.GAME_CATEGORY_TYPE) : table.Group.Category);
			answer.PutUtfString(Keys.TOURNAMENT_ID, p.GetUtfString(Keys.TOURNAMENT_ID));
			session.SendExtension(Commands.LEAVE_ROOM, answer);
			if (seat != null)
			{
				TableChanged(table.Group, null);
			}
		}

		// After every zone login: BANNER_EVENT (BANNER_IMAGE, the site's banner; BANNER_LINK, its
		// promotions page) and TOTAL_USER_AND_TABLE_COUNT; for a proved account also
		// RECONNECT_USER_GAME_LIST: OPCODE, RESULT_MESSAGE and DISCONNECTED_ROOM_LIST, one item
		// (see Table.PutRoom, plus CASH_PRIZE, TABLE_CHIPS and the Describing hook's game state)
		// for each table the user still sits at. An empty list tells the client to close the
		// table windows it still has.
		private void ZoneLoggedIn(Session session)
		{
			ISFSObject banner = new SFSObject();
			banner.PutUtfString(Keys.BANNER_IMAGE, server.SiteUrl + "/banner.png");
			banner.PutUtfString(Keys.BANNER_LINK, server.SiteUrl + "/promotions");
			session.SendExtension(Events.BANNER_EVENT, banner);
			PushCounters(session);
			Account account = session.Account;
			if (account == null)
			{
				return;
			}
			ISFSArray rooms = new SFSArray();
			foreach (Seat seat in lobby.SeatsOf(account))
			{
				ISFSObject item = new SFSObject();
				seat.Table.PutRoom(item);
				item.PutUtfString(Keys.CASH_PRIZE, TableGroup.Number(seat.Table.Group.WinPrize));
				item.PutUtfString(Keys.TABLE_CHIPS, Account.Amount(seat.Chips));
				Describing?.Invoke(seat.Table, session, item);
				rooms.AddSFSObject(item);
			}
			ISFSObject answer = AccountHandler.Result(Opcodes.OK, rooms.Count == 0 ? "No tables to reconnect to." : "Reconnecting to " + rooms.Count + " table(s).");
			answer.PutSFSArray(Keys.DISCONNECTED_ROOM_LIST, rooms);
			session.SendExtension(Events.RECONNECT_USER_GAME_LIST, answer);
		}

		// A closed connection stops watching. When it was the account's last connection, its
		// seats at tables where no cards are dealt are freed (chips given back); at a running
		// game the seat stays for the reconnect list.
		private void SessionClosed(Session session)
		{
			foreach (Table table in lobby.Tables)
			{
				table.Spectators.Remove(session);
			}
			Account account = session.Account;
			if (account != null && !server.IsConnected(account))
			{
				foreach (Seat seat in lobby.SeatsOf(account).Where(s => !s.Table.InGame))
				{
					Lost(seat);
				}
			}
			PushCounters(null);
		}

		// The dealer stood up a player whose connection was lost (between games, or when his turn
		// ran out): the seat kept for him is freed with the chips the game left.
		internal void Abandoned(Table table, string name, decimal chips)
		{
			Seat seat = table.Players.FirstOrDefault(s => s.Account.Name == name);
			if (seat != null)
			{
				seat.Chips = chips;
				Lost(seat);
			}
		}

		private void Lost(Seat seat)
		{
			server.Say(seat.Account.Name + " lost the connection: the seat at " + seat.Table.Name + " is freed");
			Free(seat);
			TableChanged(seat.Table.Group, null);
		}

		private void Free(Seat seat)
		{
			Leaving?.Invoke(seat.Table, seat);
			seat.Table.Free(seat);
			if (seat.Table.Group.Tournament != null)
			{
				// Tournament chips stay in the tournament.
				server.Say(seat.Account.Name + " left " + seat.Table.Name);
				return;
			}
			Account account = seat.Account;
			if (seat.Table.Group.IsCash)
			{
				account.RealChips += seat.Chips;
				account.InPlayRealChips = Math.Max(0, account.InPlayRealChips - seat.Chips);
			}
			else
			{
				account.PlayChips += seat.Chips;
				account.InPlayPlayChips = Math.Max(0, account.InPlayPlayChips - seat.Chips);
			}
			server.Say(account.Name + " left " + seat.Table.Name + ", " + Account.Amount(seat.Chips) + " chips given back");
		}

		// The group's row to every lobby user but one (who asks for it himself), and the
		// counters when they changed.
		private void TableChanged(TableGroup group, Session except)
		{
			ISFSObject message = GroupMessage(group);
			foreach (Session other in server.ZoneSessions().Where(s => s != except))
			{
				other.SendExtension(Commands.GET_GROUP_AND_AVAILABLE_ROOM_INFO, message);
			}
			PushCounters(null);
		}

		// TOTAL_PLAYER_COUNT (accounts logged in) and TOTAL_TABLE_COUNT (rooms with a player):
		// to everyone when they changed, else only to the newcomer (if any).
		private void PushCounters(Session newcomer)
		{
			int players = server.ZoneSessions().Where(s => s.Account != null).Select(s => s.Account).Distinct().Count();
			int tables = lobby.Tables.Count(t => t.Players.Any());
			ISFSObject counters = new SFSObject();
			counters.PutUtfString(Keys.TOTAL_PLAYER_COUNT, players.ToString(CultureInfo.InvariantCulture));
			counters.PutUtfString(Keys.TOTAL_TABLE_COUNT, tables.ToString(CultureInfo.InvariantCulture));
			IEnumerable<Session> targets;
			if (players != lastPlayers || tables != lastTables)
			{
				lastPlayers = players;
				lastTables = tables;
				targets = server.ZoneSessions();
			}
			else
			{
				targets = newcomer == null ? Enumerable.Empty<Session>() : new[] { newcomer };
			}
			foreach (Session target in targets)
			{
				target.SendExtension(Events.TOTAL_USER_AND_TABLE_COUNT, counters);
			}
		}

		private static ISFSObject GroupMessage(TableGroup group)
		{
			ISFSObject message = AccountHandler.Result(Opcodes.OK, "Table " + group.Id + ".");
			group.PutRow(message);
			return message;
		}

		private static ISFSArray Rows(IEnumerable<TableGroup> groups)
		{
			ISFSArray rows = new SFSArray();
			foreach (TableGroup group in groups)
			{
				ISFSObject row = new SFSObject();
				group.PutRow(row);
				rows.AddSFSObject(row);
			}
			return rows;
		}

		internal void Refuse(Session session, string cmd, string opcode, string message)
		{
			server.Say(session.UserName + ": " + cmd + " refused: " + message);
			session.SendExtension(cmd, AccountHandler.Result(opcode, message));
		}
	}
}
