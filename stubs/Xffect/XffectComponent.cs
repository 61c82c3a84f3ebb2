// Stand-in for Xffect's XffectComponent (outside library, absent here): effect state flags, nothing drawn.
using UnityEngine;

public class XffectComponent : MonoBehaviour {
	public float LifeTime = -1f;     // seconds the effect plays; -1 for ever, 0 stops it
	public bool IsActive;

	public void Active() { IsActive = LifeTime != 0; }

	public void Reset() { IsActive = false; }
}
