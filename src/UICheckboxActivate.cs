/*
 * Links a checkbox's activation to a target object. If a TweenScale is present, a looping timer
 * with interval 5 replays that tween while the box is off. Turning the box on stops the replays
 * and restores full scale; turning it off shrinks it to 0.8 and restarts the timer.
 */
using UnityEngine;

public class UICheckboxActivate : MonoBehaviour 
{
    public GameObject target;

    private TweenScale tween;

    void Awake()
    {
        tween = gameObject.GetComponent<TweenScale> ();
    }

    private ICT ict;

    void OnEnable()
    {
        if(tween)
        {
            ict = InitCoroutine.Timer(5, () =>
            {
                tween.Reset();

                tween.Play (true);
            }, ICTType.Loop, true);

            if(!target.activeSelf)
                ict.Start();
        }
    }

    void OnDisable()
    {
        // The timer is closed on every disable, and OnEnable creates a new one.
        if(ict != null)
            ict.Close ();
    }

    void OnActivate(bool isActive)
    {
        if(target)
            target.SetActive (isActive);

        if(tween)
        {
            if(isActive)
            {
                tween.enabled = false;

                ict.Stop ();

                transform.localScale = Vector3.one;
            }
            else
            {
                transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);

                ict.Start ();
            }
        }
    }
}
