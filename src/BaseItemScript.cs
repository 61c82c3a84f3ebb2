/*
 * Base for track pickups. Each frame until collected, it compares the squared distance to the
 * plane with eatDistance; when close enough it plays the pickup sound and runs the subclass's
 * DoItemEvent once. OnEnable clears the collected flag so an object reused from a pool can be
 * collected again.
 */
using UnityEngine;

public abstract class BaseItemScript : MonoBehaviour {

    public AudioClip itemAudio;
    /// <summary>
    /// Compared against squared distance, so 0.05 means a radius of about 0.22 units.
    /// </summary>
    public float eatDistance = 0.05f;

    private bool didItemEvent;
    protected Transform myTransform;

    protected void Start()
    {
        myTransform = transform;
    }

    protected void Update()
    {
        if (!didItemEvent)
        {
            var offset = GamingManager.Plane.position - myTransform.position;
            float sqrDistance = offset.sqrMagnitude;
            if (sqrDistance <= eatDistance)
            {
                AudioController.PlayEffect(itemAudio);
                DoItemEvent();
                didItemEvent = true;
            }
        }

        
    }

    protected void OnEnable()
    {
        didItemEvent = false;
    }

    public abstract void DoItemEvent();
}
