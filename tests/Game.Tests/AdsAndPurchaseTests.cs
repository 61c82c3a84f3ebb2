using System.Linq;
using UnityEngine;
using Xunit;

// Ads and in-app purchase on the ad and store stand-ins.
public class AdsAndPurchaseTests
{
	static int Coins { get { return GamingController.Document.GoldCoins; } }

	static void Load(string level)
	{
		Application.LoadLevel(level);
		Engine.Step(2);
	}

	// A new device: GameRun.Fresh starts the app as a new process would, on a new, empty data folder.
	static ADManager Fresh(int delayStart)
	{
		GameRun.Fresh();
		return Scenes.AdsFirst(delayStart);
	}

	static string LastPlacement { get { return PlayHavenStandIn.Requests.Count == 0 ? null : PlayHavenStandIn.Requests.Last().placement; } }

	[Fact]
	public void BannerPerSceneRewardsAddCoinsAndThePromoStopsAds()
	{
		ADManager ads = Fresh(1);
		Assert.False(AdMobManager.BannerShown);
		Load("MainUI");
		Assert.True(AdMobManager.BannerShown);
		Load("Gaming");
		Assert.False(AdMobManager.BannerShown);
		Load("MainUI");
		Assert.True(AdMobManager.BannerShown);

		int coins = Coins;
		GameObject button = Scenes.AdButton("more_coins");
		button.SendMessage("OnClick");
		Assert.Equal("more_coins", LastPlacement);
		Assert.True(PlayHavenStandIn.GiveReward("gold", 100));
		Assert.Equal(coins + 100, Coins);

		Scenes.AdsPromo.SendMessage("RequestPlayHavenContent");
		Assert.True(PlayHavenStandIn.GiveReward("_2000_coin", 2000));
		Assert.Equal(coins + 2100, Coins);
		Assert.True(ads.IsStop);

		// Stopped: no banner in the next scene, no content for ordinary placements.
		int requests = PlayHavenStandIn.Requests.Count;
		button.SendMessage("OnClick");
		Load("Hangar");
		Assert.False(AdMobManager.BannerShown);
		Assert.Equal(requests, PlayHavenStandIn.Requests.Count);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SponsorPayCoinsOfferWallAndLeavingTheBankWithoutBuying()
	{
		Fresh(1);
		Load("MainUI");
		Scenes.AdsMenuCamera();
		GameObject bank = Scenes.AdButton("bank_exit");
		bank.AddComponent<ShoppingMonitor>();
		GameObject vcs = new GameObject("Coins");
		vcs.AddComponent<SponsorPayAction>().action = SponsorPayAction.Action.VCS;
		GameObject wall = new GameObject("OfferWall");
		wall.AddComponent<SponsorPayAction>().action = SponsorPayAction.Action.OW;
		GameObject video = new GameObject("Video");
		video.AddComponent<SponsorPayAction>().action = SponsorPayAction.Action.MBE;
		Engine.Step();

		// A video starts only when the service has offers.
		video.SendMessage("OnClick");
		Engine.Step(3);
		Assert.DoesNotContain("StartBrandEngage", SponsorPayStandIn.Log);
		SponsorPayStandIn.VideoOffers = true;
		video.SendMessage("OnClick");
		Engine.Step(3);
		Assert.Contains("StartBrandEngage", SponsorPayStandIn.Log);

		int coins = Coins;
		SponsorPayStandIn.EarnCoins(40);
		vcs.SendMessage("OnClick");
		Engine.Step(3);
		Assert.Equal(coins + 40, Coins);

		// Leaving the bank without buying asks for an ad; after the offer wall it does not.
		Scenes.AdsMoveMenu(UIIdentifier.Bank);
		Scenes.AdsMoveMenu(UIIdentifier.Main);
		Engine.Step();
		Assert.Equal("bank_exit", LastPlacement);
		int requests = PlayHavenStandIn.Requests.Count;
		Scenes.AdsMoveMenu(UIIdentifier.Bank);
		wall.SendMessage("OnClick");
		Scenes.AdsMoveMenu(UIIdentifier.Main);
		Engine.Step();
		Assert.Equal(requests, PlayHavenStandIn.Requests.Count);
		Assert.Contains("LaunchOfferWall CustomCurrencyName", SponsorPayStandIn.Log);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void InAdPurchaseAndRestoreAreUnpaidUnlessATestPays()
	{
		ADManager ads = Fresh(1);
		Load("MainUI");
		GameObject restore = new GameObject("Restore");
		restore.AddComponent<IapRestore>();
		int coins = Coins;

		restore.SetActive(true);   // the button hides itself at Awake; shown here as the bank would on a store platform
		restore.SendMessage("OnClick");
		Engine.Step(2);
		Assert.Equal("PaymentFailed", Scenes.AnswerAlert(0));   // the store's failure answer, shown by the restore
		Scenes.AdButton("offer").SendMessage("OnClick");
		Assert.True(PlayHavenStandIn.PresentPurchase("coins_pack"));
		Assert.True(PlayHavenStandIn.PresentPurchase("coins_big"));
		Engine.Run(2);
		Assert.Equal(new[] { "restore", "payTheProduct", "payTheProduct" }, StoreKitStandIn.Calls.Select(c => c.name));
		Assert.Equal(new[] { null, "coins_pack", "coins_big" }, StoreKitStandIn.Calls.Select(c => c.product));
		Assert.Equal(coins, Coins);
		Assert.False(ads.IsStop);
		Assert.Empty(PlayHavenStandIn.Tracked);
		Assert.Null(UIAlert.Current);

		// Paid only here: the test sends the store's success message as the native plug-in would.
		StoreKitStandIn.Call pay = StoreKitStandIn.Calls.Last();
		GameObject.Find(pay.returnObject).SendMessage(pay.successMethod, pay.product);
		Assert.Equal(coins + 300, Coins);
		Assert.True(ads.IsStop);
		Assert.Equal(new[] { "coins_big:Buy" }, PlayHavenStandIn.Tracked);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AdsWaitForDelayStartLaunchesAndAfterStopOnlyNoStopPlacementsShow()
	{
		Fresh(2);
		Load("MainUI");
		Assert.False(AdMobManager.BannerShown);
		Scenes.AdButton("more_coins").SendMessage("OnClick");
		Assert.Empty(PlayHavenStandIn.Requests);

		GameRun.Restart();
		ADManager ads = Scenes.AdsFirst(2);
		Load("MainUI");
		Assert.True(AdMobManager.BannerShown);
		ads.Stop();
		GameRun.Restart();
		Scenes.AdsFirst(2);
		Load("MainUI");
		Assert.False(AdMobManager.BannerShown);
		Scenes.AdButton("more_coins").SendMessage("OnClick");
		Assert.Empty(PlayHavenStandIn.Requests);
		Input.PressKey(KeyCode.Escape);
		Input.ReleaseKey(KeyCode.Escape);
		Engine.Step(2);
		Assert.Equal(Scenes.AdsNoStopPlacement, LastPlacement);
		int coins = Coins;
		Assert.True(PlayHavenStandIn.GiveReward("gold", 10));
		Assert.Equal(coins + 10, Coins);
		Assert.Empty(Engine.Exceptions);
	}
}
