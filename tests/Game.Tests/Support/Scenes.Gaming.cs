// Test support: the Gaming scene and the additive GameOver scene, built from the game's own components with blank art.
// API: Scenes.StartGaming(coins) loads Gaming as the play button does (managers made, Gaming/GameOver filled on load) and returns Scenes.G after the countdown: its objects, prefabs, Place(prefab, ahead), Obstacle<T>(...) and Aside().
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class GamingScene
{
	public GameObject headStartButton, revivePanel, reviveButton, skipButton, gameOverPanel, treasurePanel, restartButton;
	public UILabel meters, coins, reviveMeters, revivePrice;
	public Transform goldCoin, silverCoin, obstacle;
	public Dictionary<Type, Transform> items = new Dictionary<Type, Transform>();
	public UIGameOverLabels coinsResult;
	public ResultStars stars;

	// Steers with the gyro to the right edge, off the line of the track's coins (items lie left of it).
	public void Aside()
	{
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Engine.Run(1f);
		Input.acceleration = Vector3.zero;
	}

	// An obstacle (Health) just ahead on the plane's line; the plane flies through it.
	public void Hit()
	{
		UnityEngine.Object.Instantiate(obstacle, GamingManager.Plane.position + new Vector3(0, 0, 0.4f), Quaternion.identity);
		Engine.Run(0.3f);
	}

	// A moving or falling obstacle as a road carries it: T on a root at z ahead on the plane's line, its model (a trigger
	// with Health, reaching 0.5 around) at local position at; set fills T's fields (model, ...) before it starts.
	public T Obstacle<T>(float ahead, Vector3 at, Action<T, Transform> set) where T : BaseItemScript
	{
		GameObject root = new GameObject(typeof(T).Name);
		root.SetActive(false);
		root.transform.position = GamingManager.Plane.position + new Vector3(0, 0, ahead);
		GameObject model = new GameObject("Model");
		model.transform.parent = root.transform;
		model.transform.localPosition = at;
		model.AddComponent<SphereCollider>().isTrigger = true;
		model.AddComponent<Health>();
		set(root.AddComponent<T>(), model.transform);
		root.SetActive(true);
		return root.GetComponent<T>();
	}

	// Spawns an item prefab from the "Items" pool at z ahead of the plane on its line, as an ItemSelector would.
	public Transform Place(Transform prefab, float ahead)
	{
		Vector3 p = GamingManager.Plane.position;
		return PoolManager.Pools["Items"].Spawn(prefab, new Vector3(p.x, p.y, p.z + ahead), Quaternion.identity);
	}
}

// Stands in for the engine's trigger detection: colliders marked isTrigger near the plane get OnTriggerEnter/Exit.
public class TriggerProbe : MonoBehaviour
{
	public float radius = 0.2f;
	readonly List<Collider> inside = new List<Collider>();

	void FixedUpdate()
	{
		List<Collider> now = new List<Collider>();
		foreach (Collider c in Physics.OverlapSphere(transform.position, radius))
			if (c.isTrigger) now.Add(c);
		foreach (Collider c in now)
			if (!inside.Contains(c)) c.SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
		foreach (Collider c in inside)
			if (c != null && !now.Contains(c)) c.SendMessage("OnTriggerExit", collider, SendMessageOptions.DontRequireReceiver);
		inside.Clear();
		inside.AddRange(now);
	}
}

public static partial class Scenes
{
	public static GamingScene G;

