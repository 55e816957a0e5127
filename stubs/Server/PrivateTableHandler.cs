// Stand-in of the game server's zone extension: the private table commands (create, list, find by id, invite, join with the passcode).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities.Data;

namespace Server
{
	// A private table copies a cash table of the lobby (its GAME_ID is the template), starts
	// GAME_START_DELAY_TIME ms after its creation and may be joined for six hours from then,
	// by anyone who has its id and passcode. Answers: OPCODE, RESULT_MESSAGE and the values
	// below, all utf strings; the lists always carry PRIVATE_TABLE_LIST, even when refused.
	internal sealed class PrivateTableHandler
	{
		// Invitees one request may name, as the client's invite dialog.
		private const int MaxInvites = 8;
		private const int MinPasscode = 4;
		private const long MaxDelayMs = 24 * 3600000L;

		private readonly GameServer server;
		private readonly Lobby lobby;
		private readonly LobbyHandler tables;

		internal PrivateTableHandler(GameServer server, LobbyHandler tables)
		{
			this.server = server;
			this.tables = tables;
			lobby = server.Lobby;
			server.On(Commands.CREATE_PRIVATE_TABLE, Create);
			server.On(Commands.GET_PRIVATE_TABLE_LIST, List);
			server.On(Commands.FIND_PRIVATE_TABLE_LIST, Find);
			server.On(Commands.INVITE_USERS_IN_PRIVATE_TABLE, Invite);
			server.On(Commands.JOIN_PRIVATE_TABLE, Join);
		}

		// GAME_ID (a cash table of the lobby), GAME_START_DELAY_TIME (ms), PASSCODE. Answer:
		// the new table's list row (see TableGroup.PutPrivateRow: ROOM_NAME is its id,
		// CREATED_TIME and GAME_START_DELAY_TIME give its start).
		private void Create(Session session, ISFSObject p)
		{
			Account account = session.Account;
			TableGroup template = lobby.FindGroup(p.GetUtfString(Keys.GAME_ID));
			string passcode = p.GetUtfString(Keys.PASSCODE);
			long delay;
			string refusal = null;
			if (account == null)
			{
				refusal = "Please login to create a private table.";
			}
			else if (template == null || template.IsPrivate || !template.IsCash)
			{
				refusal = "Please select a game type and bet of the cash tables.";
			}
			else if (passcode == null || passcode.Length < MinPasscode)
			{
				refusal = "Please enter at least " + MinPasscode + " characters for the passcode.";
			}
			if (!long.TryParse(p.GetUtfString(Keys.GAME_START_DELAY_TIME), NumberStyles.None, CultureInfo.InvariantCulture, out delay) || delay > MaxDelayMs)
			{
				refusal = refusal ?? "The start delay must be 0 to " + MaxDelayMs + " ms.";
			}
			if (refusal != null)
			{
				tables.Refuse(session, Commands.CREATE_PRIVATE_TABLE, account == null ? Opcodes.NOT_LOGGED_IN : Opcodes.BAD_REQUEST, refusal);
				return;
			}
			TableGroup table = lobby.CreatePrivate(template, account, passcode, Lobby.Now(), delay);
			server.Say(account.Name + " created private table " + table.Id + " (" + table.SubType + ", bet " + TableGroup.Number(table.Bet) + ")");
			ISFSObject answer = AccountHandler.Result(Opcodes.OK, "Private table " + table.Id + " created.");
			table.PutPrivateRow(answer, Lobby.Now());
			session.SendExtension(Commands.CREATE_PRIVATE_TABLE, answer);
		}

		// No values. Answer: PRIVATE_TABLE_LIST, the tables the user created and those the user
		// is invited to (the client's "created" and "invited" toggles split them by USER_NAME).
		private void List(Session session, ISFSObject p)
		{
			Account account = session.Account;
			if (account == null)
			{
				Send(session, Commands.GET_PRIVATE_TABLE_LIST, Opcodes.NOT_LOGGED_IN, "Please login to see your private tables.", new TableGroup[0]);
				return;
			}
			Send(session, Commands.GET_PRIVATE_TABLE_LIST, Opcodes.OK, "Your private tables.", Mine(account));
		}

		// PRIVATE_TABLE_ID (as typed; case and spaces around it do not count). Answer:
		// PRIVATE_TABLE_LIST with that table, or empty.
		private void Find(Session session, ISFSObject p)
		{
			string id = p.GetUtfString(Keys.PRIVATE_TABLE_ID);
			TableGroup table = lobby.FindPrivate(id);
			if (session.Account == null)
			{
				Send(session, Commands.FIND_PRIVATE_TABLE_LIST, Opcodes.NOT_LOGGED_IN, "Please login to find a private table.", new TableGroup[0]);
			}
			else if (table == null)
			{
				Send(session, Commands.FIND_PRIVATE_TABLE_LIST, Opcodes.NOT_FOUND, "No private table " + id + ".", new TableGroup[0]);
			}
			else
			{
				Send(session, Commands.FIND_PRIVATE_TABLE_LIST, Opcodes.OK, "Private table " + table.Id + ".", new[] { table });
			}
		}

