using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Runs the game's ICT timers (Invoke on each live one every frame, closed ones are dropped) and
/// coroutines for callers that are not MonoBehaviours. Initialize adds it; a caller that comes
/// first gets one made on a persistent object.
/// </summary>
public class InitCoroutine : MonoBehaviour
{
	private static InitCoroutine instance;
	private static List<ICT> timers = new List<ICT>();

	private static InitCoroutine Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("InitCoroutine");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<InitCoroutine>();
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	void Update()
	{
		if (instance != this) return;

		foreach (ICT timer in timers.ToArray())
		{
			if (!timer.IsClosed)
			{
				timer.Invoke();
			}
		}
		timers.RemoveAll(timer => timer.IsClosed);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
			timers.Clear();
		}
	}

	/// <summary>
	/// A timer that calls action after interval seconds; it is not started yet.
	/// </summary>
	public static ICT Timer(float interval, Action action, ICTType type, bool realtime)
	{
		return Add(new ICT(interval, action, type, realtime));
	}

	/// <summary>
	/// A timer that calls func every interval seconds until it returns true; it is not started yet.
	/// </summary>
	public static ICT Timer2(float interval, Func<bool> func, ICTType type, bool realtime)
	{
		return Add(new ICT(interval, func, type, realtime));
	}

	private static ICT Add(ICT timer)
	{
		InitCoroutine runner = Instance; // something must run the timers

		if (!timer.IsClosed)
		{
			timers.Add(timer);
		}
		return timer;
	}

	/// <summary>
	/// Downloads the image at url and hands it to onLoaded; nothing is called when it fails.
	/// </summary>
	public static void FetchAndShowRemoteImage(string url, Action<Texture2D> onLoaded)
	{
		Instance.StartCoroutine(Fetch(url, onLoaded));
	}

	private static IEnumerator Fetch(string url, Action<Texture2D> onLoaded)
	{
		WWW www = new WWW(url);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			if (onLoaded != null) onLoaded(www.texture);
		}
		else
		{
			Debug.Log(string.Format("[InitCoroutine] {0}: {1}", url, www.error));
		}
	}
}
