/*
 * Coin pickup that flies to the on-screen coin counter before it is counted. With the magnet
 * active, it is collected from a wider range and tweened first into the plane and then to the
 * counter; otherwise it goes straight to the counter. When the last tween finishes, the coin
 * returns to the pool or is destroyed, and its value is added.
 */
using UnityEngine;
using Holoville.HOTween;

public class CoinsScript : BaseItemScript {

    public float magnetAreaMultipy = 100f;

    public float coinValue = 1f;

    public float duration = 0.6f;
    public EaseType easeType = EaseType.EaseInSine;
    public UpdateType updateType = UpdateType.FixedUpdate;

    public override void DoItemEvent()
    {
        if (GamingManager.MagnetActive)
        {
            // Parenting to the plane makes the tween to local zero follow the plane as it moves.
            myTransform.parent = GamingManager.Plane;
            HOTween.To(myTransform, duration, new TweenParms().Prop("localPosition", Vector3.zero).Ease(easeType).UpdateType(updateType).OnComplete(OnComplete));
        }
        else
        {
            DoGetCoin();
        }
    }

    public void OnComplete(TweenEvent data)
    {
        DoGetCoin();
    }

    public void DoGetCoin()
    {
        myTransform.parent = GamingManager.CoinPosition.parent;
        // Prop's false flag makes the targets absolute, landing the coin on the counter's local
        // position and scale under the same parent.
        HOTween.To(myTransform, duration, new TweenParms().Prop("localPosition", GamingManager.CoinPosition.localPosition, false).Prop("localScale", GamingManager.manager.coinPosition.localScale, false).AutoKill(true).Ease(easeType).OnComplete(OnCollectCoinComplete).UpdateType(updateType));

    }

    public void OnCollectCoinComplete(TweenEvent data)
    {
        if (PoolManager.Pools["Items"].IsSpawned(myTransform))
        {
            PoolManager.Pools["Items"].Despawn(myTransform);
        }
        else
        {
            Destroy(myTransform.gameObject);
        }
        GamingManager.AcquireCoins(coinValue);
    }

    /// <summary>
    /// Scales eatDistance only for the duration of the base check and then restores it. With the
    /// magnet on, 0.05 becomes 5 (a radius of about 2.2), and the stored value is unchanged
    /// afterwards.
    /// </summary>
    private void Update()
    {
        if (GamingManager.MagnetActive)
        {
            var originalEatDistance = eatDistance;
            eatDistance *= magnetAreaMultipy;
            base.Update();
            eatDistance = originalEatDistance;
        }

        else
        {
            base.Update();
        }
    }
}
