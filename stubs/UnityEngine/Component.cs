// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;
		internal bool m_awoken;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go == null ? null : m_go.m_transform; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		internal override string GetName() { return m_go == null ? base.GetName() : m_go.name; }
		internal override void SetName(string value) { if (m_go == null) base.SetName(value); else m_go.name = value; }
		internal virtual void Refresh() { }
		internal virtual void Tick(float dt) { }
		internal virtual bool Ticks { get { return false; } }

		public bool CompareTag(string tag) { return m_go.tag == tag; }
		public Component GetComponent(Type type) { return m_go.GetComponent(type); }
		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_go.GetComponents(type); }
		public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { m_go.GetComponents(results); }
		public Component GetComponentInChildren(Type type) { return m_go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return m_go.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_go.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_go.GetComponentsInChildren(includeInactive, results); }
		public void GetComponentsInChildren<T>(List<T> results) { m_go.GetComponentsInChildren(results); }
		public Component GetComponentInParent(Type type) { return m_go.GetComponentInParent(type); }
		public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false) { return m_go.GetComponentsInParent(type, includeInactive); }
		public T[] GetComponentsInParent<T>() { return m_go.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return m_go.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_go.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { m_go.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_go.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_go.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_go.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_go.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_go.BroadcastMessage(methodName, parameter, options); }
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
		public bool isActiveAndEnabled { get { return m_running; } }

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
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = EngineHost.Call(this, methodName, value, value != null) as IEnumerator;
			if (e == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return new Coroutine { m_done = true };
			}
			return EngineHost.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.m_method == methodName); }
		public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, c => c.m_root == routine); }
		public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.s_invokes.RemoveAll(i => i.target == this); }
		public void CancelInvoke(string methodName) { EngineHost.s_invokes.RemoveAll(i => i.target == this && i.method == methodName); }
		public bool IsInvoking() { return EngineHost.s_invokes.Exists(i => i.target == this); }
		public bool IsInvoking(string methodName) { return EngineHost.s_invokes.Exists(i => i.target == this && i.method == methodName); }
	}
}
