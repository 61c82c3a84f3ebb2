/*
 * Pulls every other rigidbody with a collider within range toward this object on each physics
 * step.
 */
using UnityEngine;
using System.Collections.Generic;

// Simulates gravity in 3D space
// Once enabled, all rigidbodies within range will be attracted
public class Gravity : MonoBehaviour
{
    //Gravity attraction radius (all rigidbodies in range will be attracted)
    public static float range = 1000f;

    void FixedUpdate() {
		// Apply gravity
	    Collider[] cols = Physics.OverlapSphere(transform.position, range);
	    List<Rigidbody> rigidbodies = new List<Rigidbody>();
	    foreach (Collider c in cols) {
		    Rigidbody r = c.attachedRigidbody;
		    if ((r != null) && (r != rigidbody) && (!rigidbodies.Contains(r))) {
			    rigidbodies.Add(r);
			    Vector3 offset = transform.position - c.transform.position;

                // Dividing the offset by its squared length gives a pull that falls off as one
                // over distance, scaled by this body's mass; at 10 units and mass 1 the force is
                // 0.1.
                r.AddForce((offset / offset.sqrMagnitude) * rigidbody.mass);
		    }
	    }
    }
}
