/*
 * Pickup that triggers doubled coin collection and returns itself to the Items pool.
 */
using UnityEngine;

public class DoubleCoinsItem : BaseItemScript {

    public override void DoItemEvent()
    {
        GamingManager.DoubleAcquireCoins();
        PoolManager.Pools["Items"].Despawn(myTransform);
    }
}
