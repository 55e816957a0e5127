// Stand-in of the game server and the game's web site: the console program that starts them and takes the operator's commands.
using System;
using System.Globalization;
using System.Threading;

namespace Server
{
	public static class Program
	{
		private const string Usage = "usage: Server [--port N] [--http-port N] [--data FILE]";

		private const string Help =
			"commands:\n" +
			"  push <user> <EVENT> <json>   send an extension event to a logged-in user, e.g.\n" +
			"                               push alice TABLE_MESSAGE {\"MESSAGE\":\"hello\"}\n" +
			"  kick <user>                  close the user's connection\n" +
			"  lag <ms>                     hold back each lag-monitor pong by ms\n" +
			"  users                        list the users logged in\n" +
			"  quit                         stop and exit";

		public static int Main(string[] args)
		{
			int port = GameServer.DefaultPort;
			int httpPort = GameServer.DefaultHttpPort;
			string data = null;
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				if (args[i] == "--port" && TryPort(value, out port)
					|| args[i] == "--http-port" && TryPort(value, out httpPort))
				{
					i++;
				}
				else if (args[i] == "--data" && value != null)
				{
					data = value;
					i++;
				}
				else
				{
					Console.Error.WriteLine(Usage);
					return 2;
				}
			}

			GameServer server = data == null ? new GameServer() : new GameServer(data);
			server.Port = port;
			server.HttpPort = httpPort;
			server.Log = Console.Out;
			server.Start();
			Console.WriteLine(Help);

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit")
				{
					server.Stop();
					return 0;
				}
				Command(server, line.Trim());
			}
			// No console (input closed): serve until the process is ended.
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		private static void Command(GameServer server, string line)
		{
			string[] words = line.Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			switch (words[0])
			{
				case "push":
					if (words.Length < 3)
					{
						Console.WriteLine("usage: push <user> <EVENT> <json>");
						return;
					}
					try
					{
						if (server.Push(words[1], words[2], words.Length > 3 ? words[3] : "{}") == 0)
						{
							Console.WriteLine("no user " + words[1] + " is logged in");
						}
					}
					catch (ArgumentException e)
					{
						Console.WriteLine("not sent: " + e.Message);
					}
					break;
				case "kick":
					if (words.Length != 2)
					{
						Console.WriteLine("usage: kick <user>");
						return;
					}
					Console.WriteLine(server.Kick(words[1]) + " connection(s) closed");
					break;
				case "lag":
					int lag;
					if (words.Length != 2 || !int.TryParse(words[1], NumberStyles.None, CultureInfo.InvariantCulture, out lag))
					{
						Console.WriteLine("usage: lag <ms>");
						return;
					}
					server.LagMs = lag;
					break;
				case "users":
					Console.WriteLine(string.Join(", ", server.LoggedInUsers));
					break;
				default:
					Console.WriteLine(Help);
					break;
			}
		}

		private static bool TryPort(string text, out int port)
		{
			return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out port) && port >= 0 && port <= 65535;
		}
	}
}
