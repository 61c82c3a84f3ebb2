/*
 * On pickup, grants a shield and returns this item to the "Items" pool.
 */
using UnityEngine;

public class ShieldItem : BaseItemScript {
	public override void DoItemEvent() {
		GamingManager.ReceiveShield(true);
		PoolManager.Pools["Items"].Despawn(myTransform);
	}
}
