using System;
using UnityEngine;

/// <summary>
/// A timer that InitCoroutine drives through Invoke every frame. After interval seconds of running
/// it calls its action once and stops, or calls its func and stops when that returns true (else it
/// runs another interval). Stop stops and rewinds; Start runs on from where it is; Restart rewinds
/// and runs; Pause2 and Resume2 hold it while the application is paused; Close ends it for good and
/// InitCoroutine then drops it.
/// </summary>
public class ICT
{
	readonly float interval;
	readonly Action action;
	readonly Func<bool> func;
	readonly bool ignoreTimeScale;
	float elapsed;
	float last;
	bool running;
	bool paused;

	public ICT(float interval, Action action, ICTType type, bool ignoreTimeScale)
		: this(interval, type, ignoreTimeScale)
	{
		this.action = action;
	}

	public ICT(float interval, Func<bool> func, ICTType type, bool ignoreTimeScale)
		: this(interval, type, ignoreTimeScale)
	{
		this.func = func;
	}

	ICT(float interval, ICTType type, bool ignoreTimeScale)
	{
		this.interval = interval;
		this.ignoreTimeScale = ignoreTimeScale;
		last = Now;
		running = type != ICTType.Idle;
	}

	float Now
	{
		get { return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time; }
	}

	public bool IsClosed { get; private set; }

	public void Start()
	{
		if (IsClosed || running)
		{
			return;
		}
		running = true;
		last = Now;
	}

	public void Stop()
	{
		running = false;
		elapsed = 0;
	}

	public void Restart()
	{
		Stop();
		Start();
	}

	public void Close()
	{
		running = false;
		IsClosed = true;
	}

	public void Pause2()
	{
		paused = true;
	}

	public void Resume2()
	{
		paused = false;
		last = Now;
	}

	public void Invoke()
	{
		float now = Now;
		float delta = now - last;
		last = now;
		if (!running || IsClosed || paused)
		{
			return;
		}
		elapsed += delta;
		if (elapsed < interval)
		{
			return;
		}
		elapsed = 0;
		if (func != null)
		{
			if (func())
			{
				running = false;
			}
		}
		else
		{
			running = false;
			if (action != null)
			{
				action();
			}
		}
	}
}
