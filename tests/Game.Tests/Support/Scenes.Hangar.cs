// Test support: the hangar's scene content. MainUI's hangar racks, training table and daily rewards
// panel; the Constractor scene; the treasure panel that the Constractor and game-over scenes hold.
// Each scene is built under an inactive root with its inspector fields set, then woken.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Holds handles to the objects MainUIHangar builds, so tests can click and read them without
	/// searching the scene. The static Hangar field gets a new instance each time that builder
	/// runs.
	/// </summary>
	public class HangarUI
	{
		public GameObject Up, Down, Buy, StartPlay;
		public Transform Training;
		public DailyRewards Daily;
	}

	/// <summary>
	/// Holds handles filled in by ConstractorScene. TreasureUI is the same object that the
	/// controller's treasureUI field points at, and Tabs, Types and Guides keep the order in which
	/// they were built.
	/// </summary>
	public class ConstractorUI
	{
		public ConstractorController Controller;
		public GameObject Save, SelectType, Treasure, TreasureUI, Paint, GuideBG;
		public GameObject[] Tabs, Types, Guides;
		public UIItemsTable Table;
		public UILabel Price;
		public AirPlaneColors Colors;
	}

	/// <summary>
	/// Each builder replaces these before building anything, so a handle kept from an earlier load
	/// still names the objects of that earlier load.
	/// </summary>
	public static HangarUI Hangar;
	public static ConstractorUI Constractor;

	/// <summary>The persistent objects the hangar needs (GamingController with its database
	/// prefabs, NetworkTime) and the fills of MainUI and Constractor; then MainUI is loaded.</summary>
	public static void HangarStart()
	{
		Install();
		// The database prefabs are set on GamingController before any level loads, while the
		// object already exists in the current scene.
		GamingController gc = new GameObject("GamingController").AddComponent<GamingController>();
		gc.planePartsDatabase = PartsDatabase.Prefab();
		gc.skillsDatabase = PartsDatabase.Skills();
		GameObject init = new GameObject("Initialize");
		// Initialize is explicitly kept across level loads, so its NetworkTime outlives the MainUI
		// load; GamingController and ADManager are created here without that call.
		UnityEngine.Object.DontDestroyOnLoad(init);
		init.AddComponent<NetworkTime>();
		new GameObject("ADManager").AddComponent<ADManager>();
		// Fill maps a level name to the builder that adds that scene's content. Registering both
		// entries before LoadLevel means MainUI is filled as it loads, and Constractor is filled
		// whenever a test loads it later.
		Fill["MainUI"] = MainUIHangar;
		Fill["Constractor"] = ConstractorScene;
		Application.LoadLevel("MainUI");
		// Two frames after the load let the new scene's components wake and start before the test
		// continues.
		Engine.Step(2);
	}

	/// <summary>Loads a level through the Loading scene, as the game does.</summary>
	public static void ThroughLoading(string level)
	{
		LoadingManager.LoadLevel(level);
		// Waits until the target level is the loaded one and the time scale is back at exactly 1,
		// giving up after 300 steps. Two more frames then run, as in HangarStart.
		Engine.RunUntil(() => Application.loadedLevelName == level && Time.timeScale == 1f, 300);
		Engine.Step(2);
	}

	/// <summary>
	/// The active flag is set before parenting. A node made inactive, or placed under an inactive
	/// parent, does not wake its components until it is turned on, which lets the builders set
	/// inspector fields before Awake.
	/// </summary>
	static GameObject Node(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Always active by its own flag, but under an inactive root it still waits for that root.
	/// </summary>
	static T Node<T>(string name, GameObject parent) where T : Component
	{
		return Node(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Built inactive and without a parent, filled by the optional build callback, then passed
	/// through Engine.MakePrefab. The caller gets the object MakePrefab returns and uses it as a
	/// template.
	/// </summary>
	static GameObject Asset(string name, Action<GameObject> build = null)
	{
		GameObject go = Node(name, null, false);
		if (build != null) build(go);
		return Engine.MakePrefab(go);
	}

	static void MainUIHangar()
	{
		// The handle is published at once, before any of the objects are made.
		HangarUI ui = Hangar = new HangarUI();
		GameObject root = Node("Hangar", null, false);
		UIRackPoints points = Node<UIRackPoints>("RackPoints", root);
		// WhitePoint is a prefab template, while YellowPoint is a live object under the rack
		// points.
		points.WhitePoint = Asset("WhitePoint");
		points.YellowPoint = Node("YellowPoint", points.gameObject);

		UIRackManager racks = Node<UIRackManager>("Racks", root);
		racks.btnUp = ui.Up = Node("BtnUp", root);
		racks.btnDown = ui.Down = Node("BtnDown", root);
		racks.btnBuy = ui.Buy = Node("BtnBuy", root);
		racks.btnConstractor = Node("BtnConstractor", root);
		racks.StartPlay = ui.StartPlay = Node("StartPlay", root);
		racks.RackTemplate = Asset("Rack");
		racks.LockTemplate = Asset("Lock");
		// The UILabel and the UILocalize sit on the same object; the field holds the UILocalize,
		// and the two string keys go with it.
		racks.labelConstractor = Node("LabelConstractor", root).AddComponent<UILabel>().gameObject.AddComponent<UILocalize>();
		racks.labelConstractorStrings = new[] { "HangarModify", "HangarBuild" };
		racks.labelInvalidPlaneTweener = Node("InvalidPlane", root);
		// The tweener field and the label field share one object, InvalidPlane.
		racks.labelInvalidPlane = racks.labelInvalidPlaneTweener.AddComponent<UILabel>();

		// The training table: one element template that UiTranTable copies per skill.
		GameObject grid = Node("Training", root);
		ui.Training = grid.transform;
		// The element's own flag is off, so the template stays hidden even after the Hangar root
		// is turned on.
		GameObject element = Node("SkillElement", grid, false);
		UiTrainSkillElement skill = element.AddComponent<UiTrainSkillElement>();
		skill.image = Node<UISprite>("Image", element);
		skill.description = Node<UILabel>("Description", element);
		skill.price = Node("Price", element);
		Node<UILabel>("Label", skill.price);
		skill.upgradeButton = Node("Upgrade", element);
		// The three level sprites are stored in the order L1, L2, L3.
		skill.skillLevelProgress = new[] { Node<UISprite>("L1", element), Node<UISprite>("L2", element), Node<UISprite>("L3", element) };
		// The table is a sibling of the element under Training and points at the element's
		// transform.
		Node<UiTranTable>("Table", grid).uitrainElement = element.transform;

		// The daily rewards panel, closed until a test opens it.
		GameObject daily = Node("DailyRewards", root, false);
		ui.Daily = daily.AddComponent<DailyRewards>();
		ui.Daily.btnReceive = Node<UIButton>("Receive", daily);
		ui.Daily.RemainTime = Node<UILabel>("RemainTime", daily);
		GameObject days = Node("Days", daily);
		ui.Daily.Days = days.transform;
		// The loop runs for i = 1 to 5, making Day1 to Day5, each with a Label and a Background
		// child under Days.
		for (int i = 1; i <= 5; i++)
		{
			GameObject day = Node("Day" + i, days);
			Node<UILabel>("Label", day);
			Node<UISprite>("Background", day);
		}
		// Turning the root on last wakes every component with its fields already set. The skill
		// element and the daily panel stay off because their own flags are false.
		root.SetActive(true);
	}

	static void ConstractorScene()
	{
		ConstractorUI ui = Constractor = new ConstractorUI();
		PartsDatabase.Live();
		// The treasure panel is a separate top-level object, closed, and not under the Constractor
		// root; the controller below gets the same object.
		ui.TreasureUI = TreasurePanel("TreasureUI");

		GameObject root = Node("Constractor", null, false);
		ConstractorController cc = ui.Controller = root.AddComponent<ConstractorController>();
		cc.airPlane = Node("AirPlane", root).transform;
		cc.saveButton = ui.Save = Node("BtnSave", root);
		cc.selectPlaneBodyTypeButton = ui.SelectType = Node("BtnSelectType", root);
		cc.treasureButton = ui.Treasure = Node("BtnTreasure", root);
		cc.treasureUI = ui.TreasureUI;

		// The parts table with its slot tabs (their button message calls LoadData with the tab).
		GameObject scroll = Node("Scroll", root);
		scroll.AddComponent<UIDraggablePanel>();
		GameObject table = Node("Table", scroll);
		table.AddComponent<UIGrid>();
		ui.Table = table.AddComponent<UIItemsTable>();
		// The slot template prefab has an icon, a background with four colour names, a count, a
		// description, a Use checkbox that starts unchecked with its label on the same object, and
		// a Combine button.
		ui.Table.element = Asset("PartSlot", slot =>
		{
			UIPlanePartSlot s = slot.AddComponent<UIPlanePartSlot>();
			s.icon = Node<UISprite>("Icon", slot);
			s.iconBg = Node<UISprite>("IconBg", slot);
			s.iconBgNames = new[] { "White", "Green", "Blue", "Purple" };
			s.count = Node<UILabel>("Count", slot);
			s.description = Node<UILabel>("Description", slot);
			s.useButton = Node<UICheckbox>("Use", slot);
			s.useButton.startsChecked = false;
			s.useLabel = s.useButton.gameObject.AddComponent<UILabel>();
			s.combineButton = Node("Combine", slot);
		}).transform;
		string[] tabs = { "1Header", "2Wing", "3Tail", "4Accessory" };
		// ConvertAll keeps the order of the tabs array, producing objects named, for example,
		// "2Wing_Button".
		ui.Tabs = Array.ConvertAll(tabs, name => Node(name + "_Button", root));
		// Every tab's click goes to the same table's LoadData, which receives the clicked tab
		// object.
		foreach (GameObject tab in ui.Tabs) UIEventListener.Get(tab).onClick = ui.Table.LoadData;

		// Plane type buttons (one per body) in a draggable list.
		GameObject types = Node("Types", root);
		types.AddComponent<UIDraggablePanel>();
		// Two buttons are built, with planeBodyId 0 and 1, each nested in an Item wrapper.
		// ui.Types holds the button objects, not the wrappers.
		ui.Types = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			PlaneTypeSelectButton type = Node<PlaneTypeSelectButton>("Type" + i, Node("Item" + i, types));
			type.buttonType = PlaneTypeSelectButtonType.Selectable;
			type.planeBodyId = i;
			type.sprite = type.gameObject.AddComponent<UISprite>();
			ui.Types[i] = type.gameObject;
		}

		ui.Paint = Node<PaintButton>("BtnPaint", root).gameObject;
		ui.Price = Node<UILabel>("Price", root);
		ui.Price.gameObject.AddComponent<PlanePriceLabel>();
		// Colors has its own flag off, so AirPlaneColors stays asleep when the root is turned on.
		GameObject colors = Node("Colors", root, false);
		colors.AddComponent<UIGrid>();
		ui.Colors = colors.AddComponent<AirPlaneColors>();
		ui.Colors.colorButtonPrefab = Asset("Color", c => { Node<UISprite>("Sprite", c); Node<UILabel>("Label", c); }).transform;

		ConstractorGuiding guide = Node<ConstractorGuiding>("Guide", root);
		guide.Button = Node("BtnGuide", root);
		guide.BG = ui.GuideBG = Node("GuideBG", root);
		ui.Guides = new[] { Node("Guide1", root), Node("Guide2", root), Node("Guide3", root) };
		// The guide list is built from ui.Guides, so both refer to the same three objects in the
		// same order.
		guide.Guides = new System.Collections.Generic.List<GameObject>(ui.Guides);
		root.SetActive(true);
	}

	/// <summary>A closed treasure panel (its root is the scene object that a last click closes)
	/// whose boxes give 100 coins or a Blue part, half and half.</summary>
	public static GameObject TreasurePanel(string name)
	{
		// The returned root is inactive and has no parent; its children are made active and wake
		// when the root is turned on.
		GameObject root = Node(name, null, false);
		TreasureController tc = Node<TreasureController>("Treasure", root);
		tc.TouchToOpen = Node("TouchToOpen", root);
		tc.treasureBoxParent = Node("BoxParent", root).transform;
		tc.itemSprite = Node<UISprite>("Item", root);
		// The tween starts disabled, so it does not play when the panel opens.
		tc.IconTweener = tc.itemSprite.gameObject.AddComponent<TweenScale>();
		tc.IconTweener.enabled = false;
		tc.treasureBox = Node("Box", root).transform;
		tc.treasureBox.gameObject.AddComponent<Animation>();
		tc.treasureBox.gameObject.AddComponent<SelfRotation>();
		tc.treasureEffect = Node("Effect", root);
		tc.treasureCountLabel = Node<UILabel>("Count", root);
		tc.iconBg = Node<UISprite>("IconBg", root);
		tc.iconBgNames = new[] { "White", "Green", "Blue", "Purple", "Coins" };
		tc.DescriptionLabel = Node<UILabel>("Description", root);
		// There is one coin entry and one part entry, each with 0.5, which is the half-and-half
		// split of the summary.
		tc.CoinsPencentage = new[] { new TreasureController.CoinTreasure { pencentage = 0.5f, coins = 100 } };
		tc.PartsQualityPencentage = new[] { new TreasureController.PartTreasure { pencentage = 0.5f, quality = InvGameItem.Quality.Blue } };
		return root;
	}

	/// <summary>Clicks the open treasure panel until every box is open.</summary>
	public static void OpenTreasures(GameObject panel)
	{
		// Without the include-inactive flag this finds the controller only while it is active, so
		// the panel must already be open.
		TreasureController tc = panel.GetComponentInChildren<TreasureController>();
		while (tc.treasureBoxLeft > 0)
		{
			// Each pass clicks the controller's own object and then runs two seconds of game time
			// before checking the remaining count again.
			tc.gameObject.SendMessage("OnClick");
			Engine.Run(2f);
		}
	}
}
