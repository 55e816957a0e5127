// Stand-in of the game server: the lobby it keeps (the cash and fun tables, the private tables users create, the tournaments), seeded from the data file, and the seats at its tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Sfs2X.Entities.Data;

namespace Server
{
	// One table of the lobby lists (a "group" on SmartFox): its game and stakes, and the rooms
	// opened for it as players come. A private table is a group with one room, named after the
	// private table's id. A tournament has a group of its own for the tables its players sit at.
	internal sealed class TableGroup
	{
		// A private table's players may join from its start for this long (as the client counts).
		internal const long PrivateOpenMs = 6 * 3600000L;

		private readonly List<Table> tables = new List<Table>();

		// GAME_ID; a private table's own id.
		internal string Id { get; set; }
		// "PFC" (cash, real chips) or "PFF" (fun, play chips), as the client's GameRecord.gameType.
		internal string GameType { get; set; }
		// PRJ, 201, 101, BT2, BT3, GUN.
		internal string SubType { get; set; }
		internal decimal Bet { get; set; }
		internal int MinPlayers { get; set; }
		internal int MaxPlayers { get; set; }
		// Both 0 at a fixed-bet table, where joining costs the bet.
		internal decimal MinBuyIn { get; set; }
		internal decimal MaxBuyIn { get; set; }
		internal decimal WinPrize { get; set; }

		// Private tables only (Creator is null for a lobby table).
		internal string Creator { get; set; }
		internal string Passcode { get; set; }
		internal long CreatedMs { get; set; }
		internal long DelayMs { get; set; }
		internal List<string> Invited { get; } = new List<string>();

		// A tournament's tables only (null for the others).
		internal Tournament Tournament { get; set; }

		internal string GroupId
		{
			get { return GameType + "_" + Id; }
		}

		internal bool IsCash
		{
			get { return GameType == "PFC"; }
		}

		internal bool FixedBet
		{
			get { return MinBuyIn == 0; }
		}

		internal bool IsPrivate
		{
			get { return Creator != null; }
		}

		internal long StartMs
		{
			get { return CreatedMs + DelayMs; }
		}

		// What GAME_CATEGORY_TYPE says; the client looks only for "TOURNAMENT".
		internal string Category
		{
			get { return Tournament != null ? "TOURNAMENT" : IsPrivate ? "PRIVATE" : "NORMAL"; }
		}

		internal IList<Table> Tables
		{
			get { return tables; }
		}

		// The room the next player sits at, or null when every room is full.
		internal Table FreeTable()
		{
			return tables.FirstOrDefault(t => t.FreeSeats > 0);
		}

		internal Table OpenTable()
		{
			Table table = new Table(this, IsPrivate ? Id : Id + "_" + (tables.Count + 1));
			tables.Add(table);
			return table;
		}

		// The room the lobby row shows: the one filling up (a private table's only room).
		internal Table ShownTable()
		{
			return FreeTable() ?? (IsPrivate ? tables.FirstOrDefault() : null);
		}

		internal int PlayerCount
		{
			get { return tables.Sum(t => t.Players.Count()); }
		}

		// "Scheduled" before the start, "Open" while it may be joined, then "Expired".
		internal string PrivateStatus(long now)
		{
			return now < StartMs ? "Scheduled" : now < StartMs + PrivateOpenMs ? "Open" : "Expired";
		}

		internal static string Number(decimal value)
		{
			return value.ToString("0.##", CultureInfo.InvariantCulture);
		}

		// The lobby list row (GET_PLAY_FOR_*_LIST, GET_GROUP_AND_AVAILABLE_ROOM_INFO): the
		// group's values and the room it shows, whose players are GROUP_PLAYER_LIST.
		internal void PutRow(ISFSObject row)
		{
			Table shown = ShownTable();
			PutGame(row);
			row.PutUtfString(Keys.TABLE_STATUS, shown == null ? Table.Open : shown.Status);
			row.PutUtfString(Keys.GROUP_PLAYER_COUNT, PlayerCount.ToString(CultureInfo.InvariantCulture));
			row.PutSFSArray(Keys.GROUP_PLAYER_LIST, PlainJson.ToSFSArray(shown == null ? new string[0] : shown.Players.Select(s => s.Account.Name)));
		}

