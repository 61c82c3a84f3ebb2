/*
 * On pickup, adds one to the treasure box count and despawns this item.
 */
using UnityEngine;

public class TreasureBoxItem : BaseItemScript {
	public override void DoItemEvent() {
		GamingManager.TreasureBoxCount++;
		PoolManager.Pools["Items"].Despawn(myTransform);
	}
}
