// Stand-in of the game server's zone extension: what a player asks at his table beside the game itself: chat, last hand and history, game settings (kept per user) and table options, a problem report, rebuy, the save-bet/split choice, rematch, rejoining a pool game, a tournament's level, the state after a reconnection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities.Data;

namespace Server
{
	// Each request carries ROOM_NAME; one from a connection not seated at that room's table is
	// ignored (said on the console), except GET_GAME_SETTINGS/UPDATE_GAME_SETTINGS, which are the
	// user's own, and TOURNAMEMT_LEVEL_DATA_EVENT, asked from the tournament's detail window too.
	internal sealed class TableHandler
	{
		private readonly GameServer server;
		// GAME_SOUND, AUTO_REBUY, SHOW_DISCARDS_ON_PROFILE by user name ("1" on, "0" off).
		private readonly Dictionary<string, Dictionary<string, string>> settings = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
		// DROP_AND_GO, DO_NOT_DEAL_NEXT_GAME, IS_AUTO_DROP by room name and user name.
		private readonly Dictionary<string, Dictionary<string, string>> options = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

		internal TableHandler(GameServer server)
		{
			this.server = server;
			server.On(TableCommands.GET_GAME_SETTINGS, GetGameSettings);
			server.On(TableCommands.UPDATE_GAME_SETTINGS, UpdateGameSettings);
			server.On(TableCommands.UPDATE_USER_TABLE_SETTINGS, (session, p) => At(session, p, TableCommands.UPDATE_USER_TABLE_SETTINGS, d => UpdateTableSettings(session, p)));
			server.On(TableCommands.CHAT_MESSAGE, (session, p) => At(session, p, TableCommands.CHAT_MESSAGE, d => Chat(session, p, d)));
			server.On(TableCommands.GET_LAST_HAND, (session, p) => At(session, p, TableCommands.GET_LAST_HAND, d => LastHand(session, d)));
			server.On(TableCommands.GET_HISTORY, (session, p) => At(session, p, TableCommands.GET_HISTORY, d => History(session, d)));
			server.On(TableCommands.REPORT_A_PROBLEM, (session, p) => At(session, p, TableCommands.REPORT_A_PROBLEM, d => Report(session, p, d)));
			server.On(TableCommands.RE_BUY_CHIPS, (session, p) => At(session, p, TableCommands.RE_BUY_CHIPS, d => ReBuy(session, p, d)));
			server.On(TableCommands.SAVE_BET_AND_SPLIT_USER_CHOICE, (session, p) => At(session, p, TableCommands.SAVE_BET_AND_SPLIT_USER_CHOICE, d => Choice(session, p, d)));
			server.On(TableCommands.RE_MATCH, (session, p) => At(session, p, TableCommands.RE_MATCH, d => Rematch(session, p, d)));
			server.On(TableCommands.ACCEPT_REMATCH, (session, p) => At(session, p, TableCommands.ACCEPT_REMATCH, d => AcceptRematch(session, p, d)));
			server.On(TableCommands.REJOIN_POOL_GAME, (session, p) => At(session, p, TableCommands.REJOIN_POOL_GAME, d => Rejoin(session, p, d)));
			// RECONNECT_IN_GAME: the last table event the dealer sent this player comes again.
			server.On(TableCommands.RECONNECT_IN_GAME, (session, p) => At(session, p, TableCommands.RECONNECT_IN_GAME, d => d.SendLast(session)));
			server.On(TableCommands.TOURNAMEMT_LEVEL_DATA_EVENT, LevelData);
		}

		private void At(Session session, ISFSObject p, string cmd, Action<Dealer> action)
		{
			Dealer dealer = server.Dealers.Find(p.GetUtfString(TableKeys.ROOM_NAME));
			if (dealer == null || !dealer.IsSeated(session))
			{
				server.Say(session.UserName + ": " + cmd + " ignored, not seated at " + p.GetUtfString(TableKeys.ROOM_NAME));
				return;
			}
			action(dealer);
		}

		private static string NameOf(Session session)
		{
			return session.Account == null ? session.UserName : session.Account.Name;
		}

		private Dictionary<string, string> SettingsOf(Session session)
		{
			Dictionary<string, string> kept;
			if (!settings.TryGetValue(NameOf(session), out kept))
			{
				kept = new Dictionary<string, string> { { TableKeys.GAME_SOUND, "1" }, { TableKeys.AUTO_REBUY, "0" }, { TableKeys.SHOW_DISCARDS_ON_PROFILE, "1" } };
				settings.Add(NameOf(session), kept);
			}
			return kept;
		}

