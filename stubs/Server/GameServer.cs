// Stand-in of the game server (SmartFoxServer 2X with the game's zone extension): the TCP listener, the connections, zone logins, and the dispatch of extension commands to their handlers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Server
{
	public sealed class GameServer
	{
		public const int DefaultPort = 9933;
		public const int DefaultHttpPort = 9980;

		// Login error codes, as SmartFox numbers them.
		private const int BadZoneName = 1;
		private const int BadUserName = 2;
		private const int BadPassword = 3;
		private const int AlreadyLoggedIn = 6;

		// Every message is handled under this lock, one at a time, so handlers need no locks of
		// their own.
		private readonly object sync = new object();
		private readonly Dictionary<string, Action<Session, ISFSObject>> commands = new Dictionary<string, Action<Session, ISFSObject>>();
		private readonly List<Session> sessions = new List<Session>();
		private readonly List<ReceivedRecord> received = new List<ReceivedRecord>();
		private readonly Site site;
		private TcpListener listener;
		private int nextSessionId;
		private int guests;
		private volatile bool running;

		// Reads the data file beside the program (data.json).
		public GameServer() : this(Path.Combine(AppContext.BaseDirectory, "data.json"))
		{
		}

		public GameServer(string dataFile)
		{
			JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			using (JsonDocument data = JsonDocument.Parse(File.ReadAllText(dataFile), options))
			{
				Accounts = new AccountStore(data.RootElement);
				Lobby = new Lobby(data.RootElement, Accounts);
			}
			Port = DefaultPort;
			HttpPort = DefaultHttpPort;
			site = new Site(this);
			new AccountHandler(this);
			new ConnectionHandler(this);
			LobbyHandler lobby = new LobbyHandler(this);
			LobbyHandler = lobby;
			new PrivateTableHandler(this, lobby);
			Dealers = new DealerHandler(this);
			new TableHandler(this);
			// A seat taken in the lobby is a seat at the table's dealer, a moment after the join answer has opened
			// the client's table window; leaving it takes back what the game left.
			lobby.Seated += (table, seat) =>
			{
				Session session = FindUser(seat.Account.Name).LastOrDefault();
				AfterAnswer(() => Dealers.Open(table).Sit(session, seat.Chips));
			};
			lobby.Leaving += (table, seat) =>
			{
				// The connection seated at the dealer, a closed one too, so the chips the game and rebuys left come back.
				Dealer dealer = Dealers.Open(table);
				Session session = dealer.SessionOf(seat.Account.Name);
				if (session != null) seat.Chips = dealer.Leave(session);
			};
			// A window built from an answer gets the game the table's dealer plays.
			lobby.Describing += (table, session, target) =>
			{
				Dealer dealer = Dealers.Find(table.Name);
				if (dealer != null) dealer.Describe(session, target);
			};
			new TournamentHandler(this, lobby);
		}

		// The game server's TCP port on 127.0.0.1. 0 picks a free port; after Start it is the port
		// in use.
		public int Port { get; set; }

		// The site's HTTP port on 127.0.0.1, same rules.
		public int HttpPort { get; set; }

		// The site's base address, e.g. "http://127.0.0.1:9980" (what the client's SITE_URL should be).
		public string SiteUrl
		{
			get { return "http://127.0.0.1:" + HttpPort; }
		}

		// Where the server reports what it does; null (the default) says nothing.
		public TextWriter Log { get; set; }

		// Milliseconds the answer to each lag-monitor ping is held back, to make the client see lag.
		public int LagMs { get; set; }

		public AccountStore Accounts { get; }

		// The lobby's tables, private tables and tournaments, and the seats taken.
		internal Lobby Lobby { get; }

		// For the handlers, raised under the same lock as the commands: a connection logged in
		// to a zone (after the login reply), and a connection closed (already out of the list).
		internal event Action<Session> ZoneLoggedIn;
		internal event Action<Session> SessionClosed;

		// How long the tables' dealers wait at each step; settable at any time (e.g. shorter in a
		// test).
		public DealerTimes DealerTimes { get; } = new DealerTimes();

		// The dealers of the tables, by room name.
		internal DealerHandler Dealers { get; }

		// The lobby's seats, which a dealer frees when it stands up a player whose connection is gone.
		internal LobbyHandler LobbyHandler { get; }

		// The lock every message is handled under; the dealers' timers take it too.
		internal object Sync
		{
			get { return sync; }
		}

		public bool IsRunning
		{
			get { return running; }
		}

		// A copy of what reached the server so far, oldest first.
		public IList<ReceivedRecord> Received
		{
			get
			{
				lock (received)
				{
					return received.ToList();
				}
			}
		}

		// A copy of the requests the site received so far, oldest first.
		public IList<SiteRequest> SiteRequests
		{
			get { return site.Requests; }
		}

		public void ClearReceived()
		{
			lock (received)
			{
				received.Clear();
			}
		}

		// Waits until a received record matches (records already there count). False on timeout.
		public bool WaitForReceived(Func<ReceivedRecord, bool> match, int timeoutMs)
		{
			DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			lock (received)
			{
				while (!received.Any(match))
				{
					int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
					if (left <= 0 || !Monitor.Wait(received, left))
					{
						return received.Any(match);
					}
				}
				return true;
			}
		}

		// The user names logged in to a zone now.
		public IList<string> LoggedInUsers
		{
			get
			{
				lock (sync)
				{
					return sessions.Where(s => s.LoggedIn).Select(s => s.UserName).ToList();
				}
			}
		}

		public void Start()
		{
			lock (sync)
			{
				if (running)
				{
					throw new InvalidOperationException("already started");
				}
				TcpListener tcp = new TcpListener(IPAddress.Loopback, Port);
				tcp.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				tcp.Start();
				Port = ((IPEndPoint)tcp.LocalEndpoint).Port;
				try
				{
					site.Start();
				}
				catch
				{
					tcp.Stop();
					throw;
				}
				listener = tcp;
				running = true;
				Thread accept = new Thread(() => Accept(tcp));
				accept.IsBackground = true;
				accept.Name = "Server accept";
				accept.Start();
			}
			Say("game server on 127.0.0.1:" + Port + ", site on " + SiteUrl);
		}

		// Closes the listener, every connection and the site. Accounts stay as they are, so a
		// later Start goes on with them.
		public void Stop()
		{
			lock (sync)
			{
				if (!running)
				{
					return;
				}
				running = false;
				listener.Stop();
				listener = null;
				foreach (Session session in sessions)
				{
					session.Close();
				}
				sessions.Clear();
				site.Stop();
			}
			Say("stopped");
		}

		// Sends an extension event (cmd = eventName, params = json as PlainJson.ToSFSObject makes
		// it) to every connection logged in to a zone under that user name, or logged in to a zone
		// and having proved the account of that name (names compared without regard to case).
		// Returns how many connections it went to. Throws ArgumentException for bad JSON.
		public int Push(string user, string eventName, string json)
		{
			if (string.IsNullOrEmpty(eventName))
			{
				throw new ArgumentException("no event name");
			}
			ISFSObject parameters = PlainJson.ToSFSObject(json);
			lock (sync)
			{
				List<Session> targets = FindUser(user);
				foreach (Session session in targets)
				{
					session.SendExtension(eventName, parameters);
				}
				Say("pushed " + eventName + " to " + user + " (" + targets.Count + " connection(s))");
				return targets.Count;
			}
		}

		// Closes the connections of that user (as Push finds them), as a network failure would.
		public int Kick(string user)
		{
			lock (sync)
			{
				List<Session> targets = FindUser(user);
				foreach (Session session in targets)
				{
					session.Close();
				}
				return targets.Count;
			}
		}

		// For the handlers: the method that answers an extension command.
		internal void On(string cmd, Action<Session, ISFSObject> handler)
		{
			commands.Add(cmd, handler);
		}

		// Runs the step under the lock a moment after the answer now being sent, once the client's table
		// window that the answer opens has started.
		internal void AfterAnswer(Action step)
		{
			Task.Delay(300).ContinueWith(t =>
			{
				lock (sync)
				{
					step();
				}
			});
		}

		internal void Say(string text)
		{
			TextWriter log = Log;
			if (log != null)
			{
				log.WriteLine("[server] " + text);
			}
		}

		// The connections logged in to a zone.
		internal IList<Session> ZoneSessions()
		{
			return sessions.Where(s => s.LoggedIn).ToList();
		}

		// True while a connection (logged in to a zone or not) has proved the account.
		internal bool IsConnected(Account account)
		{
			return sessions.Any(s => s.Account == account);
		}

		internal List<Session> FindUser(string user)
		{
			return sessions.Where(s => s.LoggedIn && (string.Equals(s.UserName, user, StringComparison.OrdinalIgnoreCase)
				|| (s.Account != null && string.Equals(s.Account.Name, user, StringComparison.OrdinalIgnoreCase)))).ToList();
		}

		private void Accept(TcpListener tcp)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = tcp.AcceptTcpClient();
				}
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				Session session;
				lock (sync)
				{
					if (!running || listener != tcp)
					{
						client.Close();
						return;
					}
					session = new Session(++nextSessionId, client);
					sessions.Add(session);
				}
				Say("connection " + session.Id + " opened");
				Thread reader = new Thread(() => Read(session));
				reader.IsBackground = true;
				reader.Name = "Server connection " + session.Id;
				reader.Start();
			}
		}

		private void Read(Session session)
		{
			try
			{
				StreamReader reader = new StreamReader(session.Stream, new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					WireMessage message;
					try
					{
						message = WireCodec.Read(line);
					}
					catch (FormatException e)
					{
						Say("connection " + session.Id + ": unreadable message ignored: " + e.Message);
						continue;
					}
					Handle(session, message);
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException)
			{
			}
			lock (sync)
			{
				sessions.Remove(session);
				session.Close();
				Raise(SessionClosed, session);
			}
			Say("connection " + session.Id + " closed" + (session.UserName == null ? "" : " (" + session.UserName + ")"));
		}

		private void Handle(Session session, WireMessage message)
		{
			if (message.Op == "ping")
			{
				Pong(session, message.Id);
				return;
			}
			lock (sync)
			{
				switch (message.Op)
				{
					case "login":
						Record(new ReceivedRecord("login", message.User ?? "", Name(session.Account), message.Zone, null, null));
						ZoneLogin(session, message.User ?? "", message.Pass, message.Zone);
						break;
					case "logout":
						Record(new ReceivedRecord("logout", session.UserName, Name(session.Account), session.Zone, null, null));
						ZoneLogout(session);
						break;
					case "ext":
						Record(new ReceivedRecord("ext", session.UserName, Name(session.Account), session.Zone, message.Cmd, message.Params));
						Extension(session, message.Cmd, message.Params ?? new SFSObject());
						break;
					default:
						Say("connection " + session.Id + ": unknown op " + message.Op + " ignored");
						break;
				}
			}
		}

		private void Pong(Session session, int id)
		{
			int lag = LagMs;
			if (lag <= 0)
			{
				session.Send(WireCodec.Pong(id));
			}
			else
			{
				Task.Delay(lag).ContinueWith(t => session.Send(WireCodec.Pong(id)));
			}
		}

		// LOGIN_ZONE takes guests and any other name (a temporary user until the LOGIN or
		// REGISTRATION extension proves an account). LOBBY_ZONE takes guests, and a name only for
		// the account the connection proved, or with that account's password.
		private void ZoneLogin(Session session, string name, string password, string zone)
		{
			if (zone != Zones.LOGIN_ZONE && zone != Zones.LOBBY_ZONE)
			{
				LoginError(session, BadZoneName, "Login failed: the zone " + zone + " does not exist");
				return;
			}
			if (session.LoggedIn)
			{
				LoginError(session, AlreadyLoggedIn, "Login failed: already logged in as " + session.UserName);
				return;
			}
			name = name.Trim();
			bool guest = name.Length == 0;
			if (guest)
			{
				name = "Guest#" + ++guests;
				session.Account = null;
			}
			else if (!AccountStore.IsNameAllowed(name))
			{
				LoginError(session, BadUserName, "Login failed: the name " + name + " is kept for guests");
				return;
			}
			else
			{
				Account account = Accounts.FindByName(name);
				bool proved = account != null && (session.Account == account || password == account.Password);
				if (zone == Zones.LOBBY_ZONE)
				{
					if (account == null)
					{
						LoginError(session, BadUserName, "Login failed: no account named " + name);
						return;
					}
					if (!proved)
					{
						LoginError(session, BadPassword, "Login failed: wrong password for " + name);
						return;
					}
				}
				if (proved)
				{
					session.Account = account;
					name = account.Name;
				}
				else
				{
					session.Account = null;
				}
			}
			session.Zone = zone;
			session.UserName = name;
			session.IsGuest = guest;
			session.Send(WireCodec.LoginReply(name, zone, guest));
			Say("connection " + session.Id + " logged in to " + zone + " as " + name);
			Raise(ZoneLoggedIn, session);
		}

		private void Raise(Action<Session> handlers, Session session)
		{
			if (handlers == null)
			{
				return;
			}
			try
			{
				handlers(session);
			}
			catch (Exception e)
			{
				// A fault of this stand-in: reported, and the server goes on.
				Say("connection " + session.Id + ": a handler failed: " + e);
			}
		}

		private void LoginError(Session session, int code, string text)
		{
			session.Send(WireCodec.LoginError(text, code));
			Say("connection " + session.Id + ": " + text);
		}

		// Leaves the zone; the proved account stays with the connection (see Session.Account).
		private void ZoneLogout(Session session)
		{
			if (!session.LoggedIn)
			{
				Say("connection " + session.Id + ": logout while not logged in ignored");
				return;
			}
			Say("connection " + session.Id + " (" + session.UserName + ") logged out of " + session.Zone);
			session.Zone = null;
			session.UserName = null;
			session.IsGuest = false;
			session.Send(WireCodec.Logout());
		}

		// As on SmartFox, a zone extension takes requests only from users logged in to the zone.
		private void Extension(Session session, string cmd, ISFSObject parameters)
		{
			if (!session.LoggedIn)
			{
				Say("connection " + session.Id + ": " + cmd + " ignored, not logged in to a zone");
				return;
			}
			Action<Session, ISFSObject> handler;
			if (!commands.TryGetValue(cmd ?? "", out handler))
			{
				Say(session.UserName + ": no handler for " + cmd + ", ignored");
				return;
			}
			try
			{
				handler(session, parameters);
			}
			catch (InvalidCastException e)
			{
				// A parameter of the wrong type (e.g. an int where a utf string is read).
				Say(session.UserName + ": " + cmd + " refused: " + e.Message);
			}
			catch (Exception e)
			{
				// A fault of this stand-in: reported, and the connection goes on.
				Say(session.UserName + ": " + cmd + " failed: " + e);
			}
		}

		private void Record(ReceivedRecord record)
		{
			lock (received)
			{
				received.Add(record);
				Monitor.PulseAll(received);
			}
		}

		private static string Name(Account account)
		{
			return account == null ? null : account.Name;
		}
	}
}
