// Stand-in for the Unity engine's GameObject (not the real engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's GameObject: a component list led by its own Transform, active flags that
	/// walk up the parent chain, component searches over that list and the child tree, and
	/// messaging and tag lookup passed to EngineHost.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_inScene;
		internal bool m_keep;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_inScene = inScene;
			m_transform = new Transform();
			m_transform.m_go = this;
			m_components.Add(m_transform);
			if (inScene) EngineHost.s_objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_inScene || m_destroyed || !m_activeSelf) return false;
				Transform p = m_transform.m_parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			EngineHost.RefreshTree(this);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_transform;
			Component c = EngineHost.NewComponent(componentType);
			c.m_go = this;
			m_components.Add(c);
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null && !rc.m_Type0.IsAbstract) AddComponent(rc.m_Type0);
			}
			c.Refresh();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, false)); }
		public Component GetComponentInChildren(Type type) { return First(Collect(type, true, false)); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), true, includeInactive)); }

		static Component First(List<Component> l) { return l.Count > 0 ? l[0] : null; }
		static T[] Cast<T>(List<Component> l)
		{
			T[] r = new T[l.Count];
			for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i];
			return r;
		}
		// Unity skips inactive objects in the InChildren searches unless includeInactive is
		// given; the object it is called on counts only when active as well (as Unity 4 does).
		internal List<Component> Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			if (!children)
			{
				foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
				return r;
			}
			CollectDown(this, type, includeInactive, r);
			return r;
		}
		static void CollectDown(GameObject g, Type type, bool includeInactive, List<Component> r)
		{
			if (!includeInactive && !g.activeInHierarchy && g.m_inScene) return;
			if (!includeInactive && !g.m_inScene && !g.m_activeSelf) return;
			foreach (Component c in g.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
			foreach (Transform ch in g.m_transform.m_children) CollectDown(ch.gameObject, type, includeInactive, r);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineHost.SendTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// An undefined tag just yields an empty array here, unlike Unity, which throws; the tag
		/// field likewise takes any string without the check Unity's tag setter makes.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject g in EngineHost.s_objects) if (g.activeInHierarchy && g.tag == tag) r.Add(g);
			return r.ToArray();
		}
	}
}
