// Stand-in of Unity's engine (UnityEngine): immediate-mode GUI. Nothing is drawn; the labels of the frame are kept as text.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public bool wordWrap;
	}

	public class GUIContent
	{
	}

	public class Event
	{
		public static Event current = new Event();
		public Vector2 mousePosition;
	}

	public static class GUI
	{
		public static Color backgroundColor;
		/// <summary>The labels drawn in the last frame's OnGUI calls.</summary>
		public static readonly List<string> labels = new List<string>();

		public static void Box(Rect position, GUIContent content)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			labels.Add(text);
		}
	}
}
