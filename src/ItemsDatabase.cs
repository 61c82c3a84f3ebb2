/*
 * Holds the level's item and coin prefabs and hands out random spawns through static methods,
 * which read the single instance set in Awake. Items and coins are rolled against the chances in
 * PlaneProperties. The mission pickup follows the first active daily mission and stays cached
 * until a "Restart" message clears it.
 */
using UnityEngine;
using System.Collections.Generic;


public class ItemsDatabase : MonoBehaviour {
	
	public static ItemsDatabase database;
	
	public Transform goldCoin;
	public Transform sliverCoin;
	
	public List<Transform> items;

	public List<Transform> missionItems;

	private Mission dailyMission;

	private Transform dailyMissionTransformCache;
	
	void Awake () {
		database = this;
		Messenger.AddListener ("Restart", Restart);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// Returns null when the roll exceeds ItemPencentage. With a value of 0.2, about one call in
	/// five yields a uniformly chosen entry of items.
	/// </summary>
	static public Transform GetRandomItem(){
		if (database.items == null)
			return null;
		
		float randPercentage = Random.Range(0f,1f);
		
		// Don't randomize bonus item caze
		if(randPercentage > PlaneProperties.ItemPencentage)
			return null;
		
		int index = Random.Range(0,database.items.Count);
		if (index == database.items.Count)
			return null;
		
		return database.items[index];
	}
	
	/// <summary>
	/// A roll at or below GoldCoinPencentage gives gold, and any higher roll gives silver. Both
	/// prefabs must be set, or the result is null.
	/// </summary>
	static public Transform GetCoin(){
		if (database.goldCoin == null || database.sliverCoin == null)
			return null;
		
		float randPercentage = Random.Range(0f,1f);
		if(randPercentage <= PlaneProperties.GoldCoinPencentage)
			return database.goldCoin;
		
		return database.sliverCoin;
	}

	/// <summary>
	/// Returns the prefab whose MissionItem key matches the daily mission, but only while that
	/// mission has no unclaimed reward (reward is -1). Each entry in missionItems needs a
	/// MissionItem component.
	/// </summary>
	public static Transform GetMissionItem() {
		if (database.dailyMission == null) {
			Mission[] missions = MissionManager.Singleton.GetActiveMission(true);
			if (missions.Length > 0)
				database.dailyMission = missions[0];
		}
		if (database.dailyMission == null)
			return null;

		if (database.missionItems.Count > 0 && database.dailyMissionTransformCache == null) {
			foreach (Transform item in database.missionItems) {
				if (item.GetComponent<MissionItem>().item == database.dailyMission.key)
					database.dailyMissionTransformCache = item;
			}
		}
		if (database.dailyMission.reward == -1)
			return database.dailyMissionTransformCache;
		else
			return null;
	}

	/// <summary>
	/// Clears both caches so the next call looks up the current daily mission again.
	/// </summary>
	private void Restart() {
		dailyMission = null;
		dailyMissionTransformCache = null;
	}
}
