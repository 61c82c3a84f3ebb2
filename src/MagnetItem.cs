/*
 * On pickup, turns on the magnet and returns this item to the "Items" pool.
 */
using UnityEngine;

public class MagnetItem : BaseItemScript {
	
	public override void DoItemEvent() {
		GamingManager.ActiveMagnet();
		PoolManager.Pools["Items"].Despawn(myTransform);
	}
}
