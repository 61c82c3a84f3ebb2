// Test support: what a Unity scene would hold. The first scene's objects are made here, and the
// engine's level-load hook fills each scene the game loads from Fill (one entry a scene).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public static readonly List<string> Loaded = new List<string>();
	public static readonly Dictionary<string, Action> Fill = new Dictionary<string, Action>();

	public static void Install()
	{
		Loaded.Clear();
		Fill.Clear();
		Fill["FacebookLogin"] = () => new GameObject("FacebookLogin").AddComponent<FacebookLogin>();
		Fill["Loading"] = () => new GameObject("LoadingHelper").AddComponent<LoadingHelper>();
		Engine.SceneLoading = name =>
		{
			Loaded.Add(name);
			Action fill;
			if (Fill.TryGetValue(name, out fill)) fill();
		};
	}

	/// <summary>The first scene: Initialize with the persistent managers beside it.</summary>
	public static GameObject First(string levelName = "MainUI")
	{
		Install();
		Application.LoadLevel("Initialize");
		GameObject init = new GameObject("Initialize");
		init.AddComponent<FacebookInitialize>();
		init.AddComponent<Initialize>().levelName = levelName;
		new GameObject("GamingController").AddComponent<GamingController>();
		GameObject ads = new GameObject("ADManager");
		ads.AddComponent<ADManager>();
		ads.AddComponent<PlayHaven.PlayHavenInit>();
		new GameObject("MissionManager").AddComponent<MissionManager>();
		new GameObject("AchievementManager").AddComponent<AchievementManager>();
		return init;
	}

	/// <summary>Presses button idx of the open UIAlert, as a player would (0 is Yes).</summary>
	public static string AnswerAlert(int idx)
	{
		GameObject alert = UIAlert.Current;
		if (alert == null) return null;
		string text = alert.transform.Find("Message").GetComponent<UILabel>().text;
		alert.transform.Find("Button" + idx).gameObject.SendMessage("OnClick");
		return text;
	}
}
