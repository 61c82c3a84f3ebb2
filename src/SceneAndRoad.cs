/*
 * Holds a road piece's serialized length and a lazily cached Transform; it also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SceneAndRoad : MonoBehaviour {
    Transform myTransform;
    
    public Transform SceneRoadTransform
    {
    	get {
			if(myTransform == null) {
				myTransform = transform;
			}
			return myTransform;
		}
    }
	
	public float length;
}
