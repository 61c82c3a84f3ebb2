/*
 * On each chosen UI trigger, fans a set of buttons out from this object or collapses them back,
 * using HOTween. Awake records each button's authored local position, then hides the button, moves
 * it onto this object's position and shrinks it to 0.01 scale. Opening activates the buttons and
 * tweens them to their recorded positions at full scale. Closing tweens them back to the collapsed
 * state and deactivates each one when its tween completes.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIButtonEffectFanOut : MonoBehaviour
{
    public Trigger trigger = Trigger.OnClick;

    public GameObject[] buttons;

    public int delay = 200;

    private Transform gObjTransform;

    /// <summary>
    /// Authored positions captured in Awake and indexed like buttons; the open tween targets these.
    /// </summary>
    private Vector3[] localPositions;

    private bool isActive = false;

    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }

    void Awake()
    {
        gObjTransform = gameObject.transform;

        localPositions = new Vector3[buttons.Length];

        isActive = false;

        for (var i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(false);

            var obj = buttons[i].transform;

            localPositions[i] = obj.localPosition;

            obj.localPosition = gObjTransform.localPosition;

            obj.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        }

        if(delay < 0) delay = 0;
    }

    private void Done()
    {
        if(!isActive)
        {
            for (var i = 0; i < buttons.Length; i ++)
            {
                buttons[i].SetActive(true);

                // Duration is delay in seconds, so 200 gives 0.2 s, and all buttons move together
                // rather than one after another.
                HOTween.To(buttons[i].transform, (float)(delay * 0.001), new TweenParms().Prop("localPosition", localPositions[i]).Prop("localScale", new Vector3(1,1,1)));
            }
        }
        else
        {
            for (var i = 0; i < buttons.Length; i ++)
            {
                HOTween.To(buttons[i].transform, (float)(delay * 0.001), new TweenParms().Prop("localPosition", gObjTransform.localPosition).Prop("localScale", new Vector3(0.01f, 0.01f,0.01f)).OnComplete((data) =>
                {
                    // The loop index is passed as a tween parameter so that each callback
                    // deactivates its own button.
                    buttons[(int)data.parms[0]].SetActive(false);
                }, i));
            }
        }

        // The state flips immediately, so a trigger during a tween starts the opposite tweens.
        isActive = !isActive;
    }

    void OnHover(bool isOver)
    {
        if(enabled)
        {
            if(isOver && trigger == Trigger.OnMouseOver || (!isOver && trigger == Trigger.OnMouseOut))
            {
                Done();
            }
        }
    }

    // Called by UIButton on the object that has been pressed.
    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if(isPressed && trigger == Trigger.OnPress || (!isPressed && trigger == Trigger.OnRelease))
            {
                Done();
            }
        }
    }

    // Called by UIButton on the object that has been clicked.
    void OnClick()
    {
        if(enabled && trigger == Trigger.OnClick)
        {
            Done();
        }
    } 
}
