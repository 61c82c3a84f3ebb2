/*
 * Keeps this object 15 units further along z than Feiji each frame and leaves its x and y
 * unchanged.
 */
using UnityEngine;

public class PPDistanceFromFeiji : MonoBehaviour
{
	public Transform   Feiji; 

	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(transform.position.x, transform.position.y, Feiji.transform.position.z + 15);
	}
}
