// Stand-in for NGUI's UIButton (outside library, absent here): enabled state, kept on its collider when it has one.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}
}
