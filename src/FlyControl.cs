/*
 * Flies the player's root object forward at a fixed speed and steers it sideways. Steering comes
 * either from the accelerometer or from two on-screen touch zones at the bottom corners. The
 * object banks while steering and eases back when released. Input is ignored until GameStart is
 * set and while PauseGame reports a pause; an OnGUI button toggles the steering mode.
 */
using UnityEngine;

public class FlyControl : MonoBehaviour {
	public float FlySpeed=1f;
	public float SideMotionSpeed =1f;
	public float SideRotSpeed = 1f;
	public bool GameStart;
	public bool UseGravitySensor;
	GameObject StateScript;
	GameObject ButtonScript;
	public float AirStayTime;
	public GUIStyle[] BtnStyle;

	// Use this for initialization
	void Start () {
		// Both objects are found by name, and BtnStyle is replaced by the one on SenceBank,
		// overriding any inspector value.
		StateScript = GameObject.Find("Scripts");
		ButtonScript = GameObject.Find("ButtonScripts");
		BtnStyle = StateScript.GetComponent<SenceBank>().BtnStyle;
	}

    void FixedUpdate()
    {
        // Sets the whole velocity every physics step, so only forward motion comes from physics;
        // sideways motion comes from Translate in Update.
        this.transform.root.rigidbody.velocity = Vector3.forward * FlySpeed;
    }

	// Update is called once per frame
	void Update () {

	    if(GameStart){

			if(UseGravitySensor && ButtonScript.GetComponent<PauseGame>().isPaused==false){
				transform.root.Translate(-Vector3.right*Input.acceleration.y*Time.deltaTime*SideMotionSpeed*3, Space.World);
				// The bank follows the accelerometer's y axis directly instead of easing.
				transform.rotation =new Quaternion(0,0, Input.acceleration.y /2, 1);
			}

			if(!UseGravitySensor && ButtonScript.GetComponent<PauseGame>().isPaused==false){
				if(Input.touchCount>0)
				{
					foreach (Touch touch in Input.touches) {
						// Touch y is flipped to top-left GUI coordinates before testing. On a
						// 1000×500 screen, the left zone spans x 0–170 and y 387.5–462.5, so a
						// touch at (100, 80) becomes (100, 420) and steers left.
						if((new Rect(0, Screen.height*0.775f, Screen.width*0.17f, Screen.height*0.15f)).Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
						{
							transform.root.Translate(-Vector3.right*Time.deltaTime*SideMotionSpeed, Space.Self);
							// Banking stops once the quaternion z component passes 0.3; outside
							// the zone, it eases back at a fixed rate of 10 until within 0.02 of
							// zero.
							if(transform.rotation.z <= 0.3f)
								transform.Rotate(Vector3.forward*Time.deltaTime*SideRotSpeed, UnityEngine.Space.Self);
						}
						else if(!(new Rect(0, Screen.height*0.775f, Screen.width*0.17f, Screen.height*0.15f)).Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
						{
							if(transform.rotation.z > 0.02f)
								transform.Rotate(-Vector3.forward*Time.deltaTime*10, UnityEngine.Space.Self);	
						}
						if((new Rect(Screen.width*0.83f, Screen.height*0.775f, Screen.width*0.17f, Screen.height*0.15f)).Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
						{
							transform.root.Translate(Vector3.right*Time.deltaTime*SideMotionSpeed, Space.Self);
							if(transform.rotation.z >= -0.3f)
								transform.Rotate(-Vector3.forward*Time.deltaTime*SideRotSpeed, UnityEngine.Space.Self);
						}
						else if(!(new Rect(Screen.width*0.83f, Screen.height*0.775f, Screen.width*0.17f, Screen.height*0.15f)).Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
						{
							if(transform.rotation.z < -0.02f)
								transform.Rotate(Vector3.forward*Time.deltaTime*10, UnityEngine.Space.Self);	
						}
					}
				}

				if(Input.touchCount ==0)
				{
					if(transform.rotation.z >0.02f)
						transform.Rotate(-Vector3.forward*Time.deltaTime*10, UnityEngine.Space.Self);
					else if(transform.rotation.z < -0.02f)
						transform.Rotate(Vector3.forward*Time.deltaTime*10, UnityEngine.Space.Self);
				}
			}
		}

	}

	void OnGUI () {
			if(GUI.Button(new Rect (Screen.height *0.35f , Screen.height*0.01f, Screen.width *0.25f , Screen.height *0.1f),"OpenORCloseGrayvitySensor"))
			{
				if(UseGravitySensor)
					UseGravitySensor = false;
				else if(!UseGravitySensor)
					UseGravitySensor = true;
			}
	}
}
