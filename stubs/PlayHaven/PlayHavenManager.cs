// Stand-in for the PlayHaven SDK (outside library, absent here): content requests recorded, no content shown; PlayHavenStandIn raises what the service would.
using System.Collections.Generic;
using UnityEngine;

namespace PlayHaven
{
	public class Reward
	{
		public string name;
		public int quantity;
		public override string ToString() { return string.Format("{0} x{1}", name, quantity); }
	}

	public class Purchase
	{
		public string productIdentifier;
		public int quantity = 1;
	}

	public enum PurchaseResolution { Buy, Cancel, Error }

	public delegate void RewardTriggerHandler(int requestId, Reward reward);
	public delegate void PurchasePresentedTriggerHandler(int requestId, Purchase purchase);

	public class PlayHavenManager
	{
		static PlayHavenManager current;
		public static PlayHavenManager instance { get { return current ?? (current = new PlayHavenManager()); } }
		public static PlayHavenManager Instance { get { return instance; } }

		public event RewardTriggerHandler OnRewardGiven;
		public event PurchasePresentedTriggerHandler OnPurchasePresented;

		static PlayHavenManager()
		{
			Engine.Resetting += () => { current = null; PlayHavenStandIn.Requests.Clear(); PlayHavenStandIn.Tracked.Clear(); };
		}

		public int ContentRequest(string placement) { return Request(placement, null); }

		internal int Request(string placement, GameObject requester)
		{
			var r = new PlayHavenStandIn.Request { id = PlayHavenStandIn.Requests.Count + 1, placement = placement, requester = requester };
			PlayHavenStandIn.Requests.Add(r);
			return r.id;
		}

		public void ProductPurchaseTrackingRequest(Purchase purchase, PurchaseResolution resolution)
		{
			// The call only records "product:resolution" in PlayHavenStandIn.Tracked; unlike the
			// SDK, no tracking request reaches the service.
			PlayHavenStandIn.Tracked.Add(purchase.productIdentifier + ":" + resolution);
		}

		internal void GiveReward(PlayHavenStandIn.Request r, Reward reward)
		{
			if (OnRewardGiven != null) OnRewardGiven(r.id, reward);
			if (r.requester) r.requester.SendMessage("OnPlayHavenRewardGiven", reward, SendMessageOptions.DontRequireReceiver);
		}

		internal void PresentPurchase(PlayHavenStandIn.Request r, Purchase purchase)
		{
			if (OnPurchasePresented != null) OnPurchasePresented(r.id, purchase);
		}
	}

	public class PlayHavenContentRequester : MonoBehaviour
	{
		public string placement;

		void RequestPlayHavenContent() { PlayHavenManager.instance.Request(placement, gameObject); }
	}
}

// Stand-in-only host API for the PlayHaven stand-in: the requests the game made, and the events the service would raise for one.
public static class PlayHavenStandIn
{
	public class Request { public int id; public string placement; public GameObject requester; }

	public static readonly List<Request> Requests = new List<Request>();
	public static readonly List<string> Tracked = new List<string>();   // purchase tracking: "product:Buy"

	// The request with this id, or the last one.
	static Request Find(int id)
	{
		return Requests.FindLast(r => id == 0 || r.id == id);
	}

	public static bool GiveReward(string name, int quantity, int requestId = 0)
	{
		var r = Find(requestId);
		if (r == null) return false;
		PlayHaven.PlayHavenManager.instance.GiveReward(r, new PlayHaven.Reward { name = name, quantity = quantity });
		return true;
	}

	public static bool PresentPurchase(string productIdentifier, int requestId = 0)
	{
		var r = Find(requestId);
		if (r == null) return false;
		PlayHaven.PlayHavenManager.instance.PresentPurchase(r, new PlayHaven.Purchase { productIdentifier = productIdentifier });
		return true;
	}
}