		// The private table list row (GET_PRIVATE_TABLE_LIST, FIND_PRIVATE_TABLE_LIST,
		// CREATE_PRIVATE_TABLE); USER_NAME is the creator. The passcode is not given out.
		internal void PutPrivateRow(ISFSObject row, long now)
		{
			Table table = tables[0];
			string players = table.Players.Count().ToString(CultureInfo.InvariantCulture);
			PutGame(row);
			row.PutUtfString(Keys.ROOM_NAME, table.Name);
			row.PutUtfString(Keys.PRIVATE_TABLE_ID, Id);
			row.PutUtfString(Keys.GAME_CATEGORY_TYPE, Category);
			row.PutUtfString(Keys.USER_NAME, Creator);
			row.PutUtfString(Keys.CREATED_TIME, CreatedMs.ToString(CultureInfo.InvariantCulture));
			row.PutUtfString(Keys.GAME_START_DELAY_TIME, DelayMs.ToString(CultureInfo.InvariantCulture));
			row.PutUtfString(Keys.TOTAL_PLAYER_COUNT, players);
			row.PutUtfString(Keys.REG_TABLE, players);
			row.PutUtfString(Keys.GAME_STATUS, PrivateStatus(now));
			row.PutUtfString(Keys.TABLE_STATUS, table.Status);
		}

		private void PutGame(ISFSObject row)
		{
			row.PutUtfString(Keys.GAME_ID, Id);
			row.PutUtfString(Keys.GROUP_ID, GroupId);
			row.PutUtfString(Keys.GAME_TYPE, GameType);
			row.PutUtfString(Keys.GAME_SUB_TYPE, SubType);
			row.PutUtfString(Keys.BET, Number(Bet));
			row.PutUtfString(Keys.MIN_PLAYERS, MinPlayers.ToString(CultureInfo.InvariantCulture));
			row.PutUtfString(Keys.MAX_PLAYERS, MaxPlayers.ToString(CultureInfo.InvariantCulture));
			row.PutUtfString(Keys.MIN_BUY_IN, Number(MinBuyIn));
			row.PutUtfString(Keys.MAX_BUY_IN, Number(MaxBuyIn));
			row.PutUtfString(Keys.WIN_PRIZE, Number(WinPrize));
		}
	}

	// One room of a group: its seats (MAX_PLAYERS of them) and the connections watching it. The
	// dealer of each table (a later step) plays the game on these seats.
	internal sealed class Table
	{
		// TABLE_STATUS values the client names: Open, Registering, Seating.
		internal const string Open = "OPN";
		internal const string Registering = "REG";
		internal const string Seating = "STG";

		private readonly Seat[] seats;

		internal Table(TableGroup group, string name)
		{
			Group = group;
			Name = name;
			seats = new Seat[group.MaxPlayers];
		}

		internal TableGroup Group { get; }

		// ROOM_NAME: the client's key for the table's window.
		internal string Name { get; }

		internal List<Session> Spectators { get; } = new List<Session>();

		// The game's state as the client numbers CURRENT_GAME_STATE (0 waiting for players, 1
		// waiting for the start, 2 cut for seat, 3 and up cards dealt...). 0 while no game runs;
		// the dealer sets it.
		internal int State { get; set; }

		// Cards are dealt: a player whose connection is lost keeps the seat (for
		// RECONNECT_USER_GAME_LIST); otherwise the seat is freed.
		internal bool InGame
		{
			get { return State > 2; }
		}

		// Seats by number; a free seat is null.
		internal IList<Seat> Seats
		{
			get { return seats; }
		}

		internal IEnumerable<Seat> Players
		{
			get { return seats.Where(s => s != null); }
		}

		internal int FreeSeats
		{
			get { return seats.Count(s => s == null); }
		}

		internal string Status
		{
			get
			{
				int players = Players.Count();
				return players == 0 ? Open : players < Group.MinPlayers ? Registering : Seating;
			}
		}

