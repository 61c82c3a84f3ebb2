// Stand-in for NGUI's UIDraggablePanel (outside library, absent here): no dragging; ResetPosition returns the panel to where it started.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	bool mInit;
	Vector3 mStartPos;
	Vector4 mStartClip;

	void Awake() { Init(); }

	void Init()
	{
		if (mInit) return;
		mInit = true;
		mStartPos = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) mStartClip = panel.clipRange;
	}

	public void ResetPosition()
	{
		Init();
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		transform.localPosition = mStartPos;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			panel.clipRange = new Vector4(mStartClip.x, mStartClip.y, cr.z, cr.w);
		}
	}
}
