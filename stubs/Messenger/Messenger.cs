// Stand-in for the community Messenger (outside library, absent here): named events with 0 to 2 typed arguments.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

public static class Messenger {
	static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	static readonly List<string> permanentMessages = new List<string>();

	static Messenger() {
		Engine.Resetting += () => {
			eventTable.Clear();
			permanentMessages.Clear();
		};
	}

	// Kept by Cleanup.
	public static void MarkAsPermanent(string eventType) { permanentMessages.Add(eventType); }

	// Drops every listener of events not marked permanent.
	public static void Cleanup() {
		foreach (string key in new List<string>(eventTable.Keys))
			if (!permanentMessages.Contains(key)) eventTable.Remove(key);
	}

	public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
	public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
	public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }
	public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) { Remove(eventType, handler); }

	public static void Broadcast(string eventType) {
		foreach (Callback c in Listeners<Callback>(eventType)) c();
	}

	public static void Broadcast<T>(string eventType, T arg1) {
		foreach (Callback<T> c in Listeners<Callback<T>>(eventType)) c(arg1);
	}

	public static void Broadcast<T, U>(string eventType, T arg1, U arg2) {
		foreach (Callback<T, U> c in Listeners<Callback<T, U>>(eventType)) c(arg1, arg2);
	}

	/// <summary>
	/// Removing a listener from an unknown event is silently ignored here, and an emptied event
	/// keeps its entry; the community Messenger throws on removal for an unknown event or a
	/// mismatched type.
	/// </summary>
	static void Remove(string eventType, Delegate handler) {
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d)) eventTable[eventType] = Delegate.Remove(d, handler);
	}

	static void Add(string eventType, Delegate handler) {
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		if (d != null && d.GetType() != handler.GetType())
			throw new InvalidOperationException("Messenger: listener of type " + handler.GetType().Name + " for event " + eventType + " whose listeners are " + d.GetType().Name);
		eventTable[eventType] = Delegate.Combine(d, handler);
	}

	// The listeners of a broadcast, skipping those whose object has been destroyed. No listener is fine.
	static List<D> Listeners<D>(string eventType) where D : Delegate {
		List<D> list = new List<D>();
		Delegate d;
		if (!eventTable.TryGetValue(eventType, out d) || d == null) return list;
		if (!(d is D))
			throw new InvalidOperationException("Messenger: broadcast of " + eventType + " as " + typeof(D).Name + " but its listeners are " + d.GetType().Name);
		foreach (Delegate one in d.GetInvocationList()) {
			UnityEngine.Object owner = one.Target as UnityEngine.Object;
			// The community Messenger has no such check and calls these listeners too.
			bool destroyed = !ReferenceEquals(owner, null) && owner == null;
			if (!destroyed) list.Add((D)one);
		}
		return list;
	}
}
