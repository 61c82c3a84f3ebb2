/*
 * Widens a trigger sphere while the magnet power-up is active and collects any collider that
 * enters it. With the magnet on, the coin is parented here and tweened to the centre, then flown
 * to the HUD coin position. Without it, the coin flies to the HUD directly. When the final tween
 * ends, the coin is despawned to the "Items" pool if active and its value is credited.
 */
using UnityEngine;
using Holoville.HOTween;

public class CoinsMagnet:MonoBehaviour{

    private SphereCollider sphereCollider;
    public float defaultRadius = 0.15f;
    public float maxRadius = 5f;
    public float duration = 0.6f;
    public EaseType easeType = EaseType.EaseInSine;
    public UpdateType updateType = UpdateType.FixedUpdate;
	
    // Use this for initialization
    void Start () {
        sphereCollider = GetComponent<SphereCollider>();
        sphereCollider.radius = defaultRadius;
    }
	
    // Update is called once per frame
    void Update () {
		// The exact float comparisons work because the radius is only ever set to one of these two
		// values.
		if(GamingManager.MagnetActive && sphereCollider.radius == defaultRadius){
			sphereCollider.radius = maxRadius;
		}else if(!GamingManager.MagnetActive && sphereCollider.radius == maxRadius){
			sphereCollider.radius = defaultRadius;
		}
    }

    void OnTriggerEnter(Collider other){
		Transform coinTran = other.transform;
		// Disabling the collider keeps the coin from triggering again while it is animating.
		other.enabled = false;
		if(GamingManager.MagnetActive){
			coinTran.parent = this.transform;
			// The pull to the magnet uses half of duration, and the flight to the HUD uses the
			// full duration.
			HOTween.To(coinTran, duration * 0.5f, 
			    new TweenParms().Prop("localPosition", Vector3.zero).Ease(easeType).UpdateType(updateType).OnComplete(OnComplete, coinTran));
		}else{
			DoGetCoin(coinTran);
		}
    }

	public void OnComplete(TweenEvent data){
		if(data.parms != null){
			// HOTween delivers OnComplete's extra arguments as an object array, and index 0 is the
			// transform passed in.
			Transform tran = ((object[]) data.parms)[0] as Transform;
			DoGetCoin(tran);
		}
	}

	public void DoGetCoin(Transform t){
	
		if(GamingManager.manager.coinPosition == null){return;}

		// Reparenting under the HUD coin's parent makes its localPosition and localScale valid
		// targets in the same space.
		t.parent = GamingManager.manager.coinPosition.parent;
		HOTween.To(t, duration, new TweenParms().Prop("localPosition", GamingManager.manager.coinPosition.localPosition, false)
		           .Prop("localScale", GamingManager.manager.coinPosition.localScale, false)
		           .AutoKill(true)
		           .Ease(easeType)
		           .OnComplete(OnCollectCoinComplete, t)
		           .UpdateType(updateType));
	}

    public void OnCollectCoinComplete(TweenEvent data){
        if(data.parms != null){
			Transform t = ((object[]) data.parms)[0] as Transform;
			// The coin is despawned only if still active, but the coin value is credited either
			// way.
			if (t.gameObject.activeInHierarchy) {
				PoolManager.Pools ["Items"].Despawn (t);
			}
            GamingManager.AcquireCoins(t.GetComponent<CoinsScript>().coinValue);
        }
    }
    
}
