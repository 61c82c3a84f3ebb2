/*
 * Pops a row of buttons out from this object's position when its checkbox activates and pulls them
 * back when it deactivates, tweening each local position with HOTween over duration seconds. Awake
 * records each button's authored position and this object's own position. OnDisable unchecks the
 * box and snaps every button back, hidden, so the row starts closed.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIPopButtons : MonoBehaviour 
{
    public GameObject []buttons;

    public float duration = 0;

    private Vector3 []oV3;

    private Vector3 tV3;

    private UICheckbox checkbox;

    void Awake()
    {
        oV3 = new Vector3[buttons.Length];

        for(var i = 0; i < buttons.Length; i++)
        {
            oV3[i] = buttons[i].transform.localPosition;
        }

        tV3 = transform.localPosition;

        checkbox = gameObject.GetComponent<UICheckbox>();
    }

    void OnDisable()
    {
        checkbox.isChecked = false;

        for(var i = 0; i < buttons.Length; i++)
        {
            GameObject target = buttons[i];

            var t = target.transform;

            t.localPosition = tV3;

            target.SetActive(false);
        }
    }

    void OnActivate(bool val)
    {
        if(val)
        {
            for(int i = 0; i < buttons.Length; i++)
            {
                GameObject target = buttons[i];

                var t = target.transform;

                target.SetActive(true);

                var to = HOTween.To(t, duration, new TweenParms().Prop ("localPosition", oV3 [i]).AutoKill(true));

                to.Play ();
            }
        }
        else
        {
            for(int i = 0; i < buttons.Length; i++)
            {
                GameObject target = buttons[i];

                // Each closure captures its own loop-local target, so each callback hides the
                // right button.
                var to = HOTween.To(target.transform, duration, new TweenParms().Prop ("localPosition", tV3).AutoKill(true).OnComplete (()=>
                        {
                            target.SetActive(false);
                        }));

                to.Play ();
            }
        }
    }
}
