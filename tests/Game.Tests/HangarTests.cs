using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The hangar racks, the constructor and training.
public class HangarTests
{
	static UserDocument Doc { get { return GamingController.Document; } }

	static HangarModel[] SavedHangars()
	{
		return xDataPrefs.GetClassInstance<HangarModel[]>("Hangars");
	}

	[Fact]
	public void RacksChooseThePlaneAndBuyARack()
	{
		GameRun.Fresh();
		Scenes.HangarStart();
		Scenes.HangarUI ui = Scenes.Hangar;
		Assert.Equal(2, UIRackManager.RackNum);
		Assert.Equal(1, UIRackManager.CurrentRack);
		Assert.Equal(0, GamingController.CurrentPlayUsingPlane);

		// To the buy rack; 100 coins do not buy the second rack (600): the bank is offered.
		UIIdentifier bank = UIIdentifier.Unknown;
		Messenger.AddListener<UIIdentifier, UIIdentifier[]>("UI3DCameraChange", (id, passBy) => bank = id);
		ui.Up.SendMessage("OnClick");
		Engine.Run(1.2f);
		Assert.Equal(0, UIRackManager.CurrentRack);
		Assert.True(ui.Buy.activeSelf);
		ui.Buy.SendMessage("OnClick");
		Assert.Equal("BuyHangarRack", Scenes.AnswerAlert(0));
		Assert.Equal("BuyMoreCoins", Scenes.AnswerAlert(0));
		Assert.Equal(UIIdentifier.Bank, bank);
		Assert.Equal(100, Doc.GoldCoins);

		Doc.GoldCoins = 1000;
		ui.Buy.SendMessage("OnClick");
		Scenes.AnswerAlert(0);
		Engine.Run(1f);
		Assert.Equal(400, Doc.GoldCoins);
		Assert.Equal(3, UIRackManager.RackNum);
		Assert.Equal(2, UIRackManager.CurrentRack);
		Assert.Equal(1, GamingController.CurrentPlayUsingPlane);
		HangarModel[] saved = SavedHangars();
		Assert.Equal(-1, saved[1].PlaneBodyID);
		Assert.True(saved[1].IsUsingForPlay);
		Assert.False(saved[0].IsUsingForPlay);
		Assert.False(ui.StartPlay.activeSelf);

		// Down twice wraps over the buy rack back to the first plane.
		ui.Down.SendMessage("OnClick");
		Engine.Run(1.2f);
		ui.Down.SendMessage("OnClick");
		Engine.Run(1.2f);
		Assert.Equal(1, UIRackManager.CurrentRack);
		Assert.Equal(0, GamingController.CurrentPlayUsingPlane);
		Assert.True(ui.StartPlay.activeSelf);
		Assert.Empty(Engine.Exceptions);

		// A new run rebuilds the planes from the saved models: the chosen one, its four parts shown.
		GameRun.Restart();
		Scenes.HangarStart();
		Assert.Equal(3, UIRackManager.RackNum);
		Assert.Equal(1, UIRackManager.CurrentRack);
		GameObject plane = GamingController.PlaneHangars[0];
		Assert.Equal(new[] { 65541, 65551, 65547, 65555 }, System.Array.ConvertAll(GamingController.PlaneHangarModel[0].PlaneParts, p => p.partID));
		Assert.Equal(5, plane.GetComponentsInChildren<MeshRenderer>(true).Length);
		Assert.Null(GamingController.PlaneHangars[1]);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RackPointsFollowARackCountThatDrops()
	{
		GameRun.Fresh();
		Scenes.HangarStart();
		Assert.Equal(2, Whites().Length);
		UIRackManager.RackNum = 1;
		Assert.Single(Whites());
		Assert.Empty(Engine.Exceptions);
	}

	static Transform[] Whites()
	{
		return System.Array.FindAll(UIRackPoints.Singleton.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("WhitePoint"));
	}

	[Fact]
	public void PreviewsForMoreStoredHangarsThanTheMaximumAndCombinedBodies()
	{
		// A stored array longer than MaxPlaneHangarModel (3) still gets a preview per hangar.
		GameRun.Fresh();
		Scenes.HangarStart();
		HangarModel first = SavedHangars()[0];
		xDataPrefs.SetClassInstance<HangarModel[]>("Hangars", new[] { first, null, null, first });
		GameRun.Restart();
		Scenes.HangarStart();
		Assert.NotNull(GamingController.PlaneHangars[3]);
		Assert.Empty(Engine.Exceptions);

		// Combining a body's meshes removes every child, not every other one.
		GameObject body = new GameObject("Body");
		for (int i = 0; i < 3; i++)
			new GameObject("Part" + i).AddComponent<MeshFilter>().transform.parent = body.transform;
		GamingController.CombineMeshAndMaterial(body, new Material((Shader)null));
		Assert.Equal(0, body.transform.childCount);
	}

	[Fact]
	public void EachQualityGetsItsOwnStats()
	{
		InvBaseItem header = new InvBaseItem();
		header.stats.Add(new InvStat { id = InvStat.Identifier.PlaneBaseSpeed, amount = 1 });
		List<InvStat> purple = new InvGameItem(1, header) { quality = InvGameItem.Quality.Purple }.CalculateStats();
		List<InvStat> white = new InvGameItem(1, header) { quality = InvGameItem.Quality.White }.CalculateStats();
		Assert.Equal(1.5f, purple[0].amount);
		Assert.Equal(0f, white[0].amount);
		Assert.Equal(1f, header.stats[0].amount);
	}

	static List<PlanePartModel> SavedParts()
	{
		return xDataPrefs.GetClassInstance<List<PlanePartModel>>("PlaneParts");
	}

	static int Owned(int id, InvGameItem.Quality q)
	{
		PlanePartModel m = SavedParts().Find(p => p.partID == id && p.quanlty == q);
		return m == null ? 0 : m.count;
	}

	// The player owns six White headers 65540 (the defaults give one) and 1000 coins, then opens
	// the Constractor scene.
	static Scenes.ConstractorUI OpenConstractor(int headers = 6)
	{
		GameRun.Fresh();
		Scenes.HangarStart();
		SavedParts().Find(p => p.partID == 65540).count = headers;
		Doc.GoldCoins = 1000;
		Scenes.ThroughLoading("Constractor");
		return Scenes.Constractor;
	}

	static GameObject Slot(Scenes.ConstractorUI ui, string name)
	{
		Transform t = ui.Table.transform.Find(name);
		return t != null && t.gameObject.activeSelf ? t.gameObject : null;
	}

	[Fact]
	public void ConstructorCombinesEquipsPaintsAndSaves()
	{
		Scenes.ConstractorUI ui = OpenConstractor();
		Assert.Equal(3f, PlaneProperties.BasePlaneSpeed);
		ui.Tabs[0].SendMessage("OnClick");
		Engine.Step(2);
		Assert.NotNull(Slot(ui, "White Part5"));   // on the plane

		// Five White headers combine into a Green one.
		Slot(ui, "White Part4").transform.Find("Combine").gameObject.SendMessage("OnClick");
		Assert.Equal("CombineParts", Scenes.AnswerAlert(0));
		Engine.Step(2);
		Assert.Equal(1, Owned(65540, InvGameItem.Quality.White));
		Assert.Equal(1, Owned(65540, InvGameItem.Quality.Green));

		// Equipping it replaces the header on the saved plane; the plane's base speed rises.
		Slot(ui, "Green Part4").transform.Find("Use").gameObject.SendMessage("OnClick");
		Engine.Step(2);
		PlanePartModel header = SavedHangars()[0].PlaneParts[0];   // saved in slot order, the header first
		Assert.Equal(65540, header.partID);
		Assert.Equal(InvGameItem.Quality.Green, header.quanlty);
		Assert.Equal(0, Owned(65540, InvGameItem.Quality.Green));
		Assert.Equal(1, Owned(65541, InvGameItem.Quality.White));   // the header that came off is owned again
		Assert.Equal(3.5f, PlaneProperties.BasePlaneSpeed);

		// Paint with the next colour (100 coins) and save after the confirm.
		ui.Paint.SendMessage("OnClick");
		Assert.Equal("100", ui.Price.text);
		ui.Save.SendMessage("OnClick");
		Assert.Equal("PaintPlane", Scenes.AnswerAlert(0));
		Assert.Equal(900, Doc.GoldCoins);
		Assert.Equal(1, SavedHangars()[0].PlaneMaterialID);
		Assert.Equal("Using", ui.Price.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ConstructorRules()
	{
		Scenes.ConstractorUI ui = OpenConstractor(4);
		ui.Tabs[0].SendMessage("OnClick");
		Engine.Step(2);

		// Combining needs five of one quality.
		Slot(ui, "White Part4").transform.Find("Combine").gameObject.SendMessage("OnClick");
		Scenes.AnswerAlert(0);
		Assert.Equal("NotEnoughParts", Scenes.AnswerAlert(0));
		Assert.Equal(4, Owned(65540, InvGameItem.Quality.White));
		Assert.Equal(0, Owned(65540, InvGameItem.Quality.Green));

		// Unequipping takes the part off the saved plane and back to the owned parts.
		Slot(ui, "White Part5").transform.Find("Use").gameObject.SendMessage("OnClick");
		Engine.Step(2);
		Assert.Equal(3, SavedHangars()[0].PlaneParts.Length);
		Assert.DoesNotContain(SavedHangars()[0].PlaneParts, p => p.partID == 65541);
		Assert.Equal(1, Owned(65541, InvGameItem.Quality.White));

		// Another body: the old parts go back to the owned parts, the plane has none.
		ui.SelectType.SendMessage("OnClick");
		ui.Types[1].SendMessage("OnClick");
		Engine.Step(2);
		Assert.Equal(1, SavedHangars()[0].PlaneBodyID);
		Assert.Empty(SavedHangars()[0].PlaneParts);
		Assert.Equal(1, Owned(65551, InvGameItem.Quality.White));
		Assert.Equal(2, ConstractorController.CurrentDatabaseID);

		// The colour list shows each paint's price; a paint the coins do not cover offers the bank.
		ui.Colors.gameObject.SetActive(true);
		Transform[] colors = System.Array.FindAll(ui.Colors.GetComponentsInChildren<Transform>(), t => t.parent == ui.Colors.transform);
		Assert.Equal(new[] { "Free", "100", "200" }, System.Array.ConvertAll(colors, t => t.GetComponentInChildren<UILabel>().text));
		colors[2].Find("Sprite").gameObject.SendMessage("OnClick");
		Assert.Equal("200", ui.Price.text);
		Doc.GoldCoins = 50;
		ui.Save.SendMessage("OnClick");
		Assert.Equal("BuyMoreCoins", Scenes.AnswerAlert(0));
		Assert.Equal(UIIdentifier.Bank, UI3DCameraControl.tUIID);
		Scenes.ThroughLoading("MainUI");
		Assert.Equal(0, SavedHangars()[0].PlaneMaterialID);
		Assert.Equal(50, Doc.GoldCoins);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ConstructorGuidePagesShowOnceARunInTheFirstThreeRuns()
	{
		GameRun.Fresh();
		Scenes.HangarStart();
		Scenes.ThroughLoading("Constractor");
		Scenes.ConstractorUI ui = Scenes.Constractor;
		Assert.True(ui.Guides[0].activeSelf && ui.GuideBG.activeSelf);
		ui.GuideBG.SendMessage("OnClick");
		Assert.True(ui.Guides[1].activeSelf);
		Assert.False(ui.Guides[0].activeSelf);
		ui.GuideBG.SendMessage("OnClick");
		ui.GuideBG.SendMessage("OnClick");
		Assert.False(ui.GuideBG.activeSelf || ui.Guides[2].activeSelf);

		// Not again in this run; once in each of the next two runs; then never.
		Scenes.ThroughLoading("MainUI");
		Scenes.ThroughLoading("Constractor");
		Assert.False(Scenes.Constractor.GuideBG.activeSelf);
		for (int run = 2; run <= 4; run++)
		{
			GameRun.Restart();
			Scenes.HangarStart();
			Scenes.ThroughLoading("Constractor");
			Assert.Equal(run <= 3, Scenes.Constractor.GuideBG.activeSelf);
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TrainingUpgradesASkill()
	{
		GameRun.Fresh();
		Scenes.HangarStart();
		UiTrainSkillElement magnet = System.Array.Find(Scenes.Hangar.Training.GetComponentsInChildren<UiTrainSkillElement>(), e => e.Skill.skillType == InvStat.Identifier.MagnetTime);
		Assert.Equal(6f, PlaneProperties.CoinsMagnetDuration);
		Assert.Equal("100", magnet.price.GetComponentInChildren<UILabel>().text);

		magnet.upgradeButton.SendMessage("OnClick");
		Engine.Step();
		Assert.Equal(0, Doc.GoldCoins);
		Assert.Equal(6.6f, PlaneProperties.CoinsMagnetDuration, 4);
		Assert.Equal("200", magnet.price.GetComponentInChildren<UILabel>().text);

		// The next level costs 200: the bank is offered.
		UIIdentifier bank = UIIdentifier.Unknown;
		Messenger.AddListener<UIIdentifier, UIIdentifier[]>("UI3DCameraChange", (id, passBy) => bank = id);
		magnet.upgradeButton.SendMessage("OnClick");
		Assert.Equal("BuyMoreCoins", Scenes.AnswerAlert(0));
		Assert.Equal(UIIdentifier.Bank, bank);

		GameRun.Restart();
		Scenes.HangarStart();
		Assert.Equal(1, Doc.skillLevels[(int)InvStat.Identifier.MagnetTime]);
		Assert.Equal(6.6f, PlaneProperties.CoinsMagnetDuration, 4);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PlaneValuesSumPartsAndSkills()
	{
		GameRun.Fresh();
		Scenes.HangarStart();
		foreach (PlanePartModel part in GamingController.PlaneHangarModel[0].PlaneParts)
			part.quanlty = InvGameItem.Quality.Purple;
		GamingController.SavePlaneHangarModels();
		GameRun.Restart();
		Scenes.HangarStart();
		Doc.skillLevels[(int)InvStat.Identifier.MagnetTime] = 2;
		Doc.skillLevels[(int)InvStat.Identifier.GoldCoinPencentage] = 1;
		Doc.skillLevels[(int)InvStat.Identifier.HeadStartPrice] = 3;
		GamingController.SaveUserDocument();
		Engine.Step();

		Assert.Equal(4.5f, PlaneProperties.BasePlaneSpeed, 4);            // 3 + 1.5 (header)
		Assert.Equal(10.8f, PlaneProperties.CoinsMagnetDuration, 4);      // (6 + 3 wing) x 1.2
		Assert.Equal(9f, PlaneProperties.ShieldDuration, 4);              // (6 + 3 tail) x 1
		Assert.Equal(0.22f, PlaneProperties.GoldCoinPencentage, 4);       // (0.1 + 0.1 accessory) x 1.1
		Assert.Equal(245, PlaneProperties.HeadStartPrice);                // 350 x 0.7
		Assert.Equal(150, PlaneProperties.RevivePrice(150));
		Assert.Equal(1f, PlaneProperties.MultiplyMeters);
		Assert.Empty(Engine.Exceptions);
	}
}
