/*
 * Pushes a rigidbody toward walkingSpeed along world forward on each physics step, with an
 * acceleration equal to the velocity gap times walkingSnappyness. Vertical speed is left alone
 * while Unity gravity is on.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]

public class ForceMovement : MonoBehaviour
{
    public float walkingSpeed = 5.0f;

    public float walkingSnappyness = 50.0f;

    public float turningSmoothing = 0.3f;

    void FixedUpdate ()
    {
	    // Calculate how fast we should be moving
	    var targetVelocity = Vector3.forward * walkingSpeed;

	    // Apply a force that attempts to reach our target velocity
	    var velocity = targetVelocity - rigidbody.velocity;
	    if (rigidbody.useGravity){
		    velocity.y = 0;
	    }

	    rigidbody.AddForce(velocity * walkingSnappyness, ForceMode.Acceleration);

    }
}