	public static GamingScene StartGaming(int coins = 0)
	{
		Install();
		G = new GamingScene();
		// The persistent managers, unless a helper placed them before (with its inspector data).
		GamingController controller = UnityEngine.Object.FindObjectOfType<GamingController>();
		if (controller == null) controller = new GameObject("GamingController").AddComponent<GamingController>();
		if (controller.planePartsDatabase == null) controller.planePartsDatabase = PartsDatabase.Prefab();
		if (controller.skillsDatabase == null) controller.skillsDatabase = PartsDatabase.Skills();
		foreach (Type t in new[] { typeof(ADManager), typeof(MissionManager), typeof(AchievementManager), typeof(Online) })
			if (UnityEngine.Object.FindObjectOfType(t) == null) new GameObject(t.Name).AddComponent(t);
		if (ADManager.Singleton.GetComponent<PlayHaven.PlayHavenInit>() == null) ADManager.Singleton.gameObject.AddComponent<PlayHaven.PlayHavenInit>();
		GamingController.Document.GoldCoins = coins;
		Fill["Gaming"] = FillGaming;
		Fill["GameOver"] = FillGameOver;
		LoadingManager.LoadLevel("Gaming");
		if (!Engine.RunUntil(() => Loaded.Contains("GameOver") && Time.timeScale == 1f, 300)) throw new Exception("Gaming did not load");
		Engine.Run(3.1f);
		return G;
	}

	// The mission and achievement managers with MissionData/AchievementData, every normal mission active; before StartGaming.
	public static void GmManagersWithData()
	{
		GameObject mm = GmOff("MissionManager"), am = GmOff("AchievementManager");
		mm.AddComponent<MissionManager>().missions = MissionData();
		mm.GetComponent<MissionManager>().maxMissionNum = 100;
		am.AddComponent<AchievementManager>().achievements = AchievementData();
		mm.SetActive(true);
		am.SetActive(true);
	}

