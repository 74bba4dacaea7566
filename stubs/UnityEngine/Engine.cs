// Stand-in for the Unity engine's player loop (no rendering/physics/sound): Engine, not a Unity type; the start and the tests drive it.
//
// Driving it:
//   Engine.Reset()                      destroys every object, clears scenes, assets and time (frame 0, time 0)
//   Engine.Frame()                      one frame of Engine.FixedStep seconds (0.02 default): finishes pending WWWs,
//                                       Start, FixedUpdate, Update, Invoke timers, coroutines, animations,
//                                       LateUpdate, end-of-frame Destroy, then a level load asked for by Application
//   Engine.RunSeconds(float s)          s / FixedStep frames (at least one)
//   Engine.RegisterScene(name, build)   Application.LoadLevel/LoadLevelAsync(name) destroys the scene objects
//                                       (not DontDestroyOnLoad ones nor prefab templates) and calls build
//   Engine.Prefab(name)                 a template GameObject outside the scene, as a prefab asset is: its
//                                       components get no messages, Find does not see it, level loads keep it,
//                                       Instantiate gives live copies. Parent children to it before adding components.
//   Engine.Assets[path] = obj           what Resources.Load(path) returns before it looks at files
//   Engine.DataPath                     folder holding Resources/ (default: the folder of Game.sln, found upwards)
//   Engine.PersistentDataPath           Application.persistentDataPath
//   Engine.PrefsPath                    the PlayerPrefs file (default <PersistentDataPath>/PlayerPrefs.txt)
//   Engine.Platform                     Application.platform (Android; env GAME_PLATFORM=IPhonePlayer overrides)
//   Engine.Language                     Application.systemLanguage (English; env GAME_LANGUAGE=Korean overrides)
//   Engine.OnQuit                       called by Application.Quit instead of ending the process, when set
//   Engine.ApplicationPause(bool)       sends OnApplicationPause to every running script, then raises ApplicationPaused
// Touch input: fill Engine.Touches (or call Engine.SetTouches(touch, ...)) before Engine.Frame(); during that frame
// they are Input.touches/touchCount/GetTouch, and the list is emptied when the frame ends, e.g.
//   Engine.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = new Vector2(480, 320) });
// Keys the same way: Engine.Keys.Add(KeyCode.Escape) (or Engine.PressKey(KeyCode.Escape)) makes Input.GetKeyDown
// true for that key during the next frame (the device Back key is Escape).
// Active flags follow Unity 3 (see GameObject.cs). An exception in a script is logged (Debug.LogException) and the
// frame goes on, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float FixedStep = 0.02f;
		public static string DataPath = FindDataPath();
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-standin-persistent");
		public static RuntimePlatform Platform = Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
		public static SystemLanguage Language = Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
		public static Action OnQuit;
		public static readonly List<Touch> Touches = new List<Touch>();
		public static readonly List<KeyCode> Keys = new List<KeyCode>();
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		static string s_PrefsPath;
		public static string PrefsPath
		{
			get { return s_PrefsPath ?? Path.Combine(PersistentDataPath, "PlayerPrefs.txt"); }
			set { s_PrefsPath = value; PlayerPrefs.Unload(); }
		}

		internal static int s_Frame;
		internal static double s_Time, s_RealTime;
		internal static float s_DeltaTime;
		internal static string s_LoadedLevel = "";
		internal static readonly List<WWW> s_Www = new List<WWW>();

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Component> s_Ticking = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Invocation> s_Invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static string s_PendingScene;
		static AsyncOperation s_PendingOp;
		static int s_Cloning;

		class Invocation
		{
			public MonoBehaviour Owner;
			public string Method;
			public double At;
			public float Repeat;
			public bool Cancelled;
		}

		static string FindDataPath()
		{
			for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
			{
				if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return d.FullName;
			}
			return Directory.GetCurrentDirectory();
		}

		public static void SetTouches(params Touch[] touches)
		{
			Touches.Clear();
			Touches.AddRange(touches);
		}

		public static void PressKey(KeyCode key) { Keys.Add(key); }

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

		// OnApplicationPause(paused) to every running script, as when the app goes to or comes back from the background.
		public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); if (ApplicationPaused != null) ApplicationPaused(paused); }

		// Native plug-ins hear it too.
		public static event Action<bool> ApplicationPaused;

		internal static void SendToAll(string name, object arg)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (Live(mb)) Message(mb, name, arg, arg != null);
		}

		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_Prefab = true;
			return go;
		}

		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (go.m_Transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear(); s_Behaviours.Clear(); s_Ticking.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
			s_DestroyQueue.Clear(); s_Scenes.Clear(); s_Www.Clear(); Assets.Clear(); Touches.Clear(); Keys.Clear();
			s_PendingScene = null; s_PendingOp = null; s_LoadedLevel = "";
			s_Frame = 0; s_Time = 0; s_RealTime = 0; s_DeltaTime = 0; Time.timeScale = 1f;
			Input.s_Touches = new Touch[0];
			Resources.s_Cache.Clear();
			PlayerPrefs.Unload();
		}

		public static void RunSeconds(float s)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(s / FixedStep - 1e-4));
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame()
		{
			foreach (WWW w in s_Www.ToArray()) w.Finish();
			s_Www.Clear();
			s_Frame++;
			s_DeltaTime = FixedStep * Time.timeScale;
			s_Time += s_DeltaTime;
			s_RealTime += FixedStep;
			Input.s_Touches = Touches.ToArray();
			Input.s_Keys = Keys.ToArray();

			MonoBehaviour[] mbs = s_Behaviours.ToArray();
			foreach (MonoBehaviour mb in mbs)
			{
				if (Live(mb) && !mb.m_Started) { mb.m_Started = true; Message(mb, "Start"); }
			}
			foreach (MonoBehaviour mb in mbs) if (Live(mb) && mb.m_Started) Message(mb, "FixedUpdate");
			foreach (MonoBehaviour mb in mbs) if (Live(mb) && mb.m_Started) Message(mb, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (Component c in s_Ticking.ToArray())
			{
				if (!c.m_Destroyed && c.m_GameObject.m_Active && !IsPrefab(c.m_GameObject)) ((ITicking)c).Tick(s_DeltaTime);
			}
			foreach (MonoBehaviour mb in mbs) if (Live(mb) && mb.m_Started) Message(mb, "LateUpdate");

			foreach (KeyValuePair<Object, double> d in s_DestroyQueue.ToArray())
			{
				if (d.Value > s_Time + 1e-6) continue;
				s_DestroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (s_PendingScene != null) LoadPendingScene();
			Touches.Clear();
			Keys.Clear();
			Input.s_Touches = new Touch[0];
			Input.s_Keys = new KeyCode[0];
		}

		static bool Live(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_OnEnableSent; }

		// ---- objects and components ----

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static bool IsPrefab(GameObject go) { return go.m_Transform.root.gameObject.m_Prefab; }

		internal static GameObject[] SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_Objects) if (!go.m_Destroyed && !IsPrefab(go)) list.Add(go);
			return list.ToArray();
		}

		internal static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.m_Transform.m_Children) CollectTree(c.m_GameObject, list);
		}

		// An array of the given element type (so that it casts to T[]) of the components found.
		internal static Array Collect(GameObject go, Type type, bool children, bool includeInactive, bool all)
		{
			List<GameObject> tree = new List<GameObject>();
			if (children) CollectTree(go, tree); else tree.Add(go);
			List<Component> found = new List<Component>();
			foreach (GameObject g in tree)
			{
				if (children && !includeInactive && !g.m_Active) continue;
				foreach (Component c in g.m_Components)
				{
					if (!type.IsInstanceOfType(c)) continue;
					found.Add(c);
					if (!all) break;
				}
				if (!all && found.Count > 0) break;
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return arr;
		}

		internal static Component[] Components(Array found)
		{
			if (found is Component[] typed) return typed;
			Component[] list = new Component[found.Length];
			Array.Copy(found, list, found.Length);
			return list;
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is ITicking) s_Ticking.Add(c);
			if (c is MonoBehaviour mb)
			{
				s_Behaviours.Add(mb);
				Refresh(mb);
			}
		}

		// Delivers Awake, OnEnable and OnDisable as the object's active flag and the component's enabled flag say.
		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || s_Cloning > 0) return;
			GameObject go = mb.m_GameObject;
			if (go == null || IsPrefab(go)) return;
			if (go.m_Active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Message(mb, "Awake");
			}
			bool live = !mb.m_Destroyed && go.m_Active && mb.m_Enabled && mb.m_Awoken;
			if (live && !mb.m_OnEnableSent)
			{
				mb.m_OnEnableSent = true;
				Message(mb, "OnEnable");
			}
			else if (!live && mb.m_OnEnableSent)
			{
				mb.m_OnEnableSent = false;
				Message(mb, "OnDisable");
			}
		}

		internal static void ActiveChanged(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb)) continue;
				if (!go.m_Active) StopCoroutines(mb, null);
				Refresh(mb);
			}
		}

		internal static void ParentChanged(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree) ActiveChanged(g);
		}

		internal static void QueueDestroy(Object obj, float delay) { s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, s_Time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components.ToArray()) if (c is MonoBehaviour mb) TearDown(mb);
				}
				Transform parent = go.m_Transform.m_Parent;
				if (parent != null) parent.m_Children.Remove(go.m_Transform);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components) c.m_Destroyed = true;
					g.m_Destroyed = true;
					s_Objects.Remove(g);
				}
				s_Behaviours.RemoveAll(b => b.m_Destroyed);
				s_Ticking.RemoveAll(b => b.m_Destroyed);
			}
			else if (obj is Component comp)
			{
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
				if (comp is MonoBehaviour mb) TearDown(mb);
				comp.m_GameObject?.m_Components.Remove(comp);
				comp.m_Destroyed = true;
				s_Behaviours.RemoveAll(b => b.m_Destroyed);
				s_Ticking.RemoveAll(b => b.m_Destroyed);
			}
			else obj.m_Destroyed = true;
		}

		static void TearDown(MonoBehaviour mb)
		{
			StopCoroutines(mb, null);
			CancelInvoke(mb, null);
			if (mb.m_OnEnableSent)
			{
				mb.m_OnEnableSent = false;
				Message(mb, "OnDisable");
			}
			if (mb.m_Awoken) Message(mb, "OnDestroy");
		}

		// ---- Instantiate ----

		// Clones the GameObject tree of a GameObject or component: every component gets a copy of its fields, and
		// references to objects of the tree point at their clones. Awake/OnEnable run once the whole tree is there.
		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
			if (original is Material mat) return new Material(mat) { name = mat.name };
			if (src == null)
			{
				Object copy = original.CloneRaw();
				copy.m_Destroyed = false;
				copy.m_DontDestroyOnLoad = false;
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			s_Cloning++;
			try
			{
				root = CloneTree(src, null, map, pairs);
				root.m_Name = src.m_Name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			}
			finally { s_Cloning--; }
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_Components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
			}
			return original is Component oc ? (Object)map[oc] : root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.m_Name);
			go.m_Active = src.m_Active;
			go.m_Tag = src.m_Tag;
			go.layer = src.layer;
			Transform t = go.m_Transform, st = src.m_Transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.m_GameObject = go;
				go.m_Components.Add(d);
				ComponentAdded(d);
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in st.m_Children) CloneTree(child.m_GameObject, t, map, pairs);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				CopyDeclaredFields(t, src, dst, map, 0);
			}
		}

		static void CopyDeclaredFields(Type t, object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				f.SetValue(dst, CopyValue(f.GetValue(src), f.GetValue(dst), map, depth));
			}
		}

		// Objects are remapped into the clone tree; arrays, lists and [Serializable] classes are copied; other
		// references (dictionaries, delegates, plain classes) are not serialized by the engine, so the clone keeps
		// what its own constructor made.
		static object CopyValue(object v, object fresh, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type vt = v.GetType();
			if (vt.IsValueType || v is string) return v;
			if (v is Array a)
			{
				Array na = (Array)a.Clone();
				Type et = vt.GetElementType();
				if (!et.IsValueType && et != typeof(string))
				{
					for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), null, map, depth + 1), i);
				}
				return na;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)v) nl.Add(CopyValue(item, null, map, depth + 1));
				return nl;
			}
