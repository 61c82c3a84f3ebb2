using System.Linq;
using UnityEngine;
using Xunit;

// The online race on the Photon stand-in; the other players are stand-in clients acted by the test.
public class OnlineRaceTests
{
	// Free login from the menu, the start panel's price confirmed, no room open: one is made and shown.
	static void EnterRoom(int coins)
	{
		GameRun.Fresh();
		Scenes.OnlineStart();
		GamingController.Document.GoldCoins = coins;
		Scenes.OnlinePrepare.SendMessage("OnClick");
		Assert.True(Engine.RunUntil(() => Scenes.OnlineScreen == UIIdentifier.Hangar, 30));
		Scenes.OnlineStartButton.SendMessage("OnClick");
		if (coins < 100) return;
		Assert.Equal("PlayOnlinePrice", Scenes.AnswerAlert(0));
		Assert.True(Engine.RunUntil(() => Scenes.OnlineRoomPanel.activeSelf, 30));
	}

	static PhotonPlayer Join(string name)
	{
		PhotonPlayer p = Scenes.OnlineOpponent(name);
		Engine.Step(2);
		Scenes.OnlineSet(p, PlayerState.Waiting);
		Engine.Step(2);
		return p;
	}

	// The wait timer starts the match; the others report Ready once this client loads, and the run begins.
	static void Race(PhotonPlayer[] loading, PhotonPlayer[] beating, float maxSeconds = 20)
	{
		Assert.True(Scenes.OnlineRun(() => PhotonNetwork.player.PlayerState() >= PlayerState.Loading, 20, beating));
		foreach (PhotonPlayer p in loading) Scenes.OnlineSet(p, PlayerState.Ready);
		Assert.True(Scenes.OnlineRun(() => PhotonNetwork.player.PlayerState() == PlayerState.Alive, maxSeconds, beating));
		Assert.Equal("Gaming", Application.loadedLevelName);
	}

	[Fact]
	public void RaceAgainstASecondPlayerCountsTheWinAndCreditsTheReward()
	{
		EnterRoom(500);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, PhotonNetwork.playerName);
		Assert.Equal("Player", PhotonNetwork.player.ShareName());
		Assert.Equal(1, PhotonServer.Rooms.Count);
		Assert.Equal(PlayerState.Waiting, PhotonNetwork.player.PlayerState());

		// A second client joins and waits: it gets the next board.
		PhotonPlayer rival = Join("Rival");
		OnlineRoom room = Scenes.OnlineRoomPanel.GetComponent<OnlineRoom>();
		Assert.Equal(rival.ID, room.players[1].ID);
		Assert.Equal("Rival", room.players[1].Name.text);

		// The match starts: fee taken, room closed, Gaming waits for the rival's load.
		Assert.True(Scenes.OnlineRun(() => PhotonNetwork.player.PlayerState() == PlayerState.Loading, 20, rival));
		Assert.Equal(400, GamingController.Document.GoldCoins);
		Assert.False(PhotonNetwork.room.open);
		Scenes.OnlineRun(() => false, 1, rival);
		Assert.Equal(PlayerState.Ready, PhotonNetwork.player.PlayerState());
		Race(new[] { rival }, new[] { rival });
		Assert.True(GamingManager.PlaneGameObject.GetPhotonView().isMine);
		Scenes.OnlineRun(() => false, 1, rival);
		Assert.Equal((int)PlayerState.Alive, PhotonServer.LastSerialized(GamingManager.PlaneGameObject.GetPhotonView())[2]);

		// The rival's plane arrives and follows its data; the rival dies and its card shows it.
		GameObject other = PhotonServer.Instantiate(rival, rival.ID.ToString(), Vector3.zero, Quaternion.identity);
		PhotonServer.Serialize(other.GetPhotonView(), new Vector3(0, 0, 50), Quaternion.identity, (int)PlayerState.Alive);
		Scenes.OnlineRun(() => false, 2, rival);
		Assert.True(other.transform.position.z > 40);
		Transform card = Scenes.OnlineCards.gos[0].transform;
		Assert.Equal("Rival", card.Find("Name").GetComponent<UILabel>().text);
		Scenes.OnlineSet(rival, PlayerState.Dead);
		Scenes.OnlineRun(() => false, 1, rival);
		Assert.True(card.Find("State/Dead").gameObject.activeSelf);

