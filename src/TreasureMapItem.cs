/*
 * On pickup, loads the coin roads and returns this item to the "Items" pool.
 */
using UnityEngine;

public class TreasureMapItem : BaseItemScript {

	
	public override void DoItemEvent() {
		GamingManager.LoadCoinsRoads();
		PoolManager.Pools["Items"].Despawn(myTransform);

	}
}
