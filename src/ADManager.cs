/*
 * Ads run only when a stored stop flag is unset and a stored launch counter has reached
 * delayStart. That rule drives the ad object, the AdMob banner and PlayHaven's static flags. Awake
 * keeps the first instance across scenes, counts the launch, then InitAds applies the rule. Scene
 * loads show or hide the banner, and Stop stores the stop flag and applies it again. The PlayHaven
 * methods forward to PlayHavenInit.
 */
using UnityEngine;

public class ADManager : MonoBehaviour
{
	public bool test;
	public int delayStart;
	public GameObject Ads = null;
	bool isStarted;
	int autoChartBoostShowInterstitial;
	int autoAppLovinShowInterstitial;

	int DelayStart
	{
		get
		{
			return xDataPrefs.Get<int>("ADdelayStart");
		}
		
		set
		{
			xDataPrefs.Set("ADdelayStart", value);
		}
	}

	public bool IsStop
	{
		get
		{
			return xDataPrefs.Get<bool>("ADisStop");
		}
		
		private set
		{
			xDataPrefs.Set("ADisStop", value);
		}
	}

	bool IsActive
	{
		get
		{
			bool r = false;
			r = !IsStop;
			// With test set, ads are active whatever is stored; otherwise, with delayStart 3 and a
			// stored counter of 2, they become active on the launch whose Awake raises the counter
			// to 3, unless Stop was called.
			return test ||  (r && (DelayStart >= delayStart));
		}
	}

	public static ADManager Singleton
	{
		get;
		private set;
	}

	void Awake()
	{
		if(!Singleton)
		{
			DontDestroyOnLoad(gameObject);
			Singleton = this;
		}
		else
		{
			Destroy(this);
		}
		// The stored counter only increases while it is below delayStart.
		if(DelayStart < delayStart)
		{
			DelayStart++;
		}
		InitAds();
	}

	void InitAds()
	{
		if(Ads)
		{
			Ads.SetActive(IsActive);
		}
		PlayHaven.PlayHavenInit.isActive = true;
		PlayHaven.PlayHavenInit.isStop = !IsActive;
		if(IsActive == false) AdMobClose();
	}

	void OnLevelWasLoaded(int level)
	{
		// The first Loading scene load is skipped without touching the banner; later loads hide it
		// in Gaming and show it elsewhere, and AdMobShow acts only while ads are active.
		if(!isStarted && Application.loadedLevelName == "Loading")
		{
			isStarted = true;
			return;
		}
		if(Application.loadedLevelName == "Gaming")
		{
			AdMobHide();
		}
		else
		{
			AdMobShow();
		}
	}

	public void Stop()
	{
		IsStop = true;
		InitAds();
	}

	public void ShowInterstitial(uint auto = 1)
	{
		Debug.Log("Show Interstitial...");
		Debug.Log("Undefined Interstitial!");
	}

	void AdMobShow()
	{
		Debug.Log(string.Format("[{0}] AdMob show.", IsActive));
		if(IsActive) AdMobManager.instance.show();
	}
	
	void AdMobHide()
	{
		Debug.Log(string.Format("[{0}] AdMob hide.", IsActive));
		if(AdMobManager.instance) AdMobManager.instance.hide();
	}

	void AdMobClose()
	{
		Debug.Log(string.Format("[{0}] AdMob close.", IsActive));
		if(AdMobManager.instance) { AdMobManager.instance.hide(); }
	}

	public void ChartBoostShowInterstitial(uint auto = 1)
	{
	}

	public void ChartBoostShowMoreApps()
	{
	}

	public void AppLovinShowInterstitial(uint auto = 1)
	{
	}

	////////////////////////////////////////////////////////////////
	// PlayHaven
	////////////////////////////////////////////////////////////////
	
	public void PlayHavenRequestContent(GameObject go)
	{
		PlayHaven.PlayHavenInit.PlayHavenRequestContent(go);
	}

	public void PlayHavenRequestContent(string placement)
	{
		PlayHaven.PlayHavenInit.PlayHavenRequestContent(placement);	
	}
	public void PlayHavenProductPurchaseTrackingRequest(string identifier)
	{
		PlayHaven.PlayHavenInit.PlayHavenProductPurchaseTrackingRequest(identifier);	
	}
}
