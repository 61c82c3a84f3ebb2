// Test support: the ad and store objects. The first scene holds ADManager (with its inspector's launch
// delay) and, kept beside it, PlayHaven's start-up with the no-stop placements, SponsorPay and the promo
// handler on its content requester; MainUI holds the bank's purchase board, its restore button and ad buttons.
using System;
using UnityEngine;
using PlayHaven;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	public const string AdsNoStopPlacement = "game_exit";
	public static GameObject AdsPromo;

	// The first scene; the start then goes to Loading (ADManager waits for it) as LoadingManager does.
	public static ADManager AdsFirst(int delayStart)
	{
		Install();
		Application.LoadLevel("Initialize");
		GameObject skills = new GameObject("SkillsDatabase");
		skills.AddComponent<SkillsDatabase>().skills = new TrainSkillModel[0];
		AdsMade("GamingController", go => {
			GamingController gc = go.AddComponent<GamingController>();
			gc.planePartsDatabase = PartsDatabase.Prefab();
			gc.skillsDatabase = Engine.MakePrefab(skills);
		});
		ADManager ads = null;
		AdsMade("ADManager", go => {
			ads = go.AddComponent<ADManager>();
			ads.delayStart = delayStart;
			go.AddComponent<PlayHavenInit>();
			go.AddComponent<PlayHavenNoStop>().noStopPlacements = new[] { AdsNoStopPlacement };
			go.AddComponent<SponsorPayInit>();
			go.AddComponent<AndroidBackKey>();
		});
		AdsPromo = AdsMade("AppGratis", go => {
			go.AddComponent<AppGratisHandler>();
			go.AddComponent<PlayHavenContentRequester>().placement = "promo";
		});
		Fill["MainUI"] = () => AdsMade("Bank", go => go.AddComponent<InitIapBoard>().playHavenIAPCoins = 300);
		Application.LoadLevel("Loading");
		Engine.Step();
		return ads;
	}

	// A button that asks PlayHaven for its placement's content when clicked.
	public static GameObject AdButton(string placement)
	{
		GameObject requester = AdsMade("Requester", go => go.AddComponent<PlayHavenContentRequester>().placement = placement);
		GameObject button = AdsMade("AdButton", go => go.AddComponent<PlayHavenContentRequest>().ContentRequesterPrefab = Engine.MakePrefab(requester));
		Engine.Step();
		return button;
	}

	// The menu's 3D camera with the hangar and bank points; Messenger's "UI3DCameraChange" moves it.
	public static void AdsMenuCamera()
	{
		AdsMade("UI3DCamera", go => {
			go.AddComponent<Camera>();
			UI3DCameraControl c = go.AddComponent<UI3DCameraControl>();
			c.UI2DCamera = go.camera;
			c.MainCameraPoint = new GameObject("Main").transform;
			c.UI3DCameraPoints = new[] { new GameObject("Hangar").transform, new GameObject("Bank").transform };
			c.UI2DPanels = c.UI2DPanels2 = new GameObject[0];
		});
		Engine.Step();
	}

	public static void AdsMoveMenu(UIIdentifier to)
	{
		Messenger.Broadcast<UIIdentifier, UIIdentifier[]>("UI3DCameraChange", to, null);
		Engine.RunUntil(() => UI3DCameraControl.CurrentUI == to && !UI3DCameraControl.IsUI3DCameraChanging, 300);
		Engine.Step();
	}

	// An object built inactive so that its fields are set before Awake, as a scene's are.
	static GameObject AdsMade(string name, Action<GameObject> build)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		build(go);
		go.SetActive(true);
		return go;
	}
}