		// PRIVATE_TABLE_ID, INVITED_USERS_IN_PRIVATE_TABLE (names or emails, comma separated, at
		// most 8). Only the creator invites, until the table expires. Answer: PRIVATE_TABLE_ID
		// and who was invited; refused when nobody could be. Each invitee logged in gets the
		// updated GET_PRIVATE_TABLE_LIST.
		private void Invite(Session session, ISFSObject p)
		{
			Account account = session.Account;
			TableGroup table = lobby.FindPrivate(p.GetUtfString(Keys.PRIVATE_TABLE_ID));
			List<string> entries = (p.GetUtfString(Keys.INVITED_USERS_IN_PRIVATE_TABLE) ?? "").Split(',')
				.Select(e => e.Trim()).Where(e => e.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
			string refusal = null;
			if (account == null)
			{
				refusal = "Please login to invite players.";
			}
			else if (table == null)
			{
				refusal = "No private table " + p.GetUtfString(Keys.PRIVATE_TABLE_ID) + ".";
			}
			else if (table.Creator != account.Name)
			{
				refusal = "Only " + table.Creator + ", who created table " + table.Id + ", can invite players.";
			}
			else if (table.PrivateStatus(Lobby.Now()) == "Expired")
			{
				refusal = "Table " + table.Id + " has expired. Please create a new table.";
			}
			else if (entries.Count == 0)
			{
				refusal = "Please enter the players to invite.";
			}
			else if (entries.Count > MaxInvites)
			{
				refusal = "You can invite at most " + MaxInvites + " players at a time.";
			}
			List<Account> invitees = new List<Account>();
			List<string> unknown = new List<string>();
			if (refusal == null)
			{
				foreach (string entry in entries)
				{
					Account invitee = server.Accounts.FindByName(entry) ?? server.Accounts.FindByEmail(entry);
					if (invitee == null)
					{
						unknown.Add(entry);
					}
					else if (invitee != account && !invitees.Contains(invitee))
					{
						invitees.Add(invitee);
					}
				}
				if (invitees.Count == 0)
				{
					refusal = unknown.Count == 0 ? "You cannot invite yourself." : "No player " + string.Join(", ", unknown) + ".";
				}
			}
			if (refusal != null)
			{
				tables.Refuse(session, Commands.INVITE_USERS_IN_PRIVATE_TABLE, account == null ? Opcodes.NOT_LOGGED_IN : Opcodes.BAD_REQUEST, refusal);
				return;
			}
			foreach (Account invitee in invitees.Where(i => !table.Invited.Contains(i.Name)))
			{
				table.Invited.Add(invitee.Name);
			}
			string names = string.Join(", ", invitees.Select(i => i.Name));
			server.Say(account.Name + " invited " + names + " to private table " + table.Id);
			ISFSObject answer = AccountHandler.Result(Opcodes.OK, "Invitation sent to " + names + "." + (unknown.Count == 0 ? "" : " No player " + string.Join(", ", unknown) + "."));
			answer.PutUtfString(Keys.PRIVATE_TABLE_ID, table.Id);
			session.SendExtension(Commands.INVITE_USERS_IN_PRIVATE_TABLE, answer);
			foreach (Account invitee in invitees)
			{
				foreach (Session other in server.FindUser(invitee.Name))
				{
					Send(other, Commands.GET_PRIVATE_TABLE_LIST, Opcodes.OK, "Your private tables.", Mine(invitee));
				}
			}
		}

		// PRIVATE_TABLE_ID, PASSCODE, TABLE_CHIPS (as JOIN_ROOM). The passcode must match and
		// the table must have started and not expired; then it is JOIN_ROOM's seating and
		// answer, under JOIN_PRIVATE_TABLE.
		private void Join(Session session, ISFSObject p)
		{
			TableGroup table = lobby.FindPrivate(p.GetUtfString(Keys.PRIVATE_TABLE_ID));
			long now = Lobby.Now();
			if (table == null)
			{
				tables.Refuse(session, Commands.JOIN_PRIVATE_TABLE, Opcodes.NOT_FOUND, "a private table that does not exist.");
			}
			else if (p.GetUtfString(Keys.PASSCODE) != table.Passcode)
			{
				tables.Refuse(session, Commands.JOIN_PRIVATE_TABLE, Opcodes.BAD_REQUEST, "a wrong passcode.");
			}
			else if (now < table.StartMs)
			{
				string start = DateTimeOffset.FromUnixTimeMilliseconds(table.StartMs).UtcDateTime.ToString("dd-MMM-yy HH:mm", CultureInfo.InvariantCulture);
				tables.Refuse(session, Commands.JOIN_PRIVATE_TABLE, Opcodes.BAD_REQUEST, "a table that has not started yet. It opens at " + start + " UTC.");
			}
			else if (now >= table.StartMs + TableGroup.PrivateOpenMs)
			{
				tables.Refuse(session, Commands.JOIN_PRIVATE_TABLE, Opcodes.BAD_REQUEST, "a table that has expired. Please create a new table.");
			}
			else
			{
				tables.Join(session, Commands.JOIN_PRIVATE_TABLE, table, p.GetUtfString(Keys.TABLE_CHIPS));
			}
		}

		private IEnumerable<TableGroup> Mine(Account account)
		{
			return lobby.Privates.Where(t => t.Creator == account.Name || t.Invited.Contains(account.Name));
		}

		private static void Send(Session session, string cmd, string opcode, string message, IEnumerable<TableGroup> list)
		{
			long now = Lobby.Now();
			ISFSArray rows = new SFSArray();
			foreach (TableGroup table in list)
			{
				ISFSObject row = new SFSObject();
				table.PutPrivateRow(row, now);
				rows.AddSFSObject(row);
			}
			ISFSObject answer = AccountHandler.Result(opcode, message);
			answer.PutSFSArray(Keys.PRIVATE_TABLE_LIST, rows);
			session.SendExtension(cmd, answer);
		}
	}
}
