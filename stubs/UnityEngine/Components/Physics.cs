// Stand-in for Unity's physics queries (engine absent here): no collision detection; OverlapSphere by distance.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public static class Physics
	{
		// Every active, enabled collider whose position lies within radius (plus its own radius for a sphere).
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
				float reach = radius;
				Vector3 at = c.transform.position;
				SphereCollider sc = c as SphereCollider;
				if (sc != null) { reach += sc.radius; at += sc.center; }
				if ((at - position).sqrMagnitude <= reach * reach) found.Add(c);
			}
			return found.ToArray();
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }
	}
}
