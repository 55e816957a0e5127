// Replacement of the SmartFox client API (Sfs2X) as the project calls it: the client, a TCP connection that speaks Sfs2X.Util.WireCodec.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
	public class SmartFox
	{
		private readonly object connectionLock = new object();
		private readonly object sendLock = new object();
		private readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();
		private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
		private TcpClient client;
		private NetworkStream stream;
		private volatile bool connected;
		private volatile bool connecting;
		private volatile bool closing;
		private volatile User user;
		private volatile string zone;

		private readonly object lagLock = new object();
		private readonly Dictionary<int, long> pingsSent = new Dictionary<int, long>();
		private readonly Queue<int> lags = new Queue<int>();
		private Timer lagTimer;
		private int lagQueueSize;
		private int lastPingId;

		// On: events wait in a queue until ProcessEvents. Off: listeners run on the reader thread.
		public bool ThreadSafeMode { get; set; }

		public bool IsConnected
		{
			get { return connected; }
		}

		public bool IsConnecting
		{
			get { return connecting; }
		}

		// The protocol has no room requests, so a join is never under way.
		public bool IsJoining
		{
			get { return false; }
		}

		// The protocol has no handshake that hands out a session token.
		public string SessionToken
		{
			get { return null; }
		}

		// The zone the server put the user in at login; null when logged out.
		public string CurrentZone
		{
			get { return zone; }
		}

		public string Version
		{
			get { return typeof(SmartFox).Assembly.GetName().Version.ToString(); }
		}

		// Connects on a background thread, which then reads the server's messages. CONNECTION tells
		// whether the connection was made; CONNECTION_LOST tells when it ends.
		public void Connect(string host, int port)
		{
			TcpClient tcp;
			lock (connectionLock)
			{
				if (connected || connecting)
				{
					throw new InvalidOperationException("already connected or connecting");
				}
				connecting = true;
				closing = false;
				client = new TcpClient();
				tcp = client;
			}
			Thread reader = new Thread(() => Run(tcp, host, port));
			reader.IsBackground = true;
			reader.Name = "Sfs2X reader";
			reader.Start();
		}

		public void Disconnect()
		{
			lock (connectionLock)
			{
				closing = true;
				if (client != null)
				{
					client.Close();
				}
			}
		}

		public void Send(BaseRequest request)
		{
			Write(request.ToMessage());
		}

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			lock (listeners)
			{
				EventListenerDelegate current;
				listeners.TryGetValue(eventType, out current);
				listeners[eventType] = current + listener;
			}
		}

		public void RemoveEventListener(string eventType, EventListenerDelegate listener)
		{
			lock (listeners)
			{
				EventListenerDelegate current;
				if (listeners.TryGetValue(eventType, out current))
				{
					listeners[eventType] = current - listener;
				}
			}
		}

		// Nothing in the project adds a log listener, and this library has no log, so there is
		// nothing to remove.
		public void RemoveLogListener(LogLevel level, EventListenerDelegate listener)
		{
		}

		// Runs the listeners of the events queued so far (ThreadSafeMode), on the calling thread.
		public void ProcessEvents()
		{
			int count;
			lock (queue)
			{
				count = queue.Count;
			}
			for (int i = 0; i < count; i++)
			{
				BaseEvent evt;
				lock (queue)
				{
					evt = queue.Dequeue();
				}
				Dispatch(evt);
			}
		}

		// Sends a ping every interval seconds and, on each pong, raises PING_PONG with lagValue: the
		// average round trip, in milliseconds, of the last queueSize pings.
		public void EnableLagMonitor(bool enabled, int interval, int queueSize)
		{
			if (enabled && (interval < 1 || queueSize < 1))
			{
				throw new ArgumentOutOfRangeException(interval < 1 ? "interval" : "queueSize");
			}
			lock (lagLock)
			{
				StopLagMonitor();
				if (enabled)
				{
					lagQueueSize = queueSize;
					lagTimer = new Timer(SendPing, null, 0, interval * 1000);
				}
			}
		}

		// Must be called with lagLock held.
		private void StopLagMonitor()
		{
			if (lagTimer != null)
			{
				lagTimer.Dispose();
				lagTimer = null;
			}
			pingsSent.Clear();
			lags.Clear();
		}

		private void SendPing(object state)
		{
			int id;
			lock (lagLock)
			{
				if (lagTimer == null)
				{
					return;
				}
				id = ++lastPingId;
				pingsSent[id] = Stopwatch.GetTimestamp();
			}
			Write(WireCodec.Ping(id));
		}

		private void OnPong(int id)
		{
			int lagValue;
			lock (lagLock)
			{
				long sentAt;
				if (!pingsSent.TryGetValue(id, out sentAt))
				{
					return;
				}
				pingsSent.Remove(id);
				lags.Enqueue((int)Stopwatch.GetElapsedTime(sentAt).TotalMilliseconds);
				while (lags.Count > lagQueueSize)
				{
					lags.Dequeue();
				}
				lagValue = (int)Math.Round(lags.Average());
			}
			Raise(SFSEvent.PING_PONG, "lagValue", lagValue);
		}

		private void Run(TcpClient tcp, string host, int port)
		{
			try
			{
				tcp.Connect(host, port);
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
			{
				connecting = false;
				tcp.Close();
				if (!closing)
				{
					Raise(SFSEvent.CONNECTION, "success", false);
				}
				return;
			}
			lock (connectionLock)
			{
				stream = tcp.GetStream();
				connected = true;
				connecting = false;
			}
			Raise(SFSEvent.CONNECTION, "success", true);

			string reason = "lost";
			try
			{
				StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					Receive(WireCodec.Read(line));
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException)
			{
			}
			catch (FormatException e)
			{
				reason = "bad message: " + e.Message;
			}

			lock (connectionLock)
			{
				connected = false;
				tcp.Close();
			}
			lock (lagLock)
			{
				StopLagMonitor();
			}
			user = null;
			zone = null;
			Raise(SFSEvent.CONNECTION_LOST, "reason", closing ? "manual" : reason);
		}

		private void Receive(WireMessage message)
		{
			switch (message.Op)
			{
				case "login":
					user = new User(message.User);
					zone = message.Zone;
					Raise(SFSEvent.LOGIN, "user", user);
					break;
				case "loginError":
					Raise(SFSEvent.LOGIN_ERROR, "errorMessage", message.Message, "errorCode", message.Code);
					break;
				case "logout":
					User loggedOut = user;
					user = null;
					zone = null;
					Raise(SFSEvent.LOGOUT, "user", loggedOut);
					break;
				case "ext":
					Raise(SFSEvent.EXTENSION_RESPONSE, "cmd", message.Cmd, "params", message.Params);
					break;
				case "pong":
					OnPong(message.Id);
					break;
				default:
					throw new FormatException("unknown op: " + message.Op);
			}
		}

		// A message sent while not connected is dropped. A failed write closes the socket, and the
		// reader thread then reports the loss.
		private void Write(string message)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(message + "\n");
			lock (sendLock)
			{
				if (!connected)
				{
					return;
				}
				try
				{
					stream.Write(bytes, 0, bytes.Length);
				}
				catch (Exception e) when (e is IOException || e is ObjectDisposedException)
				{
					client.Close();
				}
			}
		}

		// keysAndValues: key, value, key, value...
		private void Raise(string type, params object[] keysAndValues)
		{
			Hashtable parameters = new Hashtable();
			for (int i = 0; i < keysAndValues.Length; i += 2)
			{
				parameters[keysAndValues[i]] = keysAndValues[i + 1];
			}
			BaseEvent evt = new BaseEvent(type, parameters);
			if (ThreadSafeMode)
			{
				lock (queue)
				{
					queue.Enqueue(evt);
				}
			}
			else
			{
				Dispatch(evt);
			}
		}

		private void Dispatch(BaseEvent evt)
		{
			EventListenerDelegate listener;
			lock (listeners)
			{
				listeners.TryGetValue(evt.Type, out listener);
			}
			if (listener != null)
			{
				listener(evt);
			}
		}
	}
}