		// Asked when a table window opens (ROOM_NAME, USER_ID, GAME_TYPE, GAME_CATEGORY_TYPE,
		// TOURNAMENT_ID) and each time the settings view shows. Answer: OPCODE, RESULT_MESSAGE, the
		// routing keys as asked, USER_ID and the user's settings GAME_SOUND, AUTO_REBUY,
		// SHOW_DISCARDS_ON_PROFILE ("1" on, "0" off; new users "1", "0", "1").
		private void GetGameSettings(Session session, ISFSObject p)
		{
			ISFSObject answer = AccountHandler.Result(Opcodes.OK, "Game settings.");
			answer.PutUtfString(TableKeys.ROOM_NAME, p.GetUtfString(TableKeys.ROOM_NAME));
			answer.PutUtfString(TableKeys.GAME_CATEGORY_TYPE, p.GetUtfString(TableKeys.GAME_CATEGORY_TYPE));
			answer.PutUtfString(TableKeys.TOURNAMENT_ID, p.GetUtfString(TableKeys.TOURNAMENT_ID));
			answer.PutUtfString(TableKeys.USER_ID, session.Account == null ? p.GetUtfString(TableKeys.USER_ID) : session.Account.Id);
			foreach (KeyValuePair<string, string> kv in SettingsOf(session))
			{
				answer.PutUtfString(kv.Key, kv.Value);
			}
			session.SendExtension(TableCommands.GET_GAME_SETTINGS, answer);
		}

		// The settings object as the client holds it, with a changed flag: each of the three flags
		// given as "0" or "1" is kept. Answered as GET_GAME_SETTINGS.
		private void UpdateGameSettings(Session session, ISFSObject p)
		{
			Dictionary<string, string> kept = SettingsOf(session);
			foreach (string key in kept.Keys.ToList())
			{
				string value = p.GetUtfString(key);
				if (value == "0" || value == "1")
				{
					kept[key] = value;
				}
			}
			server.Say(NameOf(session) + ": settings " + string.Join(", ", kept.Select(kv => kv.Key + " " + kv.Value)));
			GetGameSettings(session, p);
		}

		// The table options DROP_AND_GO, DO_NOT_DEAL_NEXT_GAME, IS_AUTO_DROP ("0"/"1"), kept for the
		// player at that table; the client reads no answer.
		private void UpdateTableSettings(Session session, ISFSObject p)
		{
			string key = p.GetUtfString(TableKeys.ROOM_NAME) + "/" + NameOf(session);
			Dictionary<string, string> kept;
			if (!options.TryGetValue(key, out kept))
			{
				kept = new Dictionary<string, string>();
				options.Add(key, kept);
			}
			foreach (string option in new[] { TableKeys.DROP_AND_GO, TableKeys.DO_NOT_DEAL_NEXT_GAME, TableKeys.IS_AUTO_DROP })
			{
				if (p.GetUtfString(option) != null)
				{
					kept[option] = p.GetUtfString(option);
				}
			}
			server.Say(NameOf(session) + ": options at " + p.GetUtfString(TableKeys.ROOM_NAME) + ": " + string.Join(", ", kept.Select(kv => kv.Key + " " + kv.Value)));
		}

		// The table's options for that player (for a test or the console), or null.
		internal IDictionary<string, string> OptionsOf(string roomName, string userName)
		{
			Dictionary<string, string> kept;
			return options.TryGetValue(roomName + "/" + userName, out kept) ? kept : null;
		}

		// CHAT_MESSAGE (the text) to every player seated at the table, the sender too: ROOM_NAME,
		// USER_NAME, CHAT_MESSAGE.
		private void Chat(Session session, ISFSObject p, Dealer dealer)
		{
			ISFSObject message = new SFSObject();
			message.PutUtfString(TableKeys.ROOM_NAME, dealer.RoomName);
			message.PutUtfString(TableKeys.USER_NAME, NameOf(session));
			message.PutUtfString(TableKeys.CHAT_MESSAGE, p.GetUtfString(TableKeys.CHAT_MESSAGE));
			foreach (Session to in dealer.Players())
			{
				to.SendExtension(TableCommands.CHAT_MESSAGE, message);
			}
		}

