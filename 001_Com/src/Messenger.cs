using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Game-wide message bus: listeners register a Callback under a message name (the names are in
/// GameMessages) and Broadcast calls every listener of that name that takes the same arguments.
/// Listeners are added again on each scene load by their owners and never removed, so the bus
/// forgets all of them once a new scene is active: a listener only hears messages broadcast in the
/// scene it was added in.
/// </summary>
public static class Messenger
{
	private static Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();

	/// <summary>
	/// The scene whose listeners eventTable holds.
	/// </summary>
	private static Scene listenersScene;

	public static void AddListener(string eventType, Callback handler)
	{
		AddDelegate(eventType, handler);
	}

	public static void AddListener<T>(string eventType, Callback<T> handler)
	{
		AddDelegate(eventType, handler);
	}

	/// <summary>
	/// A message nobody listens to is ignored. Listeners of the same name that expect an argument
	/// are not called.
	/// </summary>
	public static void Broadcast(string eventType)
	{
		DropListenersOfUnloadedScene();

		List<Delegate> listeners;
		if (!eventTable.TryGetValue(eventType, out listeners))
			return;

		// A copy, so a listener may add listeners while the message is delivered.
		foreach (Delegate listener in listeners.ToArray())
		{
			Callback callback = listener as Callback;
			if (callback != null)
				callback();
		}
	}

	/// <summary>
	/// Calls every listener of that name that takes one argument of type T.
	/// </summary>
	public static void Broadcast<T>(string eventType, T arg1)
	{
		DropListenersOfUnloadedScene();

		List<Delegate> listeners;
		if (!eventTable.TryGetValue(eventType, out listeners))
			return;

		foreach (Delegate listener in listeners.ToArray())
		{
			Callback<T> callback = listener as Callback<T>;
			if (callback != null)
				callback(arg1);
		}
	}

	/// <summary>
	/// Listeners of one name may have different signatures, so they are kept as plain delegates
	/// and sorted out when broadcast.
	/// </summary>
	private static void AddDelegate(string eventType, Delegate handler)
	{
		DropListenersOfUnloadedScene();

		List<Delegate> listeners;
		if (!eventTable.TryGetValue(eventType, out listeners))
		{
			listeners = new List<Delegate>();
			eventTable[eventType] = listeners;
		}
		listeners.Add(handler);
	}

	private static void DropListenersOfUnloadedScene()
	{
		Scene activeScene = SceneManager.GetActiveScene();
		if (!activeScene.Equals(listenersScene))
		{
			eventTable.Clear();
			listenersScene = activeScene;
		}
	}
}
