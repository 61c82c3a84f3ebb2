using UnityEngine;
using Xunit;

// Audio and settings; the MainUI menu (Support/Scenes.MainUI.cs) and the pause panel.
public class AudioAndMenuTests
{
	static AudioClip Clip(string name) { return new AudioClip { name = name, length = 5 }; }

	static GameObject With<T>(string name, System.Action<T> set) where T : Component
	{
		// Added while inactive, so the component's OnEnable runs only at SetActive(true), after
		// set has filled its fields.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		set(go.AddComponent<T>());
		go.SetActive(true);
		return go;
	}

	[Fact]
	public void MusicFadesInIsMuffledAndFollowsTheSliderWhileEffectsPlayAndStop()
	{
		GameRun.Fresh();
		AudioClip menu = Clip("Menu"), race = Clip("Race"), engine = Clip("Engine"), click = Clip("Click");
		With<PlayAudioOnEnable>("Screen", p => { p.isMusic = true; p.audioClip = menu; });
		// The music source sits on the MusicManager object brought up by the first music play; it
		// starts silent and fades in.
		AudioSource music = ((Component)Object.FindObjectOfType(typeof(MusicManager))).GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.clip == menu && music.volume == 0f);
		// 1.4 s is enough for the fade to reach full volume.
		Engine.Run(1.4f);
		Assert.Equal(1f, music.volume);

		// A panel muffles the music with both filters while it is shown.
		AudioHighPassFilter high = music.GetComponent<AudioHighPassFilter>();
		AudioLowPassFilter low = music.GetComponent<AudioLowPassFilter>();
		Assert.False(high.enabled);
		GameObject popup = With<EnableFilterOnEnable>("Popup", f => f.enableFilterOnEnable = true);
		// 1.1 s lets both filters switch on, each cut at 5000.
		Engine.Run(1.1f);
		Assert.True(high.enabled && low.enabled && high.cutoffFrequency == 5000f && low.cutoffFrequency == 5000f);
		popup.SetActive(false);
		Engine.Run(1.1f);
		Assert.False(high.enabled || low.enabled);

		// Another tune fades the first one out, then starts.
		AudioController.PlayMusic(race, 1f, 1.2f, false);
		// One frame in, the old clip is still the one playing while it fades out.
		Engine.Step();
		Assert.Same(menu, music.clip);
		Engine.Run(0.5f);
		// The 1.2 passed to PlayMusic shows up as the pitch.
		Assert.True(music.clip == race && music.pitch == 1.2f);

		// The settings slider sets the music volume, kept for the next run.
		GameObject slider = new GameObject("MusicVolume");
		slider.AddComponent<UISlider>();
		slider.AddComponent<UIMusicVolume>();
		slider.GetComponent<UISlider>().sliderValue = 0.5f;
		// The slider sets the volume at once, with no frame run.
		Assert.Equal(0.5f, music.volume);
		AudioController.PlayMusic(menu, 0.6f, 1f, false);                    // a new tune fades in to its own volume
		Engine.Run(1f);
		// Worked number: the tune's own 0.6 times the slider's 0.5 gives 0.3, compared to three
		// decimals.
		Assert.Equal(0.3f, music.volume, 3);

