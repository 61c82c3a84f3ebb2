/*
 * Clicking writes this object's name into the generator config field named by positionName, then
 * rebuilds the airplane.
 */
using UnityEngine;

public class UIAirPlaneElement : MonoBehaviour 
{
	public string positionName;
	public string _name;
	
	public void OnClick()
    {
		Utils.SetModelValue(positionName, name, AirPlaneGenerator.config);
        AirPlaneGenerator.instance.GenerateAAirPlane();
    }
}
