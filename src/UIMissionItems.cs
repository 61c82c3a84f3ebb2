/*
 * Rebuilds the mission rows each time this list is enabled. Old rows are destroyed, then one row
 * is cloned from ItemTemplate for each active mission. If a daily list has no active missions,
 * maxDailyNum new daily missions are fetched instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMissionItems : MonoBehaviour {

	public bool daily;
	public GameObject ItemTemplate;

	private List<GameObject> items = new List<GameObject>();

	void OnEnable(){
		// With no MissionManager, the existing rows are left as they are.
		if( MissionManager.Singleton == null )
			return;
		for( int i=0;i<this.items.Count;i++){
			Destroy(this.items[i]);
		}
		this.items.Clear();
		var missions = MissionManager.Singleton.GetActiveMission(this.daily);

		if(missions.Length > 0) {
			for(int i=0; i<missions.Length;i++) {
				this.AddNew( i, missions[i] );
			}
		}
		else if(daily){ 
			for(int i=0;i< MissionManager.Singleton.maxDailyNum;i++){
				this.AddNew( i, MissionManager.Singleton.GetNewMission(this.daily) );
			}
		}
	}

	void AddNew( int i, Mission mission ) {

		var obj = (GameObject) Instantiate(this.ItemTemplate);
		obj.GetComponent<UIMissionItem>().SetMission( i , mission, this.daily);
		obj.transform.parent = this.ItemTemplate.transform.parent;
		obj.transform.localScale = Vector3.one;
		// Rows stack downward 100 units apart, so index 2 sits at y = -200.
		obj.transform.localPosition = new Vector3(0, -100 * i, 0);
		obj.SetActive( true );
		this.items.Add( obj );
	}

}
