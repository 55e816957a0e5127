using System;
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

	public OtherPlayer(string name, string password)
	{
		sfs.AddEventListener(SFSEvent.CONNECTION, e => sfs.Send(new LoginRequest(name, password, Constants.ServerConfig.LOBBY_ZONE)));
		sfs.AddEventListener(SFSEvent.LOGIN, e => loggedIn.Set());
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

	public void Dispose()
	{
		sfs.Disconnect();
	}
}
