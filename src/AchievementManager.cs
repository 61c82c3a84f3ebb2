/*
 * Keeps one persistent manager that builds an Achievement component for each AchievementModel,
 * indexes them by key and forwards progress updates to them. Awake either becomes the single
 * instance or destroys its duplicate. It then creates the Complete and Uncomplete container
 * objects before the achievements, because InitAchievements parents each achievement under one of
 * them. Achievements call back into onComplete and onReport, and ReportAll asks every achievement
 * to report its pending steps.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

using Debug = UnityEngine.Debug;

public class AchievementManager : MonoBehaviour
{
	private static AchievementManager instance;
	public AchievementModel[] achievements;
	private GameObject completeGameObject;
	private GameObject uncompleteGameObject;
	private Dictionary<AchievementEnum, Achievement> achievementPool;

	public static AchievementManager Singleton
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Sets absolute progress. Keys with no achievement are ignored, here and in both Fetch
	/// overloads.
	/// </summary>
	public void Fetch2(AchievementEnum key, float total)
	{
		if (achievementPool.ContainsKey(key))
		{
			achievementPool[key].Fetch2(total);
		}
	}

	public void Fetch(AchievementEnum key, float delta)
	{
		if (achievementPool.ContainsKey(key))
		{
			achievementPool[key].Fetch(delta);
		}
	}

	public void Fetch(AchievementEnum key)
	{
		Fetch(key, 1);
	}

	/// <summary>
	/// Set when ReportAll runs before any instance exists, so that the first Awake reports
	/// everything after setup.
	/// </summary>
	private static bool report;
	public static void ReportAll()
	{
		if (Singleton)
		{
			Singleton.reportAll();
		}
		else
		{
			report = true;
		}
	}

	void Awake()
	{
		if (!instance)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
			return;
		}

		completeGameObject = new GameObject("Achievement - Complete");
		completeGameObject.transform.parent = gameObject.transform;
		uncompleteGameObject = new GameObject("Achievement - Uncomplete");
		uncompleteGameObject.transform.parent = gameObject.transform;

		// Init DB
		InitDB();

		// Init Achievemnets
		InitAchievements();

		if (report)
		{
			reportAll();
		}
	}

	private void InitDB()
	{
		const string key = "IsInited";
		if (!xDataPrefs.Get<bool>("Achievement", key))
		{
			xDataPrefs.Set("Achievement", key, true);
			xDataPrefs.Save("Achievement");
		}
	}

	private void InitAchievements()
	{
		achievementPool = new Dictionary<AchievementEnum, Achievement>();
		for (int i = 0; i < achievements.Length; i++)
		{
			AchievementModel model = achievements[i];
			GameObject go = new GameObject(string.Format("Achievement{0} - {1}", i, model.key));
			Achievement a = go.AddComponent<Achievement>();
			a.Initialize(model, onComplete, onReport);
			if (a.isComplete)
			{
				go.transform.parent = completeGameObject.transform;
			}
			else
			{
				go.transform.parent = uncompleteGameObject.transform;
			}

			// A key listed twice in achievements makes Dictionary.Add throw, which stops setup at
			// that entry.
			achievementPool.Add(model.key, a);
		}
	}

	private void onComplete(AchievementEnum key, string msg)
	{
		Debug.Log(string.Format("[Complete][{0}] {1}", key, msg));
		Achievement achievement = achievementPool[key];
		// An achievement moves under Complete only once its last target is reached, not on
		// intermediate steps.
		if (achievement.isComplete)
		{
			achievement.transform.parent = completeGameObject.transform;
		}
		ADManager.Singleton.PlayHavenRequestContent(gameObject);
	}

	private void onReport(AchievementEnum key, string msg, string id)
	{
		Debug.Log(string.Format("[Report][{0}][{2}] {1}", key, msg, id));
	}

	private void reportAll()
	{
		Debug.Log("ReportAll Achievements.");
		foreach (KeyValuePair<AchievementEnum, Achievement> pair in achievementPool)
		{
			pair.Value.Report();
		}
	}
}
