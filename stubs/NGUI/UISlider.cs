// Stand-in for NGUI's UISlider (outside library, absent here): holds a 0..1 value and reports changes to its event receiver.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			// With no receiver set, the slider's own object hears the change.
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			receiver.SendMessage("OnSliderChange", v, SendMessageOptions.DontRequireReceiver);
		}
	}
}
