/*
 * Pauses and resumes gameplay by setting Time.timeScale to 0 or 1 and swapping the button bar for
 * the pause background; exit loads the Map scene.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour {
 
	public bool isPaused;
	public GameObject PauseBG;
	public GameObject Buttons;


	void ClickPause(){
		if (!isPaused){
			Time.timeScale = 0;
			isPaused = true;
			Buttons.SetActive(false);
			PauseBG.SetActive(true);
		}
	}
	
	
	void ClickResume(){
		Time.timeScale = 1;
		isPaused = false;
		PauseBG.SetActive(false);
		Buttons.SetActive(true);
	}

	void ClickExit() {
		Time.timeScale = 1;
		Application.LoadLevel ("Map");
	}

	void ClickHelp(){

	}
}
