// Stand-in for the Unity engine's GameObject (no rendering/physics/sound): components, name, tag, layer and the Unity 3 active flag.
// As in Unity 3 (which the game was written for), `active` is each object's own flag: deactivating a parent does not
// deactivate its children; SetActiveRecursively sets the flag on the whole tree.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_Prefab;
		internal string m_Tag = "Untagged";
		internal Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		/// <summary>
		/// Any int is stored here; Unity accepts only layers 0 to 31 and reports an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			// Any string is stored and null becomes "Untagged"; Unity throws for a tag that is not
			// defined in the project's tag list.
			set { m_Tag = value ?? "Untagged"; }
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

		// Unity 3: this object's own flag; setting it (de)activates this object only.
		public bool active
		{
			get { return m_Active; }
			set
			{
				if (m_Active == value) return;
				m_Active = value;
				Engine.ActiveChanged(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			List<GameObject> tree = new List<GameObject>();
			Engine.CollectTree(this, tree);
			foreach (GameObject go in tree) go.m_Active = state;
			foreach (GameObject go in tree) Engine.ActiveChanged(go);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components) if (c.GetType().Name == type) return c;
			return null;
		}

		public Component[] GetComponents(Type type) { return Engine.Components(Engine.Collect(this, type, false, true, true)); }

		public T[] GetComponents<T>() { return (T[])(object)Engine.Collect(this, typeof(T), false, true, true); }

		// Only active objects unless includeInactive, depth first, as in the engine.
		public Component GetComponentInChildren(Type type)
		{
			Array all = Engine.Collect(this, type, true, false, false);
			return all.Length > 0 ? (Component)all.GetValue(0) : null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type) { return Engine.Components(Engine.Collect(this, type, true, false, true)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Engine.Components(Engine.Collect(this, type, true, includeInactive, true)); }

		public T[] GetComponentsInChildren<T>() { return (T[])(object)Engine.Collect(this, typeof(T), true, false, true); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return (T[])(object)Engine.Collect(this, typeof(T), true, includeInactive, true); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(this, false, methodName, value, options);
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Engine.Send(this, true, methodName, parameter, options);
		}

		// An active scene object by name, or by path "a/b" ("/a/b": from a root object).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.m_Active || go.m_Name != first || (rooted && go.m_Transform.m_Parent != null)) continue;
				if (slash < 0) return go;
				Transform t = go.m_Transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.m_Active) return t.gameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects()) if (go.m_Active && go.m_Tag == tag) found.Add(go);
			return found.ToArray();
		}
	}
}
