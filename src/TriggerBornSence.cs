/*
 * Spawns random level sections ahead of the player and deletes the ones left behind. Entering the
 * spawn trigger creates a section at Bornpos and moves the trigger forward 19.4 on z for the next
 * one. Every 2 seconds, after a 10-second delay, sections are removed oldest first.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerBornSence : MonoBehaviour {
	public Transform[] Sences;
	public Transform Bornpos;
	public Transform StartSence;
	public Transform BornSence;
	private float TriggerMoveDistance;
	private List<Transform> BornedSences =new List<Transform>();
	void Start () {
		Bornpos=GameObject.Find("SenceBornpos").transform;
		StartSence=GameObject.Find("Sence07").transform;
		TriggerMoveDistance=19.4f;
		Sences=GameObject.Find("Scripts").GetComponent<SenceBank>().Sences;
		InvokeRepeating("DeleteUnseeSence",10,2);
	}

	void OnTriggerEnter(Collider other){
		if(other.tag=="SenceBornTrigger"){
			BornSence=Instantiate(Sences[Random.Range(0,Sences.Length)],Bornpos.position,Bornpos.rotation)as Transform;
			BornedSences.Add(BornSence);
			other.transform.position=new Vector3(other.transform.position.x,other.transform.position.y,other.transform.position.z+TriggerMoveDistance);
		}
	
	}

	void  DeleteUnseeSence ()
	{
		if(BornedSences.Count>0){
			// Removes at most one section per call, once the camera is 30 units past it; the start
			// section goes once the camera is 10 units past it, checked only after a section has
			// spawned.
			if(Camera.main.transform.position.z-BornedSences[0].position.z>30){
				Destroy(BornedSences[0].gameObject);
				BornedSences.RemoveAt(0);
			}
			if(StartSence!=null){
				if(Camera.main.transform.position.z-StartSence.position.z>10){
					Destroy(StartSence.gameObject);
					StartSence=null;
				}
			}
		}
	}
}
