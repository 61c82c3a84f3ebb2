/*
 * Static ad gateway for PlayHaven. ADManager sets the active and stop flags, and
 * CanPlayHavenRequestContent checks them before any request. String requests store their ID in
 * requests, and the reward handler runs the matching callback once. PlayHaven purchases go through
 * IAPUtils, and a successful one grants coins, stops ads and reports the purchase.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PlayHaven
{
	public class PlayHavenInit : MonoBehaviour
	{
		////////////////////////////////////////////////////////////////
		// ads
		////////////////////////////////////////////////////////////////
		
		public static bool isActive;
		/// <summary>
		/// Written by ADManager.InitAds: isActive is set true there, and isStop is set to the
		/// inverse of ADManager's active rule.
		/// </summary>
		public static bool isStop;
		
		static Dictionary<int, System.Action<Reward>> requests;
		static PurchasePresentedTriggerHandler eh;
		static Callback<string> ei;

		// Use this for initialization
		void Start()
		{
			// Created here, so the string overload of PlayHavenRequestContent needs Start to have
			// run.
			requests = new Dictionary<int, System.Action<Reward>>();
			PlayHavenManager.Instance.OnRewardGiven += OnPlayHavenRewardHandler;
			PlayHavenManager.Instance.OnPurchasePresented += delegate(int requestId, Purchase purchase) {
				Debug.Log(string.Format("Purchase Product: {0}", purchase.productIdentifier));
				IAPUtils.PurchaseProduct(purchase.productIdentifier, success => {
					Debug.Log(string.Format("Purchase: {0}", success));
					GamingController.Document.GoldCoins += InitIapBoard.PlayHavenIAPCoins;
					ADManager.Singleton.Stop();
					PlayHavenProductPurchaseTrackingRequest(purchase.productIdentifier);
				}, error => {
					Debug.Log(string.Format("Purchase: {0}", error));
				});
			};
		}

		void OnPlayHavenRewardHandler(int requestId, Reward reward)
		{
			System.Action<Reward> act;
			// Each callback runs at most once because its entry is removed; rewards for unknown
			// request IDs are ignored.
			if(requests.TryGetValue(requestId, out act))
			{
				act(reward);
				requests.Remove(requestId);	
			}
		}

		/// <summary>
		/// Checks whether content may be requested for the placement.
		/// </summary>
		/// <param name="placement">Placement name.</param>
		public static bool CanPlayHavenRequestContent(string placement)
		{
			// When isStop is false the list is never read; when it is true, only whitelisted
			// placements pass, and only while isActive.
			bool r = isActive && (!isStop || PlayHavenNoStop.NoStopPlacements.Contains(placement));
			Debug.Log(string.Format("[{0}] PlayHaven Content Request: {1}.", r, placement));
			return r;
		}
		
		static bool CanPlayHavenRequestContent(GameObject go)
		{
			if(go != null)
			{
				// This child is the one PlayHavenContentRequest.Start creates.
				Transform tr  = go.transform.FindChild("PlayHaven");
				if(tr != null)
				{
					PlayHavenContentRequester cr = tr.GetComponentInChildren<PlayHavenContentRequester>();
					if(cr != null) return CanPlayHavenRequestContent(cr.placement);
					Debug.LogWarning(string.Format("{0} - {1}", go.name, "PlayHavenContentRequester is null."));
				}
				else
				{
					Debug.LogWarning(string.Format("{0} - {1}", go.name, "PlayHaven child is null."));
				}
			}
			else
			{
				Debug.LogError("GameObject is null.");
			}
			return false;
		}
		
		public static void PlayHavenRequestContent(GameObject go)
		{
			if(CanPlayHavenRequestContent(go)) go.BroadcastMessage("RequestPlayHavenContent");
		}
		
		public static void PlayHavenRequestContent(string placement)
		{
			// Dictionary.Add throws if the returned ID is already pending.
			if(CanPlayHavenRequestContent(placement)) requests.Add(PlayHavenManager.instance.ContentRequest(placement), OnPlayHavenReward);
		}

		public static void PlayHavenProductPurchaseTrackingRequest(string identifier)
		{
			Debug.Log (string.Format ("[PlayHaven] PurchaseTracking: {0}", identifier));
			Purchase purchase = new Purchase{ productIdentifier = identifier };
			PurchaseResolution resolution = PurchaseResolution.Buy;
			PlayHavenManager.Instance.ProductPurchaseTrackingRequest (purchase, resolution);
		}

		public static void OnPlayHavenReward(Reward reward)
		{
			Debug.Log ("[PlayHaven] reward: " + reward.ToString ());
			try
			{
				// Enum.Parse is case-sensitive here; unknown names throw and are logged as
				// warnings, and only gold adds coins.
				RewardType type = (RewardType)System.Enum.Parse(typeof(RewardType), reward.name);
				switch (type)
				{
				case RewardType.gold:
					GamingController.Document.GoldCoins += reward.quantity;
					break;
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogWarning(ex.ToString());
			}
		}		
	}
}