		internal Seat SeatOf(Account account)
		{
			return Players.FirstOrDefault(s => s.Account == account);
		}

		// Takes the first free seat (the caller has checked there is one).
		internal Seat Sit(Account account, decimal chips)
		{
			int index = Array.IndexOf(seats, null);
			Seat seat = new Seat(this, index, account, chips);
			seats[index] = seat;
			return seat;
		}

		internal void Free(Seat seat)
		{
			seats[seat.Index] = null;
		}

		// The room's values as the JOIN_ROOM answer, a RECONNECT_USER_GAME_LIST item and the
		// USER_JOIN_ROOM event give them; a tournament's room adds its TOURNAMENT_ENTRY and
		// CASH_PRIZE (a JOIN_TOURNAMENT answer).
		internal void PutRoom(ISFSObject target)
		{
			TableGroup g = Group;
			target.PutUtfString(Keys.ROOM_NAME, Name);
			target.PutUtfString(Keys.GROUP_ID, g.GroupId);
			target.PutUtfString(Keys.GAME_ID, g.Id);
			target.PutUtfString(Keys.GAME_TYPE, g.GameType);
			target.PutUtfString(Keys.GAME_SUB_TYPE, g.SubType);
			target.PutUtfString(Keys.GAME_CATEGORY_TYPE, g.Category);
			target.PutUtfString(Keys.TOURNAMENT_ID, g.Tournament == null ? "" : g.Tournament.Id);
			target.PutUtfString(Keys.BET, TableGroup.Number(g.Bet));
			target.PutUtfString(Keys.MIN_PLAYERS, g.MinPlayers.ToString(CultureInfo.InvariantCulture));
			target.PutUtfString(Keys.MAX_PLAYERS, g.MaxPlayers.ToString(CultureInfo.InvariantCulture));
			target.PutUtfString(Keys.MIN_BUY_IN, TableGroup.Number(g.MinBuyIn));
			target.PutUtfString(Keys.MAX_BUY_IN, TableGroup.Number(g.MaxBuyIn));
			target.PutUtfString(Keys.WIN_PRIZE, TableGroup.Number(g.WinPrize));
			target.PutUtfString(Keys.TOTAL_PLAYER_COUNT, Players.Count().ToString(CultureInfo.InvariantCulture));
			target.PutUtfString(Keys.TABLE_STATUS, Status);
			if (g.Tournament != null)
			{
				target.PutUtfString(Keys.TOURNAMENT_ENTRY, TableGroup.Number(g.Tournament.Entry));
				target.PutUtfString(Keys.CASH_PRIZE, TableGroup.Number(g.Tournament.CashPrize));
			}
		}
	}

	// A player at a table with the chips brought to it (taken from the account's real chips at
	// a cash table, play chips at a fun table).
	internal sealed class Seat
	{
		internal Seat(Table table, int index, Account account, decimal chips)
		{
			Table = table;
			Index = index;
			Account = account;
			Chips = chips;
		}

		internal Table Table { get; }
		internal int Index { get; }
		internal Account Account { get; }
		internal decimal Chips { get; set; }
	}

	// A tournament of the lobby list. Its status follows the clock: announced, registering (or
	// full), running, complete. The entry is paid in real chips; a seat at its tables brings
	// the starting stack, tournament chips that are not the account's.
	internal sealed class Tournament
	{
		// As the client counts: for an hour from the start a user may still join (and register).
		internal const long LateRegistrationMs = 3600000L;

		internal string Id { get; set; }
		// TOURNAMENT_TYPE, the client's tabs: cash, free, gift, damaka, 1strummy.
		internal string Type { get; set; }
		internal decimal Entry { get; set; }
		internal int MaxPlayers { get; set; }
		internal int Registered { get; set; }
		internal decimal CashPrize { get; set; }
		internal string Description { get; set; }
		internal long RegStartMs { get; set; }
		internal long StartMs { get; set; }
		internal List<TournamentLevel> Levels { get; } = new List<TournamentLevel>();
		// The prize of each rank, first rank first.
		internal List<decimal> Prizes { get; } = new List<decimal>();
		internal decimal StartingStack { get; set; }
		// The users who registered here (Registered also counts the seeded players, who are no
		// users).
		internal List<Account> Entrants { get; } = new List<Account>();
		// The tables its players sit at (GAME_ID is the tournament's id).
		internal TableGroup Group { get; set; }

