// Replacement for UFPS's event types (vp_Event, vp_Activity, vp_Attempt, vp_Message, vp_Value): they reach the members components register by name.
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// One named event of a vp_EventHandler. Registering an object binds its members named
/// prefix + EventName (private, protected or public, base classes included; the most derived
/// wins); unregistering drops them.
/// </summary>
public abstract class vp_Event
{
	private readonly string[] m_Prefixes;
	private readonly Dictionary<string, List<KeyValuePair<object, MemberInfo>>> m_Targets =
		new Dictionary<string, List<KeyValuePair<object, MemberInfo>>>();

	public string EventName { get; internal set; }

	internal vp_EventHandler Handler;

	protected vp_Event(params string[] prefixes)
	{
		m_Prefixes = prefixes;
		foreach (string p in prefixes)
			m_Targets[p] = new List<KeyValuePair<object, MemberInfo>>();
	}

	internal void Register(object target)
	{
		foreach (string prefix in m_Prefixes)
		{
			MemberInfo m = FindMember(target.GetType(), prefix + EventName, prefix == "OnValue_");
			if (m == null)
				continue;
			List<KeyValuePair<object, MemberInfo>> list = m_Targets[prefix];
			list.RemoveAll(t => ReferenceEquals(t.Key, target));
			list.Add(new KeyValuePair<object, MemberInfo>(target, m));
		}
	}

	internal void Unregister(object target)
	{
		foreach (List<KeyValuePair<object, MemberInfo>> list in m_Targets.Values)
			list.RemoveAll(t => ReferenceEquals(t.Key, target));
	}

	private static MemberInfo FindMember(Type type, string name, bool property)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = type; t != null; t = t.BaseType)
		{
			MemberInfo m = property ? (MemberInfo)t.GetProperty(name, flags) : t.GetMethod(name, flags);
			if (m != null)
				return m;
		}
		return null;
	}

	/// <summary>Calls every method registered under the prefix, in registration order.</summary>
	protected void CallAll(string prefix, object[] args)
	{
		foreach (KeyValuePair<object, MemberInfo> t in m_Targets[prefix].ToArray())
			Call(t, args);
	}

	/// <summary>True when every method registered under the prefix returns true (or none is registered).</summary>
	protected bool AllTrue(string prefix, object[] args)
	{
		foreach (KeyValuePair<object, MemberInfo> t in m_Targets[prefix].ToArray())
		{
			if (!(bool)Call(t, args))
				return false;
		}
		return true;
	}

	private static object Call(KeyValuePair<object, MemberInfo> t, object[] args)
	{
		return ((MethodInfo)t.Value).Invoke(t.Key, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	/// <summary>The property registered last under OnValue_, or null.</summary>
	protected PropertyInfo ValueProperty(out object target)
	{
		List<KeyValuePair<object, MemberInfo>> list = m_Targets["OnValue_"];
		target = list.Count == 0 ? null : list[list.Count - 1].Key;
		return list.Count == 0 ? null : (PropertyInfo)list[list.Count - 1].Value;
	}
}

/// <summary>
/// Something that starts and stops. TryStart asks CanStart_X of every registrant and, if all
/// agree and the activity is not running, starts it (OnStart_X). AutoDuration (which OnStart_X
/// may set) stops it after that many seconds.
/// </summary>
public class vp_Activity : vp_Event
{
	public float AutoDuration;

	private bool m_Active;
	private readonly vp_Timer.Handle m_AutoStopTimer = new vp_Timer.Handle();

	public vp_Activity() : base("OnStart_", "OnStop_", "CanStart_", "CanStop_")
	{
	}

	public bool Active
	{
		get { return m_Active; }
	}

	// The callers always ask to start (stop) when allowed.
	public bool TryStart(bool startIfAllowed = true)
	{
		if (m_Active || !AllTrue("CanStart_", null))
			return false;
		Start();
		return true;
	}

	public bool TryStop(bool stopIfAllowed = true)
	{
		if (!m_Active || !AllTrue("CanStop_", null))
			return false;
		Stop();
		return true;
	}

	private void Start()
	{
		m_Active = true;
		CallAll("OnStart_", null);
		if (m_Active && AutoDuration > 0f)
			vp_Timer.In(AutoDuration, StopByTimer, m_AutoStopTimer);
	}

	private void Stop()
	{
		m_AutoStopTimer.Cancel();
		m_Active = false;
		CallAll("OnStop_", null);
	}

	private void StopByTimer()
	{
		if (m_Active)
			Stop();
	}
}

/// <summary>Asks the registrant's OnAttempt_X; true when it (every one) agrees, or when none is registered.</summary>
public class vp_Attempt : vp_Event
{
	public delegate bool Tryer();
	public Tryer Try;

	public vp_Attempt() : base("OnAttempt_")
	{
		Try = () => AllTrue("OnAttempt_", null);
	}
}

public class vp_Attempt<T> : vp_Event
{
	public delegate bool Tryer(T arg);
	public Tryer Try;

	public vp_Attempt() : base("OnAttempt_")
	{
		Try = a => AllTrue("OnAttempt_", new object[] { a });
	}
}

public class vp_Attempt<T1, T2> : vp_Event
{
	public delegate bool Tryer(T1 arg1, T2 arg2);
	public Tryer Try;

	public vp_Attempt() : base("OnAttempt_")
	{
		Try = (a, b) => AllTrue("OnAttempt_", new object[] { a, b });
	}
}

public class vp_Message<T> : vp_Event
{
	public delegate void Sender(T arg);
	public Sender Send;

	public vp_Message() : base("OnMessage_")
	{
		Send = a => CallAll("OnMessage_", new object[] { a });
	}
}

/// <summary>
/// Reads and writes the property OnValue_X of the registrant that registered last. With none,
/// Get gives default(T) and Set does nothing; a get-only property ignores Set.
/// </summary>
public class vp_Value<T> : vp_Event
{
	public delegate T Getter();
	public delegate void Setter(T value);
	public Getter Get;
	public Setter Set;

	public vp_Value() : base("OnValue_")
	{
		Get = GetValue;
		Set = SetValue;
	}

	private T GetValue()
	{
		object target;
		PropertyInfo p = ValueProperty(out target);
		if (p == null || !p.CanRead)
			return default(T);
		return (T)p.GetValue(target, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	private void SetValue(T value)
	{
		object target;
		PropertyInfo p = ValueProperty(out target);
		if (p != null && p.CanWrite)
			p.SetValue(target, value, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}
