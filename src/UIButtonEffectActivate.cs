/*
 * Toggles a group of buttons on a chosen UI trigger. The first trigger reveals them one after
 * another, each delay milliseconds after the previous one, and the next trigger hides them all at
 * once. Awake hides every button first. A running flag, held by a timed coroutine, makes triggers
 * do nothing until the reveal or a one-step cool-down has elapsed.
 */
using UnityEngine;
using System.Collections;

public class UIButtonEffectActivate : MonoBehaviour 
{
    public GameObject[] buttons;

    /// <summary>
    /// Milliseconds between successive reveals; Awake clamps negative values to zero.
    /// </summary>
    public int delay = 200;

    private bool isActive = false;

    private bool running = false;

    public Trigger trigger = Trigger.OnClick;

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
        isActive = false;

        foreach (var button in buttons)
        {
            button.SetActive (false);
        }

        if(delay < 0)
            delay = 0;

        running = false;
    }

    IEnumerator Run(float seconds)
    {
        running = true;

        yield return new WaitForSeconds(seconds);

        running = false;
    }

    IEnumerator Activate(int i)
    {
        // Button i waits i*delay ms, so with delay 200 the third button (i=2) appears at 0.4 s.
        yield return new WaitForSeconds((float)(i * delay * 0.001));

        buttons[i].SetActive(true);
    }

    private void Done()
    {
        if(!running)
        {
            // Lock time: revealing 4 buttons with delay 200 locks for 0.8 s, while hiding locks
            // for one step, 0.2 s.
            StartCoroutine(Run((float)((isActive ? 1 : buttons.Length) * delay * 0.001)));

            if(!isActive)
            {
                for(int i = 0; i< buttons.Length; i++)
                {
                    StartCoroutine(Activate(i));
                }
            }
            else
            {
                for(int i = 0; i< buttons.Length; i++)
                {
                    buttons[i].SetActive(false);
                }
            }

            isActive = !isActive;
        }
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
