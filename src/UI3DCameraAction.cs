/*
 * Switches the 3D menu camera to UIID through a broadcast, only in level 1; BackToMainUI handles
 * the other levels.
 */
using UnityEngine;
public class UI3DCameraAction : MonoBehaviour {
	public bool IsBack;
	public UIIdentifier UIID = UIIdentifier.Main;
	public UIIdentifier[] PassBy;

	// Use this for initialization
	void Start ()
	{
	
	}
	public void OnClick () {
		if(enabled && Application.loadedLevel == 1)
		{
			doClick();
		}
	}
	
	bool doClick(){
		if(!UI3DCameraControl.IsUI3DCameraChanging)
		{
			Messenger.Broadcast<UIIdentifier,UIIdentifier[]>("UI3DCameraChange",UIID,PassBy);
			// Logs out when leaving for any screen but Main or Online; a false return while the
			// camera is changing leaves the back key's stack intact.
			if(UIID != UIIdentifier.Main && UIID != UIIdentifier.Online)
			{
				Online.Singleton.Logout();
			}
			return true;
		}
		return false;
	}
	
	public void Init(UI3DCameraAction normal){
		IsBack = normal.IsBack;
		UIID = normal.UIID;
		PassBy = normal.PassBy;
	}
	
	public void OnEnable(){
		if(IsBack)AndroidBackKey.Back.Push( ()=>{ return doClick();});
	}
}
