/*
 * Computes the selected plane's stats and power-up durations from its PlaneStats and the player's
 * skill levels, and exposes them through static getters on one shared instance that survives scene
 * loads. Reflash only marks the values stale, and the next Update reruns Init, so new values show
 * up one frame later. Init reads GamingController's hangar models, the current plane index and the
 * saved document, so all of these must be loadable when it runs.
 */
using UnityEngine;
using System;

public class PlaneProperties : MonoBehaviour 
{	
	/// <summary>
	/// Reset in OnApplicationQuit so the getter does not return a destroyed instance.
	/// </summary>
	private static PlaneProperties m_instance;
	
	/// <summary>
	/// Looks for an existing component in the scene first, and only if none is found creates a new
	/// GameObject that carries one.
	/// </summary>
	public static PlaneProperties properties 
	{	
		get 
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(PlaneProperties)) as PlaneProperties;		
			}
			
			if (m_instance == null)
			{
				GameObject go = new GameObject("PlaneProperties");
				m_instance = go.AddComponent(typeof(PlaneProperties)) as PlaneProperties;	
				Debug.Log("Could not locate an PlaneProperties object. PlaneProperties was Generated Automaticly.");
			}
			
			return m_instance;
		}
	}
	
	
	/// <summary>
	/// Callers in the same frame still read the old values until Update runs Init.
	/// </summary>
	public static void Reflash()
	{
		properties.reflash				=				true;
	}
	
	public static int HeadStartPrice
	{
		get	{ return properties.headStartPrice; }
	}
	
	/// <summary>
	/// Stays null until Init has handled a RevivalPrice skill.
	/// </summary>
	public static Func<int, int> RevivePrice
	{
		get { return properties.revivePriceDelegate; }
	}
	
	public static float CoinsMagnetDuration
	{
		get { return properties.coinMagnetDuration;	}
	}
	
	public static float DoubleCoinsDuration
	{
		get { return properties.doubleCoinsDuration; }
	}
		
	public static float TreasureMapDuration
	{
		get { return properties.treasureMapDuration; }
	}
	
	public static float ShieldDuration
	{
		get { return properties.shieldDuration; }
	}
	
	public static float GoldCoinPencentage
	{
		get { return properties.goldCoinPencentage; }
	}
	
	public static float ItemPencentage
	{
		get { return properties.itemPencentage; }
	}
	
	public static float MultiplyMeters
	{
		get { return properties.multiplyMeters; }
	}
	
	public static float BasePlaneSpeed
	{
		get { return properties.basePlaneSpeed; }
	}
	
	public static float PlaneBreak
	{
		get { return properties.planeBreak; }
	}
	
	public static float PlaneAcceleration
	{
		get { return properties.planeAcceleration; }
	}
	
	/// <summary>
	/// Held only in memory and never saved by this class.
	/// </summary>
	public static bool UseGyro
	{
		get { return properties.useGyro; }
		set { properties.useGyro = value; }
	}
	
	/// <summary>
	/// Init never writes this, so it keeps its field value.
	/// </summary>
	public static int PlaneHealth
	{
		get { return properties.planeHealth; }
	}
	
	
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void OnApplicationQuit()
	{
		m_instance				=				null;
	}
	
	private void Update()
	{
		// reflash starts true, so the first Update fills in every value.
		if(reflash)
		{
			Init();
		}
		
		if(Time.frameCount % 10 == 0)
		{
			GC.Collect();
		}
		
		if(Time.realtimeSinceStartup % 60 < Time.deltaTime)
		{
			Resources.UnloadUnusedAssets();	
		}
	}
	
	/// <summary>
	/// For each skill, it looks up the player's level by the skill type's int value (0 if the level
	/// was never stored) and uses levelAmount[level] as a multiplier on a base value plus the
	/// plane's bonus. Each levelAmount array must have an entry for every stored level, or the
	/// index throws.
	/// </summary>
	public void Init()
	{
		PlaneStatsModel psm							=								GamingController.PlaneHangarModel[GamingController.CurrentPlayUsingPlane].PlaneStats;
		
		foreach(TrainSkillModel skill				in								SkillsDatabase.Skills)
		{
			int level								=								0;
			
			if(!GamingController.Document.skillLevels.TryGetValue((int)skill.skillType, out level))
			{
				level										=								0;		
			}
			
			switch (skill.skillType)
			{
				case InvStat.Identifier.HeadStartPrice :
					{
						// Example: plane headStartPrice 50 and multiplier 0.873 give (350 + 50) ×
						// 0.873 = 349.2, which rounds up to 350.
						headStartPrice					=								Mathf.CeilToInt((350 + psm.headStartPrice) * skill.levelAmount[level]);
					}break;
					
				case InvStat.Identifier.RevivalPrice :
					{
						// Copied into a local so the lambda keeps this Init's multiplier. psm is
						// captured as well, so the delegate uses the plane stats object that was
						// selected when Init ran.
						float revivePricePercent			=								skill.levelAmount[level];
						
						revivePriceDelegate				=								(int arg)=>
						{
							// Example: arg 100, revivalPrice 20 and percent 0.5 give CeilToInt(60)
							// = 60.
							return Mathf.CeilToInt((arg + psm.revivalPrice) * revivePricePercent);
						};
					}break;
					
				case InvStat.Identifier.MagnetTime :
					{
						// Example: increaseMagnetTime 2 and multiplier 1.5 give (6 + 2) × 1.5 =
						// 12.
						coinMagnetDuration				=								(6 + psm.increaseMagnetTime) * skill.levelAmount[level];
					}break;
					
				case InvStat.Identifier.TreasureMapTime :
					{
						treasureMapDuration				=								(3 + psm.increaseTreasureMapTime) * skill.levelAmount[level];
					}break;
					
				case InvStat.Identifier.X2Time :
					{
						doubleCoinsDuration				=								(6 + psm.increaseX2Time) * skill.levelAmount[level];
					}break;
					
				case InvStat.Identifier.ShieldTime :
					{
						shieldDuration					=								(6 + psm.increaseShieldTime) * skill.levelAmount[level];
					}break;
					
				case InvStat.Identifier.GoldCoinPencentage :
					{
						// Example: (0.1 + 0.05) × 1.2 = 0.18.
						goldCoinPencentage				=								(0.1f + psm.increaseGoldCoinPencentage) * skill.levelAmount[level];
					}break;
					
				case InvStat.Identifier.ItemPencentage :
					{
						itemPencentage					=								(0.1f + psm.increaseItemPencentage) * skill.levelAmount[level];
					}break;
					
				case InvStat.Identifier.MultiplyMeters :
					{
						// This is the only stat without a plane bonus. A multiplier of 0.2 gives
						// 1.2.
						multiplyMeters					=								(1 + skill.levelAmount[level]);
					}break;
					
				default : break;
			}
		}
		
		// These are set after the loop whatever the skills are. Once Init runs, the base of 2 for
		// break and acceleration replaces the field values of 1.25.
		basePlaneSpeed									=								3 + psm.increasePlaneBaseSpeed;
		planeBreak										=								2 + psm.increasePlaneBreak;
		planeAcceleration								=								2 + psm.increasePlaneAcceleration;
		// Cleared last, so if anything above throws, the flag stays set and Init is tried again on
		// every later frame.
		reflash											=								false;
	}
	
	/// <summary>
	/// Unknown types give 0.
	/// </summary>
	public static float HeadStartDuration(HeadStartType headStartType)
	{
		switch (headStartType) 
		{
			case HeadStartType.Cheap : 			return 10f;
			
			case HeadStartType.Expensive : 		return 20f;
			
			default : return 0f;
		}
	}
	
	private bool reflash							=								true;
	
	private Func<int, int> revivePriceDelegate;
		
	public int headStartPrice						=								100;
	
	public float coinMagnetDuration					=								10f;
	
	public float doubleCoinsDuration				=								10f;
	
	public float treasureMapDuration				=								20f;
	
	public float shieldDuration						=								10f;
	
	public float goldCoinPencentage					=								.05f;
	
	public float itemPencentage						=								.8f;
	
	public float multiplyMeters						=								1f;
	
	public float basePlaneSpeed						=								3f;
	
	public float planeBreak							=								1.25f;
	
	public float planeAcceleration					=								1.25f;
	
	public bool useGyro								=								true;
	
	public int planeHealth							=								2;
}
