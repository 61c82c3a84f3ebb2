using System;
using UnityEngine;
using Xunit;

// Death, the paid revive, game over with results, restart.
public class GameOverTests
{
	// Two obstacles, the second after the injury lock: health reaches 0.
	static void Crash(GamingScene g)
	{
		for (int i = 0; i < PlaneProperties.PlaneHealth; i++)
		{
			Engine.Run(GamingManager.manager.PlaneLockHealthDuration + 0.1f);
			g.Hit();
		}
		Assert.Equal(GameStateEnum.Dead, GamingManager.GameState);
		Assert.True(g.revivePanel.activeSelf);
	}

	// The offer runs out (two skips make it shorter) and the result sequence plays to its end.
	static void LetOfferRunOut(GamingScene g)
	{
		g.skipButton.SendMessage("OnClick");
		g.skipButton.SendMessage("OnClick");
		Engine.Run(3.1f);
		Assert.False(g.revivePanel.activeSelf);
	}

	[Fact]
	public void CrashReviveCrashGameOverBankAndRestart()
	{
		GameRun.Fresh();
		GamingScene g = Scenes.StartGaming(500);
		Engine.Run(4f);
		Crash(g);
		int price = GamingManager.RevivePrice();
		Assert.Equal(price.ToString(), g.revivePrice.text);
		Assert.Equal((int)GamingManager.PlaneFlyingMeters + " m", g.reviveMeters.text);

		// Paid revive: coins taken, health back, flying again.
		g.reviveButton.SendMessage("OnClick");
		Assert.Equal(500 - price, GamingController.Document.GoldCoins);
		Assert.False(g.revivePanel.activeSelf);
		Assert.Equal(PlaneProperties.PlaneHealth, GamingManager.Planehealth);
		Assert.Equal(GameStateEnum.NormalGame, GamingManager.GameState);
		float z = GamingManager.Plane.position.z;
		Engine.Run(1f);
		Assert.True(GamingManager.Plane.position.z > z + 3);

		Crash(g);
		int meters = (int)GamingManager.PlaneFlyingMeters, before = GamingController.Document.GoldCoins;
		LetOfferRunOut(g);
		Engine.Run(7f);
		int coins = (int)GamingManager.AcquiredCoins;
		Console.WriteLine("driven run: user coins {0} + result coins {1} -> {2}", before, coins, GamingController.Document.GoldCoins);
		Assert.True(g.gameOverPanel.activeSelf);
		Assert.False(g.treasurePanel.activeSelf);
		Assert.Equal(coins.ToString(), g.coinsResult.GetComponent<UILabel>().text);
		Assert.Equal(before + coins, GamingController.Document.GoldCoins);     // banked once
		Assert.Equal(meters, PlayerDetails.MaxMeter);
		Assert.Equal(1, PlayerDetails.PlayTimes);
		int best = PlayerDetails.BestScore;
		Assert.True(best > 0);

		// Restart: the panel closes (coins not banked again) and a fresh run starts.
		g.restartButton.SendMessage("OnClick");
		Assert.False(g.gameOverPanel.activeSelf);
		Assert.Equal(before + coins, GamingController.Document.GoldCoins);
		Assert.Equal(0f, GamingManager.AcquiredCoins);
		Assert.Equal(PlaneProperties.PlaneHealth, GamingManager.Planehealth);
		Assert.Equal(GameStateEnum.Starting, GamingManager.GameState);
		Assert.True(GamingManager.Plane.position.z < 1f);
		Assert.Equal(-3f, GameObject.Find("Killer").transform.position.z);
		Assert.False(g.headStartButton.activeSelf);
		Engine.Run(3.1f);
		Assert.Equal(GameStateEnum.NormalGame, GamingManager.GameState);

		// A shorter second run keeps the best values.
		Crash(g);
		LetOfferRunOut(g);
		Assert.Equal(2, PlayerDetails.PlayTimes);
		Assert.Equal(best, PlayerDetails.BestScore);
		Assert.Equal(meters, PlayerDetails.MaxMeter);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ReviveNeedsCoinsTreasureFirstAndStarsBySpeed()
	{
		GameRun.Fresh();
		GamingScene g = Scenes.StartGaming(0);
		Assert.False(g.headStartButton.activeSelf);   // too few coins for the head start
		g.Aside();
		g.Place(g.items[typeof(TreasureBoxItem)], 0.5f);
		Crash(g);

		// Too few coins: the alert, nothing else changes.
		g.reviveButton.SendMessage("OnClick");
		Assert.Equal("NotEnoughCoins", Scenes.AnswerAlert(0));
		Assert.Equal(0, GamingController.Document.GoldCoins);
		Assert.True(g.revivePanel.activeSelf);
		Assert.Equal(GameStateEnum.Dead, GamingManager.GameState);

		// A treasure box was picked: the treasure panel comes instead of the results.
		LetOfferRunOut(g);
		Assert.True(g.treasurePanel.activeSelf);
		Assert.False(g.gameOverPanel.activeSelf);
		g.treasurePanel.GetComponentInChildren<TreasureController>().SendMessage("OnClick");   // nothing to open: on to the results
		Assert.False(g.treasurePanel.activeSelf);
		Assert.True(g.gameOverPanel.activeSelf);
		Engine.Run(7f);

		// Shown again with the same results, the labels count up to them again.
		UILabel meters = g.gameOverPanel.transform.Find("MetersResult").GetComponent<UILabel>();
		Assert.Equal(((int)GamingManager.PlaneFlyingMeters).ToString(), meters.text);
		g.gameOverPanel.SetActive(false);
		g.gameOverPanel.SetActive(true);
		Engine.Run(7f);
		Assert.Equal(((int)GamingManager.PlaneFlyingMeters).ToString(), meters.text);

		// Stars: average speed / 30 / baseAvgSpeed below 1 gives one, above 1.4 three, else two.
		float rate = GamingManager.PlaneAvgSpeed / 30f;
		foreach (var (factor, stars) in new[] { (1.2f, 1), (0.9f, 2), (0.6f, 3) })
		{
			GamingManager.manager.baseAvgSpeed = rate * factor;
			g.stars.onAnimationComplete = () => { };
			g.stars.gameObject.SetActive(false);
			g.stars.gameObject.SetActive(true);
			g.stars.Play();
			Engine.Run(1.6f);
			Assert.Equal(stars, g.stars.sliderValue, 3);
		}
		Assert.Empty(Engine.Exceptions);
	}
}
