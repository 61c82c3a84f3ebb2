// The start: does the engine's part and no more. It places the first scene's scripts, runs frames,
// fills the scenes that the start passes through, answers the Facebook consent alert as a user
// would, and prints each level the game loads until MainUI is loaded.
// Usage: dotnet run --project example [yes|no]   (the answer to "EnableFacebook"; default no)
using System;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		bool enableFacebook = args.Length > 0 && args[0] == "yes";
		// NetworkTime asks web sites for the time: point every request at this machine.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("HTTP_PROXY")))
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:9");

		Engine.SceneLoading = FillScene;
		Application.LoadLevel("Initialize");
		CreateFirstScene();

		bool answered = false;
		bool reached = Engine.RunUntil(() =>
		{
			if (!answered && UIAlert.Current != null)
			{
				string text = UIAlert.Current.transform.Find("Message").GetComponent<UILabel>().text;
				Console.WriteLine("[example] alert \"" + text + "\": answering " + (enableFacebook ? "Yes" : "No"));
				UIAlert.Current.transform.Find(enableFacebook ? "Button0" : "Button1").gameObject.SendMessage("OnClick");
				answered = true;
			}
			return Application.loadedLevelName == "MainUI";
		}, 3000);
		Engine.Step(5);

		Console.WriteLine(reached ? "[example] the start reached MainUI" : "[example] the start did not reach MainUI");
		Console.WriteLine("[example] Facebook enabled: " + xDataPrefs.Get<bool>("Facebook", "IsEnabled")
			+ ", logged in: " + FacebookInitialize.IsLoggedIn + ", user: " + FacebookInitialize.UserName);
		Engine.Reset();
		return reached ? 0 : 1;
	}

	// The first scene: Initialize with the persistent managers that keep themselves.
	static void CreateFirstScene()
	{
		GameObject init = new GameObject("Initialize");
		init.AddComponent<FacebookInitialize>();
		init.AddComponent<Initialize>().levelName = "MainUI";

		new GameObject("GamingController").AddComponent<GamingController>();
		GameObject ads = new GameObject("ADManager");
		ads.AddComponent<ADManager>();
		ads.AddComponent<PlayHaven.PlayHavenInit>();
		new GameObject("MissionManager").AddComponent<MissionManager>();
		new GameObject("AchievementManager").AddComponent<AchievementManager>();
		new GameObject("Audio").AddComponent<AudioEffectManager>();
		new GameObject("Music").AddComponent<MusicManager>();
	}

	static void FillScene(string level)
	{
		Console.WriteLine("[example] level loaded: " + level);
		switch (level)
		{
			case "FacebookLogin":
				new GameObject("FacebookLogin").AddComponent<FacebookLogin>();
				break;
			case "Loading":
				new GameObject("LoadingHelper").AddComponent<LoadingHelper>();
				break;
		}
	}
}
