/*
 * Forwards plane effect requests to every IPlaneEffect and PlanePartAudioEffect component under
 * this object, inactive ones included, and runs a looping shake tween on its local position. The
 * last requested type and duration are remembered so Restart can replay them.
 */
using UnityEngine;
using Holoville.HOTween;

public class PlaneEffectManager : MonoBehaviour 
{
    private Transform _transform;
    private PlaneEffectType m_Type = PlaneEffectType.Flying;
    /// <summary>
    /// -1 is the duration used when no duration is given.
    /// </summary>
    private float m_Duration = -1f;
    private Tweener tweener;

	public void PlayPlaneEffectsInChildren(PlaneEffectType type)
    {
        PlayPlaneEffectsInChildren(type, -1f);
    }

    public void PlayPlaneEffectsInChildren(PlaneEffectType type, float duration)
    {
        m_Type = type;
        m_Duration = duration;
        // Passing true includes inactive children, so effects on hidden parts also get the
        // request.
        MonoBehaviour[] effects = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        foreach (var v in effects)
        {
            if (v is IPlaneEffect)
            {
                (v as IPlaneEffect).PlayPlaneEffect(type, duration);
            }
            else if (v is PlanePartAudioEffect)
            {
                (v as PlanePartAudioEffect).PlayAudioEffect(type);
            }
        }
    }

    public void StopPlayingPlaneEffectsInChildren(PlaneEffectType type)
    {
        MonoBehaviour[] effects = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        foreach (var v in effects)
        {
            if (v is IPlaneEffect)
            {
                (v as IPlaneEffect).StopPlayingEffect(type);
            }
            else if (v is PlanePartAudioEffect)
            {
                (v as PlanePartAudioEffect).StopPlayingAudioEffect(type);
            }
        }
    }

    

    public void Restart()
    {
        PlayPlaneEffectsInChildren(m_Type, m_Duration);
    }

    public void StartShaking()
    {
        if (tweener == null || tweener.destroyed)
        {
            // AutoKill(false) keeps the tween after it completes, so StopShaking can pause it and
            // a later call resumes it instead of building a new one.
            tweener = HOTween.Shake(_transform, 0.05f, new TweenParms().Prop("localPosition", new Vector3(0f,0.005f,0f), false).Loops(-1, LoopType.Yoyo).AutoKill(false),0.3f,0.3f);
        }
        else
        {
            tweener.Play();
        }
    }

    public void StopShaking()
    {
        if (tweener != null && !tweener.destroyed)
        {
            tweener.Pause();
        }
    }

	// Use this for initialization
	void Awake () 
    {
        _transform = transform;
	}
}
