// Stand-in for Unity's Rigidbody (engine absent here): forces change velocity, and each fixed step moves the transform by it (no gravity, no collisions).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (dt / mass); break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		// Called by the engine once per fixed step.
		void FixedUpdate()
		{
			if (!isKinematic && gameObject.activeInHierarchy) transform.position += velocity * Time.fixedDeltaTime;
		}
	}
}