		// The local plane falls last: the win is counted and the result screen credits 2 x 80 coins.
		GamingManager.Planehealth = 0;
		Assert.True(Online.Singleton.IsWin);
		Assert.Equal(1, PlayerDetails.OnlineWinTimes);
		Assert.True(Scenes.OnlineRun(() => GamingController.Document.GoldCoins == 560, 10));
		OnlineResule result = Scenes.OnlineResultPanel.GetComponent<OnlineResule>();
		Assert.Equal("Rival", result.players[1].Name.text);
		Assert.True(result.players[0].transform.Find("Medal").gameObject.activeSelf);
		Engine.Step(5);
		Assert.False(PhotonNetwork.connected);
		Assert.Empty(Engine.Exceptions);
	}

	// A race with a live rival and one whose heartbeat stopped (it never loads; the match loads once it counts
	// as lost); both last said they were alive.
	static PhotonPlayer RaceWithALostRival()
	{
		EnterRoom(500);
		PhotonPlayer live = Join("Live"), lost = Join("Lost");
		Race(new[] { live }, new[] { live }, 30);
		Assert.True(Online.PlayerCache[lost.ID.ToString()].IsLost);
		Assert.False(Online.PlayerCache[live.ID.ToString()].IsLost);
		Scenes.OnlineSet(live, PlayerState.Alive);
		Scenes.OnlineSet(lost, PlayerState.Alive);
		Scenes.OnlineRun(() => false, 1, live);
		Assert.True(Scenes.OnlineCards.gos[1].transform.Find("State/Lost").gameObject.activeSelf);
		return live;
	}

	[Fact]
	public void WinnerDecisionSkipsLostPlayersAndLosesToALiveOne()
	{
		// Falling while the live rival flies on loses: no win counted, the lose screen, no reward.
		PhotonPlayer live = RaceWithALostRival();
		GamingManager.Planehealth = 0;
		Assert.False(Online.Singleton.IsWin);
		Assert.True(Scenes.OnlineRun(() => Scenes.OnlineResultPanel.activeSelf, 10, live));
		Scenes.OnlineRun(() => false, 3, live);
		Assert.Equal(0, PlayerDetails.OnlineWinTimes);
		Assert.Equal(400, GamingController.Document.GoldCoins);
		Assert.True(Scenes.OnlineResultPanel.GetComponent<OnlineResule>().bg2.activeSelf);

		// Falling after the live rival died wins, though the lost one still shows alive.
		live = RaceWithALostRival();
		Scenes.OnlineSet(live, PlayerState.Dead);
		Scenes.OnlineRun(() => false, 1, live);
		GamingManager.Planehealth = 0;
		Assert.True(Online.Singleton.IsWin);
		// Main pressed while the result screen still comes in: the reward is credited all the same.
		Assert.True(Scenes.OnlineRun(() => Scenes.OnlineResultPanel.activeSelf, 10, live));
		int coins = GamingController.Document.GoldCoins;
		Scenes.OnlineResultPanel.GetComponent<OnlineResule>().btnMain.SendMessage("OnClick");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainUI", 300));
		Assert.Equal(coins + Online.Singleton.Reward, GamingController.Document.GoldCoins);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void StartPanelOffersTheBankForTooFewCoinsAndLogsOutWhenIdle()
	{
		// Declined: the panel stays; idle for the timeout (60 s), it logs out without an alert.
		EnterRoom(50);
		Assert.Equal("BuyMoreCoins", Scenes.AnswerAlert(1));
		Engine.Run(59);
		Assert.True(PhotonNetwork.insideLobby);
		Engine.Run(2);
		Assert.False(PhotonNetwork.connected);
		Assert.Null(UIAlert.Current);

		// Accepted: the bank opens and no room is joined, no coins taken.
		Scenes.OnlinePrepare.SendMessage("OnClick");
		Engine.Step(3);
		Scenes.OnlineStartButton.SendMessage("OnClick");
		Assert.Equal("BuyMoreCoins", Scenes.AnswerAlert(0));
		Engine.Step(3);
		Assert.Equal(UIIdentifier.Bank, Scenes.OnlineScreen);
		Assert.False(PhotonNetwork.connected);
		Assert.Null(PhotonNetwork.room);
		Assert.Equal(50, GamingController.Document.GoldCoins);
	}

	[Fact]
	public void LeavingPlayerFreesTheBoardAndTimeoutAloneLeavesTheRoom()
	{
		EnterRoom(500);
		OnlineRoom room = Scenes.OnlineRoomPanel.GetComponent<OnlineRoom>();
		PhotonPlayer rival = Join("Rival");
		Assert.Equal(rival.ID, room.players[1].ID);
		PhotonServer.RemoveRemotePlayer(rival);
		Engine.Step(3);
		Assert.Equal(0, room.players[1].ID);
		Assert.False(OnlineRoom.waitTimer.Enabled);

		// Alone for the timeout (60 s): the room is left and, after the alert, the hangar shows again.
		Engine.Run(59);
		Assert.NotNull(PhotonNetwork.room);
		Engine.Run(2);
		Assert.Null(PhotonNetwork.room);
		Assert.Equal("OnlineTimeout", Scenes.AnswerAlert(0));
		Engine.Run(2);
		Assert.False(Scenes.OnlineRoomPanel.activeSelf);
		Assert.True(Scenes.OnlineStartButton.activeInHierarchy);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LeavingTheAppMidRaceOrADroppedLinkGoesBackToMainUI()
	{
		EnterRoom(500);
		PhotonPlayer rival = Join("Rival");
		Race(new[] { rival }, new[] { rival });
		Engine.Pause(true);
		Assert.Equal("ConnectFail", Scenes.AnswerAlert(0));
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainUI", 100));
		Engine.Step(3);
		Assert.False(PhotonNetwork.connected);
		Assert.Null(UIAlert.Current);

		// In a room again, the server drops the link: one alert with the cause, the room is gone.
		Scenes.OnlinePrepare.SendMessage("OnClick");
		Engine.Step(3);
		Online.Singleton.JoinRandomRoom();
		Assert.True(Engine.RunUntil(() => PhotonNetwork.room != null, 30));
		PhotonServer.DropConnection(DisconnectCause.TimeoutDisconnect);
		Engine.Step(3);
		Assert.Null(PhotonNetwork.room);
		Assert.Equal("ConnectFail\nTimeoutDisconnect", Scenes.AnswerAlert(0));
		Assert.Null(UIAlert.Current);
		Assert.Empty(Online.PlayerCache);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FacebookLoginJoinsAFriendsRoomFirstAndFailedAuthenticationFallsBackToFree()
	{
		GameRun.Fresh();
		FBStandIn.AddFriend("2000", "Friend");
		Scenes.OnlineStart(true);
		Assert.True(FacebookInitialize.IsLoggedIn);
		Scenes.OnlineOpponent("3000", PhotonServer.CreateRemoteRoom("Open", 4));
		PhotonPlayer friend = Scenes.OnlineOpponent("2000", PhotonServer.CreateRemoteRoom("Friends", 4));
		GamingController.Document.GoldCoins = 500;
		Scenes.OnlinePrepare.SendMessage("OnClick");
		Assert.True(Engine.RunUntil(() => Scenes.OnlineScreen == UIIdentifier.Hangar, 30));
		Assert.Equal(CustomAuthenticationType.Facebook, PhotonNetwork.AuthValues.AuthType);
		Assert.Equal(FBStandIn.UserId, PhotonNetwork.playerName);
		Assert.Equal(FBStandIn.UserName, PhotonNetwork.player.ShareName());
		// The friends who play arrive from the graph after the lobby's first look; the button asks again.
		Engine.Step(5);
		Scenes.OnlineFindFriends.SendMessage("OnClick");
		Engine.Step(3);
		Assert.True(PhotonNetwork.Friends.Single().IsInRoom);
		Scenes.OnlineStartButton.SendMessage("OnClick");
		Assert.Equal("PlayOnlinePrice", Scenes.AnswerAlert(0));
		Assert.True(Engine.RunUntil(() => Scenes.OnlineRoomPanel.activeSelf, 30));
		Assert.Equal("Friends", PhotonNetwork.room.name);
		RoomPlayer board = Scenes.OnlineRoomPanel.GetComponent<OnlineRoom>().players[1];
		Assert.Equal(friend.ID, board.ID);
		Assert.True(board.FB.enabled);

		// The server refuses the Facebook token: the login goes on in free mode with the device id.
		Online.Singleton.Logout();
		Engine.Step(3);
		PhotonServer.AuthFailure = "invalid token";
		Online.Singleton.Login();
		Assert.True(Engine.RunUntil(() => PhotonNetwork.insideLobby, 30));
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, PhotonNetwork.playerName);
		Assert.Null(PhotonNetwork.AuthValues);
		Assert.Empty(Engine.Exceptions);
	}
}
