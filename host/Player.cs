// The host's part: it plays the Unity player (frames with a fixed frame time) and the player at the screen. Each
// command line acts as a click or as typing: set Type.field text, toggle Type.field on|off, click Type.method [args],
// press Type[.field] Child/Path, key KeyCode, wait seconds, show Type.field. "Type" is a script or component class; the scene's active one is used.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
	public const float FrameTime = 1f / 30;
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>Starts the program as the Unity player does: the scenes are registered and scene 0 is loaded.</summary>
	public Player(string address)
	{
		Engine.Reset();
		FreshStatics();
		PlayerPrefs.Reload();
		UnityEngine.Application.absoluteURL = address;
		Scenes.Register();
		Engine.LoadScene(0);
	}

	static Dictionary<FieldInfo, object> firstStatics;

	/// <summary>The program's static fields as a new process starts with them, for another start in the same process:
	/// the values of the first start are put back, and a collection is a new one holding what it held then.</summary>
	static void FreshStatics()
	{
		if (firstStatics == null)
		{
			firstStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(ServerManager).Assembly.GetTypes())
				if (!t.IsGenericTypeDefinition)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) firstStatics[f] = f.GetValue(null);
		}
		foreach (KeyValuePair<FieldInfo, object> kv in firstStatics)
			kv.Key.SetValue(null, kv.Value is ICollection ? Activator.CreateInstance(kv.Value.GetType(), kv.Value) : kv.Value);
	}

	/// <summary>Runs frames for the given game time; in real time, each frame also waits its length.</summary>
	public void Step(float seconds, bool realTime = false)
	{
		for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
		{
			Engine.Step(FrameTime);
			if (realTime) Thread.Sleep((int)(FrameTime * 1000));
		}
	}

	/// <summary>Carries out one typed line and says what it did or what is shown.</summary>
	public string Execute(string line, bool realTime = false)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return string.Empty;
		try
		{
			switch (words[0])
			{
				case "set":
					SetText(words[1], words.Length > 2 ? words[2] : string.Empty);
					break;
				case "toggle":
					((Toggle)Field(words[1])).isOn = words[2] == "on";
					break;
				case "click":
					return Click(words[1], words.Length > 2 ? words[2].Split(' ') : new string[0]);
				case "press":
					Press(words[1], words[2]);
					break;
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
					Input.Press(key);
					Step(FrameTime, realTime);
					Input.Release(key);
					break;
				case "wait":
					Step(float.Parse(words[1], CultureInfo.InvariantCulture), realTime);
					break;
				case "show":
					return words[1] + " = " + Show(Field(words[1]));
				default:
					return "unknown command: " + words[0];
			}
			return "ok";
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException) e = e.InnerException;
			Console.Error.WriteLine(e);
			return "error: " + e.Message;
		}
	}

	/// <summary>The scene's script of the named type, an active and enabled one before any other.</summary>
	public static Component Script(string typeName)
	{
		Type type = FindType(typeName);
		Component found = null;
		foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
			if (type.IsInstanceOfType(c)) return c;
		foreach (GameObject go in Engine.Objects())
			foreach (Component c in go.GetComponents<Component>())
				if (type.IsInstanceOfType(c) && found == null) found = c;
		if (found == null) throw new ArgumentException("no " + typeName + " in the scene");
		return found;
	}

	static Type FindType(string name)
	{
		foreach (Assembly a in new[] { typeof(ServerManager).Assembly, typeof(GameObject).Assembly })
			foreach (Type t in a.GetTypes())
				if (t.Name == name) return t;
		throw new ArgumentException("no type " + name);
	}

	/// <summary>The value of Type.field, or of a field of that value for Type.field.field.</summary>
	public static object Field(string path)
	{
		string[] parts = path.Split('.');
		object value = Script(parts[0]);
		// A part that is no field or property names a component of the object reached so far.
		for (int i = 1; i < parts.Length; i++)
		{
			FieldInfo f = FieldOf(value.GetType(), parts[i]);
			PropertyInfo p = f == null ? value.GetType().GetProperty(parts[i], Members) : null;
			if (f != null) value = f.GetValue(value);
			else if (p != null) value = p.GetValue(value);
			else value = (value is GameObject ? (GameObject)value : ((Component)value).gameObject).GetComponent(FindType(parts[i]));
		}
		return value;
	}

	static FieldInfo FieldOf(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		return null;
	}

	static void SetText(string path, string text)
	{
		object target = Field(path);
		if (target is InputField) ((InputField)target).text = text;
		else ((Text)target).text = text;
	}

	/// <summary>Presses the button at a child path of a script's object (or of its GameObject field), as "Buttons/Yes";
	/// "#2" in a path is the third child.</summary>
	static void Press(string path, string child)
	{
		object target = path.IndexOf('.') < 0 ? Script(path) : Field(path);
		GameObject go = target is GameObject ? (GameObject)target : ((Component)target).gameObject;
		Transform button = go.transform;
		foreach (string part in child.Split('/'))
			button = button == null ? null : part.StartsWith("#") ? button.GetChild(int.Parse(part.Substring(1))) : button.Find(part);
		if (button == null) throw new ArgumentException("no " + child + " under " + path);
		// GetComponents, not GetComponent: asking a blank button for a Toggle would add one to it.
		Toggle[] toggle = button.GetComponents<Toggle>();
		if (toggle.Length > 0) toggle[0].isOn = true;
		else button.GetComponent<Button>().onClick.Invoke();
	}

	static string Click(string path, string[] args)
	{
		int dot = path.LastIndexOf('.');
		object target = dot > path.IndexOf('.') ? Field(path.Substring(0, dot)) : Script(path.Substring(0, dot));
		string name = path.Substring(dot + 1);
		if (target is Button && name == "onClick")
		{
			((Button)target).onClick.Invoke();
			return "ok";
		}
		foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
		{
			ParameterInfo[] ps = m.GetParameters();
			if (m.Name != name || ps.Length < args.Length) continue;
			object[] values = new object[ps.Length];
			bool fits = true;
			for (int i = 0; i < ps.Length && fits; i++)
			{
				if (i >= args.Length) fits = ps[i].IsOptional || !ps[i].ParameterType.IsValueType;
				else if (ps[i].ParameterType == typeof(string) || ps[i].ParameterType.IsPrimitive) values[i] = Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
				else fits = false;
				if (i >= args.Length && fits) values[i] = ps[i].IsOptional ? ps[i].DefaultValue : null;
			}
			if (!fits) continue;
			object result = m.Invoke(target, values);
			return result == null ? "ok" : "ok: " + Show(result);
		}
		throw new ArgumentException("no public " + name + " taking " + args.Length + " arguments on " + target.GetType().Name);
	}

	/// <summary>What the screen shows of a value: a text's text, an image's sprite, an object's active state.</summary>
	public static string Show(object value)
	{
		if (value is Text) return ((Text)value).text;
		if (value is InputField) return ((InputField)value).text;
		if (value is Toggle) return ((Toggle)value).isOn ? "on" : "off";
		if (value is Image) return ((Image)value).sprite == null ? "(no sprite)" : ((Image)value).sprite.name;
		if (value is GameObject)
		{
			GameObject go = (GameObject)value;
			Text[] texts = go.GetComponents<Text>();
			return (go.activeInHierarchy ? "active" : "inactive") + (texts.Length > 0 ? ": " + texts[0].text : string.Empty);
		}
		if (value is ToolTipView) return ((ToolTipView)value).toolTipText;
		if (value is Component) return Show(((Component)value).gameObject);
		return value == null ? "null" : value.ToString();
	}
}
