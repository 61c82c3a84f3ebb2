/*
 * Writes values through GamingController, PlayerDetails, xDataPrefs and HashPrefs, then reads them
 * back after GameRun.Restart or in a new data folder. GameRun.Fresh returns the folder it sets up,
 * and Scenes.SaveManagers is called again after each start before anything is read. Files under
 * DAT are also read directly with xDataFactory, keyed by SystemInfo.deviceUniqueIdentifier.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Save data through xDataPrefs, PlayerDetails and HashPrefs, across runs of the engine.
public class SaveDataTests
{
	[Fact]
	public void DocumentHangarsAndDetailsComeBackInTheNextRun()
	{
		GameRun.Fresh();
		Scenes.SaveManagers();
		GamingController.Document.GoldCoins = 1234;
		GamingController.Document.EXP = 600f;
		GamingController.Document.skillLevels[2] = 3;
		GamingController.SaveUserDocument();
		GamingController.PlaneHangarModel[0].PlaneMaterialID = 2;
		GamingController.SavePlaneHangarModels();
		PlayerDetails.BestScore = 900;
		PlayerDetails.PlayTimes = 4;

		GameRun.Restart();
		Scenes.SaveManagers();
		UserDocument doc = GamingController.Document;
		Assert.Equal(1234, doc.GoldCoins);
		Assert.Equal(600f, doc.EXP);
		// 600 EXP reads back as level 2.
		Assert.Equal(2, doc.Level);
		Assert.Equal(3, doc.skillLevels[2]);
		// A skill that was never set stays 0.
		Assert.Equal(0, doc.skillLevels[0]);
		HangarModel hangar = GamingController.PlaneHangarModel[0];
		Assert.Equal(2, hangar.PlaneMaterialID);
		// Only the material was set here. The part id 65541 and IsUsingForPlay are what slot 0 has
		// otherwise, and slot 1 stays null.
		Assert.Equal(65541, hangar.PlaneParts[0].partID);
		Assert.True(hangar.IsUsingForPlay);
		Assert.Null(GamingController.PlaneHangarModel[1]);
		Assert.Equal(900, PlayerDetails.BestScore);
		Assert.Equal(4, PlayerDetails.PlayTimes);
		Assert.Empty(Engine.Exceptions);
	}

	// Files are written when the app pauses, and only the device that wrote them takes them back.
	[Fact]
	public void SavesAreWrittenOnPauseAndBoundToTheDevice()
	{
		string dir = GameRun.Fresh();
		Scenes.SaveManagers();
		GamingController.Document.GoldCoins = 500;
		GamingController.SaveUserDocument();
		PlayerDetails.MaxMeter = 70;
		// MaxMeter gets no save call of its own, so the direct xDataFactory read after the pause
		// checks what the pause wrote.
		Engine.Pause(true);
		Assert.Equal(70, new xDataFactory("Details", SystemInfo.deviceUniqueIdentifier).Get("MaxMeter", 0));

		string other = GameRun.Fresh();   // the files copied to another device: a new data folder has its own id
		Directory.CreateDirectory(Path.Combine(other, "DAT"));
		foreach (string file in Directory.GetFiles(Path.Combine(dir, "DAT")))
			File.Copy(file, Path.Combine(other, "DAT", Path.GetFileName(file)), true);
		// Read under the new folder's id, the copied data is not taken. MaxMeter is 0 and coins
		// are 100, the amount a fresh run starts with.
		Scenes.SaveManagers();
		Assert.Equal(0, PlayerDetails.MaxMeter);
		Assert.Equal(100, GamingController.Document.GoldCoins);
	}

	// A class value is refused by Set (classes go through SetClassInstance); the plain values still save.
	[Fact]
	public void SetRefusesAClassValueAndThePlainValuesStillSave()
	{
		GameRun.Fresh();
		Scenes.SaveManagers();
		xDataPrefs.Set("Notes", "count", 3);
		// Set returns -1 for the class value. The count set before it is still written by Save.
		int stored = xDataPrefs.Set("Notes", "hangar", new HangarModel());
		xDataPrefs.Save("Notes");
		Assert.Equal(-1, stored);
		Assert.Equal(3, new xDataFactory("Notes", SystemInfo.deviceUniqueIdentifier).Get("count", 0));
	}

	[Fact]
	public void DetailsKeepBestValuesAndHashPrefsRefusesChangedValues()
	{
		GameRun.Fresh();
		Scenes.SaveManagers();
		// BestScore and MaxSpeed keep the higher of the two values, while OnlineWinTimes takes the
		// last one. The one new best makes exactly one new_high_score request.
		PlayerDetails.BestScore = 300;
		PlayerDetails.BestScore = 200;
		PlayerDetails.MaxSpeed = 40;
		PlayerDetails.MaxSpeed = 30;
		PlayerDetails.OnlineWinTimes = 5;
		PlayerDetails.OnlineWinTimes = 2;
		Assert.Equal(300, PlayerDetails.BestScore);
		Assert.Equal(40, PlayerDetails.MaxSpeed);
		Assert.Equal(2, PlayerDetails.OnlineWinTimes);
		Assert.Single(PlayHavenStandIn.Requests, r => r.placement == "new_high_score");

		HashPrefs.SetInt("coins", 77);
		HashPrefs.SetFloat("speed", 1.5f);
		HashPrefs.SetString("name", "pilot");
		GameRun.Restart();
		Assert.Equal(77, HashPrefs.GetInt("coins"));
		Assert.Equal(1.5f, HashPrefs.GetFloat("speed"));
		Assert.Equal("pilot", HashPrefs.GetString("name"));
		// Writing the raw __pref__ entries straight into PlayerPrefs makes HashPrefs read
		// defaults: 0 for the int and null for the string, the same as for a key never set.
		PlayerPrefs.SetInt("__pref__coins", 99999);
		PlayerPrefs.SetString("__pref__name", "cheat");
		Assert.Equal(0, HashPrefs.GetInt("coins"));
		Assert.Null(HashPrefs.GetString("name"));
		Assert.Equal(0, HashPrefs.GetInt("never"));
	}
}
