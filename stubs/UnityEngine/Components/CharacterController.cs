// Stand-in for Unity's CharacterController (engine absent here): moves its transform with no collisions or gravity.
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get { return true; } }

		// Speed in units per second; like Unity, the vertical part is ignored.
		public bool SimpleMove(Vector3 speed)
		{
			velocity = new Vector3(speed.x, 0f, speed.z);
			transform.position += velocity * Time.deltaTime;
			return isGrounded;
		}
	}
}
