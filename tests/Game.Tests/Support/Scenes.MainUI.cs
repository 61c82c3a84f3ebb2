// Test support: the MainUI menu. The 3D camera with a point per screen (named as its UIIdentifier), a panel
// per screen with its UICameraEffect, the main panel's buttons and picture, the coins bar, the back key.
using UnityEngine;

public static partial class Scenes
{
	public static UI3DCameraControl MenuCamera;
	public static GameObject MainPanel;

	// The game's build order puts Initialize at 0 and MainUI at 1 (UI3DCameraAction and BackToMainUI read it).
	public static void BuildOrder()
	{
		if (Application.Levels.IndexOf("MainUI") == 1) return;
		Application.Levels.Remove("Initialize");
		Application.Levels.Remove("MainUI");
		Application.Levels.InsertRange(0, new[] { "Initialize", "MainUI" });
	}

	// The start from the first scene to MainUI, which gets the menu.
	public static void StartAtMainUI()
	{
		BuildOrder();
		First("MainUI");
		Fill["MainUI"] = MainUI;
		bool asked = false;
		Engine.RunUntil(() =>
		{
			if (!asked) asked = AnswerAlert(1) != null;
			return Application.loadedLevelName == "MainUI";
		}, 2000);
		Engine.Step(2);
	}

	public static void MainUI()
	{
		if (Online.Singleton == null) new GameObject("Online").AddComponent<Online>();
		if (CoinsBarController.BtnBuy == null) MenuCoinsBar();
		if (Object.FindObjectOfType(typeof(AndroidBackKey)) == null) new GameObject("AndroidBackKey").AddComponent<AndroidBackKey>();

		GameObject cam = new GameObject("UI3DCamera");
		cam.SetActive(false);
		cam.AddComponent<Camera>();
		MenuCamera = cam.AddComponent<UI3DCameraControl>();
		MenuCamera.UI2DCamera = new GameObject("UI2DCamera").AddComponent<Camera>();
		MenuCamera.MainCameraPoint = MenuPoint(UIIdentifier.Main, 0);
		cam.transform.position = MenuCamera.MainCameraPoint.position;
		cam.transform.rotation = MenuCamera.MainCameraPoint.rotation;
		MenuCamera.UI3DCameraPoints = new Transform[6];
		MenuCamera.UI2DPanels = new GameObject[6];
		MenuCamera.UI2DPanels2 = new GameObject[0];
		for (UIIdentifier id = UIIdentifier.Hangar; id <= UIIdentifier.Rank; id++)
		{
			MenuCamera.UI3DCameraPoints[(int)id] = MenuPoint(id, (int)id + 1);
			MenuCamera.UI2DPanels[(int)id] = MakeMenuPanel(id, id == UIIdentifier.Details ? UICameraEffectType.Scale
				: id == UIIdentifier.Constractor ? UICameraEffectType.Active : UICameraEffectType.Move);
		}

		// Main: a button per screen, the profile picture.
		MainPanel = MakeMenuPanel(UIIdentifier.Main, UICameraEffectType.Scale);
		for (UIIdentifier id = UIIdentifier.Hangar; id <= UIIdentifier.Rank; id++)
			MenuChild(MainPanel, "btn" + id).AddComponent<UI3DCameraAction>().UIID = id;
		GameObject image = MenuChild(MainPanel, "UserImage");
		image.SetActive(false);
		MenuChild(image, "Facebook").AddComponent<UITexture>();
		MenuChild(image, "GameCenter").AddComponent<UITexture>();
		MenuChild(image, "Default").AddComponent<UISprite>();
		image.AddComponent<UIUserImage>();
		image.SetActive(true);

		// Hangar: a back button, and the place of the coins bar whose buy button leads to the bank.
		GameObject hangar = MenuCamera.UI2DPanels[(int)UIIdentifier.Hangar];
		UI3DCameraAction back = MenuChild(hangar, "btnBack").AddComponent<UI3DCameraAction>();
		back.IsBack = true;
		back.UIID = UIIdentifier.Main;
		MenuCoinsBarPlace(hangar, UIIdentifier.Bank);

		// Constructor: its content shows when the camera arrives, and then the Constractor scene loads.
		GameObject content = MenuChild(MenuCamera.UI2DPanels[(int)UIIdentifier.Constractor], "Content");
		content.SetActive(false);
		content.AddComponent<UIJumpToConstractor>().tUIID = UIIdentifier.Constractor;
		MenuCamera.UI2DPanels[(int)UIIdentifier.Constractor].GetComponent<UICameraEffect>().target = content.transform;

		GameObject details = MenuCamera.UI2DPanels[(int)UIIdentifier.Details];
		details.SetActive(false);
		MenuCoinsBarPlace(details, UIIdentifier.Main);
		UIDetails ui = details.AddComponent<UIDetails>();
		ui.labMaxMeter = MenuChild(details, "MaxMeter").AddComponent<UILabel>();
		ui.labPlayTimes = MenuChild(details, "PlayTimes").AddComponent<UILabel>();
		ui.labMaxSpeed = ui.labBestScore = ui.labVictory = MenuChild(details, "Others").AddComponent<UILabel>();
		details.SetActive(true);

		cam.SetActive(true);
	}

