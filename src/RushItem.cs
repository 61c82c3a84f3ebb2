/*
 * On pickup, starts a rush and counts one item and one treasure map for both achievements and
 * missions, then despawns.
 */
using UnityEngine;

public class RushItem : BaseItemScript {

	public override void DoItemEvent() {
		GamingManager.Rush();
		// Counter failures are swallowed, so the despawn below always runs.
		try {
			AchievementManager.Singleton.Fetch(AchievementEnum.TotalItems);
			// Mission
			MissionManager.Singleton.Fetch(MissionEnum.TotalItems);
			MissionManager.Singleton.Fetch(MissionEnum.OneItems);
			AchievementManager.Singleton.Fetch(AchievementEnum.TotalItemTreasureMap);
			MissionManager.Singleton.Fetch(MissionEnum.TotalItemTreasureMap);
			MissionManager.Singleton.Fetch(MissionEnum.OneItemTreasureMap);
		} catch {}
		PoolManager.Pools["Items"].Despawn(myTransform);
	}
}
