// Replacement for UFPS's vp_Component (and vp_State): the base of its components, registered with the player's events.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Caches its transform, finds the event handler on its root (searching the root's children) and
/// registers with it while enabled, so its OnStart_X, OnAttempt_X, OnValue_X ... members answer
/// the handler's events. States: SetState turns named states on and off; a state's Preset (field
/// name to value) is applied over the component's own values while the state is on.
/// </summary>
public class vp_Component : MonoBehaviour
{
	public List<vp_State> States = new List<vp_State>();

	protected Transform m_Transform;
	protected vp_EventHandler m_EventHandler;
	protected AudioSource m_Audio;
	private Dictionary<string, object> m_DefaultValues;

	public Transform Transform
	{
		get
		{
			if (m_Transform == null)
				m_Transform = transform;
			return m_Transform;
		}
	}

	public Transform Root { get { return Transform.root; } }

	public vp_EventHandler EventHandler
	{
		get
		{
			if (m_EventHandler == null)
				m_EventHandler = (vp_EventHandler)Transform.root.GetComponentInChildren(typeof(vp_EventHandler));
			return m_EventHandler;
		}
	}

	public AudioSource Audio
	{
		get
		{
			if (m_Audio == null)
				m_Audio = audio;
			return m_Audio;
		}
	}

	/// <summary>Frame time in 60ths of a second: 1 at 60 frames a second.</summary>
	protected float Delta { get { return Time.deltaTime * 60f; } }

	protected virtual void Awake()
	{
		m_Transform = transform;
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	protected virtual void OnEnable()
	{
		if (EventHandler != null)
			EventHandler.Register(this);
	}

	protected virtual void OnDisable()
	{
		if (m_EventHandler != null)
			m_EventHandler.Unregister(this);
	}

	public virtual void Activate()
	{
		gameObject.SetActive(true);
	}

	/// <summary>Only this component's state is set (the callers ask for no recursion).</summary>
	public void SetState(string state, bool enabled, bool recursive, bool includeDisabled)
	{
		vp_State s = States.Find(x => x.Name == state);
		if (s == null)
		{
			s = new vp_State(state);
			States.Add(s);
		}
		s.Enabled = enabled;
		ApplyStates();
	}

	/// <summary>Puts back the values from before any preset, then applies the enabled states' presets in list order.</summary>
	private void ApplyStates()
	{
		if (m_DefaultValues == null)
			m_DefaultValues = new Dictionary<string, object>();
		foreach (vp_State s in States)
		{
			foreach (KeyValuePair<string, object> kv in s.Preset)
			{
				if (!m_DefaultValues.ContainsKey(kv.Key))
					m_DefaultValues[kv.Key] = PresetField(kv.Key).GetValue(this);
			}
		}
		foreach (KeyValuePair<string, object> kv in m_DefaultValues)
			PresetField(kv.Key).SetValue(this, kv.Value);
		foreach (vp_State s in States)
		{
			if (!s.Enabled)
				continue;
			foreach (KeyValuePair<string, object> kv in s.Preset)
				PresetField(kv.Key).SetValue(this, kv.Value);
		}
	}

	private FieldInfo PresetField(string name)
	{
		FieldInfo f = GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f == null)
			throw new System.MissingFieldException(GetType().Name + " has no field " + name + " for a state preset");
		return f;
	}
}

/// <summary>A named state of a vp_Component; Preset holds field values applied while it is enabled.</summary>
public class vp_State
{
	public string Name;
	public bool Enabled;
	public Dictionary<string, object> Preset = new Dictionary<string, object>();

	public vp_State(string name)
	{
		Name = name;
	}
}
