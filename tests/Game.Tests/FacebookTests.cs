using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Facebook on the sign-in stand-in: consent and login at the start, profile and picture,
// share with its daily reward, invite, scores on the friends' board, gifts.
public class FacebookTests
{
	static readonly DateTime Day1 = new DateTime(2026, 3, 5, 10, 0, 0, DateTimeKind.Utc);

	// A friend who plays, with her score; the network time at Day1.
	static void Ann()
	{
		LocalWeb.Now = Day1;
		FBStandIn.AddFriend("2001", "Ann");
		FBStandIn.Scores["2001"] = 500;
	}

	static void Start()
	{
		GameRun.Fresh();
		Ann();
	}

	static List<Dictionary<string, object>> RequestsTo(string id)
	{
		return FBStandIn.Requests.Where(r => (string)((Dictionary<string, object>)r["to"])["id"] == id).ToList();
	}

	static void Share(FacebookShare button)
	{
		button.SendMessage("OnClick");
		Engine.Step(2);
		Assert.Equal("FB-Share-OK", Scenes.AnswerAlert(0));
		Engine.Step(2);
	}

	[Fact]
	public void LoginShareInviteAndFriendsBoard()
	{
		Start();
		Assert.Equal(new[] { "EnableFacebook" }, Scenes.StartWithFacebook(0));
		Engine.Step(3);
		Assert.True(FacebookInitialize.IsLoggedIn);
		Assert.Equal(FBStandIn.UserName, FacebookInitialize.UserName);
		Assert.Contains("Login publish_actions", FBStandIn.Log);
		Assert.Equal(0, FBStandIn.Scores[FBStandIn.UserId]);   // the first score
		UIUserImage picture = Scenes.FacebookUserImage();
		Assert.NotNull(FacebookInitialize.UserImage);
		Assert.True(picture.transform.Find("Facebook").GetComponent<UITexture>().enabled);

		int coins = GamingController.Document.GoldCoins;
		FacebookShare share = Scenes.FacebookShareButton(50);
		Engine.Step(1);
		Assert.True(share.goReward.activeSelf);
		Share(share);
		Assert.Equal(coins + 50, GamingController.Document.GoldCoins);
		Assert.Equal(FacebookInitialize.AppLink, FBStandIn.Feeds.Single()["link"]);
		Assert.False(share.goReward.activeSelf);

		GameObject invite = new GameObject("Invite");
		invite.AddComponent<FacebookAction>().action = FacebookAction.Action.Invite;
		invite.SendMessage("OnClick");
		Engine.Step(2);
		Assert.Equal("FB-Invite-Message", RequestsTo("2001").Single()["message"]);

		PlayerDetails.BestScore = 1200;
		FBStandIn.AddFriend("1500", "Bob");   // a second friend with a score: each row keeps its own score
		FBStandIn.Scores["1500"] = 300;
		Engine.Step(2);
		FacebookScores board = Scenes.FacebookBoard();
		Engine.Step(5);
		Assert.Equal("1", board.playerRank.text);
		Assert.Equal("1200", board.playerScore.text);
		FacebookScore ann = Scenes.FacebookRow(board, "Ann");
		Assert.Equal("2", ann.uiRank.text);
		Assert.Equal("500", ann.uiScore.text);
		Assert.Equal("300", Scenes.FacebookRow(board, "Bob").uiScore.text);
		Assert.True(ann.btnSend.activeSelf && ann.btnRequest.activeSelf && !ann.btnReceive.activeSelf);

		ann.btnSend.SendMessage("OnClick");
		ann.btnRequest.SendMessage("OnClick");
		Engine.Step(3);
		Assert.Equal(new[] { "", "{\"daily\":1}", "{\"request\":1}" }, RequestsTo("2001").Select(r => r["data"]));
		Assert.False(ann.btnSend.activeSelf || ann.btnRequest.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	// Facebook set up again in the same session: a second login counts as logged in; a failed init does not.
	[Fact]
	public void SecondLoginInTheSessionAndAFailedInitAfterIt()
	{
		Start();
		Scenes.StartWithFacebook(0);
		FacebookInitialize.Initialize();
		Assert.True(Engine.RunUntil(() => FacebookInitialize.IsLoggedIn && Application.loadedLevelName == "MainUI", 2000));

		FBStandIn.InitFails = true;
		FacebookInitialize.Initialize();
		Assert.True(Engine.RunUntil(() => UIAlert.Current != null, 2000));
		Assert.Equal("FacebookLoginTimeout", Scenes.AnswerAlert(0));
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainUI", 2000));
		Assert.True(FacebookInitialize.IsInited);   // the start goes on
		Assert.False(FacebookInitialize.IsLoggedIn);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DeclinedConsentIsKeptTillTheBoardAsksAndThreeFailedInitsTurnFacebookOff()
	{
		GameRun.Fresh();
		Assert.Equal(new[] { "EnableFacebook" }, Scenes.StartWithFacebook(1));
		GameRun.Restart();
		Assert.Empty(Scenes.StartWithFacebook(0));
		Assert.Equal("MainUI", Application.loadedLevelName);
		Assert.Empty(FBStandIn.Log);
		// the board's Facebook button asks again; yes logs in and opens MainUI at the Rank screen
		FacebookScores board = Scenes.FacebookBoard();
		board.btnFacebook.SendMessage("OnClick");
		Assert.Equal("EnableFacebook", Scenes.AnswerAlert(0));
		Assert.True(Engine.RunUntil(() => FacebookInitialize.IsLoggedIn && Application.loadedLevelName == "MainUI", 2000));
		Assert.Equal(UIIdentifier.Rank, UI3DCameraControl.tUIID);

		GameRun.Fresh();
		for (int run = 1; run <= 4; run++)
		{
			if (run > 1) GameRun.Restart();
			FBStandIn.InitFails = true;
			List<string> alerts = Scenes.StartWithFacebook(0);
			Assert.Equal("MainUI", Application.loadedLevelName);
			Assert.Equal(run < 4 ? "FacebookLoginTimeout" : null, alerts.LastOrDefault());
			Assert.Equal(run < 3, xDataPrefs.Get<bool>("Facebook", "IsEnabled"));
			Assert.Equal(run < 4, FBStandIn.Log.Contains("Init"));
		}
		Assert.Empty(Engine.Exceptions);
	}

	// The app paused and resumed, which fetches the network time again.
	static void NetworkTimeAt(DateTime? now)
	{
		Engine.Pause(true);
		LocalWeb.Now = now;
		Engine.Pause(false);
		Engine.Run(6f);
	}

	[Fact]
	public void ShareRewardOnlyOnceANetworkDay()
	{
		Start();
		Scenes.StartWithFacebook(0);
		FacebookShare share = Scenes.FacebookShareButton(50);
		int coins = GamingController.Document.GoldCoins;
		Engine.Step(1);
		Share(share);
		Share(share);
		Assert.Equal(coins + 50, GamingController.Document.GoldCoins);

		// 01:00 on the next network day is a new day, though less than 24 hours went by
		NetworkTimeAt(Day1.Date.AddDays(1).AddHours(1));
		Assert.True(share.goReward.activeSelf);
		// the network time lost while the reward shows: no reward, and it stays for later
		NetworkTimeAt(null);
		Share(share);
		Assert.Equal(coins + 50, GamingController.Document.GoldCoins);
		NetworkTimeAt(Day1.Date.AddDays(1).AddHours(2));
		Share(share);
		Assert.Equal(coins + 100, GamingController.Document.GoldCoins);
		Assert.Equal(4, FBStandIn.Feeds.Count);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GiftFromAFriendIsReceivedOnce()
	{
		Start();
		FBStandIn.AddRequest("2001", "{\"daily\":1}");
		FBStandIn.AddRequest("2001", "{\"request\":1}");
		Scenes.StartWithFacebook(0);
		Engine.Step(3);
		Assert.Empty(FBStandIn.Requests);   // read and deleted: the game keeps them
		GameRun.Restart();   // the stand-in's graph starts anew too
		Ann();
		Assert.Empty(Scenes.StartWithFacebook(0));

		FacebookScores board = Scenes.FacebookBoard();
		Engine.Step(5);
		FacebookScore ann = Scenes.FacebookRow(board, "Ann");
		Assert.True(ann.btnReceive.activeSelf && !ann.btnRequest.activeSelf);
		Assert.True(ann.btnSend.GetComponent<TweenAlpha>().enabled);   // Ann asked for a gift
		ann.btnReceive.SendMessage("OnClick");
		Engine.Step(2);
		Assert.Equal(new[] { "2001" }, xDataPrefs.GetClassInstance<List<string>>("FBDailyList"));
		Assert.True(!ann.btnReceive.activeSelf && ann.btnRequest.activeSelf);

		board.gameObject.SetActive(false);
		board.gameObject.SetActive(true);
		Engine.Step(5);
		ann = Scenes.FacebookRow(board, "Ann");
		Assert.False(ann.btnReceive.activeSelf);
		Assert.Single(xDataPrefs.GetClassInstance<List<string>>("FBDailyList"));
		Assert.Empty(Engine.Exceptions);
	}
}
