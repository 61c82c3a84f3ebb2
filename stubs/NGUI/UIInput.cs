// Stand-in for NGUI's UIInput (outside library, absent here): holds the typed text and the submit handler.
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
}
