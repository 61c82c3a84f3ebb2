// Test support for save data, Play Games and the rate prompt: the persistent objects these jobs use.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The persistent managers that saving touches: GamingController, and ADManager with
	/// PlayHaven's start-up (a new best score asks for a placement).</summary>
	public static void SaveManagers()
	{
		new GameObject("GamingController").AddComponent<GamingController>();
		GameObject ads = new GameObject("ADManager");
		ads.AddComponent<ADManager>();
		ads.AddComponent<PlayHaven.PlayHavenInit>();
		Engine.Step();
	}

	public const string GpgsAchievementId = "ach-coins-100", GpgsBoardId = "board-friends";
	public static GameObject GpgsLeaderboardButton, GpgsAchievementsButton, RateButton;

	/// <summary>Play Games' start-up (kept on the first scene), an achievement (100 coins) and
	/// the menu's leaderboard and achievements buttons.</summary>
	public static void PlayGames()
	{
		SaveManagers();
		new GameObject("Initialize").AddComponent<GameCenterInitialize>();
		AdsMade("AchievementManager", go => go.AddComponent<AchievementManager>().achievements =
			new[] { new AchievementModel { key = AchievementEnum.TotalCoins, targets = new[] { 100 }, ids = new[] { GpgsAchievementId } } });
		GpgsLeaderboardButton = new GameObject("BtnGPGS");
		new GameObject("Label").transform.parent = GpgsLeaderboardButton.transform;
		GpgsLeaderboardButton.transform.GetChild(0).gameObject.AddComponent<UILabel>();
		AdsMade("Leaderboard", go => {
			GameCenterLeaderboard board = go.AddComponent<GameCenterLeaderboard>();
			board.btnGPGSLeaderboard = GpgsLeaderboardButton;
			board.leaderboardID_Android = GpgsBoardId;
		});
		GpgsAchievementsButton = AdsMade("BtnAchievements", go => go.AddComponent<UIButtonAction>().action = UIButtonActionEnum.GCAchievement);
		Engine.Step();
	}

	/// <summary>The kept rate-the-game object with its inspector values, and the menu's review button.</summary>
	public static ReviewsView RatePrompt(int min, int count, int days)
	{
		ReviewsView view = null;
		AdsMade("Reviews", go => {
			view = go.AddComponent<ReviewsView>();
			view.BundleIdentifier = "com.example.flying";
			view.Min = min; view.Count = count; view.Days = days;
		});
		RateButton = AdsMade("BtnReview", go => go.AddComponent<UIButtonAction>().action = UIButtonActionEnum.Review);
		return view;
	}
}