	public static Transform MenuCameraPoint(UIIdentifier id)
	{
		return id == UIIdentifier.Main ? MenuCamera.MainCameraPoint : MenuCamera.UI3DCameraPoints[(int)id];
	}

	public static void MenuClick(UIIdentifier panel, string button)
	{
		MenuPanel(panel).transform.Find(button).gameObject.SendMessage("OnClick");
	}

	// The Gaming scene's pause button: leaving the app plays its tween, which shows the pause panel.
	public static GameObject PausePanel()
	{
		GameObject panel = new GameObject("PausePanel");
		panel.SetActive(false);
		panel.AddComponent<PauseWhenShow>();
		GameObject button = new GameObject("btnPause");
		UIButtonTween tween = button.AddComponent<UIButtonTween>();
		tween.tweenTarget = panel;
		tween.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
		button.AddComponent<PauseButton>();
		return panel;
	}

	public static GameObject MenuPanel(UIIdentifier id)
	{
		return id == UIIdentifier.Main ? MainPanel : MenuCamera.UI2DPanels[(int)id];
	}

	// The coins bar lives on from scene to scene; its buy button takes the shown screen's actions.
	static void MenuCoinsBar()
	{
		GameObject root = new GameObject("CoinsBar");
		root.SetActive(false);
		CoinsBarController bar = root.AddComponent<CoinsBarController>();
		bar.Panel = root.AddComponent<UIPanel>();
		bar.CoinBar = MenuChild(root, "Bar").transform;
		GameObject buy = MenuChild(bar.CoinBar.gameObject, "btnBuy");
		buy.AddComponent<UI3DCameraAction>();
		buy.AddComponent<BackToMainUI>();
		root.SetActive(true);
	}

	static void MenuCoinsBarPlace(GameObject panel, UIIdentifier buyLeadsTo)
	{
		GameObject place = MenuChild(panel, "CoinsBarPlace");
		place.SetActive(false);
		place.transform.localPosition = new Vector3(0, 300, 0);
		place.AddComponent<UI3DCameraAction>().UIID = buyLeadsTo;
		place.AddComponent<BackToMainUI>().enabled = false;
		place.AddComponent<ShowCoinsBarWhenEnable>();
		place.SetActive(true);
	}

	// Points on a circle, so that no path between two passes through a third.
	static Transform MenuPoint(UIIdentifier id, int n)
	{
		Transform t = new GameObject(id.ToString()).transform;
		float a = 45 * n * Mathf.Deg2Rad;
		t.position = new Vector3(10 * Mathf.Sin(a), 0, 10 * Mathf.Cos(a));
		t.eulerAngles = new Vector3(0, 45 * n + 180, 0);
		return t;
	}

	static GameObject MakeMenuPanel(UIIdentifier id, UICameraEffectType type)
	{
		GameObject panel = new GameObject("Panel" + id);
		UICameraEffect effect = panel.AddComponent<UICameraEffect>();
		effect.UIID = id;
		effect.type = type;
		effect.deltaV = new Vector3(0, -500, 0);
		return panel;
	}

	static GameObject MenuChild(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
