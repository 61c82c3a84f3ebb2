using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Run events complete missions; a claim gives EXP (level-up popup) or coins (daily); skip costs coins after
// Yes; a new network day refills the dailies; the mission screen shows it.
public class MissionsTests
{
	static readonly DateTime Day = new DateTime(2026, 3, 10, 12, 0, 0, DateTimeKind.Utc);

	static UIMissionItem RowOf(MissionScreen s, Mission m)
	{
		return s.Rows(m.daily).Single(r => r.mission == m);
	}

	[Fact]
	public void RunCompletesMissionsClaimSkipAndNewDay()
	{
		GameRun.Fresh();
		LocalWeb.Now = Day;
		MissionScreen s = Scenes.Missions();
		MissionManager mm = MissionManager.Singleton;
		Mission[] normal = mm.GetActiveMission(false);
		Mission daily = mm.GetActiveMission(true).Single();
		Assert.Equal(3, normal.Length);

		// A run: GamingManager resets the one-run missions at its start, then its events come in.
		mm.ResetOne();
		mm.Fetch(normal[0].key, 60f);
		mm.Fetch(normal[0].key, 60f);
		mm.Fetch(daily.key, 50f);
		Assert.Equal(0, normal[0].reward);
		Assert.Equal("M-" + normal[0].key, UIBanner.Current.text);

		s.Open();
		UIMissionItem row = RowOf(s, normal[0]);
		Assert.True(row.btnReward.activeSelf);
		Assert.False(row.btnSkip.activeSelf);
		Assert.Equal("300", row.labReward.text);
		Assert.Equal("120/100", row.RateOfProgress.text);
		Assert.True(s.badge.activeSelf);
		Assert.Equal("1", s.levelTag.text);
		Assert.Equal("X1", s.levelLabel.text);

		// Claim: 300 EXP is level 2, the popup says so; the row brings the next mission.
		row.btnReward.SendMessage("OnClick");
		Assert.Equal(300f, GamingController.Document.EXP);
		Assert.True(s.levelUp.gameObject.activeSelf);
		Assert.Equal("Level 1 to 2", s.popupText.text);
		Engine.Run(1.2f);
		Assert.NotEqual(normal[0], row.mission);
		Assert.Equal("2", s.levelTag.text);
		s.levelUp.OKButton.SendMessage("OnClick");
		Engine.Run(0.5f);
		Assert.False(s.levelUp.gameObject.activeSelf);

		// Skip: 150 coins (half the reward) after Yes; No leaves all as it was.
		GamingController.Document.GoldCoins = 1000;
		UIMissionItem other = RowOf(s, normal[1]);
		other.btnSkip.SendMessage("OnClick");
		Assert.Equal("Skip for 150?", Scenes.AnswerAlert(1));
		Assert.Equal(1000, GamingController.Document.GoldCoins);
		Assert.Equal(normal[1], other.mission);
		other.btnSkip.SendMessage("OnClick");
		Scenes.AnswerAlert(0);
		Assert.Equal(850, GamingController.Document.GoldCoins);
		Engine.Run(1.2f);
		Assert.NotEqual(normal[1], other.mission);

		// The daily tab: its claim gives coins; today's quota is spent.
		s.dailyTab.SendMessage("OnClick");
		Engine.Run(1.2f);
		Assert.True(s.daily.gameObject.activeSelf);
		RowOf(s, daily).btnReward.SendMessage("OnClick");
		Assert.Equal(1350, GamingController.Document.GoldCoins);
		Engine.Run(1.2f);
		Assert.Empty(mm.GetActiveMission(true));
		Assert.Equal("[FF0000]0[-]", s.dailyRemain.text);

		// A new network day (the app comes back to the front) brings a new daily mission.
		LocalWeb.Now = Day.AddDays(1);
		Engine.Pause(true);
		Engine.Pause(false);
		Engine.Step(3);
		Assert.Single(mm.GetActiveMission(true));
		Assert.Equal("[0000FF]1[-]", s.dailyRemain.text);
		Assert.Empty(Engine.Exceptions);
	}

	static Mission Find(MissionEnum key)
	{
		return MissionManager.Singleton.GetComponentsInChildren<Mission>().Single(m => m.key == key);
	}

	[Fact]
	public void OneRunResetsProgressKeptOverRestartDailiesLockedOffline()
	{
		GameRun.Fresh();
		LocalWeb.Now = Day;
		Scenes.Missions(21);
		MissionManager mm = MissionManager.Singleton;
		Mission daily = mm.GetActiveMission(true).Single();

		// The next run's start clears one-run progress, not totals nor a completed one-run mission.
		mm.Fetch(MissionEnum.OneCoins, 50f);
		mm.Fetch(MissionEnum.TotalCoins, 50f);
		mm.Fetch(MissionEnum.OneMeters, 100f);
		mm.ResetOne();
		mm.Fetch(MissionEnum.OneCoins, 10f);
		Assert.Equal(10f, Find(MissionEnum.OneCoins).current);
		Assert.Equal(50f, Find(MissionEnum.TotalCoins).current);
		Assert.Equal(0, Find(MissionEnum.OneMeters).reward);

		// A new app run keeps totals, completion and today's daily; with no network answer the daily is locked.
		LocalWeb.Now = null;
		GameRun.Restart();
		Scenes.Missions(21);
		mm = MissionManager.Singleton;
		Assert.Equal(0f, Find(MissionEnum.OneCoins).current);
		Assert.Equal(50f, Find(MissionEnum.TotalCoins).current);
		Assert.Equal(0, Find(MissionEnum.OneMeters).reward);
		Assert.Equal(1, (int)mm.GetMissionStatus(MissionStatus.NormalComplete));
		Assert.Equal(daily.key, mm.GetActiveMission(true).Single().key);
		mm.Fetch(daily.key, 50f);
		Assert.Equal(0f, Find(daily.key).current);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SkipNeedsCoinsLastStepWrapsPopupOnlyOnNewLevel()
	{
		GameRun.Fresh();
		MissionScreen s = Scenes.Missions(21);
		MissionManager mm = MissionManager.Singleton;
		Assert.Empty(mm.GetActiveMission(true));
		s.Open();

		// 100 coins, the skip costs 150: told so, nothing taken.
		s.Rows(false).Single(r => r.mission.key == MissionEnum.TotalItems).btnSkip.SendMessage("OnClick");
		Assert.Equal("NotEnoughCoins", Scenes.AnswerAlert(0));
		Assert.Equal(100, GamingController.Document.GoldCoins);
		Assert.Equal(0, Find(MissionEnum.TotalItems).step);

		// Both steps claimed: 300 EXP is a new level, 400 more is not; after the last step it starts over.
		mm.Fetch(MissionEnum.BuyRevive, 100f);
		mm.Reward(MissionEnum.BuyRevive, null);
		Assert.Equal("Level 1 to 2", s.popupText.text);
		s.popupText.text = "";
		Assert.Same(Find(MissionEnum.BuyRevive), mm.GetNewMission(false));
		mm.Fetch(MissionEnum.BuyRevive, 100f);
		int? reward = null;
		mm.Reward(MissionEnum.BuyRevive, r => reward = r);
		Assert.Equal(400, reward);
		Assert.Equal(700f, GamingController.Document.EXP);
		Assert.Equal("", s.popupText.text);
		Mission m = Find(MissionEnum.BuyRevive);
		Assert.Equal(0, m.step);
		Assert.Equal(0f, m.current);
		Assert.False(m.isActive);
		Assert.Empty(Engine.Exceptions);
	}
}
