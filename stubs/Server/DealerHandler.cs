// Stand-in of the game server's zone extension: the dealers of the tables (one per room name) and the commands a player sends at a table.
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Server
{
	// The at-table commands carry ROOM_NAME (GameBoardController adds it to each); one from a
	// connection not seated at that room's table is ignored (RESULT_CARD answered "400"). Only
	// RESULT_CARD and DISCARDED_CARDS are answered under their own name; the others answer with
	// table events (GET_GAME_SETTINGS and the other requests beside the game: TableHandler).
	internal sealed class DealerHandler
	{
		private readonly GameServer server;
		private readonly Dictionary<string, Dealer> dealers = new Dictionary<string, Dealer>();

		internal DealerHandler(GameServer server)
		{
			this.server = server;
			server.On(TableCommands.CARD_PICKED_BY_USER, (session, p) => At(session, p, TableCommands.CARD_PICKED_BY_USER, d => d.Pick(session, p)));
			server.On(TableCommands.FINISH_PLAYER_TURN, (session, p) => At(session, p, TableCommands.FINISH_PLAYER_TURN, d => d.Finish(session, p)));
			server.On(TableCommands.DROP_GAME, (session, p) => At(session, p, TableCommands.DROP_GAME, d => d.Drop(session)));
			server.On(TableCommands.RESULT_CARD, ResultCard);
			server.On(TableCommands.DISCARDED_CARDS, DiscardedCards);
		}

		// The dealer of the room, made on first use with the game's sub type (PRJ, 201, 101, BT2,
		// GUN...), bet and seats; later calls get the same dealer (its settings stay).
		internal Dealer Open(Table table)
		{
			Dealer dealer;
			if (!dealers.TryGetValue(table.Name, out dealer))
			{
				dealer = new Dealer(server, table);
				dealers.Add(table.Name, dealer);
			}
			return dealer;
		}

		// The room's dealer, or null.
		internal Dealer Find(string roomName)
		{
			Dealer dealer;
			return roomName != null && dealers.TryGetValue(roomName, out dealer) ? dealer : null;
		}

		private void At(Session session, ISFSObject p, string cmd, System.Action<Dealer> action)
		{
			Dealer dealer = Find(p.GetUtfString(TableKeys.ROOM_NAME));
			if (dealer == null || !dealer.IsSeated(session))
			{
				server.Say(session.UserName + ": " + cmd + " ignored, not seated at " + p.GetUtfString(TableKeys.ROOM_NAME));
				return;
			}
			action(dealer);
		}

		// The client sends the hand's groups whenever the player arranges it, and after
		// REQUSET_SHOW_CARD as his show (see Dealer.Arrange). Not seated: answered OPCODE "400".
		private void ResultCard(Session session, ISFSObject p)
		{
			Dealer dealer = Find(p.GetUtfString(TableKeys.ROOM_NAME));
			if (dealer != null && dealer.IsSeated(session))
			{
				dealer.Arrange(session, p);
				return;
			}
			ISFSObject answer = AccountHandler.Result(Opcodes.BAD_REQUEST, "You are not seated at this table.");
			answer.PutUtfString(TableKeys.ROOM_NAME, p.GetUtfString(TableKeys.ROOM_NAME));
			session.SendExtension(TableCommands.RESULT_CARD, answer);
		}

		// DISCARDED_CARD_USER_NAME -> ROOM_NAME, DISCARDED_CARD_USER_NAME, DISCARDED_CARD_LIST (the
		// cards that player discarded in this game, oldest first). The client asks at every turn.
		private void DiscardedCards(Session session, ISFSObject p)
		{
			string name = p.GetUtfString(TableKeys.DISCARDED_CARD_USER_NAME);
			At(session, p, TableCommands.DISCARDED_CARDS, d =>
			{
				ISFSObject answer = new SFSObject();
				answer.PutUtfString(TableKeys.ROOM_NAME, d.RoomName);
				answer.PutUtfString(TableKeys.DISCARDED_CARD_USER_NAME, name);
				answer.PutSFSArray(TableKeys.DISCARDED_CARD_LIST, d.DiscardsOf(name));
				session.SendExtension(TableCommands.DISCARDED_CARDS, answer);
			});
		}
	}
}
