/*
 * Each time Progress is set, gives the first Progress ticks one sprite and the remaining ticks
 * another.
 */
using UnityEngine;

public class UITrainProgressBar : MonoBehaviour 
{
    public UISprite[] ticks;

    void Awake()
    {
    }

    public int progress = 0;

    public int Progress
    {
        get
        {
            return progress;
        }

        set
        {
            progress = value;

            for (int i = 0; i < ticks.Length; i++ )
            {
                // With Progress 2 and 5 ticks, ticks 0 and 1 get the first sprite.
                ticks[i].spriteName = i < progress ? "xunlian_05" : "xunlian_06";
            }
        }
    }
}
