/*
 * Draws a draggable on-screen box with the frame rate averaged over short intervals. Update adds
 * each frame's instantaneous rate to an accumulator. A coroutine turns the accumulated rate into
 * text and a color every frequency seconds and then resets it. OnGUI only draws the latest text,
 * so the shown number changes at the coroutine's pace, not every frame.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// This FPS counter displays the Frames Per Second for the game.
/// </summary>
[AddComponentMenu("Utilities/HUDFPS")]
public class HUDFPS : MonoBehaviour
{
    /// <summary>
    /// Start position and size of the FPS box
    /// </summary>
    public Rect startRect = new Rect(10f, 10f, 75f, 50f);

    /// <summary>
    /// Boolean to change the color of the FPS Count based on it
    /// </summary>
    public bool updateColor = true;

    /// <summary>
    /// Boolean to indicate whether the FPS window can be dragged
    /// </summary>
    public bool allowDrag = true;

    /// <summary>
    /// How often color and number are updated
    /// </summary>
    public float frequency = 0.5f;

    /// <summary>
    /// Number of decimals to show
    /// </summary>
    public int nbDecimal = 1;

    /// <summary>
    /// Holds the accumulated FPS and the time of the last frame
    /// </summary>
    private float accum, lastTime;

    /// <summary>
    /// Holds the number of frames in total
    /// </summary>
    private int frames;

    /// <summary>
    /// GUI variables
    /// </summary>
    private Color color = Color.white;

    private string sFPS = string.Empty;
    private GUIStyle style;

    /// <summary>
    /// Initial state
    /// </summary>
    private void Start()
    {
        // Keeps the counter alive across scene loads.
        DontDestroyOnLoad(gameObject);
        lastTime = Time.realtimeSinceStartup;
        // Start the coroutine
        StartCoroutine(FPS());
    }

    /// <summary>
    /// Update the number of frames
    /// </summary>
    private void Update()
    {
        // This sums per-frame rates, not frame times. For example, frames of 0.02 s and 0.04 s add
        // 50 and 25, and the coroutine later shows their mean, 37.5.
        accum += 1.0f / (Time.realtimeSinceStartup - lastTime);
        lastTime = Time.realtimeSinceStartup;
        ++frames;
    }

    /// <summary>
    /// Calculates fps
    /// </summary>
    private IEnumerator FPS()
    {
        while (true)
        {
            // Update the FPS
            var fps = frames > 0 ? accum / frames : 0f;
            // The decimals setting is clamped to 0..10, so nbDecimal 1 gives the format "f1" and
            // text like "37.5".
            sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));
            // At 30 or above the text is green, above 10 and below 30 it is red, and at 10 or
            // below it is yellow.
            color = (fps >= 30) ? Color.green : ((fps > 10) ? Color.red : Color.yellow);

            accum = 0.0f;
            frames = 0;

            // Wait
            var timeToShowNextElement = DateTime.Now.AddSeconds(frequency);
            // The wait uses the wall clock, so it ignores Time.timeScale.
            while (DateTime.Now < timeToShowNextElement)
                yield return null;
        }
    }

    /// <summary>
    /// FPS window
    /// </summary>
    private void OnGUI()
    {
        // Copy the default label skin, change the color and the alignement
        if (style == null)
        {
            // GUI.skin can only be read inside OnGUI, so the style is built on the first OnGUI
            // call and reused after that.
            style = new GUIStyle(GUI.skin.label);
            style.normal.textColor = Color.white;
            style.alignment = TextAnchor.MiddleCenter;
        }

        GUI.color = updateColor ? color : Color.white;
        // GUI.Window returns the rectangle after any drag, and storing it keeps the box where the
        // user left it.
        startRect = GUI.Window(0, startRect, DoMyWindow, string.Empty);
    }

    /// <summary>
    /// Draws the FPS window contents
    /// </summary>
    private void DoMyWindow(int windowID)
    {
        GUI.Label(new Rect(0, 0, startRect.width, startRect.height), sFPS + " FPS", style);
        if (allowDrag)
            GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
    }
}
