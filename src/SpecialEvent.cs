/*
 * Calls GamingManager.SpecialRoadEvent once, when the plane's z passes this object's z. Enabling
 * the object again rearms it.
 */
using UnityEngine;

public class SpecialEvent : MonoBehaviour 
{	
	public SpecialRoadsType	eventType;
	
	public bool				isEnter = true;
	
	bool 					finishedEvent;
	
	protected Transform		myTransform;
	
	// Use this for initialization
	protected void Start () 
	{
		myTransform				=				transform;
	}
	
	// Update is called once per frame
	protected void Update () 
	{
		if(!finishedEvent)
		{
			float distance				=					GamingManager.Plane.position.z - myTransform.position.z;
			
			// The strict check means the event fires only after the plane has moved past.
			if(distance > 0)
			{
				finishedEvent			=					true;
				
				GamingManager.SpecialRoadEvent(isEnter, eventType);
			}
		}
	}
	
	protected void OnEnable()
	{
		finishedEvent = 			false;	
	}
}
