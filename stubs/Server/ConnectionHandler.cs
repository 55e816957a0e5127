// Stand-in of the game server's zone extension: the connection's own commands (the client's keep-alive PING_PONG, JOIN_BACK for automatic mode).
using System;
using Sfs2X.Entities.Data;

namespace Server
{
	internal sealed class ConnectionHandler
	{
		private readonly GameServer server;

		internal ConnectionHandler(GameServer server)
		{
			this.server = server;
			server.On(Commands.PING_PONG, PingPong);
			server.On(Commands.JOIN_BACK, JoinBack);
		}

		// Sent every 5 s with no parameters. The client has no case for a PING_PONG answer (one
		// would only be logged as unknown), so the server notes the time and answers nothing.
		private void PingPong(Session session, ISFSObject p)
		{
			session.LastPingPong = DateTime.UtcNow;
		}

		// IS_JOIN_BACK "0": the player goes into automatic mode; "1": the player is back.
		// Answer: OPCODE, RESULT_MESSAGE, IS_JOIN_BACK (the value asked for).
		private void JoinBack(Session session, ISFSObject p)
		{
			string value = p.GetUtfString(Keys.IS_JOIN_BACK);
			ISFSObject answer;
			if (value == "0" || value == "1")
			{
				session.Away = value == "0";
				server.Say(session.UserName + (session.Away ? " is in automatic mode" : " is back from automatic mode"));
				answer = AccountHandler.Result(Opcodes.OK, session.Away ? "Automatic mode on." : "Automatic mode off.");
			}
			else
			{
				answer = AccountHandler.Result(Opcodes.BAD_REQUEST, "IS_JOIN_BACK must be \"0\" or \"1\".");
			}
			answer.PutUtfString(Keys.IS_JOIN_BACK, value);
			session.SendExtension(Commands.JOIN_BACK, answer);
		}
	}
}
