// Stand-in for NGUI's UIPanel (outside library, absent here): holds its alpha and clip rectangle.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	public Vector4 clipRange;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
