/*
 * Copies chosen axes of the target's world position every frame and keeps this object's own value
 * on the others. Restart returns it to its start position.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour {
	public Transform target;
	public Vector3 followPositionPart=new Vector3(0,1,1);
	private Transform localTran;
	private Vector3 defaultPosition;
	// Use this for initialization
	void Start () {
		Messenger.AddListener("Restart", Restart);
		localTran=transform;
		defaultPosition=localTran.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(target==null){return;}
		
		// A component of 1 follows the target and 0 keeps the current value, since (part−1)·−1
		// equals 1−part. The default (0,1,1) keeps x and takes y and z from the target.
		Vector3 pos = Vector3.Scale(target.position,followPositionPart);
		pos += Vector3.Scale((followPositionPart-Vector3.one)*-1, localTran.position);

		localTran.position = pos;
	}

	void Restart(){
		localTran.position=defaultPosition;
	}
}
