using System;
using System.Collections;
using UnityEngine;
using SponsorPay;

public class SponsorPayInit : MonoBehaviour
{
	private SponsorPayPlugin sponsorPayPlugin = null;

	public string[] ios = new string[]
	{
		"AppId",
		"SecurityToken",
	};

	public string[] android = new string[]
	{
		"AppId",
		"SecurityToken",
	};

	public string customCurrencyName = "CustomCurrencyName";
	public bool showNotification = true;

	private bool vcsCoroutine;
	private int vcsTag = -1;

	// Start
	void Start()
	{
		gameObject.AddComponent("SponsorPayPluginMonoBehaviour");
		sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;
		if (sponsorPayPlugin != null)
		{		
#if UNITY_IOS
			string appId = ios[0];
			string securityToken = ios[1];
#elif UNITY_ANDROID
			string appId = android[0];
			string securityToken = android[1];
#else
			string appId = "appId";
			string securityToken = "securityToken";
#endif
			string userId = SystemInfo.deviceUniqueIdentifier;

			sponsorPayPlugin.Start(appId, userId, securityToken);
			sponsorPayPlugin.OnNativeExceptionReceived += OnNativeExceptionReceivedFromSDK;

			// VCS
			sponsorPayPlugin.OnDeltaOfCoinsReceived += OnSPDeltaOfCoinsReceived;
			sponsorPayPlugin.OnDeltaOfCoinsRequestFailed += OnSPDeltaOfCoinsRequestFailed;

			// OW
			sponsorPayPlugin.OnOfferWallResultReceived += OnSPOfferWallResultReceived;

			// MBE
			sponsorPayPlugin.OnBrandEngageRequestResponseReceived += OnSPBrandEngageResponseReceived;
			sponsorPayPlugin.OnBrandEngageRequestErrorReceived += OnSPBrandEngageErrorReceived;
			sponsorPayPlugin.OnBrandEngageResultReceived += OnSPBrandEngageResultReceived;

			sponsorPayPlugin.ShowVCSNotifications(showNotification);
			sponsorPayPlugin.ShowBrandEngageRewardNotification(showNotification);

			Messenger.AddListener("RequestNewCoins", () =>
			{
				sponsorPayPlugin.RequestNewCoins();
			});
			Messenger.MarkAsPermanent("RequestNewCoins");
			
			
			Messenger.AddListener("ShowOfferWall", () =>
			{
				sponsorPayPlugin.LaunchOfferWall(customCurrencyName);
			});
			Messenger.MarkAsPermanent("ShowOfferWall");
			
			
			Messenger.AddListener("ShowBrandEngage", () =>
			{
				sponsorPayPlugin.RequestBrandEngageOffers(customCurrencyName, true);
			});
			Messenger.MarkAsPermanent("ShowBrandEngage");

			Debug.Log("[SponsorPay] Initialized.");
		}
		else
		{
			Debug.LogError("[SponsorPay] Uninitialized.");
		}
	}

	private IEnumerator RequestNewCoinsCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		Debug.Log("[SponsorPay][VCS] " + delay);
		sponsorPayPlugin.RequestNewCoins();
		vcsTag++;
		vcsCoroutine = false;
	}

	private void createVCSCoroutine()
	{
		if (vcsTag != -1 && !vcsCoroutine)
		{
			if (vcsTag <= 6)
			{
				float delay = Mathf.Pow(2, vcsTag);
				StartCoroutine("RequestNewCoinsCoroutine", delay);
				vcsCoroutine = true;
			}
			else
			{
				vcsTag = -1;
				vcsCoroutine = false;
			}
		}
	}

	// VCS Coroutine
  	private void OnApplicationPause(bool isPause)
	{
		if (sponsorPayPlugin!=null)
		{
			if (isPause)
			{
				vcsTag = -1;
				if (vcsCoroutine)
				{
					StopCoroutine("RequestNewCoinsCoroutine");
					vcsCoroutine = false;	
				}				
			}
			else
			{
				vcsTag = 0;
				createVCSCoroutine();
			}
		}
	}

	// ------------------------------------------------------------------------------------------
	// MARK: Exceptions

	private void OnNativeExceptionReceivedFromSDK(string message)
	{
		Debug.LogError("[SponsorPay][SDK]: " + message);
	}

	// ------------------------------------------------------------------------------------------
	// MARK: VCS Callbacks

	private void OnSPDeltaOfCoinsReceived(double deltaOfCoins, string lastTransactionId)
	{
		string message = string.Format("Delta of coins request succeeded.\nDelta of coins: {0}\nTransaction ID: {1}",
		                               deltaOfCoins.ToString(), lastTransactionId);
		
		Debug.Log("[SponsorPay][VCS]: " + message);
		OnReward(deltaOfCoins);
		createVCSCoroutine();
	}
	
	private void OnSPDeltaOfCoinsRequestFailed(SponsorPay.RequestError error)
	{
		string message = string.Format("Delta of coins request failed.\nError Type: {0}\nError Code: {1}\nError Message: {2}",
		                               error.Type, error.Code, error.Message);
		
		Debug.LogWarning("[SponsorPay][VCS]: " + message);
		createVCSCoroutine();
	}

	// ------------------------------------------------------------------------------------------
	// MARK: OW Callbacks

	private void OnSPOfferWallResultReceived(string message)
	{
		Debug.Log("[SponsorPay][OW]: " + message);
	}

	// ------------------------------------------------------------------------------------------
	// MARK: MBE Callbacks

	private void OnSPBrandEngageResponseReceived(bool offersAvailable)
	{
		string message = offersAvailable ? "Offers are available" : "No offers";
		Debug.Log("[SponsorPay][MBE]: " + message);
		
		// Currently, there are offers, so show the Brand Engage offers
		if( offersAvailable )
		{
			sponsorPayPlugin.StartBrandEngage();
		}
	}

	private void OnSPBrandEngageErrorReceived(string message)
	{
		Debug.LogWarning("[SponsorPay][MBE]: " + message);
	}
	private void OnSPBrandEngageResultReceived(string message)
	{
		Debug.Log("[SponsorPay][MBE]: " + message);
	}

	// ------------------------------------------------------------------------------------------
	// MARK: My Methods
	
	/// <summary>
	/// Adds the received coins to the player's gold.
	/// </summary>
	/// <param name="rewards">Amount of coins received.</param>
	void OnReward(double rewards)
	{
		GamingController.Document.GoldCoins += (int)rewards;
	}
}