		internal long EndMs
		{
			get { return StartMs + Levels.Sum(l => l.DurationMs); }
		}

		// The user's seat at one of its tables, or null.
		internal Seat SeatOf(Account account)
		{
			return Group.Tables.Select(t => t.SeatOf(account)).FirstOrDefault(s => s != null);
		}

		// TOURNAMENT_STATUS as the client reads it: "0" announced, "1" registering, "2" full,
		// "5" running, "6" complete.
		internal string Status(long now)
		{
			if (now < RegStartMs)
			{
				return "0";
			}
			if (now < StartMs)
			{
				return Registered >= MaxPlayers ? "2" : "1";
			}
			return now < EndMs ? "5" : "6";
		}

		internal void Put(ISFSObject row, long now)
		{
			row.PutUtfString(Keys.TOURNAMENT_ID, Id);
			row.PutUtfString(Keys.TOURNAMENT_TYPE, Type);
			row.PutUtfString(Keys.TOURNAMENT_ENTRY, TableGroup.Number(Entry));
			row.PutUtfString(Keys.TOURNAMENT_MAX_PLAYERS, MaxPlayers.ToString(CultureInfo.InvariantCulture));
			row.PutUtfString(Keys.TOURNAMENT_REGISTERED_PLAYER_COUNT, Registered.ToString(CultureInfo.InvariantCulture));
			row.PutUtfString(Keys.TOURNAMENT_CASH_PRIZE, TableGroup.Number(CashPrize));
			row.PutUtfString(Keys.TOURNAMENT_DATE_TIME, StartMs.ToString(CultureInfo.InvariantCulture));
			row.PutUtfString(Keys.TOURNAMENT_REG_START_DATE, RegStartMs.ToString(CultureInfo.InvariantCulture));
			row.PutUtfString(Keys.TOURNAMENT_DESCRIPTION, Description);
			row.PutUtfString(Keys.TOURNAMENT_STATUS, Status(now));
			ISFSArray levels = new SFSArray();
			long start = StartMs;
			foreach (TournamentLevel level in Levels)
			{
				ISFSObject item = new SFSObject();
				item.PutUtfString(Keys.TOURNAMENT_LEVEL_TITLE, level.Title);
				item.PutUtfString(Keys.TOURNAMENT_LEVEL_START_TIME, start.ToString(CultureInfo.InvariantCulture));
				item.PutUtfString(Keys.TOURNAMENT_LEVEL_DURATION, level.DurationMs.ToString(CultureInfo.InvariantCulture));
				item.PutUtfString(Keys.TOURNAMENT_LEVEL_BET, TableGroup.Number(level.Bet));
				item.PutUtfString(Keys.TOURNAMENT_LEVEL_QUALIFY, level.Qualify.ToString(CultureInfo.InvariantCulture));
				item.PutUtfString(Keys.TOURNAMENT_LEVEL_REBUY, level.Rebuy);
				item.PutUtfString(Keys.TOURNAMENT_LEVEL_RELOAD, level.Reload);
				levels.AddSFSObject(item);
				start += level.DurationMs;
			}
			row.PutSFSArray(Keys.TOURNAMENT_LEVEL_INFO, levels);
			row.PutSFSArray(Keys.TOURNAMENT_PRIZE_INFO, PlainJson.ToSFSArray(Prizes.Select(TableGroup.Number)));
		}
	}

	internal sealed class TournamentLevel
	{
		internal string Title { get; set; }
		internal long DurationMs { get; set; }
		internal decimal Bet { get; set; }
		// Players who go on to the next level.
		internal int Qualify { get; set; }
		// "Yes" or "No".
		internal string Rebuy { get; set; }
		internal string Reload { get; set; }
	}

