// Stand-in of the game server's zone extension: the tournament commands (details, leaderboard, tables, register, unregister, cancel, and seating a player at a tournament table once it starts; the level data is TableHandler's).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities.Data;

namespace Server
{
	// Every request names TOURNAMENT_ID (for register, unregister, cancel and join the client
	// sends back the tournament's own details). Answers go back under the command with OPCODE,
	// RESULT_MESSAGE and TOURNAMENT_ID, by which the client finds the tournament's windows;
	// every value is a utf string. Registration is open while the status is "1" (see
	// Tournament.Status); an unregistered user who joins in the first hour after the start is
	// registered then.
	internal sealed class TournamentHandler
	{
		private readonly GameServer server;
		private readonly Lobby lobby;
		private readonly LobbyHandler tables;

		internal TournamentHandler(GameServer server, LobbyHandler tables)
		{
			this.server = server;
			this.tables = tables;
			lobby = server.Lobby;
			server.On(Commands.TOURNAMENT_MODEL_DATA, Details);
			server.On(Commands.TOURNAMENT_LEADER_BOARD, LeaderBoard);
			server.On(Commands.TOURNAMENT_TABLES_INFO, TablesInfo);
			server.On(Commands.REGISTER_PLAYER_IN_TOURNAMENT, Register);
			server.On(Commands.UN_REGISTER_PLAYER_IN_TOURNAMENT, (session, p) => Withdraw(session, p, Commands.UN_REGISTER_PLAYER_IN_TOURNAMENT));
			server.On(Commands.CANCEL_TOURNAMENT_REGISTRATION, (session, p) => Withdraw(session, p, Commands.CANCEL_TOURNAMENT_REGISTRATION));
			server.On(Commands.JOIN_TOURNAMENT, Join);
		}

		// Answer: the tournament's list row (see Tournament.Put), TOURNAMENT_STARTING_STACK and
		// IS_REGISTERED_IN_TOURNAMENT "TRUE" or "FALSE" for the asking user. An unknown id is
		// refused without TOURNAMENT_ID, as no window of the client shows it.
		private void Details(Session session, ISFSObject p)
		{
			Tournament tournament = lobby.FindTournament(p.GetUtfString(Keys.TOURNAMENT_ID));
			if (tournament == null)
			{
				tables.Refuse(session, Commands.TOURNAMENT_MODEL_DATA, Opcodes.NOT_FOUND, "No tournament " + p.GetUtfString(Keys.TOURNAMENT_ID) + ".");
				return;
			}
			ISFSObject answer = AccountHandler.Result(Opcodes.OK, "Tournament " + tournament.Id + ".");
			tournament.Put(answer, Lobby.Now());
			answer.PutUtfString(Keys.TOURNAMENT_STARTING_STACK, TableGroup.Number(tournament.StartingStack));
			answer.PutUtfString(Keys.IS_REGISTERED_IN_TOURNAMENT, tournament.Entrants.Contains(session.Account) ? "TRUE" : "FALSE");
			session.SendExtension(Commands.TOURNAMENT_MODEL_DATA, answer);
		}

		// Answer: TOURNAMENT_LEADER_BOARD_PLAYER_LIST, the registered users by their chips, most
		// first: TOURNAMENT_PLAYER_RANK, USER_NAME, TOURNAMENT_PLAYER_CHIPS.
		private void LeaderBoard(Session session, ISFSObject p)
		{
			Tournament tournament = Find(session, Commands.TOURNAMENT_LEADER_BOARD, p);
			if (tournament == null)
			{
				return;
			}
			ISFSArray list = new SFSArray();
			int rank = 0;
			foreach (Account account in Ranking(tournament))
			{
				ISFSObject row = new SFSObject();
				row.PutUtfString(Keys.TOURNAMENT_PLAYER_RANK, (++rank).ToString(CultureInfo.InvariantCulture));
				row.PutUtfString(Keys.USER_NAME, account.Name);
				row.PutUtfString(Keys.TOURNAMENT_PLAYER_CHIPS, TableGroup.Number(Chips(tournament, account)));
				list.AddSFSObject(row);
			}
			ISFSObject answer = Answer(tournament.Id, Opcodes.OK, list.Size() + " players.");
			answer.PutSFSArray(Keys.TOURNAMENT_LEADER_BOARD_PLAYER_LIST, list);
			session.SendExtension(Commands.TOURNAMENT_LEADER_BOARD, answer);
		}

