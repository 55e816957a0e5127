// Replacement of the DOTween calls the project makes (DG.Tweening): tweens really move their values, frame by frame, driven
// by a component on a kept object as the engine's frames run. Written from the project's calls alone.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum LoopType
	{
		Restart, Yoyo, Incremental
	}

	public enum LogBehaviour
	{
		Default, Verbose, ErrorsOnly
	}

	public abstract class Tween
	{
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool relative;
		internal bool started;
		internal bool inSequence;
		internal float elapsed;
		internal UnityEngine.Object target;

		public bool IsComplete()
		{
			return loops >= 0 && elapsed >= FullDuration();
		}

		internal float FullDuration()
		{
			return loops < 0 ? float.PositiveInfinity : duration * loops;
		}

		internal abstract void Begin();
		internal abstract void Apply(float t);

		/// <summary>Puts the tween at the given time from its start, loops and yoyo included.</summary>
		internal void Goto(float time)
		{
			if (!started)
			{
				started = true;
				Begin();
			}
			if (duration <= 0)
			{
				Apply(1);
				return;
			}
			if (loops >= 0 && time >= FullDuration())
			{
				Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
				return;
			}
			int loop = (int)(time / duration);
			float t = (time - loop * duration) / duration;
			// Incremental loops play as Restart here, with each loop starting again from the first
			// value. In DOTween each Incremental loop adds the change again.
			Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t);
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Vector4> getter;
		readonly Action<Vector4> setter;
		readonly Vector4 endValue;
		readonly bool[] axes;
		Vector4 from, to;

		internal Tweener(UnityEngine.Object target, Func<Vector4> getter, Action<Vector4> setter, Vector4 endValue, float duration, bool[] axes)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.axes = axes;
			DOTween.Add(this);
		}

		internal override void Begin()
		{
			from = getter();
			to = from;
			for (int i = 0; i < 4; i++)
				if (axes[i]) to[i] = relative ? from[i] + endValue[i] : endValue[i];
		}

		internal override void Apply(float t)
		{
			Vector4 v = new Vector4();
			for (int i = 0; i < 4; i++)
				v[i] = from[i] + (to[i] - from[i]) * t;
			setter(v);
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
		float lastStart;

		internal Sequence()
		{
			DOTween.Add(this);
		}

		/// <summary>
		/// This returns the length of one loop only. DOTween's Duration counts the loops by
		/// default.
		/// </summary>
		public float Duration()
		{
			return duration;
		}

		public Sequence Append(Tween t)
		{
			lastStart = duration;
			return Insert(duration, t);
		}

		public Sequence Join(Tween t)
		{
			return Insert(lastStart, t);
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			t.inSequence = true;
			DOTween.Remove(t);
			items.Add(new KeyValuePair<float, Tween>(atPosition, t));
			duration = Math.Max(duration, atPosition + t.FullDuration());
			return this;
		}

		internal override void Begin()
		{
		}

		internal override void Apply(float t)
		{
			float time = t * duration;
			foreach (KeyValuePair<float, Tween> item in items)
				if (time >= item.Key || item.Value.started) item.Value.Goto(Math.Max(0, time - item.Key));
		}
	}

	/// <summary>Four floats, so one tweener moves a position, a scale, a rotation or a colour.</summary>
	internal struct Vector4
	{
		float a, b, c, d;

		public float this[int i]
		{
			get { return i == 0 ? a : i == 1 ? b : i == 2 ? c : d; }
			set
			{
				if (i == 0) a = value;
				else if (i == 1) b = value;
				else if (i == 2) c = value;
				else d = value;
			}
		}

		public static Vector4 Of(float a, float b, float c, float d)
		{
			Vector4 v = new Vector4();
			v.a = a;
			v.b = b;
			v.c = c;
			v.d = d;
			return v;
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> running = new List<Tween>();
		static GameObject driver;

		/// <summary>
		/// All three arguments are ignored here, and only the driver object is created. DOTween
		/// applies the recycling, safe mode and log settings.
		/// </summary>
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
		{
			Driver();
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		static void Driver()
		{
			if (driver != null) return;
			driver = new GameObject("[DOTween]");
			UnityEngine.Object.DontDestroyOnLoad(driver);
			driver.AddComponent<DOTweenComponent>();
		}

		internal static void Add(Tween t)
		{
			Driver();
			running.Add(t);
		}

		internal static void Remove(Tween t)
		{
			running.Remove(t);
		}

		internal static void Update(float deltaTime)
		{
			foreach (Tween t in running.ToArray())
			{
				if (!ReferenceEquals(t.target, null) && t.target == null)
				{
					running.Remove(t);
					continue;
				}
				t.elapsed += deltaTime;
				t.Goto(t.elapsed);
				if (t.IsComplete()) running.Remove(t);
			}
		}
	}

	public class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetRelative<T>(this T t) where T : Tween
		{
			t.relative = true;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static readonly bool[] XYZ = { true, true, true, false }, X = { true, false, false, false }, Y = { false, true, false, false };

		// A move on some axes leaves the others to whatever else moves them (DOMoveX beside DOMoveY in a sequence).
		static Tweener Position(Transform t, Vector3 to, float duration, bool[] axes)
		{
			return new Tweener(t, () => Vector4.Of(t.position.x, t.position.y, t.position.z, 0),
				v => t.position = new Vector3(axes[0] ? v[0] : t.position.x, axes[1] ? v[1] : t.position.y, axes[2] ? v[2] : t.position.z), Vector4.Of(to.x, to.y, to.z, 0), duration, axes);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Position(target, endValue, duration, XYZ);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return Position(target, new Vector3(endValue, 0, 0), duration, X);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return Position(target, new Vector3(0, endValue, 0), duration, Y);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => Vector4.Of(target.localPosition.x, 0, 0, 0), v => target.localPosition = new Vector3(v[0], target.localPosition.y, target.localPosition.z), Vector4.Of(endValue, 0, 0, 0), duration, X);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => Vector4.Of(0, target.localScale.y, 0, 0), v => target.localScale = new Vector3(target.localScale.x, v[1], target.localScale.z), Vector4.Of(0, endValue, 0, 0), duration, Y);
		}

		/// <summary>
		/// Euler angles are interpolated one component at a time here, so a turn can go the long
		/// way round. DOTween's default rotate mode takes the shortest path.
		/// </summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, () => { Vector3 e = target.eulerAngles; return Vector4.Of(e.x, e.y, e.z, 0); }, v => target.eulerAngles = new Vector3(v[0], v[1], v[2]), Vector4.Of(endValue.x, endValue.y, endValue.z, 0), duration, XYZ);
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return new Tweener(target, () => Vector4.Of(target.color.r, target.color.g, target.color.b, target.color.a), v => target.color = new Color(v[0], v[1], v[2], v[3]), Vector4.Of(endValue.r, endValue.g, endValue.b, endValue.a), duration, new[] { true, true, true, true });
		}
	}
}

namespace DG.Tweening.Core
{
	internal static class Namespace
	{
	}
}

namespace DG.Tweening.Core.Easing
{
	internal static class Namespace
	{
	}
}

namespace DG.Tweening.Core.Enums
{
	internal static class Namespace
	{
	}
}

namespace DG.Tweening.Plugins
{
	internal static class Namespace
	{
	}
}

namespace DG.Tweening.Plugins.Core
{
	internal static class Namespace
	{
	}
}

namespace DG.Tweening.Plugins.Core.PathCore
{
	internal static class Namespace
	{
	}
}

namespace DG.Tweening.Plugins.Options
{
	internal static class Namespace
	{
	}
}
