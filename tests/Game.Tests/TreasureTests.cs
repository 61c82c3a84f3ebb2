using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Treasure boxes and daily rewards.
public class TreasureTests
{
	static UserDocument Doc { get { return GamingController.Document; } }

	static int SavedParts(InvGameItem.Quality quality)
	{
		int n = 0;
		foreach (PlanePartModel p in xDataPrefs.GetClassInstance<List<PlanePartModel>>("PlaneParts"))
			if (p.quanlty == quality) n += p.count;
		return n;
	}

	[Fact]
	public void BoxesAfterARunOpenToCoinsAndSavedParts()
	{
		GameRun.Fresh();
		GamingScene g = Scenes.StartGaming(0);
		GameOverController.controller.treasurePanel = Scenes.TreasurePanel("TreasurePanel");
		GamingManager.TreasureBoxCount = 4;
		UnityEngine.Random.seed = 7;   // a draw with both coins and parts
		GameOverController.ShowTreasurePanel();
		UnityEngine.Random.seed = Environment.TickCount;
		int parts = SavedParts(InvGameItem.Quality.Blue);
		Assert.InRange(parts, 1, 3);   // drawn at once, saved before a box is opened

		Scenes.OpenTreasures(GameOverController.controller.treasurePanel);
		Assert.Equal(100 * (4 - parts), Doc.GoldCoins);
		Assert.Equal(parts, SavedParts(InvGameItem.Quality.Blue));

		// With none left a click closes the panel and shows the game-over panel.
		GameOverController.controller.treasurePanel.GetComponentInChildren<TreasureController>().gameObject.SendMessage("OnClick");
		Assert.False(GameOverController.controller.treasurePanel.activeSelf);
		Assert.True(g.gameOverPanel.activeSelf);
		Assert.Empty(Engine.Exceptions);

		// The parts won stay in the next run: the default hangar was saved, not built again over them.
		GameRun.Restart();
		Scenes.HangarStart();
		Assert.Equal(parts, SavedParts(InvGameItem.Quality.Blue));
	}

	[Fact]
	public void HangarBoxIsPaidOrFreeFromDailyRewards()
	{
		GameRun.Fresh();
		Scenes.HangarStart();
		DailyRewards.DailyRewardsCount = 2;
		Scenes.ThroughLoading("Constractor");
		Scenes.ConstractorUI ui = Scenes.Constractor;
		TreasureController tc = ui.TreasureUI.GetComponentInChildren<TreasureController>();
		Assert.True(ui.TreasureUI.activeSelf);
		Assert.Equal(2, tc.treasureBoxLeft);
		Assert.Equal(0, DailyRewards.DailyRewardsCount);
		Scenes.OpenTreasures(ui.TreasureUI);
		tc.gameObject.SendMessage("OnClick");
		Assert.False(ui.TreasureUI.activeSelf);

		// A bought box costs 300; with less the bank is offered.
		Doc.GoldCoins = 299;
		ui.Treasure.SendMessage("OnClick");
		Assert.Equal("BuyMoreCoins", Scenes.AnswerAlert(1));
		Assert.False(ui.TreasureUI.activeSelf);
		int coins = Doc.GoldCoins = 1000;
		ui.Treasure.SendMessage("OnClick");
		Assert.True(ui.TreasureUI.activeSelf);
		Assert.Equal("x1", tc.treasureCountLabel.text);
		Scenes.OpenTreasures(ui.TreasureUI);
		Assert.Contains(Doc.GoldCoins, new[] { coins - 300, coins - 200 });
		Assert.Empty(Engine.Exceptions);
	}

	static DailyRewards OpenDaily(DateTime day, bool newRun = true)
	{
		if (newRun) GameRun.Restart();
		LocalWeb.Now = day;
		Scenes.HangarStart();
		Assert.True(Engine.RunUntil(() => NetworkTime.UtcNow != null, 300));
		Scenes.Hangar.Daily.gameObject.SetActive(true);
		Engine.Step();
		return Scenes.Hangar.Daily;
	}

	static string DayLabel(DailyRewards daily, int day)
	{
		return daily.Days.GetChild(day - 1).Find("Label").GetComponent<UILabel>().text;
	}

	[Fact]
	public void DailyRewardsStreakByNetworkDay()
	{
		GameRun.Fresh();
		DateTime day1 = new DateTime(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc);
		DailyRewards daily = OpenDaily(day1, false);
		Assert.True(daily.btnReceive.isEnabled);
		Assert.Equal("00:00:00", daily.RemainTime.text);
		Assert.Equal("DR-labToday", DayLabel(daily, 1));
		daily.btnReceive.SendMessage("OnClick");
		Engine.Step();
		Assert.Equal(1, DailyRewards.DailyRewardsCount);
		Assert.False(daily.btnReceive.isEnabled);   // one claim a day, also while the panel stays open
		Assert.StartsWith("13:5", daily.RemainTime.text);

		// Later the same day: nothing to receive.
		daily.gameObject.SetActive(false);
		daily.gameObject.SetActive(true);
		Assert.False(daily.btnReceive.isEnabled);

		// The next network day: the streak grows.
		daily = OpenDaily(day1.AddDays(1));
		Assert.True(daily.btnReceive.isEnabled);
		Assert.Equal("DR-labToday", DayLabel(daily, 2));
		daily.btnReceive.SendMessage("OnClick");
		Assert.Equal(2, DailyRewards.DailyRewardsCount);

		// Two days or more after the last receive the streak starts again.
		daily = OpenDaily(day1.AddDays(4));
		Assert.Equal("DR-labToday", DayLabel(daily, 1));
		daily.btnReceive.SendMessage("OnClick");
		Assert.Equal(1, DailyRewards.DailyRewardsCount);
		Assert.Empty(Engine.Exceptions);
	}
}
