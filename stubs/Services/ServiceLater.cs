// Stand-in helper shared by the service stand-ins (Facebook, Play Games, ads; absent here): answers their calls on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class ServiceLater : MonoBehaviour
{
	static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
	static ServiceLater runner;

	static ServiceLater()
	{
		Engine.Resetting += () => { queue.Clear(); runner = null; };
	}

	public static void Run(Action action)
	{
		if (!runner)
		{
			var go = new GameObject("ServiceStandIns");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<ServiceLater>();
		}
		queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
	}

	void Update()
	{
		for (int i = 0; i < queue.Count; )
		{
			if (queue[i].Key >= Time.frameCount) { i++; continue; }
			var action = queue[i].Value;
			queue.RemoveAt(i);
			action();
		}
	}
}
