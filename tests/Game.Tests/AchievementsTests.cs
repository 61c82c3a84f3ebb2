using System.Linq;
using UnityEngine;
using Xunit;

// Run events advance achievements; a reached target is stored and reported to Google Play Games when signed in.
public class AchievementsTests
{
	static Achievement Find(AchievementEnum key)
	{
		return AchievementManager.Singleton.GetComponentsInChildren<Achievement>().Single(a => a.key == key);
	}

	// The player opens the achievements screen and agrees to Google Play Games.
	static void SignIn()
	{
		GameCenterInitialize.Singleton.ShowAchievementsUI();
		Assert.Equal("EnableGPGS", Scenes.AnswerAlert(0));
		Engine.Step(3);
		Assert.True(GameCenterInitialize.IsLoggedIn);
	}

	[Fact]
	public void PendingWhileSignedOutReportedOnSignInCompleteStops()
	{
		GameRun.Fresh();
		Scenes.Missions();

		// Signed out: reached steps wait, stored over a restart, and all go out when the player signs in.
		AchievementManager.Singleton.Fetch(AchievementEnum.Star3, 10f);
		AchievementManager.Singleton.Fetch2(AchievementEnum.BuyHeadStart, 100f);
		Engine.Step(2);
		Assert.Empty(GPSStandIn.Achievements);
		GameRun.Restart();
		Scenes.Missions();
		Assert.Equal(new[] { 1, 0, 0 }, Find(AchievementEnum.Star3).reports);
		Assert.Equal(new[] { 1, 1, 1 }, Find(AchievementEnum.BuyHeadStart).reports);
		SignIn();
		Engine.Step(2);
		Assert.Equal(new[] { "BuyHeadStart-0", "BuyHeadStart-1", "BuyHeadStart-2", "Star3-0" }, GPSStandIn.Achievements.OrderBy(id => id));

		// One event past two targets; reaching the last moves the achievement under Complete, then it stays.
		AchievementManager.Singleton.Fetch2(AchievementEnum.TotalMeters, 60f);
		Achievement meters = Find(AchievementEnum.TotalMeters);
		Assert.Equal(2, meters.step);
		Assert.Equal("Achievement - Uncomplete", meters.transform.parent.name);
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		AchievementManager.Singleton.Fetch(AchievementEnum.TotalMeters, 90f);
		Engine.Step(2);
		System.Console.SetOut(console);
		Assert.Contains("[Report][TotalMeters][TotalMeters-2]", log.ToString());   // the last step's report reaches the manager
		Assert.Equal(3, meters.step);
		Assert.Equal("Achievement - Complete", meters.transform.parent.name);
		Assert.Contains("TotalMeters-2", GPSStandIn.Achievements);
		AchievementManager.Singleton.Fetch(AchievementEnum.TotalMeters, 10f);
		Assert.Equal(150f, meters.current);
		Assert.Empty(Engine.Exceptions);
	}
}
