// Stand-in for the SponsorPay SDK's Unity plug-in (outside library, absent here): calls recorded, no offers unless SponsorPayStandIn has video offers; coins only as it hands them in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SponsorPay
{
	public class RequestError
	{
		public string Type, Code, Message;
	}

	public class SponsorPayPlugin
	{
		public event Action<string> OnNativeExceptionReceived;
		public event Action<double, string> OnDeltaOfCoinsReceived;
		public event Action<RequestError> OnDeltaOfCoinsRequestFailed;
		public event Action<string> OnOfferWallResultReceived;
		public event Action<bool> OnBrandEngageRequestResponseReceived;
		public event Action<string> OnBrandEngageRequestErrorReceived;
		public event Action<string> OnBrandEngageResultReceived;

		public void Start(string appId, string userId, string securityToken) { SponsorPayStandIn.Log.Add("Start " + appId + " " + userId); }

		public void ShowVCSNotifications(bool show) { }

		public void ShowBrandEngageRewardNotification(bool show) { }

		public void RequestNewCoins()
		{
			SponsorPayStandIn.Log.Add("RequestNewCoins");
			ServiceLater.Run(() => {
				double delta = SponsorPayStandIn.PendingCoins;
				SponsorPayStandIn.PendingCoins = 0;
				if (OnDeltaOfCoinsReceived != null) OnDeltaOfCoinsReceived(delta, "standin-" + (++SponsorPayStandIn.Transactions));
			});
		}

		public void LaunchOfferWall(string currencyName)
		{
			SponsorPayStandIn.Log.Add("LaunchOfferWall " + currencyName);
			ServiceLater.Run(() => { if (OnOfferWallResultReceived != null) OnOfferWallResultReceived("CLOSE_FINISHED"); });
		}

		public void RequestBrandEngageOffers(string currencyName, bool queryVCS)
		{
			SponsorPayStandIn.Log.Add("RequestBrandEngageOffers " + currencyName);
			ServiceLater.Run(() => { if (OnBrandEngageRequestResponseReceived != null) OnBrandEngageRequestResponseReceived(SponsorPayStandIn.VideoOffers); });
		}

		public void StartBrandEngage() { SponsorPayStandIn.Log.Add("StartBrandEngage"); }
	}
}

public class SponsorPayPluginMonoBehaviour : MonoBehaviour
{
	public static SponsorPay.SponsorPayPlugin PluginInstance;

	void Awake()
	{
		if (PluginInstance == null) PluginInstance = new SponsorPay.SponsorPayPlugin();
	}
}

// Stand-in-only host API for the SponsorPay stand-in: coins earned outside the game (answered by the next delta-of-coins request),
// whether video offers are available (none by default) and the calls recorded.
public static class SponsorPayStandIn
{
	public static double PendingCoins;
	public static bool VideoOffers;
	public static int Transactions;
	public static readonly List<string> Log = new List<string>();

	static SponsorPayStandIn()
	{
		Engine.Resetting += () => { PendingCoins = 0; VideoOffers = false; Transactions = 0; Log.Clear(); SponsorPayPluginMonoBehaviour.PluginInstance = null; };
	}

	public static void EarnCoins(double coins) { PendingCoins += coins; }
}
