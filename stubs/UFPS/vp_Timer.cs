// Replacement for UFPS's vp_Timer: delayed callbacks that tick with the frames, with handles to pause or cancel them.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Schedules callbacks on game time (Time.time). A hidden driver object, made on the first call
/// and kept across level loads, checks the due timers in its Update each frame. A world reset
/// destroys the driver and with it every pending timer.
/// </summary>
public class vp_Timer : MonoBehaviour
{
	public delegate void Callback();
	public delegate void ArgCallback(object args);

	private static vp_Timer s_Driver;
	private readonly List<TimerEvent> m_Events = new List<TimerEvent>();

	public static void In(float delay, Callback callback, Handle timerHandle = null)
	{
		Schedule(delay, callback, null, null, timerHandle);
	}

	public static void In(float delay, ArgCallback callback, object arguments, Handle timerHandle)
	{
		Schedule(delay, null, callback, arguments, timerHandle);
	}

	private static void Schedule(float delay, Callback callback, ArgCallback argCallback, object args, Handle handle)
	{
		if (callback == null && argCallback == null)
			return;
		if (s_Driver == null)
		{
			GameObject go = new GameObject("Timers");
			DontDestroyOnLoad(go);
			s_Driver = go.AddComponent<vp_Timer>();
		}
		TimerEvent e = new TimerEvent();
		e.Driver = s_Driver;
		e.Due = Time.time + Mathf.Max(0f, delay);
		e.Callback = callback;
		e.ArgCallback = argCallback;
		e.Args = args;
		// A handle follows one timer at a time: its earlier timer is cancelled.
		if (handle != null)
		{
			handle.Cancel();
			handle.m_Event = e;
		}
		s_Driver.m_Events.Add(e);
	}

	private void Update()
	{
		// Timers added by callbacks during this pass wait for the next frame.
		int count = m_Events.Count;
		for (int i = 0; i < count; i++)
		{
			TimerEvent e = m_Events[i];
			if (e.Done || e.Paused || Time.time < e.Due)
				continue;
			e.Done = true;
			try
			{
				if (e.Callback != null)
					e.Callback();
				else
					e.ArgCallback(e.Args);
			}
			catch (Exception ex)
			{
				Debug.LogError("vp_Timer callback failed: " + ex);
			}
		}
		m_Events.RemoveAll(x => x.Done);
	}

	internal class TimerEvent
	{
		public vp_Timer Driver;
		public float Due;
		public float LeftWhenPaused;
		public bool Paused;
		public bool Done;
		public Callback Callback;
		public ArgCallback ArgCallback;
		public object Args;
	}

	public class Handle
	{
		internal TimerEvent m_Event;

		/// <summary>True while its timer waits (paused or not) and has neither fired nor been cancelled.</summary>
		public bool Active
		{
			get { return m_Event != null && !m_Event.Done && m_Event.Driver != null; }
		}

		/// <summary>A paused timer keeps the time it had left and goes on from there when unpaused.</summary>
		public bool Paused
		{
			get { return Active && m_Event.Paused; }
			set
			{
				if (!Active || m_Event.Paused == value)
					return;
				if (value)
					m_Event.LeftWhenPaused = m_Event.Due - Time.time;
				else
					m_Event.Due = Time.time + m_Event.LeftWhenPaused;
				m_Event.Paused = value;
			}
		}

		public void Cancel()
		{
			if (m_Event != null)
				m_Event.Done = true;
			m_Event = null;
		}
	}
}
