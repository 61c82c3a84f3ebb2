/*
 * Presses the Play Games and rate buttons through the scene helpers, then checks GPSStandIn's log,
 * scores and achievements, the alerts and the opened URLs. The first press of a Play Games button
 * asks with an "EnableGPGS" alert: answer 0 connects, answer 1 declines. Once signed in, scores
 * and achievements go out, and a restart signs in again without asking. Scenes.RatePrompt(2, 3, 1)
 * sets what the test comments call Min, Count and Days. Scenes.AnswerAlert picks the answer by
 * index, and the second test uses 2 for "later".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Google Play Games sign-in and reports, and the rate-the-game prompt.
public class PlayGamesAndReviewsTests
{
	/// <summary>
	/// Key under which the submitted best score is looked up in GPSStandIn.Scores.
	/// </summary>
	const string BestScoreBoard = "YOUR_BEST_SCORE_LEADERBOARD_ID";

	[Fact]
	public void OptInSignsInThenScoresAchievementsAndScreensReachPlayGames()
	{
		GameRun.Fresh();
		Scenes.PlayGames();
		// Answering 0 signs in within two steps and clears the busy indicator. The log then holds
		// the connect followed by the leaderboard call for the board this button opens.
		Assert.False(GameCenterInitialize.IsLoggedIn);
		Scenes.GpgsLeaderboardButton.SendMessage("OnClick");
		Assert.Equal("EnableGPGS", Scenes.AnswerAlert(0));
		Engine.Step(2);
		Assert.True(GameCenterInitialize.IsLoggedIn);
		Assert.Null(UIActivityIndicator.Current);
		Assert.Equal(new[] { "connect", "showLeaderboard " + Scenes.GpgsBoardId }, GPSStandIn.Log);

		// Both values are set before the achievements button is pressed. While signed in, that
		// press submits them: the board reads 800, the TotalCoins achievement is in the list and
		// its saved TotalCoins-R0 entry turns to -1.
		PlayerDetails.BestScore = 800;
		AchievementManager.Singleton.Fetch(AchievementEnum.TotalCoins, 120);
		Scenes.GpgsAchievementsButton.SendMessage("OnClick");
		Engine.Step(2);
		Assert.Equal(800, GPSStandIn.Scores[BestScoreBoard]);
		Assert.Contains(Scenes.GpgsAchievementId, GPSStandIn.Achievements);
		Assert.Equal(-1, xDataPrefs.Get<int>("Achievement", "TotalCoins-R0"));   // reported
		Assert.Equal("showAchievements", GPSStandIn.Log.Last());

		// The next start signs in by itself, without asking, with one connect.
		GameRun.Restart();
		Scenes.PlayGames();
		Engine.Step(2);
		Assert.True(GameCenterInitialize.IsLoggedIn);
		Assert.Null(UIAlert.Current);
		// With a value argument, Assert.Single checks that "connect" occurs exactly once in the
		// log, not that the log has one entry.
		Assert.Single(GPSStandIn.Log, "connect");
		Assert.Empty(Engine.Exceptions);
	}

	// Declined or failed sign-in: nothing is submitted or shown.
	[Fact]
	public void NothingReachesPlayGamesWhileSignedOut()
	{
		GameRun.Fresh();
		Scenes.PlayGames();
		Scenes.GpgsAchievementsButton.SendMessage("OnClick");
		Assert.Equal("EnableGPGS", Scenes.AnswerAlert(1));
		// Answer 1 declined, so the score and win count set here send nothing and the log stays
		// empty.
		PlayerDetails.BestScore = 300;
		PlayerDetails.OnlineWinTimes = 2;
		Engine.Step(2);
		Assert.Empty(GPSStandIn.Log);

		// With ConnectFails set, the connect is still logged but sign-in stays false and the
		// indicator is cleared. The score set afterwards adds nothing to the log.
		GPSStandIn.ConnectFails = true;
		Scenes.GpgsLeaderboardButton.SendMessage("OnClick");
		Assert.Equal("EnableGPGS", Scenes.AnswerAlert(0));
		Engine.Step(2);
		Assert.False(GameCenterInitialize.IsLoggedIn);
		Assert.Null(UIActivityIndicator.Current);
		PlayerDetails.BestScore = 400;
		Assert.Equal(new[] { "connect" }, GPSStandIn.Log);
		Assert.Empty(Engine.Exceptions);
	}

	// After Min plays the restart button asks to rate; "rate" opens the store page, then the run restarts.
	[Fact]
	public void RatePromptOpensTheStorePageThenTheRunRestarts()
	{
		GameRun.Fresh();
		// Min 2 means the first restart, one play, gets no prompt and restarts at once.
		Scenes.RatePrompt(2, 3, 1);
		GamingScene g = Scenes.StartGaming();
		g.restartButton.GetComponent<RestartButton>().needReview = true;
		int restarts = 0;
		Messenger.AddListener("Restart", () => restarts++);
		Action restart = () => { GameOverController.ShowGameOverPanel(); g.restartButton.SendMessage("OnClick"); };
		restart();
		Assert.Equal(1, restarts);
		Assert.Null(UIAlert.Current);

		// On play 2 the prompt comes before any restart. Rating opens the store page, and the
		// restart fires only after the thanks alert is answered, which also hides the game-over
		// panel.
		restart();
		Assert.Equal("RateThisGame", Scenes.AnswerAlert(0));
		Assert.Equal(new[] { "http://play.google.com/store/apps/details?id=com.example.flying" }, Application.OpenedUrls);
		Assert.Equal(1, restarts);
		Assert.Equal("ThanksForRate", Scenes.AnswerAlert(0));
		Assert.Equal(2, restarts);
		Assert.False(g.gameOverPanel.activeSelf);

		// After rating, four more plays bring no prompt and each restarts at once: 2 + 4 = 6
		// restarts.
		for (int i = 0; i < 4; i++) restart();
		Assert.Null(UIAlert.Current);
		Assert.Equal(6, restarts);
		Assert.Empty(Engine.Exceptions);
	}

	// Prompts on play Min, then every Count plays while answered "no"; "later" waits Days, also across runs.
	[Fact]
	public void PromptComesOnTheRightPlaysAndLaterWaitsDays()
	{
		GameRun.Fresh();
		Scenes.RatePrompt(2, 3, 1);
		List<int> asked = new List<int>();
		for (int play = 1; play <= 8; play++)
		{
			Scenes.RateButton.SendMessage("OnClick");
			// Each prompt is answered 1 ("no") and a null answer means no alert was up. This gives
			// plays 2, then every 3 more: 5 and 8.
			if (Scenes.AnswerAlert(1) != null) asked.Add(play);
		}
		Assert.Equal(new[] { 2, 5, 8 }, asked);

		Scenes.RateButton.SendMessage("OnClick");   // play 9: no prompt
		Assert.Null(UIAlert.Current);
		Scenes.RateButton.SendMessage("OnClick");
		// 8 + 3 = 11 prompts again, and this time it gets "later".
		Scenes.RateButton.SendMessage("OnClick");   // play 11
		Assert.Equal("RateThisGame", Scenes.AnswerAlert(2));   // later

		GameRun.Restart();
		Scenes.RatePrompt(2, 3, 1);
		// Four plays after the restart bring no prompt while the "later" wait holds. Moving the
		// stored Reviews time one day back lets the next play prompt.
		for (int i = 0; i < 4; i++) Scenes.RateButton.SendMessage("OnClick");
		Assert.Null(UIAlert.Current);
		xDataPrefs.Set("Reviews", "time", DateTime.Now.AddDays(-1).ToString());   // a day has passed
		Scenes.RateButton.SendMessage("OnClick");
		Assert.Equal("RateThisGame", Scenes.AnswerAlert(1));
		// Only "no" answers were given, so no URL was opened.
		Assert.Empty(Application.OpenedUrls);
		Assert.Empty(Engine.Exceptions);
	}
}