		// Answer: TOURNAMENT_TABLE_GAME_DETAIL_LIST, a row for each table with players:
		// GAME_UNIQUE_ID (the room), MIN_PLAYERS (the players seated, which the client shows
		// against MAX_PLAYERS), MAX_PLAYERS, TOURNAMENT_GAME_HIGH_CHIPS and _LOW_CHIPS.
		private void TablesInfo(Session session, ISFSObject p)
		{
			Tournament tournament = Find(session, Commands.TOURNAMENT_TABLES_INFO, p);
			if (tournament == null)
			{
				return;
			}
			ISFSArray list = new SFSArray();
			foreach (Table table in tournament.Group.Tables.Where(t => t.Players.Any()))
			{
				ISFSObject row = new SFSObject();
				row.PutUtfString(TableKeys.GAME_UNIQUE_ID, table.Name);
				row.PutUtfString(Keys.MIN_PLAYERS, table.Players.Count().ToString(CultureInfo.InvariantCulture));
				row.PutUtfString(Keys.MAX_PLAYERS, tournament.Group.MaxPlayers.ToString(CultureInfo.InvariantCulture));
				row.PutUtfString(Keys.TOURNAMENT_GAME_HIGH_CHIPS, TableGroup.Number(table.Players.Max(s => s.Chips)));
				row.PutUtfString(Keys.TOURNAMENT_GAME_LOW_CHIPS, TableGroup.Number(table.Players.Min(s => s.Chips)));
				list.AddSFSObject(row);
			}
			ISFSObject answer = Answer(tournament.Id, Opcodes.OK, list.Size() + " tables.");
			answer.PutSFSArray(Keys.TOURNAMENT_TABLE_GAME_DETAIL_LIST, list);
			session.SendExtension(Commands.TOURNAMENT_TABLES_INFO, answer);
		}

		// Takes the entry from the user's real chips and counts the user in, while registration
		// is open.
		private void Register(Session session, ISFSObject p)
		{
			string cmd = Commands.REGISTER_PLAYER_IN_TOURNAMENT;
			Tournament tournament = Find(session, cmd, p);
			Account account = session.Account;
			if (tournament == null || !LoggedIn(session, cmd, tournament))
			{
				return;
			}
			string status = tournament.Status(Lobby.Now());
			if (tournament.Entrants.Contains(account))
			{
				Refuse(session, cmd, tournament, Opcodes.CONFLICT, "You are registered in tournament " + tournament.Id + " already.");
			}
			else if (status != "1")
			{
				Refuse(session, cmd, tournament, Opcodes.BAD_REQUEST, status == "0" ? "Registration of tournament " + tournament.Id + " is not open yet."
					: status == "2" ? "Tournament " + tournament.Id + " is full." : "Registration of tournament " + tournament.Id + " is closed.");
			}
			else if (Pay(session, cmd, tournament))
			{
				Send(session, cmd, tournament, Opcodes.OK, "You are registered in tournament " + tournament.Id + ".");
			}
		}

		// Before the start: gives the entry back and counts the user out. Unregister and cancel
		// are the same, each answered under its own command.
		private void Withdraw(Session session, ISFSObject p, string cmd)
		{
			Tournament tournament = Find(session, cmd, p);
			Account account = session.Account;
			if (tournament == null || !LoggedIn(session, cmd, tournament))
			{
				return;
			}
			if (!tournament.Entrants.Contains(account))
			{
				Refuse(session, cmd, tournament, Opcodes.NOT_FOUND, "You are not registered in tournament " + tournament.Id + ".");
				return;
			}
			if (Lobby.Now() >= tournament.StartMs)
			{
				Refuse(session, cmd, tournament, Opcodes.BAD_REQUEST, "Tournament " + tournament.Id + " has started.");
				return;
			}
			tournament.Entrants.Remove(account);
			tournament.Registered--;
			account.RealChips += tournament.Entry;
			server.Say(account.Name + " left tournament " + tournament.Id + ", entry " + TableGroup.Number(tournament.Entry) + " given back");
			Send(session, cmd, tournament, Opcodes.OK, "Your registration in tournament " + tournament.Id + " is cancelled; the entry of " + TableGroup.Number(tournament.Entry) + " is given back.");
		}

