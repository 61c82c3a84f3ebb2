/*
 * Animates an integer label from its current value to a target with HOTween, and rewrites the text
 * from currentNum every frame. Setting TargetNum starts a tweener, or reuses the existing one,
 * that drives the public currentNum field. The optional completion callback fires when the tween
 * finishes, or at once when the target already equals both stored numbers.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

[RequireComponent(typeof(UILabel))]
public class UILabelChangingIntNum : MonoBehaviour 
{
    public int currentNum = 0;

    public float duration = 1.0f;

    public EaseType easeType = EaseType.EaseInOutSine;

    public int TargetNum
    {
        get
        {
            return targetNum;
        }

        set
        {
            // A tween starts if either the target or the displayed number differs, so reassigning
            // an unchanged target while currentNum still lags behind tweens again.
            if(targetNum != value || currentNum != value)
            {
                targetNum = value;

                NumChangeTween();
            }
            else
            {
                // There is nothing to animate, so the callback fires immediately.
                OnNumChangeComplete();
            }
        }
    }

    private int targetNum;

    public System.Action onNumChangeCompleteCallBack;

    private Tweener tweener;

    private UILabel label;

    public string stringFormat;

    void Start () 
    {
        label = GetComponent<UILabel>();

        targetNum = currentNum;

        if (string.IsNullOrEmpty (stringFormat))
        {
            label.text = currentNum.ToString();
        }
        else
        {
            label.text = string.Format (stringFormat, currentNum);
        }
    }

    void Update()
    {
        if (string.IsNullOrEmpty (stringFormat))
        {
            label.text = currentNum.ToString();
        }
        else
        {
            label.text = string.Format (stringFormat, currentNum);
        }
    }

    public void NumChangeTween()
    {
        if(tweener == null)
        {
            // AutoKill(false) keeps the tweener alive after it completes, so later targets can
            // reuse it through ResetAndChangeParms.
            tweener = HOTween.To (this, duration, new TweenParms ().Prop("currentNum", targetNum).Ease(easeType).AutoKill(false).OnComplete(OnNumChangeComplete));
        }
        else
        {
            tweener.ResetAndChangeParms(TweenType.To, duration, new TweenParms().Prop("currentNum", targetNum).Ease(easeType).AutoKill(false).OnComplete(OnNumChangeComplete));
        }
    }

    private void OnNumChangeComplete()
    {
        if(onNumChangeCompleteCallBack != null)
            onNumChangeCompleteCallBack();
    }
}
