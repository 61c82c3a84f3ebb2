/*
 * Returns to the MainUI scene from another level, telling UI3DCameraControl which screen to start
 * from, which to go to and which to pass through.
 */
using UnityEngine;

public class BackToMainUI : MonoBehaviour {
	public bool IsBack;
	public UIIdentifier oUIID = UIIdentifier.Unknown;
	public UIIdentifier tUIID = UIIdentifier.Unknown;
	public UIIdentifier[] passBy;
	// Use this for initialization
	void Start () {
	
	}
	public void OnClick () {
		if(enabled)
		{
			if(Application.loadedLevel != 1)
				doClick();
		}
	}
	
	/// <summary>
	/// Returns false while the camera is changing, so the back key keeps its handler stack; leaving
	/// for any target but Main also logs out.
	/// </summary>
	bool doClick(){
		if(!UI3DCameraControl.IsUI3DCameraChanging)
		{
			UI3DCameraControl.oUIID = oUIID;
			UI3DCameraControl.tUIID = tUIID;
			
			UI3DCameraControl.passBy = passBy;
			
			
			LoadingManager.LoadLevel("MainUI");
			if(tUIID != UIIdentifier.Main)
			{
				Online.Singleton.Logout();
			}
			return true;
		}
		return false;

	}
	public void Init(BackToMainUI special){
		IsBack = special.IsBack;
		oUIID = special.oUIID;
		tUIID = special.tUIID;
		passBy = special.passBy;
	}
	
	public void OnEnable(){
		// Each enable pushes another handler, which stays until the back key clears the stack.
		if(IsBack)AndroidBackKey.Back.Push( ()=>{ return doClick();});
	}
}