		// Once the tournament has started and until it ends: seats a registered user at its
		// table filling up (a new one when all are full) with the starting stack, at its dealer,
		// who deals at once, and through the lobby's seating (the answer under JOIN_TOURNAMENT is
		// the room, see Table.PutRoom, with the game, see Dealer.Describe). A user seated already
		// gets the room and the game again.
		private void Join(Session session, ISFSObject p)
		{
			string cmd = Commands.JOIN_TOURNAMENT;
			Tournament tournament = Find(session, cmd, p);
			Account account = session.Account;
			if (tournament == null || !LoggedIn(session, cmd, tournament))
			{
				return;
			}
			long now = Lobby.Now();
			Seat seat = tournament.SeatOf(account);
			if (seat != null)
			{
				ISFSObject again = AccountHandler.Result(Opcodes.OK, "You sit at table " + seat.Table.Name + ".");
				seat.Table.PutRoom(again);
				server.Dealers.Open(seat.Table).Describe(session, again);
				session.SendExtension(cmd, again);
				return;
			}
			if (now < tournament.StartMs || now >= tournament.EndMs)
			{
				Refuse(session, cmd, tournament, Opcodes.BAD_REQUEST, "Tournament " + tournament.Id + (now < tournament.StartMs ? " has not started yet." : " is over."));
				return;
			}
			if (lobby.SeatsOf(account).Count >= LobbyHandler.MaxTables)
			{
				Refuse(session, cmd, tournament, Opcodes.BAD_REQUEST, "You sit at " + LobbyHandler.MaxTables + " tables. Please leave one first.");
				return;
			}
			if (!tournament.Entrants.Contains(account))
			{
				if (now >= tournament.StartMs + Tournament.LateRegistrationMs || tournament.Registered >= tournament.MaxPlayers)
				{
					Refuse(session, cmd, tournament, Opcodes.BAD_REQUEST, "Registration of tournament " + tournament.Id + " is closed.");
					return;
				}
				if (!Pay(session, cmd, tournament))
				{
					return;
				}
			}
			TableGroup group = tournament.Group;
			Table table = group.FreeTable() ?? group.OpenTable();
			// The table's dealer sends its events with the tournament's id.
			Dealer dealer = server.Dealers.Open(table);
			dealer.TournamentId = tournament.Id;
			dealer.Sit(session, tournament.StartingStack);
			tables.Sit(session, cmd, table, tournament.StartingStack);
		}

		// The registered users, most chips first (then by name).
		private static List<Account> Ranking(Tournament tournament)
		{
			return tournament.Entrants.OrderByDescending(a => Chips(tournament, a)).ThenBy(a => a.Name, System.StringComparer.Ordinal).ToList();
		}

		// A registered user's chips: at the tournament's table, else the starting stack.
		private static decimal Chips(Tournament tournament, Account account)
		{
			Seat seat = tournament.SeatOf(account);
			return seat == null ? tournament.StartingStack : seat.Chips;
		}

		// Registers the user, paying the entry from the real chips; false (refused) when they
		// fall short.
		private bool Pay(Session session, string cmd, Tournament tournament)
		{
			Account account = session.Account;
			if (tournament.Entry > account.RealChips)
			{
				Refuse(session, cmd, tournament, Opcodes.BAD_REQUEST, "Your cash balance of " + Account.Amount(account.RealChips) + " does not pay the entry of " + TableGroup.Number(tournament.Entry) + ".");
				return false;
			}
			account.RealChips -= tournament.Entry;
			tournament.Registered++;
			tournament.Entrants.Add(account);
			server.Say(account.Name + " registered in tournament " + tournament.Id + " for " + TableGroup.Number(tournament.Entry));
			return true;
		}

		private Tournament Find(Session session, string cmd, ISFSObject p)
		{
			string id = p.GetUtfString(Keys.TOURNAMENT_ID);
			Tournament tournament = lobby.FindTournament(id);
			if (tournament == null)
			{
				server.Say(session.UserName + ": " + cmd + " refused: no tournament " + id);
				session.SendExtension(cmd, Answer(id ?? "", Opcodes.NOT_FOUND, "No tournament " + id + "."));
			}
			return tournament;
		}

		private bool LoggedIn(Session session, string cmd, Tournament tournament)
		{
			if (session.Account == null)
			{
				Refuse(session, cmd, tournament, Opcodes.NOT_LOGGED_IN, "Please login to play tournaments.");
			}
			return session.Account != null;
		}

		private void Refuse(Session session, string cmd, Tournament tournament, string opcode, string message)
		{
			server.Say(session.UserName + ": " + cmd + " refused: " + message);
			Send(session, cmd, tournament, opcode, message);
		}

		private static void Send(Session session, string cmd, Tournament tournament, string opcode, string message)
		{
			session.SendExtension(cmd, Answer(tournament.Id, opcode, message));
		}

		private static ISFSObject Answer(string tournamentId, string opcode, string message)
		{
			ISFSObject answer = AccountHandler.Result(opcode, message);
			answer.PutUtfString(Keys.TOURNAMENT_ID, tournamentId);
			return answer;
		}
	}
}