#pragma warning disable SYSLIB0050
			if (depth < 7 && (vt.Attributes & TypeAttributes.Serializable) != 0 && !(v is Delegate) && !(vt.Namespace ?? "").StartsWith("System"))
			{
				object n = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
				for (Type t = vt; t != null && t != typeof(object); t = t.BaseType) CopyDeclaredFields(t, v, n, map, depth + 1);
				return n;
			}
#pragma warning restore SYSLIB0050
			return fresh;
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			if (!s_Methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) list.Add(mi);
					}
				}
				found = list.ToArray();
				s_Methods[(type, name)] = found;
			}
			foreach (MethodInfo mi in found) if (mi.GetParameters().Length == (hasArg ? 1 : 0)) return mi;
			return found.Length > 0 ? found[0] : null;
		}

		// Calls the named method (private ones too) of the script; returns what it returned.
		internal static object CallMethod(MonoBehaviour mb, string name, object arg, bool hasArg, out bool found)
		{
			MethodInfo mi = FindMethod(mb.GetType(), name, hasArg);
			found = mi != null;
			if (mi == null) return null;
			ParameterInfo[] ps = mi.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args[0] = arg != null ? arg : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
			}
			try { return mi.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": " + e.Message); }
			return null;
		}

		// A message: a method that returns IEnumerator runs as a coroutine, as in the engine.
		internal static bool Message(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			object r = CallMethod(mb, name, arg, hasArg, out bool found);
			if (r is IEnumerator e) StartCoroutine(mb, e, name);
			return found;
		}

		// Messages go to the scripts of active objects only, as in the engine.
		internal static void Send(GameObject go, bool broadcast, string name, object value, SendMessageOptions options)
		{
			List<GameObject> targets = new List<GameObject>();
			if (broadcast) CollectTree(go, targets); else targets.Add(go);
			bool found = false;
			foreach (GameObject g in targets)
			{
				if (!g.m_Active || g.m_Destroyed) continue;
				foreach (Component c in g.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.m_Destroyed) found |= Message(mb, name, value, value != null);
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { m_Owner = mb, m_Routine = routine, m_MethodName = name };
			if (routine == null) { co.m_Done = true; return co; }
			if (mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.m_Active)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				co.m_Done = true;
				return co;
			}
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.m_LastStepFrame = s_Frame;
			co.m_WaitFor = null;
			co.m_WaitUntil = 0;
			bool more;
			try { more = co.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { co.m_Done = true; return; }
			object cur = co.m_Routine.Current;
			if (cur is WaitForSeconds w) co.m_WaitUntil = s_Time + w.m_Seconds;
			else if (cur is IEnumerator nested) co.m_WaitFor = StartCoroutine(co.m_Owner, nested, null);
			else co.m_WaitFor = cur;
		}

		static bool Ready(Coroutine co)
		{
			if (co.m_LastStepFrame >= s_Frame || s_Time + 1e-6 < co.m_WaitUntil) return false;
			object w = co.m_WaitFor;
			if (w is Coroutine c) return c.m_Done;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				MonoBehaviour mb = co.m_Owner;
				if (mb.m_Destroyed || !mb.m_GameObject.m_Active) { co.m_Done = true; continue; }
				if (Ready(co)) Step(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (co.m_Owner == (object)mb && (name == null || co.m_MethodName == name)) co.m_Done = true;
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
		{
			s_Invokes.Add(new Invocation { Owner = mb, Method = name, At = s_Time + time, Repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (Invocation inv in s_Invokes)
			{
				if (inv.Owner == (object)mb && (name == null || inv.Method == name)) inv.Cancelled = true;
			}
			s_Invokes.RemoveAll(i => i.Cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			foreach (Invocation inv in s_Invokes)
			{
				if (!inv.Cancelled && inv.Owner == (object)mb && (name == null || inv.Method == name)) return true;
			}
			return false;
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in s_Invokes.ToArray())
			{
				if (inv.Cancelled || inv.Owner.m_Destroyed || s_Time + 1e-6 < inv.At) continue;
				if (inv.Repeat > 0f) inv.At += inv.Repeat;
				else inv.Cancelled = true;
				if (!Message(inv.Owner, inv.Method))
					Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
			}
			s_Invokes.RemoveAll(i => i.Cancelled || i.Owner.m_Destroyed);
		}

		// ---- levels ----

		internal static AsyncOperation RequestLevel(string name)
		{
			s_PendingScene = name;
			s_PendingOp = new AsyncOperation();
			return s_PendingOp;
		}

		static void LoadPendingScene()
		{
			string name = s_PendingScene;
			AsyncOperation op = s_PendingOp;
			s_PendingScene = null;
			s_PendingOp = null;
			if (!s_Scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				op.m_Done = true;
				return;
			}
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad && !go.m_Prefab) DestroyNow(go);
			}
			s_LoadedLevel = name;
			build();
			op.m_Done = true;
		}
	}

	// Engine components that change with time (animation states, playing sounds).
	internal interface ITicking
	{
		void Tick(float deltaTime);
	}
}
