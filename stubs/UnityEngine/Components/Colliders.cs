// Stand-in for Unity's Collider family (engine absent here): shape data only; the host sends OnTrigger* messages.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}
}