	// An object under parent, inactive (set fields first) unless active; with a component T.
	static GameObject GmOff(string name, Transform parent = null, bool active = false)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		go.transform.parent = parent;
		return go;
	}

	static T GmWidget<T>(string name, Transform parent) where T : Component { return GmOff(name, parent, true).AddComponent<T>(); }

	static AudioClip GmClip(string name) { return new AudioClip { name = name, length = 1f }; }

	static Transform GmPrefab(string name, Action<GameObject> build)
	{
		GameObject go = GmOff(name);
		build(go);
		return Engine.MakePrefab(go).transform;
	}

	static Transform GmItem<T>(float coins = 1f) where T : BaseItemScript
	{
		return GmPrefab(typeof(T).Name, go =>
		{
			go.AddComponent<T>().itemAudio = GmClip("pick");
			if (go.GetComponent<CoinsScript>() != null) go.GetComponent<CoinsScript>().coinValue = coins;
		});
	}

	// A road (or scenery) 10 long with selectors of a kind at z (coins on the plane's line x = 0, items beside it),
	// or with a special event mark in its middle.
	static SceneAndRoad GmRoad(string name, ItemSelector.ItemType kind, float[] zs, SpecialRoadsType mark = SpecialRoadsType.None, bool enter = true)
	{
		return GmPrefab(name, go =>
		{
			go.AddComponent<SceneAndRoad>().length = 10;
			foreach (float z in zs)
			{
				GameObject s = GmOff("Selector", go.transform, true);
				s.transform.localPosition = new Vector3(kind == ItemSelector.ItemType.CoinType ? 0 : -0.35f, 0, z);
				s.AddComponent<ItemSelector>().type = kind;
			}
			if (mark == SpecialRoadsType.None) return;
			GameObject e = GmOff("Event", go.transform, true);
			e.transform.localPosition = new Vector3(0, 0, 5);
			e.AddComponent<SpecialEvent>().eventType = mark;
			e.GetComponent<SpecialEvent>().isEnter = enter;
		}).GetComponent<SceneAndRoad>();
	}

	static void FillGaming()
	{
		// The plane body prefab's effect parts, on the hangar preview that GamingManager copies.
		GameObject preview = GamingController.PlaneHangars[GamingController.CurrentPlayUsingPlane];
		preview.AddComponent<PlaneEffectManager>();
		GameObject fx = GmOff("Effects", preview.transform, true);
		fx.AddComponent<PlanePartEffects>().planeEffects = new[] { new PlanePartEffectModel { type = PlaneEffectType.Injured, effects = new[] { GmPrefab("Smoke", g => { }) }, effectPostions = new[] { Vector3.zero }, effectType = ParticleEffectType.UnityParticleSystem } };
		fx.AddComponent<PlanePartAudioEffect>().audioEffects = new[] { new PlanePartAudioEffectModel { type = PlaneEffectType.Death, effectAudio = GmClip("crash") } };

		foreach (string pool in new[] { "Roads", "Monsters", "Items" }) new GameObject(pool).AddComponent<SpawnPool>();

		// HUD
		Transform anchor = GmOff("Anchor", GmOff("UI Root", null, true).transform, true).transform;
		Transform coinPosition = GmOff("CoinPosition", anchor, true).transform;
		coinPosition.localPosition = new Vector3(1, 1, 0);
		G.meters = GmWidget<UILabel>("Meters", anchor);
		G.meters.gameObject.AddComponent<MetersLabel>();
		G.coins = GmWidget<UILabel>("Coins", anchor);
		G.coins.gameObject.AddComponent<UICoinsGaming>();

		// Plane, camera, manager: fields set before any Awake runs.
		GameObject plane = GmOff("Plane");
		plane.AddComponent<CharacterController>();
		GameObject cam = GmOff("Main Camera");
		cam.AddComponent<Camera>();
		CameraFollowController follow = cam.AddComponent<CameraFollowController>();
		follow.TargetTransform = GmOff("CameraTarget", plane.transform, true).transform;
		follow.specialEventCameraModels = new[] { new SpecialEventCameraTransformModel { eventType = SpecialRoadsType.Dradon, eulerAngles = new Vector3(30, 0, 0), localPosition = Vector3.up, cameraDistance = 2 } };
		GameObject manager = GmOff("GamingManager");
		GamingManager gm = manager.AddComponent<GamingManager>();
		gm.coinPosition = coinPosition;
		gm.music = GmOff("Music", null, true);
		gm.x2SpriteGameObject = GmOff("x2", anchor);
		gm.plane = plane.transform;
		gm.mainCamera = cam.transform;
		gm.costHealthAudio = gm.effectItemDurationAudio = gm.effectItemFinishAudio = gm.reviveAudio = gm.headStartAudio = GmClip("sound");
		gm.WarningAudio = manager.AddComponent<PlayAudioOnEnable>();
		gm.WarningAudio.audioClip = GmClip("warning");
		gm.WarningAudio.enabled = false;
		manager.SetActive(true);
		cam.SetActive(true);
		plane.AddComponent<PlaneController>();
		plane.AddComponent<PlaneSpeedControllerWithAccelerationButton>().AccelerationButton = GmOff("Acceleration", anchor, true);
		plane.AddComponent<TriggerProbe>();
		plane.SetActive(true);

		GameObject killer = GmOff("Killer");
		killer.transform.position = new Vector3(0, 0, -3);
		killer.AddComponent<Rigidbody>();
		KillerFollow kf = killer.AddComponent<KillerFollow>();
		kf.target = plane.transform;
		kf.KillerCamera = GmOff("KillerCamera");
		kf.KillerCameraTweener = GmWidget<TweenScale>("KillerCameraTween", anchor);
		kf.KillerProgressTweener = GmWidget<TweenScale>("KillerProgress", anchor);
		// The boss battle's cannon battery: three cannons whose shot (an effect) carries the laser.
		Transform laser = GmPrefab("Laser", go => { go.AddComponent<XffectComponent>(); GmWidget<LazerKill>("Beam", go.transform); });
		Transform cannon = GmPrefab("Cannon", go =>
		{
			CannonEffect ce = go.AddComponent<CannonEffect>();
			ce.Cannon = laser.GetComponent<XffectComponent>();
			ce.CannonPreparing = GmPrefab("Charge", c => c.AddComponent<XffectComponent>()).GetComponent<XffectComponent>();
			ce.SmallPlanePrepareAnimation = go.AddComponent<Animation>();
			ce.preparingAudio = ce.shootingAudio = GmClip("cannon");
		});
		kf.LazerBatteryPrefab = GmPrefab("LazerBattery", go =>
		{
			CannonBattery cb = go.AddComponent<CannonBattery>();
			cb.CannonPrefab = cannon.GetComponent<CannonEffect>();
			cb.CannonLocalPositions = new[] { Vector3.zero, new Vector3(0, 0, 0.5f), new Vector3(0, 0, 1) };   // all on the plane's line
		}).GetComponent<CannonBattery>();
		killer.SetActive(true);

		// Track: scenery themes, roads by difficulty, boss and dragon sequences.
		GameObject track = GmOff("SceneLoader");
		ScensesAndRoadsDatabase db = track.AddComponent<ScensesAndRoadsDatabase>();
		ItemSelector.ItemType coin = ItemSelector.ItemType.CoinType;
		db.scenes = new List<ScenesModel>();
		foreach (SceneTypes type in new[] { SceneTypes.SceneSwicher, SceneTypes.Theme1, SceneTypes.Theme2 })
			db.scenes.Add(new ScenesModel { type = type, scenes = new List<SceneAndRoad> { GmRoad(type + "Scene", coin, new float[0]) } });
		db.startRoad = GmRoad("StartRoad", coin, new float[] { 6, 7, 8 });
		Func<RoadsDifficulty, ItemSelector.ItemType, float[], RoadsModel> roads = (d, kind, zs) =>
			new RoadsModel { difficulty = d, roads = new List<SceneAndRoad> { GmRoad(d + "Road", kind, zs) } };
		db.roads = new List<RoadsModel> { roads(RoadsDifficulty.Easy, ItemSelector.ItemType.ItemType, new float[] { 5 }),
			roads(RoadsDifficulty.Hard, ItemSelector.ItemType.MissionType, new float[] { 5 }), roads(RoadsDifficulty.Coin, coin, new float[] { 2, 4, 6, 8 }),
			roads(RoadsDifficulty.SpecialCoin, coin, new float[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }) };
		db.specialRoadModel = new SpecialRoadsModel[2];
		int i = 0;
		foreach (SpecialRoadsType type in new[] { SpecialRoadsType.BossBattle, SpecialRoadsType.Dradon })
			db.specialRoadModel[i++] = new SpecialRoadsModel
			{
				state = GameStateEnum.SpecialEvent, type = type, durationRoadCount = 2,
				startRoad = GmRoad(type + "Start", coin, new float[0], type), finishRoad = GmRoad(type + "Finish", coin, new float[0], type, false),
				playingRoad = new[] { GmRoad(type + "Road", coin, new float[0]) },
			};
		track.AddComponent<SceneLoader>();

		ItemsDatabase items = track.AddComponent<ItemsDatabase>();
		items.goldCoin = G.goldCoin = GmItem<CoinsScript>(5);
		items.sliverCoin = G.silverCoin = GmItem<CoinsScript>(1);
		foreach (Transform t in new[] { GmItem<DoubleCoinsItem>(), GmItem<ShieldItem>(), GmItem<TreasureMapItem>(), GmItem<RushItem>(), GmItem<TreasureBoxItem>(), GmItem<MagnetItem>() })
		{
			items.items.Add(t);
			G.items[t.GetComponent<BaseItemScript>().GetType()] = t;
		}
		items.missionItems.Add(GmItem<MissionItem>());
		items.missionItems[0].GetComponent<MissionItem>().item = MissionEnum.DailyMissionItem1;
		track.SetActive(true);

		G.obstacle = GmPrefab("Obstacle", go => { go.AddComponent<BoxCollider>().isTrigger = true; go.AddComponent<Health>(); });

		GameObject hs = G.headStartButton = GmOff("HeadStart", anchor);
		hs.AddComponent<UIHeadStartButton>().PriceLabel = GmWidget<UILabel>("Price", hs.transform);
		hs.SetActive(true);

		GameObject countdown = GmOff("CountingDown");
		countdown.AddComponent<StartCountingDown>().tweenersAfterStart = new UITweener[] { GmWidget<TweenScale>("Go", anchor) };
		countdown.SetActive(true);

		// The revive offer (it hides itself in Awake).
		GameObject revive = G.revivePanel = GmOff("ReviveNow", anchor);
		ReviveNow rn = revive.AddComponent<ReviveNow>();
		rn.reviveButton = G.reviveButton = GmWidget<UIEventListener>("Revive", revive.transform).gameObject;
		rn.SkipButton = G.skipButton = GmWidget<UIEventListener>("Skip", revive.transform).gameObject;
		rn.progress = GmWidget<UISlider>("Progress", revive.transform);
		rn.MetersLabel = G.reviveMeters = GmWidget<UILabel>("Meters", revive.transform);
		rn.PriceLabel = G.revivePrice = GmWidget<UILabel>("Price", revive.transform);
		rn.MetersFormat = G.meters.GetComponent<MetersLabel>().Format;
		rn.PriceFormat = "{0}";
		revive.SetActive(true);
	}

	// The GameOver scene: the result panel's steps in order (stars, counted labels, buttons) and the treasure panel.
	static void FillGameOver()
	{
		GameObject root = GmOff("GameOver");
		GameOverController goc = root.AddComponent<GameOverController>();
		goc.onlinePanel = GmOff("OnlinePanel", root.transform);

		GameObject panel = goc.gameOverPanel = G.gameOverPanel = GmOff("GameOverPanel", root.transform);
		panel.AddComponent<TweenScale>().duration = 0.3f;
		List<AbstractGameOverTweener> steps = new List<AbstractGameOverTweener>();
		ResultStars stars = G.stars = GmWidget<ResultStars>("Stars", panel.transform);
		Transform starsGo = stars.transform;
		stars.stars = new UISlider[3];
		stars.ResultStarsTweener = new UITweener[3];
		for (int s = 0; s < 3; s++)
		{
			stars.stars[s] = GmWidget<UISlider>("Star" + s, starsGo);
			stars.ResultStarsTweener[s] = GmWidget<TweenScale>("StarTween" + s, starsGo);
		}
		steps.Add(stars);
		foreach (LabelType type in new[] { LabelType.Meters, LabelType.Speed, LabelType.Scores, LabelType.Coins })
		{
			UIGameOverLabels label = GmWidget<UILabel>(type + "Result", panel.transform).gameObject.AddComponent<UILabelChangingIntNum>().gameObject.AddComponent<UIGameOverLabels>();
			label.labelType = type;
			steps.Add(label);
			if (type == LabelType.Coins) G.coinsResult = label;
		}
		GameObject buttons = GmWidget<TweenScale>("Buttons", panel.transform).gameObject;
		steps.Add(buttons.AddComponent<UIGameOverButtonsTween>());
		G.restartButton = GmWidget<RestartButton>("Restart", buttons.transform).gameObject;
		panel.AddComponent<ResultUIController>().labelsSequence = steps.ToArray();

		GameObject treasure = goc.treasurePanel = G.treasurePanel = GmOff("TreasurePanel");   // its own root: its last click closes it
		GameObject box = GmOff("Box", treasure.transform);
		TreasureController tc = box.AddComponent<TreasureController>();
		tc.TouchToOpen = GmOff("TouchToOpen", treasure.transform);
		tc.treasureBox = GmOff("TreasureBox", treasure.transform).transform;
		tc.treasureCountLabel = GmWidget<UILabel>("Count", treasure.transform);
		tc.treasureEffect = GmOff("Effect", treasure.transform);
		tc.itemSprite = GmWidget<UISprite>("Item", treasure.transform);
		tc.IconTweener = tc.itemSprite.gameObject.AddComponent<TweenScale>();
		tc.DescriptionLabel = GmWidget<UILabel>("Description", treasure.transform);
		box.SetActive(true);
		root.SetActive(true);
	}
}
