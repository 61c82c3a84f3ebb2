// Stand-in for NGUI's UICheckbox (outside library, absent here): a click toggles it; changes go to onStateChange and an OnActivate message.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public bool startsChecked = true;
	public UIWidget checkSprite;
	public Transform radioButtonRoot;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	bool mChecked = true;
	bool mStarted;

	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set { if (mStarted) Set(value); else startsChecked = value; }
	}

	void Start()
	{
		mStarted = true;
		mChecked = !startsChecked;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (!enabled) return;
		// A checked radio button stays checked when clicked again.
		if (radioButtonRoot != null && isChecked) return;
		isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (mChecked == state) return;
		mChecked = state;
		if (state && radioButtonRoot != null)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
			{
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.isChecked = false;
			}
		}
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		if (onStateChange != null) onStateChange(state);
		// With no receiver set, the checkbox's own object hears the change.
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}
}
