// Stand-in of Unity's engine (UnityEngine): the player's services — Time, Input, Debug, PlayerPrefs (kept in a file in the
// working folder), Resources (blank assets named after the path), Application (OpenURL and ExternalEval print), Screen.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;

		internal static void Advance(float dt)
		{
			deltaTime = dt;
			time += dt;
		}

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
		}
	}

	public enum KeyCode
	{
		None, Return, Escape, Tab, Mouse0
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		/// <summary>The host presses a key: it is down for this frame and held until released.</summary>
		public static void Press(KeyCode key)
		{
			held.Add(key);
			down.Add(key);
		}

		public static void Release(KeyCode key)
		{
			held.Remove(key);
		}

		internal static void EndFrame()
		{
			down.Clear();
		}

		internal static void Clear()
		{
			held.Clear();
			down.Clear();
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>The file the values are kept in, in the working folder.</summary>
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
				}
			return values;
		}

		/// <summary>Reads the file again, as a new start of the player would.</summary>
		public static void Reload()
		{
			values = null;
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values().TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values()[key] = value ?? string.Empty;
			// Each SetString and DeleteKey rewrites the whole file at once, where Unity keeps
			// changes in memory until Save or quitting.
			Save();
		}

		public static void DeleteKey(string key)
		{
			Values().Remove(key);
			Save();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values())
				lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(path, lines);
		}
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Never null here: any path gives a new blank instance named after the path, where
			// Unity returns null for a missing asset.
			Object asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
			asset.name = path;
			return asset;
		}
	}

	public static class Application
	{
		/// <summary>The page address the player runs in; the host sets it from its command line.</summary>
		public static string absoluteURL = string.Empty;
		public static bool runInBackground;
		/// <summary>Each address the program asked to open, in order.</summary>
		public static readonly List<string> opened = new List<string>();

		public static void OpenURL(string url)
		{
			// Unity opens the address in a browser; this stub only records and prints it.
			opened.Add(url);
			Console.WriteLine("[open] " + url);
		}

		public static void ExternalEval(string script)
		{
			// Unity runs the script in the page holding the player; here it is only recorded, in
			// the same list as opened addresses, and printed.
			opened.Add(script);
			Console.WriteLine("[eval] " + script);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return Engine.RequestScene(index);
		}
	}

	public enum ScreenOrientation
	{
		Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.Landscape;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return predicate(); }
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !predicate(); }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		public float progress { get; internal set; }

		internal void Complete()
		{
			progress = 1;
			isDone = true;
		}
	}
}
