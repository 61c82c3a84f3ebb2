/*
 * Sends the chosen SponsorPay action through iSponsorPay on click, only while the component is
 * enabled; the offer wall also calls ShoppingMonitor.DoShop.
 */
using System;
using UnityEngine;
using SponsorPay;

public class SponsorPayAction : MonoBehaviour
{
	public enum Action
	{
		VCS,
		OW,
		MBE,
	}

	public Action action;

	void OnClick()
	{
		if (enabled)
		{
			switch (action)
			{
			case Action.VCS:
				iSponsorPay.RequestNewCoins();
				break;
			case Action.OW:
				iSponsorPay.ShowOfferWall();
				ShoppingMonitor.DoShop();
				break;
			case Action.MBE:
				iSponsorPay.ShowBrandEngage();
				break;
			default:
				Debug.LogError("Unknown SponsorPay action!");
				break;
			}
		}
	}
}
