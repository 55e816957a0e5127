using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>Another player at the same server, on a connection of his own, as a second client would be.</summary>
public sealed class OtherPlayer : IDisposable
{
	readonly SmartFox sfs = new SmartFox();
	readonly ManualResetEventSlim loggedIn = new ManualResetEventSlim();
	readonly ConcurrentQueue<string> received = new ConcurrentQueue<string>();
	string room;

	public OtherPlayer(string name, string password)
	{
		sfs.AddEventListener(SFSEvent.CONNECTION, e => sfs.Send(new LoginRequest(name, password, Constants.ServerConfig.LOBBY_ZONE)));
		sfs.AddEventListener(SFSEvent.LOGIN, e => loggedIn.Set());
		sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e =>
		{
			if ((string)e.Params["cmd"] == "JOIN_ROOM") room = ((ISFSObject)e.Params["params"]).GetUtfString("ROOM_NAME");
			received.Enqueue((string)e.Params["cmd"]);
		});
		sfs.Connect("127.0.0.1", 9933);
		if (!loggedIn.Wait(5000)) throw new TimeoutException(name + " did not log in");
	}

	public void Join(string gameId, string tableChips)
	{
		ISFSObject join = new SFSObject();
		join.PutUtfString("GAME_ID", gameId);
		join.PutUtfString("TABLE_CHIPS", tableChips);
		sfs.Send(new ExtensionRequest(Constants.ClientRequestType.JOIN_ROOM, join));
	}

	/// <summary>Waits (up to ten seconds) until the server has sent him that command or event.</summary>
	public void WaitFor(string cmd)
	{
		for (int i = 0; i < 1000 && !received.Contains(cmd); i++) Thread.Sleep(10);
		if (!received.Contains(cmd)) throw new TimeoutException("no " + cmd);
	}

	/// <summary>Leaves the table he joined, as a player does before he goes (a seat at a dealt game outlasts a lost
	/// connection), and disconnects.</summary>
	public void Dispose()
	{
		if (room != null)
		{
			ISFSObject leave = new SFSObject();
			leave.PutUtfString("ROOM_NAME", room);
			sfs.Send(new ExtensionRequest(Constants.ClientRequestType.LEAVE_ROOM, leave));
			WaitFor("LEAVE_ROOM");
		}
		sfs.Disconnect();
	}
}