		// Effects: a looping one stops with its object, a one-shot one plays once.
		GameObject engineSound = With<PlayAudioOnEnable>("Engine", p => { p.audioClip = engine; p.loopEffect = true; });
		AudioSource loop = AudioController.PlayEffect(engine, true);
		Assert.True(loop.isPlaying && loop.loop);
		engineSound.SetActive(false);
		// Turning the effect's object off stops the looping source it started.
		Assert.False(loop.isPlaying);
		// A one-shot effect returns no source; it is found as lastOneShot on one of the sources
		// beside the loop.
		Assert.Null(AudioController.PlayEffect(click));
		Assert.Contains(loop.GetComponents<AudioSource>(), s => s.lastOneShot == click);
		Assert.Empty(Engine.Exceptions);
		GameRun.Restart();
		// The slider's 0.5 survived the restart.
		Assert.Equal(0.5f, Gobal.MusicVolume);
	}

	// Runs until the camera rests at the last screen; gives each screen's point its nearest distance on the way.
	static float[] Track(params UIIdentifier[] ids)
	{
		float[] nearest = new float[ids.Length];
		// MaxValue so the first Min takes the real distance.
		for (int i = 0; i < ids.Length; i++) nearest[i] = float.MaxValue;
		Engine.RunUntil(() =>
		{
			for (int i = 0; i < ids.Length; i++)
				nearest[i] = Mathf.Min(nearest[i], (Scenes.MenuCamera.transform.position - Scenes.MenuCameraPoint(ids[i]).position).magnitude);
			// Stops only when the last screen is current and the camera has stopped moving; the
			// RunUntil result is not checked here.
			return UI3DCameraControl.CurrentUI == ids[ids.Length - 1] && !UI3DCameraControl.IsUI3DCameraChanging;
		}, 300);
		return nearest;
	}

	[Fact]
	public void MenuCameraMovesToAScreenWithItsPanelAndCoinsBar()
	{
		GameRun.Fresh();
		Scenes.StartAtMainUI();
		GameObject hangar = Scenes.MenuPanel(UIIdentifier.Hangar);
		// Before the click neither the hangar panel nor the coins bar is shown.
		Assert.False(hangar.activeSelf || CoinsBarController.IsActived);
		Scenes.MenuClick(UIIdentifier.Main, "btnHangar");
		Engine.Run(2.1f);
		Transform cam = Scenes.MenuCamera.transform, point = Scenes.MenuCameraPoint(UIIdentifier.Hangar);
		Assert.Equal(UIIdentifier.Hangar, UI3DCameraControl.CurrentUI);
		// Both position and facing must match the screen's point within 0.01.
		Assert.True((cam.position - point.position).magnitude < 0.01f && (cam.forward - point.forward).magnitude < 0.01f);
		Assert.True(hangar.activeSelf && hangar.transform.localPosition == Vector3.zero);
		Assert.False(Scenes.MainPanel.activeSelf);

		// The coins bar shows at the screen's place; its buy button leads where the screen says.
		Assert.True(CoinsBarController.IsActived);
		// For the Hangar screen the buy button sits at height 300.
		Assert.Equal(new Vector3(0, 300, 0), CoinsBarController.BtnBuy.transform.parent.localPosition);
		CoinsBarController.BtnBuy.SendMessage("OnClick");
		Engine.Run(2.1f);
		Assert.Equal(UIIdentifier.Bank, UI3DCameraControl.CurrentUI);
		Assert.True(Scenes.MenuPanel(UIIdentifier.Bank).activeSelf);
		// Leaving Hangar hides its panel and the coins bar.
		Assert.False(hangar.activeSelf || CoinsBarController.IsActived);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CameraPassesThroughTheGivenScreensAndIgnoresAChangeOnTheWay()
	{
		GameRun.Fresh();
		Scenes.StartAtMainUI();
		// Unknown in the middle of PassBy; the camera still reaches Hangar, Bank and then Rank.
		Scenes.MainPanel.transform.Find("btnRank").GetComponent<UI3DCameraAction>().PassBy =
			new[] { UIIdentifier.Hangar, UIIdentifier.Unknown, UIIdentifier.Bank };
		Scenes.MenuClick(UIIdentifier.Main, "btnRank");
		Engine.Step(3);
		// Clicked three frames into the move, while the camera is still on its way.
		Scenes.MenuClick(UIIdentifier.Main, "btnOnline");
		float[] nearest = Track(UIIdentifier.Hangar, UIIdentifier.Online, UIIdentifier.Bank, UIIdentifier.Rank);
		// The Online point is never come near (over 1 away), so the change was ignored.
		Assert.True(nearest[0] < 0.01f && nearest[2] < 0.01f && nearest[3] < 0.01f && nearest[1] > 1f);
		Assert.Empty(Engine.Exceptions);
	}

	static void BackKey()
	{
		Input.PressKey(KeyCode.Escape);
		// A frame between press and release so the press is seen.
		Engine.Step();
		Input.ReleaseKey(KeyCode.Escape);
		Engine.Step();
	}

	[Fact]
	public void BackKeyRunsTheTopHandlerKeepsItWhileTheCameraMovesAndQuitsOnlyAfterYes()
	{
		GameRun.Fresh();
		Scenes.StartAtMainUI();
		Scenes.MenuClick(UIIdentifier.Main, "btnHangar");
		Track(UIIdentifier.Hangar);
		int handlers = AndroidBackKey.Back.Count;
		Assert.True(handlers > 0);
		CoinsBarController.BtnBuy.SendMessage("OnClick");
		BackKey();
		// A back press while the camera heads for Bank leaves the handler stack as it was.
		Assert.Equal(handlers, AndroidBackKey.Back.Count);
		Track(UIIdentifier.Bank);
		BackKey();
		// Once at Bank, back pops the last handler and heads for Main.
		Assert.Empty(AndroidBackKey.Back);
		Track(UIIdentifier.Main);
		Assert.Null(UIAlert.Current);

		BackKey();
		// With no handler left, back asks to quit; answer 1 keeps the app running, answer 0 quits.
		Assert.Equal("Quit", Scenes.AnswerAlert(1));
		Assert.False(Application.QuitCalled);
		BackKey();
		Assert.Equal("Quit", Scenes.AnswerAlert(0));
		Assert.True(Application.QuitCalled);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ConstructorScreenLoadsItsSceneAndItsBackButtonReturnsToMainUIThroughTheGivenScreens()
	{
		GameRun.Fresh();
		Scenes.StartAtMainUI();
		// Built when Constractor loads: a back button from Constractor that returns by way of
		// Hangar.
		Scenes.Fill["Constractor"] = () =>
		{
			BackToMainUI back = new GameObject("btnBack").AddComponent<BackToMainUI>();
			back.oUIID = UIIdentifier.Constractor;
			back.tUIID = UIIdentifier.Hangar;
		};
		Scenes.MenuClick(UIIdentifier.Main, "btnConstractor");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Constractor", 200));
		// The level loaded just before Constractor was Loading.
		Assert.Equal("Loading", Scenes.Loaded[Scenes.Loaded.Count - 2]);

		GameObject.Find("btnBack").SendMessage("OnClick");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainUI", 200));
		float[] nearest = Track(UIIdentifier.Constractor, UIIdentifier.Hangar);
		Assert.True(nearest[0] < 0.01f && nearest[1] < 0.01f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DetailsScreenShowsThePlayersBestValuesAndTheProfilePictureCycles()
	{
		GameRun.Fresh();
		// A sign-in picture for the local user, so the GameCenter texture has something to show.
		Social.localUserStandIn.image = new Texture2D(256, 256);
		Scenes.StartAtMainUI();
		Transform image = Scenes.MainPanel.transform.Find("UserImage");
		System.Func<string> shown = () => (image.Find("Facebook").GetComponent<UITexture>().enabled ? "F" : "")
			+ (image.Find("GameCenter").GetComponent<UITexture>().enabled ? "G" : "")
			+ (image.Find("Default").GetComponent<UISprite>().enabled ? "D" : "");
		string seen = shown();
		for (int i = 0; i < 3; i++)
		{
			image.SendMessage("OnClick");
			seen += shown();
		}
		// Trace: G at first, then G, D, G after the three clicks.
		Assert.Equal("GGDG", seen);   // no Facebook picture: the click goes on to the next

		// Values set before the screen opens are what its labels show.
		PlayerDetails.MaxMeter = 1200;
		PlayerDetails.PlayTimes = 7;
		Scenes.MenuClick(UIIdentifier.Main, "btnDetails");
		Track(UIIdentifier.Details);
		GameObject details = Scenes.MenuPanel(UIIdentifier.Details);
		Assert.Equal("1200", details.transform.Find("MaxMeter").GetComponent<UILabel>().text);
		Assert.Equal("7", details.transform.Find("PlayTimes").GetComponent<UILabel>().text);
		CoinsBarController.BtnBuy.SendMessage("OnClick");
		Engine.Run(0.6f);
		// The buy button leaves Details; 0.6 s is enough for the panel to hide.
		Assert.False(details.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LeavingTheAppDuringARunShowsThePausePanelWhichFreezesTime()
	{
		GameRun.Fresh();
		Scenes.StartGaming();
		GameObject panel = Scenes.PausePanel();
		// As when the app loses focus.
		Engine.Pause(true);
		Assert.True(panel.activeSelf && Time.timeScale == 0f);
		Assert.False(GamingManager.manager.WarningAudio.enabled);
		float z = GamingManager.Plane.position.z;
		Engine.Step(10);
		// Ten frames with time frozen leave the plane where it was.
		Assert.Equal(z, GamingManager.Plane.position.z);
		Time.timeScale = 1;
		Engine.Step();
		// While the panel shows, a time scale set back to 1 is reset to 0 on the next frame.
		Assert.Equal(0f, Time.timeScale);

		panel.SetActive(false);
		// Hiding the panel restores time and the warning audio, and the plane flies on.
		Assert.True(Time.timeScale == 1f && GamingManager.manager.WarningAudio.enabled);
		Engine.Step(3);
		Assert.True(GamingManager.Plane.position.z > z);
		Assert.Empty(Engine.Exceptions);
	}
}