	// Everything the lobby shows, in memory. Times in the data file are minutes from the
	// server's start, so the seeded tables and tournaments keep their place on any day.
	internal sealed class Lobby
	{
		private readonly List<TableGroup> cash = new List<TableGroup>();
		private readonly List<TableGroup> fun = new List<TableGroup>();
		private readonly List<TableGroup> privates = new List<TableGroup>();
		private readonly List<Tournament> tournaments = new List<Tournament>();
		private int nextPrivateId = 7001;

		// root: the data file's root object; see data.json.
		internal Lobby(JsonElement root, AccountStore accounts)
		{
			long now = Now();
			JsonElement list;
			if (root.TryGetProperty("cashTables", out list))
			{
				ReadTables(list, "PFC", cash);
			}
			if (root.TryGetProperty("funTables", out list))
			{
				ReadTables(list, "PFF", fun);
			}
			if (root.TryGetProperty("tournaments", out list))
			{
				foreach (JsonElement element in list.EnumerateArray())
				{
					tournaments.Add(ReadTournament(element, now));
				}
			}
			if (root.TryGetProperty("privateTables", out list))
			{
				foreach (JsonElement element in list.EnumerateArray())
				{
					ReadPrivate(element, now, accounts);
				}
			}
		}

		// Milliseconds since 1970 (UTC), the clock of every time the client is given.
		internal static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		internal IList<TableGroup> Cash
		{
			get { return cash; }
		}

		internal IList<TableGroup> Fun
		{
			get { return fun; }
		}

		internal IList<TableGroup> Privates
		{
			get { return privates; }
		}

		internal IList<Tournament> Tournaments
		{
			get { return tournaments; }
		}

		internal IEnumerable<TableGroup> Groups
		{
			get { return cash.Concat(fun).Concat(privates); }
		}

		// Every room, the tournaments' included.
		internal IEnumerable<Table> Tables
		{
			get { return Groups.Concat(tournaments.Select(t => t.Group)).SelectMany(g => g.Tables); }
		}

		// By GAME_ID or GROUP_ID.
		internal TableGroup FindGroup(string id)
		{
			return id == null ? null : Groups.FirstOrDefault(g => g.Id == id || g.GroupId == id);
		}

		internal Tournament FindTournament(string id)
		{
			return tournaments.FirstOrDefault(t => t.Id == id);
		}

		internal TableGroup FindPrivate(string id)
		{
			return id == null ? null : privates.FirstOrDefault(g => string.Equals(g.Id, id.Trim(), StringComparison.OrdinalIgnoreCase));
		}

		internal Table FindTable(string roomName)
		{
			return roomName == null ? null : Tables.FirstOrDefault(t => t.Name == roomName);
		}

		internal IList<Seat> SeatsOf(Account account)
		{
			return Tables.Select(t => t.SeatOf(account)).Where(s => s != null).ToList();
		}

		// A private table like the template (a lobby row), with one room; the id is the next
		// number unless given.
		internal TableGroup CreatePrivate(TableGroup template, Account creator, string passcode, long createdMs, long delayMs, string id = null)
		{
			TableGroup table = new TableGroup
			{
				Id = id ?? (nextPrivateId++).ToString(CultureInfo.InvariantCulture),
				GameType = template.GameType,
				SubType = template.SubType,
				Bet = template.Bet,
				MinPlayers = template.MinPlayers,
				MaxPlayers = template.MaxPlayers,
				MinBuyIn = template.MinBuyIn,
				MaxBuyIn = template.MaxBuyIn,
				WinPrize = template.WinPrize,
				Creator = creator.Name,
				Passcode = passcode,
				CreatedMs = createdMs,
				DelayMs = delayMs,
			};
			table.OpenTable();
			privates.Add(table);
			return table;
		}

