// GameUtil: small helpers for finding and clearing scene objects, SmartFox arrays and epoch-millisecond times.
using System;
using System.Collections;
using UnityEngine;
using Sfs2X.Entities.Data;

public static class GameUtil
{
	static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Searches all descendants of parent, depth first, for the first one with the given name; else the direct
	/// child that Transform.Find gives, null if none.
	/// </summary>
	public static GameObject findGameObject(this GameObject parent, string name)
	{
		GameObject found = findDescendant(parent.transform, name);
		if (found != null)
		{
			return found;
		}
		Transform direct = parent.transform.Find(name);
		return direct == null ? null : direct.gameObject;
	}

	static GameObject findDescendant(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				return child.gameObject;
			}
			GameObject found = findDescendant(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the direct child of parent with the given name; null if none.
	/// </summary>
	public static GameObject findChildGameObject(GameObject parent, string name)
	{
		Transform child = parent.transform.Find(name);
		return child == null ? null : child.gameObject;
	}

	/// <summary>
	/// Destroys every child of parent. Each child is detached first, so childCount is 0 at once.
	/// </summary>
	public static void Clear(this Transform parent)
	{
		while (parent.childCount > 0)
		{
			GameObject child = parent.GetChild(0).gameObject;
			child.transform.SetParent(null);
			UnityEngine.Object.Destroy(child);
		}
	}

	/// <summary>
	/// Copies the elements of an ISFSArray, in order, into an ArrayList.
	/// </summary>
	public static ArrayList arrayListFromIsfsArray(ISFSArray array)
	{
		ArrayList list = new ArrayList();
		for (int i = 0; i < array.Size(); i++)
		{
			list.Add(array.GetElementAt(i));
		}
		return list;
	}

	/// <summary>
	/// The current time in milliseconds since the Unix epoch.
	/// </summary>
	public static long milliSecond()
	{
		return (long)(DateTime.UtcNow - EPOCH).TotalMilliseconds;
	}

	/// <summary>
	/// The UTC time of a count of milliseconds since the Unix epoch.
	/// </summary>
	public static DateTime dateTimeFromMilliSeconds(this long milliSeconds)
	{
		return EPOCH.AddMilliseconds(milliSeconds);
	}

	/// <summary>
	/// The UTC time of a count of milliseconds since the Unix epoch, given as a string.
	/// </summary>
	public static DateTime dateTimeFromMilliSeconds(string milliSeconds)
	{
		return dateTimeFromMilliSeconds(long.Parse(milliSeconds));
	}
}
