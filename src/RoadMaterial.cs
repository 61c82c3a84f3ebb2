/*
 * Gives the road a random shared material each time it is enabled.
 */
using UnityEngine;

public class RoadMaterial : MonoBehaviour 
{
	void OnEnable()
	{
		renderer.sharedMaterial				=				ScensesAndRoadsDatabase.GetRandomRoadMaterial();
	}
}
