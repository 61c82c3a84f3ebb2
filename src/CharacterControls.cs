/*
 * Drives a rigidbody forward at speed with an optional sideways part, steered by PlaneTurn
 * messages, and applies its own downward gravity instead of Unity's.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]

public class CharacterControls : MonoBehaviour
{
    private bool grounded = false;

    private bool turn;

    private bool turnLeft;

    public float speed = 10.0f;

    public float gravity = 10.0f;

    public float maxVelocityChange = 10.0f;

    void Awake()
    {
	    rigidbody.freezeRotation = true;
	    rigidbody.useGravity = false;
        Messenger.AddListener<bool,bool>("PlaneTurn",Turn);
    }

    void FixedUpdate()
    {
	    // OnCollisionStay sets grounded and the end of every FixedUpdate clears it, so steering
	    // applies only on physics steps that follow a contact.
	    if (grounded) {
	        float accel = 0;
	        if(turn == true)
	        {
	            if (turnLeft == true) {
	                accel =- 0.2f;
	            }
	            else {
	                accel =  0.2f;
	            }
	        }


		    // The local direction (±0.2, 0, 1) is turned into world space and scaled, so with
		    // speed 10 the target is 10 units per second forward plus 2 sideways.
		    Vector3 targetVelocity = new Vector3(accel, 0, 1);
		    targetVelocity = transform.TransformDirection(targetVelocity);
		    targetVelocity *= speed;

		    Vector3 velocity = rigidbody.velocity;
		    Vector3 velocityChange = (targetVelocity - velocity);
		    velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
		    velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
		    velocityChange.y = 0;
		    rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
	    }

	    rigidbody.AddForce(new Vector3 (0, -gravity * rigidbody.mass, 0));
	    grounded = false;
    }

    void OnCollisionStay() {
	    grounded = true;    
    }

    // Turn on/off turning function
    private void Turn(bool isTurn,bool isLeft)
    {
        turn = isTurn;
        turnLeft = isLeft;

    }

}
