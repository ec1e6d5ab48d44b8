// Replacement for UFPS's vp_EventHandler and vp_FPPlayerEventHandler: the player's named events.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Every public field of a vp_Event type on the handler becomes an event named after the field,
/// made when the handler is made (and made anew in Awake for a copy). Register(obj) binds obj's
/// members named OnStart_X, OnStop_X, CanStart_X, CanStop_X, OnAttempt_X, OnMessage_X and
/// OnValue_X to event X; vp_Component registers itself while enabled.
/// </summary>
public abstract class vp_EventHandler : MonoBehaviour
{
	private List<vp_Event> m_Events;

	protected vp_EventHandler()
	{
		InitEvents();
	}

	protected virtual void Awake()
	{
		InitEvents();
	}

	private void InitEvents()
	{
		// A copied handler may still hold its original's events: those are replaced.
		if (m_Events != null && m_Events.TrueForAll(e => ReferenceEquals(e.Handler, this)))
			return;
		m_Events = new List<vp_Event>();
		foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (!typeof(vp_Event).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract)
				continue;
			vp_Event e = (vp_Event)Activator.CreateInstance(f.FieldType);
			e.EventName = f.Name;
			e.Handler = this;
			f.SetValue(this, e);
			m_Events.Add(e);
		}
	}

	public void Register(object target)
	{
		if (target == null)
			return;
		InitEvents();
		foreach (vp_Event e in m_Events)
			e.Register(target);
	}

	public void Unregister(object target)
	{
		if (target == null || m_Events == null)
			return;
		foreach (vp_Event e in m_Events)
			e.Unregister(target);
	}
}

/// <summary>The first-person player's events, as the game's weapons, camera and input use them.</summary>
public class vp_FPPlayerEventHandler : vp_EventHandler
{
	// activities
	public vp_Activity Attack;
	public vp_Activity Reload;
	public vp_Activity Zoom;
	public vp_Activity Freeze;
	public vp_Activity SetWeapon;

	// attempts
	public vp_Attempt DepleteAmmo;
	public vp_Attempt SetNextWeapon;
	public vp_Attempt NextScopeMagnification;
	public vp_Attempt<string> SetWeaponByName;
	public vp_Attempt<string, int> AddItem;
	public vp_Attempt<string, int> RemoveItem;

	// messages
	public vp_Message<bool> SniperWeaponMove;

	// values
	public vp_Value<int> CurrentWeaponIndex;
	public vp_Value<int> CurrentWeaponAmmoCount;
	public vp_Value<int> CurrentWeaponMaxAmmoCount;
	public vp_Value<float> FPSCameraRenderingFieldOfView;
	public vp_Value<float> FPSCameraRenderingZoomDamping;
	public vp_Value<Vector2> MouseSensitivity;
}
