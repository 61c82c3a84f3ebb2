// Stand-in for NGUI's UICheckbox (outside library, absent here): a click toggles it; changes go to onStateChange and an OnActivate message.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public bool startsChecked = true;
	public GameObject eventReceiver;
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
		isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (mChecked == state) return;
		mChecked = state;
		if (onStateChange != null) onStateChange(state);
		// With no receiver set, the checkbox's own object hears the change.
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		receiver.SendMessage("OnActivate", state, SendMessageOptions.DontRequireReceiver);
	}
}
