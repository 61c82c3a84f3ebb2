/*
 * Plays an entrance or exit effect on a target when a "UICameraEffect" message arrives. Start
 * subscribes under UIID's name and under that name followed by 1 to maxSuffix. A Move effect
 * slides between the original local position and an offset one. A Scale effect grows from zero or
 * shrinks to zero. Any other type just switches the target on or off after a delay. Messages carry
 * a time and a direction (true in, false out). A time of -1 applies the end state at once.
 * Otherwise the tween is delayed so it ends when that time has passed.
 */
using UnityEngine;

using Holoville.HOTween;

public class UICameraEffect : MonoBehaviour
{
    public Transform target;
    public UIIdentifier UIID = UIIdentifier.Unknown;
    /// <summary>
    /// With maxSuffix 2, this also listens on UIID's name followed by "1" and by "2".
    /// </summary>
    public int maxSuffix = 0;

    public float inTime = 0.5f;
    public float outTime = 0.5f;

    public UICameraEffectType type;

    public Vector3 deltaV;

    private Vector3 oPosition;
    private Vector3 tPosition;

    void Start()
    {
        // This is the GameObject's name. If it is empty, nothing is subscribed and the effect
        // never runs.
        if (string.IsNullOrEmpty(name))
        {
            Debug.LogError("Undefined name!");
            return;
        }
        if (!target)
        {
            target = transform;
        }


        oPosition = target.localPosition;
        // tPosition is oPosition moved by deltaV along the target's right, up and forward
        // directions, computed once in Start.
        tPosition = oPosition + target.right * deltaV.x + target.up * deltaV.y + target.forward * deltaV.z;

        Messenger.AddListener<float, bool>("UICameraEffect" + UIID, Goon);

        for (int i = 1; i <= maxSuffix; i++)
        {
            Messenger.AddListener<float, bool>("UICameraEffect" + UIID + i, Goon);
        }
    }

    void activate(bool value)
    {
        // Switches both the target and this object; when no target was assigned, both are this
        // same object.
        target.gameObject.SetActive(value);
        gameObject.SetActive(value);
    }

    #region effect

    void MoveIn(float delay)
    {
        // The object is hidden while it is moved to the offset position, then shown again, so the
        // jump back is never seen.
        activate(false);


        target.localPosition = tPosition;

        if (delay == -1)
        {
            target.localPosition = oPosition;
            activate(true);
        }
        else
        {

            activate(true);
            HOTween.To(target, inTime, new TweenParms()
                       .Prop("localPosition", oPosition)
                       .Delay(delay)
                       ).Play();
        }
    }

    void MoveOut(float delay)
    {
        // Starts from the original position. The object is hidden only after the tween reaches the
        // offset.
        target.localPosition = oPosition;
        activate(true);

        if (delay == -1)
        {
            activate(false);
            target.localPosition = tPosition;
        }
        else
        {
            HOTween.To(target, outTime, new TweenParms()
                       .Prop("localPosition", tPosition)
                       .Delay(delay)
                       .OnComplete(() =>
            {
                activate(false);
            })
                   ).Play();
        }
    }

    void ScaleIn(float delay)
    {
        activate(false);
        // Collapses to zero scale first, so the tween grows it to full size.
        target.localScale = Vector3.zero;

        if (delay == -1)
        {
            target.localScale = Vector3.one;
            activate(true);
        }
        else
        {
            activate(true);
            HOTween.To(target, inTime, new TweenParms()
                       .Prop("localScale", Vector3.one)
                       .Delay(delay)
                       ).Play();
        }
    }

    void ScaleOut(float delay)
    {
        target.localScale = Vector3.one;
        activate(true);

        if (delay == -1)
        {
            activate(false);
            target.localScale = Vector3.zero;
        }
        else
        {
            // Shrinks to zero, and the object is deactivated only when the tween completes.
            HOTween.To(target, outTime, new TweenParms()
                       .Prop("localScale", Vector3.zero)
                       .Delay(delay)
                       .OnComplete(() =>
            {
                activate(false);
            })
                   ).Play();
        }
    }

    #endregion

    void Goon(float time, bool value)
    {
        // A disabled component ignores messages, although it stays subscribed.
        if (enabled == false)
        {
            return;
        }

        float delay = -1;


        // if time == -1 then immediately set effect to target.
        if(time != -1)
        {              
            if (value)
            {
                // For example, with time 2 and inTime 0.5 the delay is 1.5, so the tween ends at 2
                // seconds. With time 0.3 the delay is 0 and the full 0.5-second tween ends after
                // the camera does.
                delay = time > inTime ? time - inTime : 0;
            }
            else
            {
                delay = time > outTime ? time - outTime : 0;
            }
        }

        #region Switch Effect

        switch (type)
        {
            case UICameraEffectType.Move:
                if (value)
                {
                    MoveIn(delay);
                }
                else
                {
                    MoveOut(delay);
                }

                break;
            case UICameraEffectType.Scale:
                if (value)
                {
                    ScaleIn(delay);
                }
                else
                {
                    ScaleOut(delay);
                }
                break;
            default:

                if (delay == -1)
                {
                    activate(value);
                }
                else
                {
                    // Tweens localPosition to its current value, which only serves as a timer of
                    // delay + inTime. When it finishes, the active state is switched.
                    HOTween.To(target, delay + inTime, new TweenParms()
                               .Prop("localPosition", target.localPosition)
                               .OnComplete(() =>
                        {
                            activate(value);
                        })
                        ).Play();
                }

                break;
        }

        #endregion
    }
}
