// Test support: the persistent managers with their inspector data (MissionManager.missions with the level-up popup,
// AchievementManager.achievements), Google Play's GameCenterInitialize, and the menu's mission screen.
// API: Scenes.Missions() -> MissionScreen (network time answered or failed); screen.Open(); screen.Rows(daily).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles to the mission screen and the level-up popup that Scenes.Missions builds, plus two
/// helpers that tests call on it.
/// </summary>
public class MissionScreen
{
	public GameObject root, badge, normalTab, dailyTab;
	public UIMissionItems normal, daily;
	public UILabel levelTag, dailyRemain, levelLabel, popupText;
	public UISlider progress;
	public LevelUpController levelUp;

	/// <summary>
	/// Turning the root on wakes the screen's components, and the two frames let them start.
	/// </summary>
	public void Open() { root.SetActive(true); Engine.Step(2); }

	// The shown rows of a list (the template stays hidden).
	public List<UIMissionItem> Rows(bool isDaily)
	{
		List<UIMissionItem> rows = new List<UIMissionItem>();
		foreach (UIMissionItem row in (isDaily ? daily : normal).GetComponentsInChildren<UIMissionItem>(true))
			if (row.gameObject.activeSelf && row.mission != null) rows.Add(row);
		return rows;
	}
}

public static partial class Scenes
{
	// Language data with the keys the mission code formats.
	public static readonly Dictionary<string, string> MissionTexts = new Dictionary<string, string>
	{
		{ "LevelUp", "Level {0} to {1}" }, { "SkipMissionConfrom", "Skip for {0}?" },
		{ "GetMissionRewards", "+{0} {1}" }, { "EXP", "EXP" }, { "Coins", "coins" },
	};

	// Normal missions: targets 100 then 200, rewards 300 then 400 EXP (300 EXP is level 2); dailies: 50 for 500 coins.
	// Achievements: targets 10, 50, 100 with one platform id each.
	public static MissionModel[] MissionData()
	{
		List<MissionModel> list = new List<MissionModel>();
		// Enum values at or after DailyMissionItem1 get the daily data; every value before it gets
		// the normal two-step data.
		foreach (MissionEnum key in System.Enum.GetValues(typeof(MissionEnum)))
			list.Add(key >= MissionEnum.DailyMissionItem1
				? new MissionModel { key = key, targets = new[] { 50 }, rewards = new[] { 500 } }
				: new MissionModel { key = key, targets = new[] { 100, 200 }, rewards = new[] { 300, 400 } });
		return list.ToArray();
	}

	public static AchievementModel[] AchievementData()
	{
		List<AchievementModel> list = new List<AchievementModel>();
		foreach (AchievementEnum key in System.Enum.GetValues(typeof(AchievementEnum)))
			list.Add(new AchievementModel { key = key, targets = new[] { 10, 50, 100 }, ids = new[] { key + "-0", key + "-1", key + "-2" } });
		return list.ToArray();
	}

