// Stand-in of the game server: one client connection, with the zone user it is logged in as and the account it proved.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Server
{
	internal sealed class Session
	{
		private readonly TcpClient client;
		private readonly NetworkStream stream;
		private readonly object sendLock = new object();
		private volatile bool closed;

		internal Session(int id, TcpClient client)
		{
			Id = id;
			this.client = client;
			stream = client.GetStream();
		}

		internal int Id { get; }

		internal NetworkStream Stream
		{
			get { return stream; }
		}

		// The zone and user name of the zone login; both null while not logged in to a zone.
		internal string Zone { get; set; }
		internal string UserName { get; set; }
		internal bool IsGuest { get; set; }

		// The account this connection proved (LOGIN, REGISTRATION, or a named lobby login with the
		// account's password). It outlasts a zone logout, so the client's zone switch after a
		// LOGIN keeps it; a guest login or LOGOUT ends it.
		internal Account Account { get; set; }

		// IS_JOIN_BACK "0" (automatic mode) sets it, "1" clears it.
		internal bool Away { get; set; }

		internal DateTime LastPingPong { get; set; }

		// Closed by either side; the connection is over.
		internal bool IsClosed
		{
			get { return closed; }
		}

		internal bool LoggedIn
		{
			get { return UserName != null; }
		}

		internal void SendExtension(string cmd, ISFSObject parameters)
		{
			Send(WireCodec.Extension(cmd, parameters));
		}

		// A failed write closes the connection; its reader then ends the session.
		internal void Send(string line)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
			lock (sendLock)
			{
				if (closed)
				{
					return;
				}
				try
				{
					stream.Write(bytes, 0, bytes.Length);
				}
				catch (Exception e) when (e is IOException || e is ObjectDisposedException)
				{
					Close();
				}
			}
		}

		internal void Close()
		{
			closed = true;
			client.Close();
		}
	}
}
