/*
 * Animates NGUI slider values with HOTween tweens. Each animated slider gets a queue of target
 * values and one reusable tweener, kept in a static dictionary. When a tween completes, its
 * callback pulls the next target. A target of 1 wraps the slider back to 0, so amounts above 1
 * play as repeated full fills. When the queue runs dry, the slider's entry is removed.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public static class NGUIExtensions
{
    /// <summary>
    /// There is one entry per slider while it animates. StopDynamic removes it, so the next call
    /// builds a fresh tweener.
    /// </summary>
    private static Dictionary<UISlider, UIDynamicSlider> UISliderDict = new Dictionary<UISlider, UIDynamicSlider>();

    static void doDynamic(UISlider slider)
    {
        var dynamicSlider = UISliderDict[slider];
        // In loop mode the queue is reset to a single full fill on every step, so the animation
        // never ends by itself.
        if (dynamicSlider.isLoop)
        {
            dynamicSlider.values.Clear();
            dynamicSlider.values.Add(1);
        }
        if (dynamicSlider.values.Count > 0)
        {
            float val = dynamicSlider.values[0];
            dynamicSlider.values.RemoveAt(0);
            // The tween duration is the distance still to cover, so going from 0.25 to 1 takes
            // 0.75 s.
            dynamicSlider.tweener.ResetAndChangeParms(TweenType.To, Mathf.Abs(val - slider.sliderValue),
                    new TweenParms().Prop("sliderValue", val).AutoKill(false).OnComplete(() =>
                    {
                        // A completed full fill drops back to 0 before the next queued target
                        // starts.
                        if (slider.sliderValue == 1)
                        {
                            slider.sliderValue = 0;
                        }
                        doDynamic(slider);
                    }));
            dynamicSlider.tweener.Play();
        }
        else
        {
            slider.StopDynamic();
        }
    }

    static void Dynamic(this UISlider slider, float val, bool loop)
    {
        if (!UISliderDict.ContainsKey(slider))
        {
            UISliderDict.Add(slider, new UIDynamicSlider(slider, loop));
        }
        var dynamicSlider = UISliderDict[slider];

        // Splits the amount into full fills plus a remainder. For example, 2.5 queues 1, 1, 0.5,
        // which plays two full fills and then ends at half.
        for (; val > 1; val--)
        {
            dynamicSlider.values.Add(1);
        }
        dynamicSlider.values.Add(val);

        // If a tween is already running, new targets only join the queue and play after the
        // current ones.
        if (!dynamicSlider.isDynamic)
        {
            dynamicSlider.isDynamic = true;
            doDynamic(slider);
        }
    }

    public static void DynamicValue(this UISlider slider, float val)
    {
        slider.Dynamic(val, false);
    }

	public static void DynamicValue2(this UISlider slider, float val)
    {
		slider.sliderValue = 0;
        slider.Dynamic(val, false);
    }

    public static void StartDynamic(this UISlider slider)
    {
		slider.sliderValue = 0;
        slider.Dynamic(1, true);
    }

    public static void StopDynamic(this UISlider slider)
    {
        if (UISliderDict.ContainsKey(slider))
        {
            var dynamicSlider = UISliderDict[slider];
            dynamicSlider.Purge();
            dynamicSlider.isDynamic = false;
            UISliderDict.Remove(slider);
        }
    }

}

public class UIDynamicSlider
{
    public bool isDynamic;
    public bool isLoop;
    public List<float> values;
    public Tweener tweener;

    public UIDynamicSlider(UISlider slider, bool loop)
    {
        isLoop = loop;
        values = new List<float>();
        // The tweener is made once per slider and later reused by ResetAndChangeParms with new
        // targets.
        tweener = HOTween.To(slider, 1, new TweenParms().Prop("sliderValue", 1));
    }

    public void Purge()
    {
        // Kills the tween and empties the queue, so no completion callback can pull another
        // target.
        tweener.Kill();
        values.Clear();
        isLoop = false;
    }
}
