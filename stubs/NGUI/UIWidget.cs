// Stand-in for NGUI's UIWidget (outside library, absent here): holds color, alpha and depth; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// Snaps position and scale to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 p = t.localPosition, s = t.localScale;
		t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
		t.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), s.z);
	}
}
