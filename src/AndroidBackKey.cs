/*
 * Handles the Android back key for the whole game and survives scene loads. Buttons push handlers
 * onto Back, and the top one runs when the key is released. A true result or an exception clears
 * the stack, while false keeps it. With no handlers, a quit prompt appears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AndroidBackKey : MonoBehaviour {
	
	static UIAlertAction jq;
	public static Stack<System.Func<bool>> Back = new Stack<System.Func<bool>>();
	
	void Awake () {
        DontDestroyOnLoad(gameObject);
	}
	void Update () {
		if (Application.platform == RuntimePlatform.Android
			&& Input.GetKeyUp(KeyCode.Escape)) {
				// On the main screen, handlers are dropped so that the quit prompt shows.
				if(UI3DCameraControl.CurrentUI == UIIdentifier.Main)
				{
					//清空事件列表
					Back.Clear();
				}
				
				
				if(Back.Count > 0)//从event队列中，取事件来处理
				{
					try {
						if(Back.Peek().Invoke())
						{
							//清空事件列表
							Back.Clear();
						}

					}
					catch{
						//清空事件列表
						Back.Clear();
					}
				}
				else	//主界面呢
				{
					ADManager.Singleton.PlayHavenRequestContent ("game_exit");
					UIAlert.Show("Quit",UIABtns.YesNo,(idx)=>{
						if(idx == 0)
							Application.Quit();
					});
			    
		}
		  }
	}
}
