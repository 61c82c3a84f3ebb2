// Stand-in for NGUI's UILocalize (outside library, absent here): sets its label (or sprite) from Localization by key.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	void Start() { Localize(); }

	public void Localize()
	{
		UIWidget w = GetComponent<UIWidget>();
		UILabel lbl = w as UILabel;
		UISprite sp = w as UISprite;
		// An empty key takes the label's text as the key.
		if (string.IsNullOrEmpty(key) && lbl != null) key = lbl.text;
		string val = Localization.Localize(key);
		if (lbl != null) lbl.text = val;
		else if (sp != null) sp.spriteName = val;
	}
}
