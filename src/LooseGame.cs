/*
 * Shows an immediate-mode game-over panel once ten seconds have passed since the level loaded, and
 * its Retry button reloads the current level.
 */
using UnityEngine;

public class LooseGame : MonoBehaviour {
	
	private bool loseGame;
	
	public Texture GameOverBG;
	public GUIStyle RetryBtn, CreditsBtn, BackToMapBtn;
	
	private float time;
	
	// Use this for initialization
	void Start () {
		loseGame = false;
		time = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// time stays 0, so this turns true ten seconds after load and stays true for the rest of
		// the level.
		if(Time.timeSinceLevelLoad > time + 10.0f){
			loseGame = true;
		}
	}
	
	void OnGUI(){
		if(loseGame){
			
			// Each Rect is a fraction of the screen, so on a 1920x1080 screen the panel sits at
			// 480,129.6 and measures 960 by 799.2.
			GUI.DrawTexture(new Rect(	Screen.width*0.25f,
			                         	Screen.height*0.12f,
			                         	Screen.width*0.5f,
			                         	Screen.height*0.74f),
			                GameOverBG);
			
			//Draw Retry Button
			if(GUI.Button(new Rect(Screen.width*0.28f,
			                       Screen.height*0.58f,
			                       Screen.width*0.19f,
			                       Screen.height*0.1f),
			              "",RetryBtn)){
				
				Application.LoadLevel(Application.loadedLevel);
			}
			
			//Draw credits Button
			if(GUI.Button(new Rect(Screen.width*0.55f,
			                       Screen.height*0.58f,
			                       Screen.width*0.19f,
			                       Screen.height*0.1f),
			              "",CreditsBtn)){
			}
			
			//Draw Back to Map Button
			if(GUI.Button(new Rect(Screen.width*0.37f,
			                       Screen.height*0.7f,
			                       Screen.width*0.27f,
			                       Screen.height*0.1f),
			              "",BackToMapBtn)){
			}
		}
	}
}
