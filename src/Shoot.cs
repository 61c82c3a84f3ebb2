/*
 * Fires bullets while pressed: OnPress sets a flag, and Update spawns a bullet at ShootPos moving
 * forward at 6 units per second, at most once per intervalTime.
 */
using UnityEngine;

public class Shoot : MonoBehaviour
{
	public Transform bullet;
	bool isShooting = false;
	float time;
	Transform shootPos;
	public float intervalTime = 0.5f;
	
	void Start ()
	{
		shootPos = GameObject.Find("ShootPos").transform;
	}
	
	void OnPress(bool isPressed){
		if(isPressed){
			isShooting = true;
		}else{
			isShooting = false;
		}
	}
	
	void Update ()
	{
		if (isShooting && Time.time > time + intervalTime)
		{
			Transform newBullet = Instantiate(bullet, shootPos.position,shootPos.rotation) as Transform;
			newBullet.rigidbody.velocity = shootPos.forward * 6;
			time = Time.time;
		}
		
	}
}
