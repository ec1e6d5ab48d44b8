// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (not the real engine).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;
		internal bool m_awoken;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go == null ? null : m_go.m_transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		internal override string GetName() { return m_go == null ? base.GetName() : m_go.name; }
		internal override void SetName(string value) { if (m_go == null) base.SetName(value); else m_go.name = value; }
		internal virtual void Refresh() { }
		internal virtual void Tick(float dt) { }
		internal virtual bool Ticks { get { return false; } }

		public Component GetComponent(Type type) { return m_go.GetComponent(type); }
		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_go.SendMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_running;
		internal bool m_started;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Refresh();
			}
		}

		// Awake once the object is first active, then OnEnable/OnDisable as the running state changes.
		internal override void Refresh()
		{
			if (m_go == null || m_destroyed) return;
			bool active = m_go.activeInHierarchy;
			if (active && !m_awoken)
			{
				m_awoken = true;
				OnEngineAwake();
				if (m_destroyed || m_go == null) return;
				active = m_go.activeInHierarchy;
			}
			bool run = active && m_enabled && !m_destroyed;
			if (run == m_running) return;
			m_running = run;
			if (run) OnEngineEnable(); else OnEngineDisable();
		}
		internal virtual void OnEngineAwake() { }
		internal virtual void OnEngineEnable() { }
		internal virtual void OnEngineDisable() { }
	}

	public class MonoBehaviour : Behaviour
	{

		internal override void OnEngineAwake() { EngineHost.Message(this, "Awake"); }
		internal override void OnEngineEnable() { EngineHost.Message(this, "OnEnable"); }
		internal override void OnEngineDisable()
		{
			EngineHost.Message(this, "OnDisable");
			if (m_go == null || !m_go.activeInHierarchy || m_destroyed) EngineHost.StopCoroutines(this, null);
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator e = EngineHost.Call(this, methodName, null, false) as IEnumerator;
			if (e == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return new Coroutine { m_done = true };
			}
			return EngineHost.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.m_method == methodName); }
	}
}
