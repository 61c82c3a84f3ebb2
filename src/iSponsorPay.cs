/*
 * Broadcasts Messenger events; SponsorPayInit registers the listeners that call the plugin.
 */
using UnityEngine;
using SponsorPay;

public static class iSponsorPay
{
	public static void RequestNewCoins()
	{
		Messenger.Broadcast("RequestNewCoins");
	}

	public static void ShowOfferWall()
	{
		Messenger.Broadcast("ShowOfferWall");
	}

	public static void ShowBrandEngage()
	{
		Messenger.Broadcast("ShowBrandEngage");
	}
}
