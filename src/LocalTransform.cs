/*
 * Serializable snapshot of a Transform's local position, rotation and scale that can be captured
 * and written back.
 */
using UnityEngine;

[System.Serializable]
public class LocalTransform {

	public LocalTransform(Transform t){
		this.SetLocalTransformValue(t);
	}
	
	public Vector3 position;
	public Quaternion rotation;
	public Vector3 scale;
	
	public Transform SetTransform(Transform t){
		t.localPosition = this.position;
		t.localRotation = this.rotation;
		t.localScale = this.scale;
		// Returns the same transform so calls can be chained.
		return t;
	}
	
	public void SetLocalTransformValue(Transform t){
		this.position = t.localPosition;
		this.rotation = t.localRotation;
		this.scale = t.localScale;
	}

}
