/*
 * Persists across scenes; a reward named by the constant stops ads and adds its quantity to gold
 * coins.
 */
using UnityEngine;

public class AppGratisHandler : MonoBehaviour 
{
	const string AppGratis = "_2000_coin";
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnPlayHavenRewardGiven(PlayHaven.Reward reward) 
	{
		Debug.Log (string.Format ("Reward given = {0}", reward));
		if (reward.name == AppGratis)
		{
			Debug.Log("AppGratis Reward");
			ADManager.Singleton.Stop();
			GamingController.Document.GoldCoins += reward.quantity;
		}
	}
}
