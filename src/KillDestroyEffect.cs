using UnityEngine;

public class KillDestroyEffect : MonoBehaviour {
	
	float time;
	
	// Use this for initialization
	void Start () {
		time = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time > time + 2.0f)
			Destroy(this.gameObject);
	}
}
