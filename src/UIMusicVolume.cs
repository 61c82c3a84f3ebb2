/*
 * Binds this slider to the global music volume in both directions: the slider starts at the stored
 * value and writes every change back.
 */
using UnityEngine;

public class UIMusicVolume : MonoBehaviour 
{
	private UISlider mSlider;

	void Awake()
	{
		mSlider = GetComponent<UISlider> ();

        mSlider.sliderValue = Gobal.MusicVolume;

        mSlider.eventReceiver = gameObject;
	}

	void OnSliderChange(float val)
	{
        Gobal.MusicVolume = val;
	}
}
