// Stand-in for NGUI's UIInput (outside library, absent here): holds the typed text; OnInput messages type into it, Enter submits.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	public UILabel label;
	public OnSubmit onSubmit;
	string mText = string.Empty;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? string.Empty;
			if (label != null) label.text = mText;
		}
	}

	// Typed characters as NGUI's camera sends them: '\b' deletes, '\n' or '\r' submits.
	void OnInput(string input)
	{
		foreach (char c in input)
		{
			if (c == '\b') { if (mText.Length > 0) text = mText.Substring(0, mText.Length - 1); }
			else if (c == '\n' || c == '\r') { if (onSubmit != null) onSubmit(mText); }
			else text = mText + c;
		}
	}
}
