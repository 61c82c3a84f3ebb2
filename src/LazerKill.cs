/*
 * Drains plane health by healthCost on every frame that the plane's x lies within xDeadDistance of
 * this object's x, unless the game state is already Dead.
 */
using UnityEngine;

public class LazerKill : MonoBehaviour {
	
	
	private Transform _transform;
	public Transform ThisTransform{
		get{
			if(_transform == null)
			{
				_transform = this.transform;
			}
			return _transform;
		}
	}

	public float xDeadDistance = 0.16f;
	public int healthCost = 1;
	void Start () {
	
	}
	
	void Update () {
		if(Mathf.Abs(GamingManager.manager.plane.position.x - ThisTransform.position.x) < xDeadDistance && GamingManager.GameState != GameStateEnum.Dead)
		{
			GamingManager.Planehealth -= healthCost;
		}
	}
}
