// Replacement for the community "Advanced C# Messenger": named events with typed listeners, broadcast to all.
using System;
using System.Collections.Generic;

public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public class BroadcastException : Exception
{
	public BroadcastException(string msg) : base(msg) { }
}

public class ListenerException : Exception
{
	public ListenerException(string msg) : base(msg) { }
}

/// <summary>
/// Listeners are kept per event name, each name with one signature (a listener of another signature
/// throws ListenerException). Broadcast calls them in order; as in the original, a broadcast that no
/// listener hears throws BroadcastException.
/// Cleanup removes every listener.
/// </summary>
public static class Messenger
{
	static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public static void Cleanup()
	{
		eventTable.Clear();
	}

	static void OnAdding(string eventType, Delegate listener)
	{
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d) && d != null && d.GetType() != listener.GetType())
		{
			throw new ListenerException("Listener of another signature for event " + eventType);
		}
		eventTable[eventType] = Delegate.Combine(d, listener);
	}

	static void OnRemoving(string eventType, Delegate listener)
	{
		Delegate d;
		if (!eventTable.TryGetValue(eventType, out d))
		{
			return;
		}
		if (d != null && d.GetType() != listener.GetType())
		{
			throw new ListenerException("Listener of another signature for event " + eventType);
		}
		d = Delegate.Remove(d, listener);
		if (d == null)
		{
			eventTable.Remove(eventType);
		}
		else
		{
			eventTable[eventType] = d;
		}
	}

	static T Get<T>(string eventType) where T : class
	{
		Delegate d;
		if (!eventTable.TryGetValue(eventType, out d) || d == null)
		{
			throw new BroadcastException("Broadcasting message " + eventType + " but no listener found.");
		}
		T callback = d as T;
		if (callback == null)
		{
			throw new BroadcastException("Broadcasting message " + eventType + " with another signature than its listeners.");
		}
		return callback;
	}

	public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) { OnAdding(eventType, handler); }

	public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler) { OnRemoving(eventType, handler); }

	public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
	{
		Get<Callback<T, U, V>>(eventType)(arg1, arg2, arg3);
	}
}