		// GET_LAST_HAND: the last game's GAME_RESULT as it was sent; none dealt yet: INFO_MSG with
		// OPCODE "404" and a message.
		private void LastHand(Session session, Dealer dealer)
		{
			ISFSObject last = dealer.Hands.LastOrDefault();
			if (last == null)
			{
				ISFSObject none = AccountHandler.Result(Opcodes.NOT_FOUND, "No hand has been played at this table yet.");
				none.PutUtfString(TableKeys.ROOM_NAME, dealer.RoomName);
				session.SendExtension(TableEvents.INFO_MSG, none);
				return;
			}
			session.SendExtension(TableCommands.GET_LAST_HAND, last);
		}

		// GET_HISTORY: a row per game dealt at the table that the player was in (GAME_UNIQUE_ID,
		// RESULT_TEXT, GAME_COUNT, GAME_TOTAL_CHIPS as in his result row), oldest first, and
		// GAME_NET_CHIPS, the sum of his GAME_TOTAL_CHIPS.
		private void History(Session session, Dealer dealer)
		{
			ISFSObject answer = AccountHandler.Result(Opcodes.OK, "History.");
			answer.PutUtfString(TableKeys.ROOM_NAME, dealer.RoomName);
			ISFSArray rows = new SFSArray();
			decimal net = 0m;
			foreach (ISFSObject hand in dealer.Hands)
			{
				ISFSArray users = hand.GetSFSArray(TableKeys.GAME_RESULT_USER_LIST);
				for (int i = 0; i < users.Count; i++)
				{
					ISFSObject mine = users.GetSFSObject(i);
					if (!string.Equals(mine.GetUtfString(TableKeys.USER_NAME), NameOf(session), StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					ISFSObject row = new SFSObject();
					row.PutUtfString(TableKeys.GAME_UNIQUE_ID, hand.GetUtfString(TableKeys.GAME_UNIQUE_ID));
					row.PutUtfString(TableKeys.RESULT_TEXT, mine.GetUtfString(TableKeys.RESULT_TEXT));
					row.PutUtfString(TableKeys.GAME_COUNT, mine.GetUtfString(TableKeys.GAME_COUNT));
					row.PutUtfString(TableKeys.GAME_TOTAL_CHIPS, mine.GetUtfString(TableKeys.GAME_TOTAL_CHIPS));
					rows.AddSFSObject(row);
					net += decimal.Parse(mine.GetUtfString(TableKeys.GAME_TOTAL_CHIPS), CultureInfo.InvariantCulture);
				}
			}
			answer.PutSFSArray(TableKeys.GAME_HISTORY_LIST, rows);
			answer.PutUtfString(TableKeys.GAME_NET_CHIPS, Account.Amount(net));
			session.SendExtension(TableCommands.GET_HISTORY, answer);
		}

		// REPORT_A_PROBLEM (REPORT_ISSUE, REPORT_MESSAGE, GAME_UNIQUE_ID): kept on the console and
		// acknowledged with OPCODE and RESULT_MESSAGE; an empty message is refused ("400").
		private void Report(Session session, ISFSObject p, Dealer dealer)
		{
			string message = p.GetUtfString(TableKeys.REPORT_MESSAGE);
			bool taken = !string.IsNullOrWhiteSpace(message);
			ISFSObject answer = AccountHandler.Result(taken ? Opcodes.OK : Opcodes.BAD_REQUEST, taken ? "Thank you. Your problem (" + p.GetUtfString(TableKeys.REPORT_ISSUE) + ") has been reported." : "Please describe the problem.");
			answer.PutUtfString(TableKeys.ROOM_NAME, dealer.RoomName);
			server.Say(NameOf(session) + " reports " + p.GetUtfString(TableKeys.REPORT_ISSUE) + " in game " + p.GetUtfString(TableKeys.GAME_UNIQUE_ID) + ": " + message);
			session.SendExtension(TableCommands.REPORT_A_PROBLEM, answer);
		}

		// RE_BUY_CHIPS (CHIPS_NEEDED, the amount): taken from the balance of the table's kind (play
		// chips at a fun table, real chips at a cash one) onto the player's table chips. Answer
		// RE_BUY_CHIPS (OPCODE, RESULT_MESSAGE, ROOM_NAME), and when taken UPDATED_USER_CHIPS_EVENT
		// (ROOM_NAME, USER_NAME, TABLE_CHIPS). Refused ("400"): no amount, or more than the balance.
		private void ReBuy(Session session, ISFSObject p, Dealer dealer)
		{
			decimal amount;
			Table table = server.Lobby.FindTable(dealer.RoomName);
			Account account = session.Account;
			bool cash = table != null && table.Group.IsCash;
			decimal balance = account == null ? 0m : cash ? account.RealChips : account.PlayChips;
			string refusal = null;
			if (!decimal.TryParse(p.GetUtfString(TableKeys.CHIPS_NEEDED), NumberStyles.Number, CultureInfo.InvariantCulture, out amount) || amount <= 0)
			{
				refusal = "No amount to add.";
			}
			else if (amount > balance)
			{
				refusal = "Your balance is less than " + Account.Amount(amount) + ".";
			}
			ISFSObject answer = AccountHandler.Result(refusal == null ? Opcodes.OK : Opcodes.BAD_REQUEST, refusal ?? Account.Amount(amount) + " chips added.");
			answer.PutUtfString(TableKeys.ROOM_NAME, dealer.RoomName);
			session.SendExtension(TableCommands.RE_BUY_CHIPS, answer);
			if (refusal != null)
			{
				server.Say(NameOf(session) + ": rebuy refused, " + refusal);
				return;
			}
			if (cash)
			{
				account.RealChips -= amount;
				account.InPlayRealChips += amount;
			}
			else
			{
				account.PlayChips -= amount;
				account.InPlayPlayChips += amount;
			}
			decimal chips = dealer.AddChips(session, amount);
			ISFSObject update = new SFSObject();
			update.PutUtfString(TableKeys.ROOM_NAME, dealer.RoomName);
			update.PutUtfString(TableKeys.USER_NAME, NameOf(session));
			update.PutUtfString(TableKeys.TABLE_CHIPS, Account.Amount(chips));
			session.SendExtension(TableEvents.UPDATED_USER_CHIPS_EVENT, update);
			server.Say(NameOf(session) + " rebuys " + Account.Amount(amount) + ", table chips " + Account.Amount(chips));
		}

		// SAVE_BET_AND_SPLIT_USER_CHOICE (SAVE_SPLIT_FLAG, PLAYER_CHOICE, GAME_UNIQUE_ID) to every
		// player at the table, with USER_NAME of who chose.
		private void Choice(Session session, ISFSObject p, Dealer dealer)
		{
			ISFSObject choice = new SFSObject();
			choice.PutUtfString(TableKeys.ROOM_NAME, dealer.RoomName);
			choice.PutUtfString(TableKeys.USER_NAME, NameOf(session));
			choice.PutUtfString(TableKeys.GAME_UNIQUE_ID, p.GetUtfString(TableKeys.GAME_UNIQUE_ID));
			choice.PutUtfString(TableKeys.SAVE_SPLIT_FLAG, p.GetUtfString(TableKeys.SAVE_SPLIT_FLAG));
			choice.PutUtfString(TableKeys.PLAYER_CHOICE, p.GetUtfString(TableKeys.PLAYER_CHOICE));
			foreach (Session to in dealer.Players())
			{
				to.SendExtension(TableCommands.SAVE_BET_AND_SPLIT_USER_CHOICE, choice);
			}
		}

		// RE_MATCH with IS_REMATCH "TRUE": the other players get REMATCH_REQUEST_ACCEPTED, asking
		// them to accept (RESULT_MESSAGE, STATE_MODE_MAX_TIME, CURRENT_STATE_MODE_TIME); "FALSE" is
		// only said on the console.
		private void Rematch(Session session, ISFSObject p, Dealer dealer)
		{
			server.Say(NameOf(session) + ": rematch " + p.GetUtfString(TableKeys.IS_REMATCH));
			if (p.GetUtfString(TableKeys.IS_REMATCH) != TableValues.TRUE)
			{
				return;
			}
			ISFSObject ask = new SFSObject();
			ask.PutUtfString(TableKeys.ROOM_NAME, dealer.RoomName);
			ask.PutUtfString(TableKeys.USER_NAME, NameOf(session));
			ask.PutUtfString(TableKeys.RESULT_MESSAGE, NameOf(session) + " wants a rematch. Do you accept?");
			ask.PutUtfString(TableKeys.STATE_MODE_MAX_TIME, "30");
			ask.PutUtfString(TableKeys.CURRENT_STATE_MODE_TIME, "0");
			foreach (Session to in dealer.Players().Where(s => s != session))
			{
				to.SendExtension(TableEvents.REMATCH_REQUEST_ACCEPTED, ask);
			}
		}

		// ACCEPT_REMATCH (IS_REMATCH_REQUEST_ACCEPTED "TRUE"/"FALSE"): every player at the table gets
		// INFO_MSG saying who accepted or refused.
		private void AcceptRematch(Session session, ISFSObject p, Dealer dealer)
		{
			bool accepted = p.GetUtfString(TableKeys.IS_REMATCH_REQUEST_ACCEPTED) == TableValues.TRUE;
			ISFSObject info = new SFSObject();
			info.PutUtfString(TableKeys.ROOM_NAME, dealer.RoomName);
			info.PutUtfString(TableKeys.RESULT_MESSAGE, NameOf(session) + (accepted ? " accepted the rematch." : " refused the rematch."));
			foreach (Session to in dealer.Players())
			{
				to.SendExtension(TableEvents.INFO_MSG, info);
			}
		}

		// REJOIN_POOL_GAME (IS_REJOIN "TRUE"): the player of a pool game (101, 201) goes on with
		// the highest total of the others plus one (the pool's rule); the players get
		// GAME_PLAYER_LIST_UPDATED and he gets INFO_MSG.
		private void Rejoin(Session session, ISFSObject p, Dealer dealer)
		{
			if (p.GetUtfString(TableKeys.IS_REJOIN) != TableValues.TRUE)
			{
				return;
			}
			int total = dealer.Rejoin(session);
			ISFSObject info = new SFSObject();
			info.PutUtfString(TableKeys.ROOM_NAME, dealer.RoomName);
			info.PutUtfString(TableKeys.RESULT_MESSAGE, "You rejoined the game with a total of " + total + ".");
			session.SendExtension(TableEvents.INFO_MSG, info);
		}

		// TOURNAMEMT_LEVEL_DATA_EVENT (TOURNAMENT_ID): the level running now (the last one once
		// it is over, the first before it starts): TOURNAMENT_ID, GAME_CATEGORY_TYPE "TOURNAMENT",
		// ROOM_NAME as asked, TOURNAMENT_ENTRY, TOURNAMENT_LEVEL_TITLE, TOURNAMENT_LEVEL_BET,
		// TOURNAMENT_LEVEL_REBUY, TOURNAMENT_LEVEL_DURATION and TOURNAMENT_LEVEL_CURRENT_TIME (ms
		// run in it). Unknown id: OPCODE "404".
		private void LevelData(Session session, ISFSObject p)
		{
			string id = p.GetUtfString(TableKeys.TOURNAMENT_ID);
			Tournament tournament = server.Lobby.Tournaments.FirstOrDefault(t => t.Id == id);
			ISFSObject answer = AccountHandler.Result(tournament == null || tournament.Levels.Count == 0 ? Opcodes.NOT_FOUND : Opcodes.OK, tournament == null ? "No such tournament." : "Level data.");
			answer.PutUtfString(TableKeys.TOURNAMENT_ID, id);
			answer.PutUtfString(TableKeys.GAME_CATEGORY_TYPE, TableValues.TOURNAMENT);
			answer.PutUtfString(TableKeys.ROOM_NAME, p.GetUtfString(TableKeys.ROOM_NAME));
			if (tournament != null && tournament.Levels.Count > 0)
			{
				long now = Lobby.Now();
				long start = tournament.StartMs;
				TournamentLevel level = tournament.Levels[0];
				foreach (TournamentLevel each in tournament.Levels)
				{
					level = each;
					if (now < start + each.DurationMs)
					{
						break;
					}
					start += each.DurationMs;
				}
				long run = Math.Min(level.DurationMs, Math.Max(0, now - start));
				answer.PutUtfString(Keys.TOURNAMENT_ENTRY, TableGroup.Number(tournament.Entry));
				answer.PutUtfString(Keys.TOURNAMENT_LEVEL_TITLE, level.Title);
				answer.PutUtfString(Keys.TOURNAMENT_LEVEL_BET, TableGroup.Number(level.Bet));
				answer.PutUtfString(Keys.TOURNAMENT_LEVEL_REBUY, level.Rebuy);
				answer.PutUtfString(Keys.TOURNAMENT_LEVEL_DURATION, level.DurationMs.ToString(CultureInfo.InvariantCulture));
				answer.PutUtfString(TableKeys.TOURNAMENT_LEVEL_CURRENT_TIME, run.ToString(CultureInfo.InvariantCulture));
			}
			session.SendExtension(TableCommands.TOURNAMEMT_LEVEL_DATA_EVENT, answer);
		}
	}
}