		private void ReadTables(JsonElement list, string gameType, List<TableGroup> into)
		{
			foreach (JsonElement element in list.EnumerateArray())
			{
				TableGroup group = new TableGroup
				{
					Id = Text(element, "id"),
					GameType = gameType,
					SubType = Text(element, "type"),
					Bet = Number(element, "bet"),
					MinPlayers = (int)Number(element, "minPlayers", 2),
					MaxPlayers = (int)Number(element, "seats"),
					MinBuyIn = Number(element, "minBuyIn"),
					MaxBuyIn = Number(element, "maxBuyIn"),
					WinPrize = Number(element, "winPrize"),
				};
				if (group.MaxPlayers < 2 || group.MinPlayers < 2 || group.MinPlayers > group.MaxPlayers || group.MinBuyIn > group.MaxBuyIn)
				{
					throw new FormatException("data file: table " + group.Id + " has impossible seats or buy-ins");
				}
				if (FindGroup(group.Id) != null)
				{
					throw new FormatException("data file: table id " + group.Id + " repeats");
				}
				into.Add(group);
			}
		}

		private static Tournament ReadTournament(JsonElement element, long now)
		{
			Tournament tournament = new Tournament
			{
				Id = Text(element, "id"),
				Type = Text(element, "type"),
				Entry = Number(element, "entry"),
				MaxPlayers = (int)Number(element, "maxPlayers"),
				Registered = (int)Number(element, "registered"),
				CashPrize = Number(element, "cashPrize"),
				Description = Text(element, "description"),
				RegStartMs = now + Minutes(element, "regOpensInMinutes"),
				StartMs = now + Minutes(element, "startsInMinutes"),
				StartingStack = Number(element, "startingStack"),
			};
			foreach (JsonElement level in element.GetProperty("levels").EnumerateArray())
			{
				tournament.Levels.Add(new TournamentLevel
				{
					Title = Text(level, "title"),
					DurationMs = Minutes(level, "minutes"),
					Bet = Number(level, "bet"),
					Qualify = (int)Number(level, "qualify"),
					Rebuy = Text(level, "rebuy"),
					Reload = Text(level, "reload"),
				});
			}
			foreach (JsonElement prize in element.GetProperty("prizes").EnumerateArray())
			{
				tournament.Prizes.Add(prize.GetDecimal());
			}
			// Points rummy at tables of six, at the first level's bet.
			tournament.Group = new TableGroup
			{
				Id = tournament.Id,
				GameType = "PFC",
				SubType = "PRJ",
				Bet = tournament.Levels[0].Bet,
				MinPlayers = 2,
				MaxPlayers = 6,
				WinPrize = tournament.CashPrize,
				Tournament = tournament,
			};
			return tournament;
		}

		private void ReadPrivate(JsonElement element, long now, AccountStore accounts)
		{
			string id = Text(element, "id");
			TableGroup template = FindGroup(Text(element, "template"));
			Account creator = accounts.FindByName(Text(element, "createdBy"));
			if (template == null || template.IsPrivate || creator == null)
			{
				throw new FormatException("data file: private table " + id + " needs a lobby table as template and a user as creator");
			}
			int number;
			if (!int.TryParse(id, NumberStyles.None, CultureInfo.InvariantCulture, out number) || FindGroup(id) != null)
			{
				throw new FormatException("data file: private table id " + id + " must be a number not used before");
			}
			TableGroup table = CreatePrivate(template, creator, Text(element, "passcode"), now - Minutes(element, "createdMinutesAgo"), Minutes(element, "delayMinutes"), id);
			nextPrivateId = Math.Max(nextPrivateId, number + 1);
			JsonElement invited;
			if (element.TryGetProperty("invited", out invited))
			{
				foreach (JsonElement name in invited.EnumerateArray())
				{
					Account account = accounts.FindByName(name.GetString());
					if (account == null)
					{
						throw new FormatException("data file: private table " + id + " invites " + name.GetString() + ", who has no account");
					}
					table.Invited.Add(account.Name);
				}
			}
		}

		private static string Text(JsonElement element, string name)
		{
			JsonElement value;
			if (!element.TryGetProperty(name, out value) || string.IsNullOrEmpty(value.GetString()))
			{
				throw new FormatException("data file: a lobby entry has no " + name);
			}
			return value.GetString();
		}

		private static decimal Number(JsonElement element, string name, decimal otherwise = 0)
		{
			JsonElement value;
			return element.TryGetProperty(name, out value) ? value.GetDecimal() : otherwise;
		}

		private static long Minutes(JsonElement element, string name)
		{
			return (long)(Number(element, name) * 60000);
		}
	}
}
