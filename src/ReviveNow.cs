/*
 * Offers a paid revive when a run ends. ShowReviveNow works out the price and shows the panel.
 * Update fills a slider over duration, and when it runs out it hides the panel and calls GameOver.
 * Paying broadcasts "Revive", and each skip click moves the countdown one second closer to the
 * end.
 */
using UnityEngine;

public class ReviveNow : MonoBehaviour 
{
	public static		ReviveNow 		reviveNow;
	
	public 	GameObject	reviveButton;
	
	public	UISlider	progress;
	
	public		float		duration								=				5f;
	
	GameObject			thisGameobject;
	
	float				showTime;
	
	public				UILabel			MetersLabel;
	
	public				UILabel			PriceLabel;
	
	public				string			MetersFormat;
	
	public				string			PriceFormat;
	
	public 				GameObject		SkipButton;
	
	float				skipTime;
	
	int					revivePrice;
	
	void Awake()
	{
		thisGameobject		=		gameObject;
		
		UIEventListener.Get(reviveButton).onClick 	+= 						OnReviveButtonClick;				
		
		UIEventListener.Get(SkipButton).onClick 	+= 						OnSkipButtonClick;
		
		reviveNow			=		this;
		
		// Static calls use reviveNow, which is set only here, so this Awake must have run first.
		thisGameobject.SetActive(false);
		
		Messenger.AddListener("Restart", Restart);
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each skip counts as one extra elapsed second. Example: duration 5, shown 2 s ago, one
		// skip gives (2 + 1) / 5 = 0.6.
		float timer					=				((Time.time - showTime) + skipTime) / duration;
		
		if(timer > 1f)
		{
			HideReviveNow();
		}
		
		progress.sliderValue		=				timer;
	}	
	
	public static void HideReviveNow()
	{
		reviveNow.thisGameobject.SetActive(false);
		
		GamingManager.GameOver();
	}
	
	public static void ShowReviveNow()
	{
		// Clamped at zero so a negative price can never add coins.
		reviveNow.revivePrice = Mathf.Max(0, GamingManager.RevivePrice());
		
		reviveNow.thisGameobject.SetActive(true);
		
		reviveNow.MetersLabel.text =	string.Format(reviveNow.MetersFormat, (int)GamingManager.PlaneFlyingMeters);
		
		reviveNow.PriceLabel.text	=	string.Format(reviveNow.PriceFormat, reviveNow.revivePrice);
	}
	
	void OnReviveButtonClick(GameObject o)
	{
		// An exact balance is enough. On success the panel hides without calling GameOver.
		if(GamingController.Document.GoldCoins - revivePrice >= 0)
		{
			GamingController.Document.GoldCoins = GamingController.Document.GoldCoins - revivePrice;
			
			Messenger.Broadcast("Revive");
			
			thisGameobject.SetActive(false);
		}
		else
		{
			UIAlert.Show("NotEnoughCoins");
		}
	}
	
	void OnEnable()
	{
		// Resets the countdown every time the panel is shown.
		showTime						=				Time.time;
		
		skipTime						=			0;
	}
	
	/// <summary>
	/// Hides the panel without calling GameOver.
	/// </summary>
	void Restart()
	{
		thisGameobject.SetActive(false);
	}
	
	void OnDisable()
	{
		
	}
	
	void OnSkipButtonClick(GameObject o)
	{
		skipTime			++;
	}
}
