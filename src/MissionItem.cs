/*
 * On pickup, adds one to the mission counter named by item and despawns itself.
 */
using UnityEngine;

public class MissionItem : BaseItemScript {
	public MissionEnum item;

	public override void DoItemEvent() {
		MissionManager.Singleton.Fetch(item);
		PoolManager.Pools["Items"].Despawn(myTransform);
	}
}
