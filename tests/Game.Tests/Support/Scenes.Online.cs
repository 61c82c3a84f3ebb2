// Test support for the online race: the persistent Online manager and coins bar, MainUI's online
// screens (prepare button, start panel, waiting room with RoomPlayer boards), the online parts of the Gaming
// scene (GamingManager, camera, opponents' cards, pause button) and of GameOver (OnlineResule), and the
// other players as stand-in Photon clients. Blank art; only what the online path touches.
using System;
using ExitGames.Client.Photon;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	public static GameObject OnlinePrepare, OnlineFindFriends, OnlineStartButton, OnlineRoomPanel, OnlineResultPanel;
	public static OnlineGamingState OnlineCards;
	public static UIIdentifier OnlineScreen;

	/// <summary>Starts the app with the Online manager and waits in MainUI, the menu on its main screen.</summary>
	public static void OnlineStart(bool facebook = false)
	{
		// The build order is fixed before the first scene starts, so MainUI sits at index 1.
		BuildOrder();
		First("MainUI");
		OlKeep("Online").AddComponent<Online>();
		// The databases are set through the static GamingController.controller, which must already
		// exist when First returns.
		GamingController.controller.planePartsDatabase = PartsDatabase.Prefab();
		GameObject skills = new GameObject("SkillsDatabase");
		skills.SetActive(false);
		// The skills prefab holds an empty skills array.
		skills.AddComponent<SkillsDatabase>().skills = new TrainSkillModel[0];
		GamingController.controller.skillsDatabase = Engine.MakePrefab(skills);
		GameObject bar = OlKeep("CoinsBar");
		bar.SetActive(false);
		// btnBuy is built under Bar before the CoinsBarController is added, and Bar is then found
		// by name. The whole bar stays off until its fields are set.
		OlNode("btnBuy", OlNode("Bar", bar.transform).transform).AddComponent<UI3DCameraAction>();
		CoinsBarController coins = bar.AddComponent<CoinsBarController>();
		coins.Panel = bar.AddComponent<UIPanel>();
		coins.CoinBar = bar.transform.Find("Bar");
		bar.SetActive(true);
		// The menu's camera control shows the screen asked for, at once.
		Messenger.AddListener<UIIdentifier, UIIdentifier[]>("UI3DCameraChange", (id, passBy) => OnlineShowScreen(id));
		Fill["MainUI"] = OnlineMenu;
		Fill["Gaming"] = OnlineGaming;
		Fill["GameOver"] = OnlineGameOver;
		// Each step answers any alert with button 0 when facebook is true and 1 otherwise, until
		// MainUI is loaded or 2000 steps pass.
		Engine.RunUntil(() => { AnswerAlert(facebook ? 0 : 1); return Application.loadedLevelName == "MainUI"; }, 2000);
		Engine.Step(2);
		OnlineShowScreen(UIIdentifier.Main);
	}

	public static void OnlineShowScreen(UIIdentifier id)
	{
		// Only the Hangar and Online panels are told anything: -1f, with true for the one matching
		// id and false for the other. For id Online, Hangar gets false and Online gets true; for
		// Main, both get false.
		OnlineScreen = id;
		foreach (UIIdentifier panel in new[] { UIIdentifier.Hangar, UIIdentifier.Online })
			Messenger.Broadcast<float, bool>("UICameraEffect" + panel, -1f, panel == id);
	}

	static void OnlineMenu()
	{
		OnlinePrepare = new GameObject("btnOnline");
		OnlinePrepare.AddComponent<PreparePlayButton>().IsOnlineMode = true;
		OnlineFindFriends = new GameObject("btnFindFriends");
		OnlineFindFriends.AddComponent<OnlineAction>().action = OnlineActionEnum.FindFriends;

		// The screen starts inactive and is turned on after the StartPlay fields are set.
		GameObject hangar = OlScreen("StartPlay", UIIdentifier.Hangar);
		GameObject online = OlNode("Online", hangar.transform);
		OnlineStartButton = OlNode("btnStart", online.transform);
		OnlineStartButton.AddComponent<StartPlayButton>();
		OlNode("price", OnlineStartButton.transform).AddComponent<UILabel>();
		OlNode("Input", online.transform).AddComponent<UIInput>();
		StartPlay start = hangar.AddComponent<StartPlay>();
		start.price = 100;
		start.online = online;
		start.offline = OlNode("Offline", hangar.transform);
		start.btnBack = OlNode("btnBack", hangar.transform);
		hangar.SetActive(true);

		OnlineRoomPanel = OlScreen("OnlineRoom", UIIdentifier.Online);
		OlLabel("Reward", OlNode("Cup", OnlineRoomPanel.transform).transform).gameObject.AddComponent<UILabelChangingIntNum>();
		OnlineRoom room = OnlineRoomPanel.AddComponent<OnlineRoom>();
		// With these values, two players fill the room and each player is worth 80.
		room.MinNumOfPlayers = 2;
		room.RewardPerPlayer = 80;
		room.btnBack = OlNode("btnBack", OnlineRoomPanel.transform);
		room.tweens = new[] { OlNode("Tween", OnlineRoomPanel.transform).AddComponent<TweenPosition>() };
		room.players = OlBoards(OnlineRoomPanel.transform);
		OnlineRoomPanel.SetActive(true);
	}

	// A screen panel with the camera effect that shows or hides it (its listener is set in Start).
	static GameObject OlScreen(string name, UIIdentifier id)
	{
		GameObject panel = new GameObject(name);
		panel.SetActive(false);
		UICameraEffect effect = panel.AddComponent<UICameraEffect>();
		effect.UIID = id;
		effect.type = UICameraEffectType.Active;
		return panel;
	}

	static System.Collections.Generic.List<RoomPlayer> OlBoards(Transform parent)
	{
		var boards = new System.Collections.Generic.List<RoomPlayer>();
		// Four boards are built in order, Player0 to Player3, each with Waiting, Medal, Board and
		// Viewport children plus a name, an image and an FB sprite.
		for (int i = 0; i < 4; i++)
		{
			GameObject go = OlNode("Player" + i, parent);
			foreach (string child in new[] { "Waiting", "Medal", "Board", "Viewport" }) OlNode(child, go.transform);
			go.transform.Find("Waiting").gameObject.AddComponent<UISlider>();
			go.transform.Find("Board").gameObject.AddComponent<UISprite>();
			RoomPlayer board = go.AddComponent<RoomPlayer>();
			board.Name = OlLabel("Name", go.transform);
			board.Image = OlImage(go.transform);
			board.FB = OlNode("FB", go.transform).AddComponent<UISprite>();
			boards.Add(board);
		}
		return boards;
	}

	static void OnlineGaming()
	{
		GameObject root = new GameObject("GamingManager");
		root.SetActive(false);
		// The manager's root stays off until its plane, music, warning and camera are set. It is
		// turned on before the camera, so GamingManager wakes before CameraFollowController.
		GamingManager manager = root.AddComponent<GamingManager>();
		manager.plane = OlNode("Plane", null).transform;
		manager.music = OlNode("Music", null);
		GameObject warning = OlNode("Warning", null);
		warning.SetActive(false);
		manager.WarningAudio = warning.AddComponent<PlayAudioOnEnable>();
		GameObject camera = OlNode("Main Camera", null);
		camera.SetActive(false);
		camera.AddComponent<CameraFollowController>().TargetTransform = manager.plane;
		manager.mainCamera = camera.transform;
		root.SetActive(true);
		camera.SetActive(true);

		GameObject hud = new GameObject("OnlineGamingState");
		hud.SetActive(false);
		OnlineCards = hud.AddComponent<OnlineGamingState>();
		// Three cards are built, each with an X, a State holding Lost and Dead, a Name label and
		// an Image.
		OnlineCards.gos = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject card = OnlineCards.gos[i] = OlNode("Card" + i, hud.transform);
			OlNode("X", card.transform);
			OlNode("Lost", OlNode("State", card.transform).transform);
			OlNode("Dead", card.transform.Find("State"));
			OlLabel("Name", card.transform);
			OlImage(card.transform);
		}
		hud.SetActive(true);
		// The pause button is a plain top-level object with only PauseButton on it.
		new GameObject("btnPause").AddComponent<PauseButton>();
	}

	static void OnlineGameOver()
	{
		GameObject root = new GameObject("GameOverController");
		// The root is active from the start; both panels under it are switched off right after
		// being made.
		GameOverController over = root.AddComponent<GameOverController>();
		over.gameOverPanel = OlNode("GameOver", root.transform);
		over.gameOverPanel.SetActive(false);
		OnlineResultPanel = over.onlinePanel = OlNode("OnlineResult", root.transform);
		OnlineResultPanel.SetActive(false);
		Transform cup = OlNode("Cup", OnlineResultPanel.transform).transform;
		OlLabel("Label", cup);
		OlLabel("Reward", cup).gameObject.AddComponent<UILabelChangingIntNum>();
		OlNode("Light", cup).AddComponent<UISprite>();
		OlNode("Cup", cup).AddComponent<UISprite>();
		OlLabel("Flag", OnlineResultPanel.transform).gameObject.AddComponent<UILocalize>();
		OnlineResule result = OnlineResultPanel.AddComponent<OnlineResule>();
		result.bg2 = OlNode("Bg2", OnlineResultPanel.transform);
		result.btnMain = OlNode("btnMain", OnlineResultPanel.transform);
		result.btnMain.AddComponent<BackToMainUI>().tUIID = UIIdentifier.Main;
		result.btnPlayAgain = OlNode("btnPlayAgain", OnlineResultPanel.transform);
		result.btnPlayAgain.AddComponent<BackToMainUI>().tUIID = UIIdentifier.Hangar;
		// off, as in the scene: the screen turns them on when its tweens have played back
		result.btnMain.GetComponent<BackToMainUI>().enabled = result.btnPlayAgain.GetComponent<BackToMainUI>().enabled = false;
		result.tweens = new[] { OlNode("Tween", OnlineResultPanel.transform).AddComponent<TweenPosition>() };
		result.players = OlBoards(OnlineResultPanel.transform);
	}

	/// <summary>Another client joins a room (the local one by default) with its name, a plane (the local hangar's) and a heartbeat.</summary>
	public static PhotonPlayer OnlineOpponent(string name, Room room = null)
	{
		// Properties sent with the join: the share name, the first hangar plane as JSON, the Idle
		// state as an int, and a heartbeat set to the current PhotonNetwork.time.
		return PhotonServer.AddRemotePlayer(name, new Hashtable {
			{ "PC-ShareName", name },
			{ "PC-PlayerGO", GamingController.PlaneHangarModel[0].Jsonize() },
			{ "PC-PlayerState", (int)PlayerState.Idle },
			{ "PC-PlayerHeart", PhotonNetwork.time } }, room);
	}

	public static void OnlineSet(PhotonPlayer player, PlayerState state)
	{
		// Only the state key is sent, as an int, and the other properties are left as they were.
		PhotonServer.SetRemotePlayerProperties(player, new Hashtable { { "PC-PlayerState", (int)state } });
	}

	/// <summary>Runs frames until done (at most maxSeconds), the given clients sending a heartbeat each second.</summary>
	public static bool OnlineRun(Func<bool> done, float maxSeconds, params PhotonPlayer[] beating)
	{
		// Starting at 0 makes the first step send a heartbeat at once; after that, one goes out
		// each real-time second.
		double next = 0;
		return Engine.RunUntil(() =>
		{
			if (Time.realtimeSinceStartup >= next)
			{
				next = Time.realtimeSinceStartup + 1;
				foreach (PhotonPlayer p in beating)
					PhotonServer.SetRemotePlayerProperties(p, new Hashtable { { "PC-PlayerHeart", PhotonNetwork.time } });
			}
			return done();
		}, (int)(maxSeconds * 30));
	}

	static GameObject OlKeep(string name)
	{
		GameObject go = new GameObject(name);
		Object.DontDestroyOnLoad(go);
		return go;
	}

	static GameObject OlNode(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root.
		go.transform.parent = parent;
		return go;
	}

	static UILabel OlLabel(string name, Transform parent) { return OlNode(name, parent).AddComponent<UILabel>(); }

	static GameObject OlImage(Transform parent)
	{
		// The image has a Sprite child and a Texture child.
		GameObject image = OlNode("Image", parent);
		OlNode("Sprite", image.transform).AddComponent<UISprite>();
		OlNode("Texture", image.transform).AddComponent<UITexture>();
		return image;
	}
}
