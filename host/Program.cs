// The start, playing the Unity player's part: registers the scenes, loads scene 0 and runs frames in real time while
// typed lines act as the player's clicks and typing (see Player). Usage: host [page address]
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// A run reaches only this machine: the game server and the site default to the stand-ins on loopback.
		if (Environment.GetEnvironmentVariable("SFS_HOST") == null) Environment.SetEnvironmentVariable("SFS_HOST", "127.0.0.1");
		if (Environment.GetEnvironmentVariable("SITE_URL") == null) Environment.SetEnvironmentVariable("SITE_URL", "http://127.0.0.1:9980");
		Player player = new Player(args.Length > 0 ? args[0] : "http://127.0.0.1/");
		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.Add("quit");
		});
		reader.IsBackground = true;
		reader.Start();
		while (true)
		{
			string line;
			if (lines.TryTake(out line, (int)(Player.FrameTime * 1000)))
			{
				if (line.Trim() == "quit") break;
				Console.WriteLine(player.Execute(line, true));
			}
			else player.Step(Player.FrameTime, true);
		}
	}
}
