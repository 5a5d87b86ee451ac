// Stand-in for the Messenger event script: listeners by event name and argument type.
using System;
using System.Collections.Generic;

public static class Messenger
{
	static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Action handler) { Add(eventType, handler); }
	public static void AddListener<T>(string eventType, Action<T> handler) { Add(eventType, handler); }

	static void Add(string eventType, Delegate handler)
	{
		listeners.TryGetValue(eventType, out Delegate existing);
		listeners[eventType] = Delegate.Combine(existing, handler);
	}

	// An event that nobody listens to is dropped.
	public static void Broadcast(string eventType)
	{
		if (listeners.TryGetValue(eventType, out Delegate handler))
			((Action)handler)();
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		if (listeners.TryGetValue(eventType, out Delegate handler))
			((Action<T>)handler)(arg1);
	}

	public static void Cleanup() { listeners.Clear(); }
}
