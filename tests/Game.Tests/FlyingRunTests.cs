using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The flying run in the Gaming scene, pickups and hazards, the head start.
public class FlyingRunTests
{
	static float Z { get { return GamingManager.Plane.position.z; } }

	static Transform[] ActiveRoads()
	{
		return PoolManager.Pools["Roads"].transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void RunFliesSteersStreamsTrackAndIsFollowed()
	{
		GameRun.Fresh();
		GamingScene g = Scenes.StartGaming();
		Assert.Equal(GameStateEnum.NormalGame, GamingManager.GameState);
		Assert.Same(GamingManager.Plane, GamingManager.PlaneGameObject.transform.parent);
		Assert.NotNull(GamingManager.EffectManager);
		Assert.Contains("GameOver", Scenes.Loaded);

		float z0 = Z, killer0 = GameObject.Find("Killer").transform.position.z;
		Engine.Run(6f);
		Console.WriteLine("driven run: z {0:0.0} -> {1:0.0}, HUD meters '{2}', HUD coins '{3}', roads loaded {4}", z0, Z, g.meters.text, g.coins.text, GamingManager.LoadedRoadCount);
		Assert.InRange(Z - z0, 23f, 25f);                                  // 4 units a second
		Assert.InRange(int.Parse(g.meters.text.Split(' ')[0]), (int)GamingManager.PlaneFlyingMeters - 25, (int)GamingManager.PlaneFlyingMeters);
		Assert.True(GamingManager.AcquiredCoins > 0);                      // the coins on the plane's line
		Assert.Equal(((int)GamingManager.AcquiredCoins).ToString("N0"), g.coins.text);

		// Roads: three loaded (+1 for the 2 s before a passed one is despawned), reaching ahead; the rest despawned.
		Transform[] roads = ActiveRoads();
		Assert.InRange(roads.Length, 3, 4);
		Assert.True(roads.Max(r => r.position.z) + 10 > Z + 10);
		Assert.True(GamingManager.LoadedRoadCount > roads.Length + 1);
		Assert.Contains(roads, r => r.GetComponentInChildren<CoinsScript>() != null);   // ItemSelector spawned coins on them

		// The chaser closes in up to its max distance; the camera trails the plane.
		KillerFollow kf = UnityEngine.Object.FindObjectOfType<KillerFollow>();
		float killer = kf.transform.position.z;
		Assert.True(killer > killer0 && Z - killer <= kf.maxDistance + 0.01f);
		Assert.InRange(Z - GameObject.Find("Main Camera").transform.position.z, 0.1f, 1.5f);

		// Gyro steers right up to the edge; the acceleration button speeds up while held.
		g.Aside();
		Assert.InRange(GamingManager.Plane.position.x, 0.4f, 0.5f);
		GameObject accel = GameObject.Find("Acceleration");
		accel.SendMessage("OnPress", true);
		Engine.Run(1f);
		Assert.True(PlaneController.SpeedStraight >= 7f);
		accel.SendMessage("OnPress", false);
		Engine.Run(1f);
		Assert.Equal(4f, PlaneController.SpeedStraight, 2);

		// A faster chaser that comes within deadDistance brings the plane down.
		kf.killerSpeed = 30;
		Assert.True(Engine.RunUntil(() => GamingManager.GameState == GameStateEnum.Dead, 300));
		Assert.True(g.revivePanel.activeSelf);
		Assert.True(Z - kf.transform.position.z <= kf.deadDistance + 0.01f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PickupsCountAndObstaclesTakeHealth()
	{
		GameRun.Fresh();
		Scenes.GmManagersWithData();
		GamingScene g = Scenes.StartGaming();
		g.Aside();
		float coins = GamingManager.AcquiredCoins;
		g.Place(g.silverCoin, 0.5f);
		g.Place(g.goldCoin, 1f);
		Engine.Run(2f);
		Assert.Equal(coins + 6, GamingManager.AcquiredCoins);

		g.Hit();
		Console.WriteLine("driven run: coins {0} -> {1}, health after the obstacle {2} of {3}", coins, GamingManager.AcquiredCoins, GamingManager.Planehealth, PlaneProperties.PlaneHealth);
		int hurt = PlaneProperties.PlaneHealth - 1;
		Assert.Equal(hurt, GamingManager.Planehealth);

		// Moving and falling obstacles start as the plane nears (BaseItemScript's check) and take health through Health.
		Engine.Run(GamingManager.manager.PlaneHealthRecoveryDuration);
		DropFromSky drop = g.Obstacle<DropFromSky>(3, Vector3.up * 2, (o, m) => { o.model = m; o.eatDistance = 4; o.duration = 0.3f; o.endLocalPosition = Vector3.zero; });
		MoveWithDirections side = g.Obstacle<MoveWithDirections>(3, Vector3.left * 3, (o, m) => { o.model = m; o.eatDistance = 100; o.speed = 2; });
		Engine.Step();
		Assert.Equal(2f, drop.model.localPosition.y);                         // up while the plane is 3 away
		// Off the line: to and fro along its direction.
		Assert.True(Engine.RunUntil(() => side.model.localPosition.x > -2.01f, 60) && Engine.RunUntil(() => side.model.localPosition.x < -2.99f, 60));
		Assert.Equal(0f, drop.model.localPosition.y, 2);
		Assert.Equal(hurt, GamingManager.Planehealth);
		Engine.Run(GamingManager.manager.PlaneHealthRecoveryDuration);
		MoveThoughPositions move = g.Obstacle<MoveThoughPositions>(2, Vector3.left * 2, (o, m) =>
		{
			o.model = m;
			o.eatDistance = 9;
			o.stepTime = 0.5f;
			o.positions = new GameObject("Positions").transform;              // the editor's markers, dropped at Start
			o.transformList = new List<LocalTransform> { new LocalTransform(m) { position = Vector3.zero }, new LocalTransform(m) { position = Vector3.right * 2 } };
		});
		// Across the line to its last position and back (yoyo), hitting the plane on the way.
		Assert.True(Engine.RunUntil(() => move.model.localPosition.x > 1.99f, 60) && Engine.RunUntil(() => move.model.localPosition.x < -1.99f, 90));
		Assert.True(move.positions == null);
		Assert.Equal(hurt, GamingManager.Planehealth);

		g.Place(g.items[typeof(MagnetItem)], 0.5f);
		Engine.Run(0.5f);
		Assert.True(GamingManager.MagnetActive);
		Transform wide = g.Place(g.silverCoin, 1.5f);
		wide.position += new Vector3(1.5f, 0, 0);                           // off the line, in the magnet's reach
		coins = GamingManager.AcquiredCoins;
		Engine.Run(2f);
		Assert.False(PoolManager.Pools["Items"].IsSpawned(wide));
		Assert.True(GamingManager.AcquiredCoins >= coins + 1);

		g.Place(g.items[typeof(TreasureBoxItem)], 0.5f);
		g.Place(g.items[typeof(RushItem)], 1.5f);
		Engine.Run(1f);
		Assert.Equal(1, GamingManager.TreasureBoxCount);
		Assert.True(GamingManager.IsInHeadStart);
		Assert.Equal(GamingManager.manager.RushSpeed, PlaneController.SpeedStraight, 1);

		// The pickups fed the missions and achievements: the coins, the magnet and the rush as items.
		Mission[] missions = MissionManager.Singleton.GetActiveMission(false);
		Achievement[] achievements = AchievementManager.Singleton.GetComponentsInChildren<Achievement>();
		float c = GamingManager.AcquiredCoins;
		Assert.Equal(new[] { c, c, 2, 1 }, new[] { MissionEnum.TotalCoins, MissionEnum.OneCoins, MissionEnum.OneItems, MissionEnum.OneItemMagnet }.Select(k => missions.Single(m => m.key == k).current));
		Assert.Equal(new[] { c, 2, 1 }, new[] { AchievementEnum.TotalCoins, AchievementEnum.TotalItems, AchievementEnum.TotalItemMagnet }.Select(k => achievements.Single(a => a.key == k).current));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void InjuryLockShieldDoubleCoinsAndRecovery()
	{
		GameRun.Fresh();
		GamingScene g = Scenes.StartGaming();
		g.Aside();
		int full = PlaneProperties.PlaneHealth;

		// A hit locks health for a moment: a second hit at once is ignored; health comes back after the recovery time.
		g.Hit();
		g.Hit();
		Assert.Equal(full - 1, GamingManager.Planehealth);
		Engine.Run(GamingManager.manager.PlaneHealthRecoveryDuration);
		Assert.Equal(full, GamingManager.Planehealth);

		// The shield absorbs one hit, then is gone.
		g.Place(g.items[typeof(ShieldItem)], 0.5f);
		Engine.Run(0.5f);
		Assert.True(GamingManager.Invincible);
		g.Hit();
		Assert.Equal(full, GamingManager.Planehealth);
		Assert.False(GamingManager.Invincible);

		// Double coins: the x2 sign shows and each coin counts twice, until the item's time runs out.
		g.Place(g.items[typeof(DoubleCoinsItem)], 0.5f);
		Engine.Run(0.5f);
		Assert.True(GamingManager.DoubleCoins && GamingManager.manager.x2SpriteGameObject.activeSelf);
		float coins = GamingManager.AcquiredCoins;
		g.Place(g.silverCoin, 0.5f);
		Engine.Run(2f);
		Assert.Equal(coins + 2, GamingManager.AcquiredCoins);
		Engine.Run(PlaneProperties.DoubleCoinsDuration);
		Assert.False(GamingManager.DoubleCoins);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SpeedLevelsRiseAgainAfterASpecialRoadEndsTheirSlowDown()
	{
		GameRun.Fresh();
		Scenes.StartGaming();
		GameObject button = new GameObject("SpeedUp");
		PlaneSpeedControllerWithSpeedLevels levels = new GameObject("SpeedLevels").AddComponent<PlaneSpeedControllerWithSpeedLevels>();
		levels.Speeds = new[] { 4f, 5f, 6f, 7f };
		levels.SpeedsSlider = levels.Speeds.Select(v => new GameObject("Slider").AddComponent<UISlider>()).ToArray();
		levels.SpeedsTweener = levels.Speeds.Skip(1).Select(v => new GameObject("Blink").AddComponent<TweenScale>()).ToArray();
		levels.AccelerationButton = button;
		Engine.Step();

		// A boss or dragon fires while the raised level blinks before its fall; after it a click raises the level again.
		button.SendMessage("OnClick");
		Engine.Run(levels.SpeedKeepDuration - levels.SpeedWillDownDuration + 0.5f);
		Assert.Equal(5f, levels.CurrentSpeed, 2);
		GamingManager.SpecialRoadEvent(true, SpecialRoadsType.BossBattle);
		Engine.Run(1f);
		GamingManager.SpecialRoadEvent(false, SpecialRoadsType.BossBattle);
		Assert.Equal(4f, levels.CurrentSpeed, 2);
		button.SendMessage("OnClick");
		Engine.Run(1f);
		Assert.Equal(5f, levels.CurrentSpeed, 2);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TreasureMapCoinRoadsAndBossBattleWithCannon()
	{
		GameRun.Fresh();
		GamingScene g = Scenes.StartGaming();
		g.Place(g.items[typeof(TreasureMapItem)], 0.5f);
		Engine.Run(0.5f);
		Assert.Equal(RoadsDifficulty.Coin, GamingManager.CurrentRoadType);
		Engine.Run(5f);
		Assert.Contains(ActiveRoads(), r => r.name.StartsWith("SpecialCoinRoad"));
		Engine.Run(PlaneProperties.TreasureMapDuration);
		Assert.Equal(RoadsDifficulty.Easy, GamingManager.CurrentRoadType);

		// Every specialEventTrigger roads a boss (here) or dragon sequence: entering switches the state, the boss's
		// cannon fires a laser that takes health on the plane's line, leaving restores the state.
		SpecialRoadsModel[] both = ScensesAndRoadsDatabase.database.specialRoadModel;
		ScensesAndRoadsDatabase.database.specialRoadModel = new[] { both[0] };
		SceneLoader.Loader.specialEventTrigger = 2;
		bool left = false;
		GamingManager.SpecialRoadEventDelegate += (isEnter, type) => left = !isEnter;
		GameObject accel = GameObject.Find("Acceleration");
		accel.SendMessage("OnPress", true);                                   // outrun the chaser while the draw picks the other kind
		Assert.True(Engine.RunUntil(() => GamingManager.GameState == GameStateEnum.SpecialEvent, 3000));
		accel.SendMessage("OnPress", false);
		Assert.Equal(SpecialRoadsType.BossBattle, GamingManager.CurrentSpecialEventType);
		SceneLoader.Loader.specialEventTrigger = 1000;                        // one sequence: a second one drawn at once loses its end when the first is left
		Assert.True(Engine.RunUntil(() => GamingManager.Planehealth < PlaneProperties.PlaneHealth, 300));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<LazerKill>());
		g.Aside();
		Assert.True(Engine.RunUntil(() => left, 3000));
		Assert.Equal(GameStateEnum.NormalGame, GamingManager.GameState);
		Assert.Equal(SpecialRoadsType.None, GamingManager.CurrentSpecialEventType);
		Engine.Step();
		Assert.Null(UnityEngine.Object.FindObjectOfType<CannonBattery>());

		// The dragon: the camera turns to the event's angle, and back after.
		ScensesAndRoadsDatabase.database.specialRoadModel = new[] { both[1] };
		CameraFollowController cam = GameObject.Find("Main Camera").GetComponent<CameraFollowController>();
		SceneLoader.Loader.specialEventTrigger = 1;
		accel.SendMessage("OnPress", true);
		Assert.True(Engine.RunUntil(() => GamingManager.CurrentSpecialEventType == SpecialRoadsType.Dradon, 3000));
		accel.SendMessage("OnPress", false);
		SceneLoader.Loader.specialEventTrigger = 1000;
		Engine.Run(1.5f);
		Assert.Equal(30f, cam.transform.eulerAngles.x, 1);
		Assert.True(Engine.RunUntil(() => GamingManager.GameState == GameStateEnum.NormalGame, 3000));
		Engine.Run(1.5f);
		Assert.Equal(cam.NomalGameCameraEulerAngles.x, cam.transform.eulerAngles.x, 1);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void HeadStartCostsCoinsBoostsAndEndsInNormalPlay()
	{
		GameRun.Fresh();
		GamingScene g = Scenes.StartGaming(1000);
		SceneLoader.Loader.specialEventTrigger = 1000;                         // no boss on the way
		int price = PlaneProperties.HeadStartPrice;
		Assert.True(g.headStartButton.activeSelf);
		Assert.Equal(price.ToString(), g.headStartButton.GetComponent<UIHeadStartButton>().PriceLabel.text);

		g.headStartButton.SendMessage("OnClick");
		Assert.False(g.headStartButton.activeSelf);
		Assert.Equal(1000 - price, GamingController.Document.GoldCoins);
		Engine.Run(1f);
		Assert.Equal(GameStateEnum.HeadStarting, GamingManager.GameState);
		Assert.Equal(GamingManager.manager.planeHeadStartSpeed, PlaneController.SpeedStraight, 1);
		g.Hit();
		Assert.Equal(PlaneProperties.PlaneHealth, GamingManager.Planehealth);   // invincible

		Engine.Run(GamingManager.manager.HeadStartDuration);
		Assert.Equal(GameStateEnum.NormalGame, GamingManager.GameState);
		Assert.True(GamingManager.HeadStartInvincible);                       // still for headStartEndDuration
		Engine.Run(GamingManager.HeadStartEndDuration);
		Assert.False(GamingManager.HeadStartInvincible);
		Assert.Equal(4f, PlaneController.SpeedStraight, 1);

		// A boost (here a rush) that runs into a boss or dragon ends there, its looping sound with it; a later rush boosts again.
		SceneLoader.Loader.specialEventTrigger = 1;
		Assert.True(Engine.RunUntil(() => ActiveRoads().Any(r => r.GetComponentInChildren<SpecialEvent>() != null && r.position.z < Z + 15), 3000));
		SceneLoader.Loader.specialEventTrigger = 1000;
		g.Place(g.items[typeof(RushItem)], 1.5f);
		Engine.Run(0.5f);
		AudioSource sound = UnityEngine.Object.FindObjectOfType<AudioEffectManager>().GetComponents<AudioSource>().Single(s => s.clip == GamingManager.manager.headStartAudio);
		Assert.True(GamingManager.IsInHeadStart && sound.isPlaying);
		Assert.True(Engine.RunUntil(() => GamingManager.GameState == GameStateEnum.SpecialEvent, 3000));
		Assert.False(GamingManager.IsInHeadStart || sound.isPlaying);
		g.Aside();
		Assert.True(Engine.RunUntil(() => GamingManager.GameState == GameStateEnum.NormalGame, 3000));
		g.Place(g.items[typeof(RushItem)], 1.5f);
		Engine.Run(1f);
		Assert.Equal(GamingManager.manager.RushSpeed, PlaneController.SpeedStraight, 1);
		Assert.Empty(Engine.Exceptions);
	}
}
