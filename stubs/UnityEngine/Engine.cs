// Stand-in of the Unity player's runtime: it keeps the objects, calls the scripts' lifecycle methods, runs coroutines
// and frames, builds the scenes the host registers and fills scene content nobody wrote with placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Component> building = new List<Component>();
		static readonly Dictionary<int, Action> scenesByIndex = new Dictionary<int, Action>();
		static readonly Dictionary<string, int> sceneIndex = new Dictionary<string, int>();
		static bool isBuilding;
		static int pendingScene = -1;
		static AsyncOperation pendingOperation;
		static float fixedTime;
		static bool hasFocus = true;

		/// <summary>The index and name of the scene loaded last.</summary>
		public static int activeScene = -1;
		public static string activeSceneName = string.Empty;

		/// <summary>Each exception a script threw, as the Unity console would show it.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		/// <summary>Registers a scene of the build list: its index, name and what it holds.</summary>
		public static void AddScene(int index, string name, Action build)
		{
			scenesByIndex[index] = build;
			sceneIndex[name] = index;
		}

		/// <summary>Forgets every object, scene, coroutine and the clock, as a new start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentTransform == null) Destroy(go);
			FlushDestroyed();
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			scenesByIndex.Clear();
			sceneIndex.Clear();
			errors.Clear();
			pendingScene = -1;
			pendingOperation = null;
			activeScene = -1;
			activeSceneName = string.Empty;
			fixedTime = 0;
			hasFocus = true;
			Time.Reset();
			Input.Clear();
		}

		internal static int SceneIndex(string name)
		{
			int i;
			if (!sceneIndex.TryGetValue(name, out i)) throw new ArgumentException("Scene '" + name + "' is not in the build list");
			return i;
		}

		internal static AsyncOperation RequestScene(int index)
		{
			if (!scenesByIndex.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not in the build list");
			pendingScene = index;
			pendingOperation = new AsyncOperation();
			// The scene is ready at once; it is switched to at the end of the frame, as an activation.
			pendingOperation.progress = 0.9f;
			return pendingOperation;
		}

		/// <summary>Loads a scene at once: what is not kept on load goes, the scene is built and its scripts wake.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentTransform == null && !go.keepOnLoad) Destroy(go);
			FlushDestroyed();
			activeScene = index;
			foreach (KeyValuePair<string, int> kv in sceneIndex)
				if (kv.Value == index) activeSceneName = kv.Key;
			isBuilding = true;
			try
			{
				scenesByIndex[index]();
			}
			finally
			{
				isBuilding = false;
			}
			List<Component> built = new List<Component>(building);
			building.Clear();
			foreach (Component c in built)
				Fill(c);
			foreach (Component c in built)
				if (c.gameObject.activeInHierarchy) Wake(c);
		}

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				// In this stub a script's Start comes after the frame's fixed steps, so a new
				// script misses FixedUpdate in its first frame; Unity calls Start before a
				// script's first FixedUpdate.
				foreach (MonoBehaviour b in Running())
					if (b.started) Call(b, "FixedUpdate");
			}
			// Every script new to the frame starts before any script updates.
			List<MonoBehaviour> running = Running();
			foreach (MonoBehaviour b in running)
				if (!b.started && b.isActiveAndEnabled && !b.destroyed)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in running)
				if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
			Networking.WebRequests.Poll();
			RunCoroutines();
			foreach (MonoBehaviour b in Running())
				if (b.started) Call(b, "LateUpdate");
			GUI.labels.Clear();
			// OnGUI runs once a frame here, while Unity calls it several times a frame, at least
			// once for layout and once for repaint.
			foreach (MonoBehaviour b in Running())
				if (b.started) Call(b, "OnGUI");
			FlushDestroyed();
			Input.EndFrame();
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = -1;
				LoadScene(index);
				op.Complete();
			}
		}

		/// <summary>Tells the scripts that the application gained or lost the focus.</summary>
		public static void Focus(bool focus)
		{
			hasFocus = focus;
			foreach (MonoBehaviour b in Running())
				Call(b, "OnApplicationFocus", focus);
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.isEnabled && b.awoken && !b.destroyed) list.Add(b);
					}
			return list;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		/// <summary>Every object, active or not.</summary>
		public static IEnumerable<GameObject> Objects()
		{
			return objects.ToArray();
		}

		internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !(includeInactive || go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c) && !c.destroyed && (includeInactive || !(c is Behaviour) || ((Behaviour)c).isEnabled)) yield return c;
			}
		}

		/// <summary>The first component of the type on any object, active or not: how the host and tests reach a script.</summary>
		public static T Find<T>() where T : Component
		{
			foreach (Object o in FindAll(typeof(T), true))
				return (T)o;
			return null;
		}

		internal static void Added(Component c)
		{
			if (isBuilding)
			{
				building.Add(c);
				return;
			}
			if (c.gameObject.placeholder) Fill(c);
			if (c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed) return;
			bool first = !b.awoken;
			if (first)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.isEnabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
			// A script that comes to life learns whether the player has the focus.
			if (first && !b.destroyed) Call(b, "OnApplicationFocus", hasFocus);
		}

		static void Sleep(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !b.awoken) return;
			StopCoroutines(b);
			if (b.isEnabled) Call(b, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (isBuilding || now == wasActive) return;
			foreach (Component c in Subtree(go))
			{
				if (now) Wake(c);
				else Sleep(c);
			}
		}

		static List<Component> Subtree(GameObject go)
		{
			List<Component> list = new List<Component>();
			AddSubtree(go.transform, list);
			return list;
		}

		static void AddSubtree(Transform t, List<Component> list)
		{
			if (!t.gameObject.active && list.Count > 0) return;
			list.AddRange(t.gameObject.components);
			foreach (Transform child in t.children.ToArray())
				AddSubtree(child, list);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || !m.gameObject.activeInHierarchy || !m.awoken) return;
			Call(m, m.isEnabled ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		internal static void FlushDestroyed()
		{
			while (toDestroy.Count > 0)
			{
				Object obj = toDestroy[0];
				toDestroy.RemoveAt(0);
				if (obj.destroyed) continue;
				GameObject go = obj as GameObject;
				if (go != null)
				{
					List<Component> all = new List<Component>();
					CollectAll(go.transform, all);
					if (go.activeInHierarchy)
						foreach (Component c in all)
							if (c.gameObject.activeInHierarchy) Sleep(c);
					foreach (Component c in all)
						Gone(c);
					if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
					foreach (Component c in all)
						if (c is Transform)
						{
							c.gameObject.destroyed = true;
							objects.Remove(c.gameObject);
						}
				}
				else if (obj is Component)
				{
					Component c = (Component)obj;
					if (c.gameObject.activeInHierarchy) Sleep(c);
					Gone(c);
					c.gameObject.components.Remove(c);
				}
				else obj.destroyed = true;
			}
		}

		static void CollectAll(Transform t, List<Component> list)
		{
			list.AddRange(t.gameObject.components);
			foreach (Transform child in t.children)
				CollectAll(child, list);
		}

		static void Gone(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				StopCoroutines(b);
				if (b.awoken) Call(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static void Call(MonoBehaviour b, string method, params object[] args)
		{
			MethodInfo m = null;
			for (Type t = b.GetType(); t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(method, Flags | BindingFlags.DeclaredOnly);
			if (m == null) return;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
				if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		internal static void Report(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			// There is no check that the owner is active: Unity refuses to start a coroutine on an
			// inactive object and logs an error, while this stub runs it at once up to its first
			// yield.
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			owner.coroutines.Add(co);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine co in b.coroutines)
				co.done = true;
			b.coroutines.Clear();
		}

		static bool Ready(Coroutine co)
		{
			if (Time.time < co.resumeAt) return false;
			object w = co.waitFor;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void Advance(Coroutine co)
		{
			co.waitFor = null;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					more = false;
					co.stack.Clear();
				}
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				else co.waitFor = y;
				return;
			}
			co.owner.coroutines.Remove(co);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					coroutines.Remove(co);
					continue;
				}
				if (Ready(co)) Advance(co);
				if (co.done) coroutines.Remove(co);
			}
		}

		// ---- scene content nobody wrote

		/// <summary>A blank object that adds the components and children it is asked for.</summary>
		public static GameObject Placeholder(string name)
		{
			GameObject go = new GameObject(name);
			go.placeholder = true;
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			// Only public fields count as serialized here; Unity also serializes non-public fields
			// marked with SerializeField.
			return !f.IsStatic && !f.IsInitOnly && f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false);
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags | BindingFlags.DeclaredOnly))
					if (Serialized(f)) yield return f;
		}

		/// <summary>Gives each serialized field still empty what the scene would have held.</summary>
		internal static void Fill(Component c)
		{
			// References to objects and components get a found or made object, where Unity leaves
			// an unassigned reference null. Only the empty arrays and lists match what Unity's
			// serializer gives.
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				object value = null;
				if (t == typeof(GameObject)) value = Around(c, f.Name) ?? Named(f.Name) ?? Owned(f.Name, c);
				else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
				{
					if (t.Assembly != typeof(Engine).Assembly) value = (object)AroundOfType(c, t) ?? FindObjectInScene(t);
					if (value == null) value = Owned(f.Name, c).GetComponent(t);
				}
				else if (typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
				{
					Object asset = (Object)Activator.CreateInstance(t, true);
					asset.name = c.gameObject.name + "." + f.Name;
					value = asset;
				}
				else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
				if (value != null) f.SetValue(c, value);
			}
		}

		static GameObject Owned(string name, Component owner)
		{
			GameObject go = Placeholder(name);
			go.filledFor = owner;
			return go;
		}

		/// <summary>The objects that hold the component, nearest first: its own, its ancestors, and where a
		/// placeholder fills a field, the object of the part whose field it fills, and so on up.</summary>
		static IEnumerable<GameObject> Holders(Component owner)
		{
			for (GameObject go = owner.gameObject; go != null; )
			{
				yield return go;
				if (go.transform.parentTransform != null) go = go.transform.parentTransform.gameObject;
				else go = go.filledFor == null ? null : go.filledFor.gameObject;
			}
		}

		/// <summary>The holder of that name (a prefab's part pointing at its root, as "gamePlay").</summary>
		static GameObject Around(Component owner, string name)
		{
			foreach (GameObject go in Holders(owner))
				if (string.Equals(go.name.Replace("(Clone)", string.Empty), name, StringComparison.OrdinalIgnoreCase)) return go;
			return null;
		}

		/// <summary>The script of that type on the nearest holder: a prefab's part pointing at its own prefab's script.</summary>
		static Component AroundOfType(Component owner, Type type)
		{
			foreach (GameObject go in Holders(owner))
				foreach (Component found in go.components)
					if (type.IsInstanceOfType(found) && !found.destroyed) return found;
			return null;
		}

		/// <summary>The scene's own object whose name the field carries, as "MainCamera" for a field mainCamera.</summary>
		static GameObject Named(string name)
		{
			foreach (GameObject go in objects)
				if (!go.placeholder && !go.destroyed && string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase)) return go;
			return null;
		}

		/// <summary>An active script of the type, as FindObjectOfType finds it: a window's empty field does not take a hidden dialog template.</summary>
		static object FindObjectInScene(Type t)
		{
			foreach (Object o in FindAll(t, false))
				return o;
			return null;
		}

		// ---- Instantiate

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuilding = isBuilding;
			isBuilding = true;
			List<Component> made = new List<Component>();
			GameObject copy;
			try
			{
				copy = CopyObject(source, map, made);
				// The placeholders that fill the copied components' fields are copied with them.
				for (bool more = true; more; )
				{
					more = false;
					foreach (GameObject go in objects.ToArray())
						if (go.filledFor != null && !go.destroyed && go.transform.parentTransform == null && map.ContainsKey(go.filledFor) && !map.ContainsKey(go))
						{
							CopyObject(go, map, made).filledFor = (Component)map[go.filledFor];
							more = true;
						}
				}
			}
			finally
			{
				isBuilding = wasBuilding;
				if (!wasBuilding) building.Clear();
			}
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component) CopyFields((Component)kv.Key, (Component)kv.Value, map);
			if (parent != null) copy.transform.SetParent(parent, false);
			if (wasBuilding) building.AddRange(made);
			else
				foreach (Component c in made)
					if (c.gameObject.activeInHierarchy) Wake(c);
			return original is GameObject ? (Object)copy : map[original];
		}

		static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject copy = new GameObject(source.name + (source.transform.parentTransform == null || map.Count == 0 ? "(Clone)" : string.Empty));
			copy.placeholder = source.placeholder;
			copy.active = source.active;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
				made.Add(n);
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CopyObject(child.gameObject, map, made);
				cc.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Transform) && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags | BindingFlags.DeclaredOnly))
				{
					// Every instance field is copied, private and NonSerialized ones too, while
					// Unity's Instantiate carries over only serialized fields.
					if (f.IsStatic || f.IsInitOnly || f.Name == "<gameObject>k__BackingField") continue;
					if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(from);
					if (v is Object)
					{
						Object mapped;
						if (map.TryGetValue((Object)v, out mapped)) v = mapped;
					}
					else if (v is IList && (v is Array || v.GetType().IsGenericType) && !(v is string))
					{
						IList list = (IList)v;
						IList n = v is Array ? (IList)Array.CreateInstance(v.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(v.GetType());
						for (int i = 0; i < list.Count; i++)
						{
							object e = list[i];
							Object mapped;
							if (e is Object && map.TryGetValue((Object)e, out mapped)) e = mapped;
							if (n is Array) n[i] = e;
							else n.Add(e);
						}
						v = n;
					}
					f.SetValue(to, v);
				}
			if (from is Transform)
			{
				Transform a = (Transform)from, b = (Transform)to;
				b.localPosition = a.localPosition;
				b.localScale = a.localScale;
				b.localRotation = a.localRotation;
			}
		}

		internal static void Place(Object copy, Vector3 position, Quaternion rotation)
		{
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
		}
	}
}
