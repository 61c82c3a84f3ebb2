// Stand-in for NGUI's SpringPanel (outside library, absent here): springs a panel to a local position over frames, moving its clip the other way.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	void Update()
	{
		float dt = UITweener.RealDelta();
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * dt));
		if ((after - target).magnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
