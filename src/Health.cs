/*
 * Trigger hit box: anything entering it lowers Planehealth by healthCost. Collisions with its
 * root's CharacterController are ignored.
 */
using UnityEngine;

public class Health : MonoBehaviour {

    Holoville.HOTween.IHOTweenComponent broken;
    public float brokenDuration = 1.0f;
    public int healthCost = 1;

    void Start()
    {
        CharacterController cc = transform.root.GetComponent<CharacterController>();
        if (cc != null) Physics.IgnoreCollision(cc.collider, collider);
    }
	void OnTriggerEnter(Collider other) {
        GamingManager.Planehealth -= healthCost;
	}
}