	/// <summary>The first scene's objects for missions (what Initialize adds, the persistent managers with data)
	/// and the menu's mission screen, closed; frames run until the network time has answered or failed.</summary>
	public static MissionScreen Missions(int maxMissions = 3)
	{
		Install();
		// The language data is loaded before any mission component exists, so formatting finds
		// these keys when the components wake.
		Localization.Load("Test", MissionTexts);
		MissionScreen s = new MissionScreen();
		GameObject init = new GameObject("Initialize");
		init.AddComponent<InitCoroutine>();
		init.AddComponent<NetworkTime>();
		// The GamingController is made inactive so its database fields are set before it wakes.
		// The skills prefab comes from an inactive SkillsDatabase object turned into a prefab.
		GameObject gc = MiOff("GamingController");
		GamingController controller = gc.AddComponent<GamingController>();
		controller.planePartsDatabase = PartsDatabase.Prefab();
		GameObject skills = MiOff("SkillsDatabase");
		skills.AddComponent<SkillsDatabase>();
		controller.skillsDatabase = Engine.MakePrefab(skills);
		gc.SetActive(true);
		new GameObject("ADManager").AddComponent<ADManager>();
		new GameObject("GameCenter").AddComponent<GameCenterInitialize>();

		GameObject mm = MiOff("MissionManager");
		MissionManager manager = mm.AddComponent<MissionManager>();
		manager.missions = MissionData();
		manager.maxMissionNum = maxMissions;
		// The popup is active by its own flag but sits under the inactive MissionManager object,
		// so it waits for that object's SetActive(true).
		GameObject popup = new GameObject("LevelUp");
		popup.transform.parent = mm.transform;
		s.levelUp = manager.LevelUp = popup.AddComponent<LevelUpController>();
		s.levelUp.Tweener = popup.AddComponent<TweenScale>();
		s.levelUp.Tweener.duration = 0.3f;
		// The label is reached both as popupText on the screen and as ContentLabel on the popup.
		s.popupText = s.levelUp.ContentLabel = MiWidget<UILabel>("Content", popup.transform);
		s.levelUp.OKButton = new GameObject("OK");
		s.levelUp.OKButton.transform.parent = popup.transform;
		mm.SetActive(true);

		GameObject am = MiOff("AchievementManager");
		am.AddComponent<AchievementManager>().achievements = AchievementData();
		am.SetActive(true);

		// The mission screen: a tab per list, level and badges.
		s.root = MiOff("MissionScreen");
		Transform panel = MiWidget<UIPanel>("Panel", s.root.transform).transform;
		s.normal = MiRows("Normal", panel, false);
		s.daily = MiRows("Daily", panel, true);
		UIMissionBoard board = s.root.AddComponent<UIMissionBoard>();
		s.normalTab = MiTab(board, "NormalTab", s.normal.gameObject, true);
		s.dailyTab = MiTab(board, "DailyTab", s.daily.gameObject, false);
		s.levelTag = MiStatus<UILabel>("Level", MissionStatus.LevelTag, s.root.transform);
		s.dailyRemain = MiStatus<UILabel>("DailyRemain", MissionStatus.DailyRemain, s.root.transform);
		s.progress = MiStatus<UISlider>("Progress", MissionStatus.LevelProgress, s.root.transform);
		// Passing Transform as the type fetches the object's existing transform instead of adding
		// a component; the badge child "!" is placed under it.
		GameObject badgeRoot = MiStatus<Transform>("Badge", MissionStatus.TotalComplete, s.root.transform).gameObject;
		s.badge = new GameObject("!");
		s.badge.transform.parent = badgeRoot.transform;
		GameObject level = MiOff("LevelLabel", s.root.transform);
		s.levelLabel = level.AddComponent<UILabel>();
		level.AddComponent<UILevelLabel>();
		level.SetActive(true);

		// Three frames run after everything has been built and turned on.
		Engine.Step(3);
		return s;
	}

	static UIMissionItems MiRows(string name, Transform parent, bool isDaily)
	{
		GameObject grid = MiOff(name, parent);
		UIMissionItems items = grid.AddComponent<UIMissionItems>();
		items.daily = isDaily;
		// The row template stays inactive after the grid is turned on, which is what Rows relies
		// on to leave it out.
		GameObject row = MiOff("Row", grid.transform);
		UIMissionItem item = row.AddComponent<UIMissionItem>();
		item.Bar = MiWidget<UISprite>("Bar", row.transform);
		item.Description = MiWidget<UILabel>("Description", row.transform);
		item.RateOfProgress = MiWidget<UILabel>("Rate", row.transform);
		item.labReward = MiWidget<UILabel>("Reward", row.transform);
		item.labSkip = MiWidget<UILabel>("Skip", row.transform);
		// The reward and skip buttons are the same objects as their labels.
		item.btnReward = item.labReward.gameObject;
		item.btnSkip = item.labSkip.gameObject;
		items.ItemTemplate = row;
		grid.SetActive(true);
		return items;
	}

	static GameObject MiTab(UIMissionBoard board, string name, GameObject grid, bool on)
	{
		UICheckbox cb = MiWidget<UICheckbox>(name, board.transform);
		cb.startsChecked = on;
		GameObject header = MiWidget<UILabel>(name + "Title", board.transform).gameObject;
		// board.groups is copied into a list, so it must already hold an array, possibly empty,
		// before the first call. Each call appends one group: its checkbox, its grid and a title
		// label.
		List<UIMissionGroup> groups = new List<UIMissionGroup>(board.groups);
		groups.Add(new UIMissionGroup { checkbox = cb, grid = grid, item = header });
		board.groups = groups.ToArray();
		return cb.gameObject;
	}

	static GameObject MiOff(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	static T MiWidget<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static T MiStatus<T>(string name, MissionStatus status, Transform parent) where T : Component
	{
		GameObject go = MiOff(name, parent);
		// A Transform cannot be added, because every GameObject already has one, so it is fetched
		// instead. UIMissionStatus is added while the object is off, and the object is then turned
		// on.
		T widget = typeof(T) == typeof(Transform) ? go.GetComponent<T>() : go.AddComponent<T>();
		go.AddComponent<UIMissionStatus>().status = status;
		go.SetActive(true);
		return widget;
	}
}
