/*
 * Decides when to ask the player to rate the app, keeping its state in the xDataPrefs addon named
 * Reviews so it survives restarts. Reviews.Run forwards to the one ReviewsView registered in
 * Awake; each run bumps a counter and, by the stored flag, either shows the rate alert or calls
 * the completion callback at once. The alert's button rewrites the flag: 1 never asks again, 0
 * asks by run count, -1 waits Days from the stored time.
 */
using System;
using UnityEngine;

public class ReviewsView : MonoBehaviour
{
	public string AppleID;
	public string BundleIdentifier;
	public bool OneOff;

	private Action _onComplete;
	
	public int Min = 1;
	public int Count = 1;
	public int Days = 1;

	private string xIndex = "Reviews";
	
	private bool isInited
	{
		get
		{
			return xDataPrefs.Get<bool>(xIndex, "isInited");
		}
		set
		{
			xDataPrefs.Set(xIndex, "isInited", value);
		}
	}
	private int flag
	{
		get
		{
			return xDataPrefs.Get<int>(xIndex, "flag");
		}
		set
		{
			xDataPrefs.Set(xIndex, "flag", value);
		}
	}
	private int count
	{
		get
		{
			return xDataPrefs.Get<int>(xIndex, "count");
		}
		set
		{
			xDataPrefs.Set(xIndex, "count", value);
		}
	}
	private string time
	{
		get
		{
			return xDataPrefs.Get<string>(xIndex, "time");
		}
		set
		{
			xDataPrefs.Set(xIndex, "time", value);
		}
	}
	
	void Awake()
	{
		if (Reviews.Singleton != null)
		{
			Destroy(gameObject);
		}
		else
		{
			Reviews.Singleton = this;
		}
		
		DontDestroyOnLoad(this.gameObject);
		
		// Values of zero or less become 1, keeping the modulo in Run away from zero.
		Min = Min <= 0 ? 1 : Min;
		Count = Count <= 0 ? 1 : Count;
		Days = Days <= 0 ? 1 : Days;
		
		if (string.IsNullOrEmpty(BundleIdentifier))
		{
			Debug.LogError("[Reviews] Disabled. Invalid Bundle Identifier !");
		}
		else if (!isInited)
		{
			isInited = true;
			
			flag = 0;
			count = 0;
			time = string.Empty;
			
			xDataPrefs.Save(xIndex);
		}
	}
	
	/// <summary>
	/// 시작. (ReviewsData의 subValues를 참조할 수 있도록, 인터페이스는 직접 제작해야 한다.)
	/// </summary>
	public void Run(Action onComplete)
	{
		_onComplete = onComplete;
		
		bool result = false;
		
		if (flag == -1)
		{
			if ((DateTime.Now - DateTime.Parse(time)).Days >= Days)
			{
				result = showAlert();
			}
		}
		else if (flag == 0)
		{
			// Example with Min 3 and Count 2: stored counts 2, 4 and 6 give index 0, 2 and 4, so
			// the alert shows on the third, fifth and seventh runs.
			int index = count + 1 - Min;

			if (index == 0 || (index > 0 && index % Count == 0))
			{
				result = showAlert();
			}
		}
		
		count++;
		
		// When the alert is shown, OnCallBack calls the callback instead.
		if (!result) if (_onComplete != null) _onComplete();
	}
	
	private bool showAlert()
	{
		UIAlert.Show("RateThisGame", OneOff?UIABtns.YesNo:UIABtns.Three, new UIAlertAction(OnCallBack));
		
		return true;
	}

	private void OnCallBack(int index)
	{
		if (index == 0)
		{
			flag = 1;
			time = string.Empty;
			
			Application.OpenURL("http://play.google.com/store/apps/details?id=" + BundleIdentifier);
			UIAlert.Show("ThanksForRate", (int idx) =>
			{
				if (_onComplete != null) _onComplete();
			});
		}
		else
		{
			if (index == 1)
			{
				// Declining ends prompting when OneOff is set; otherwise the run counter keeps
				// deciding.
				flag = OneOff ? 1 : 0;
				time = string.Empty;
			}
			else if (index == 2)
			{
				flag = -1;
				time = DateTime.Now.ToString();
			}
			
			if (_onComplete != null) _onComplete();
		}
	}
}

public static class Reviews
{
	public static ReviewsView Singleton;
	
	private static bool IsSingleton
	{
		get
		{
			if (Singleton != null) return true;
			
			Debug.LogError("[Reviews] Uninstantiated.");
			
			return false;
		}
	}
	
	public static void Run()
	{
		Run(null);
	}
	public static void Run(Action onComplete)
	{
		if (IsSingleton)
		{
			Singleton.Run(onComplete);
		}
	}
}
