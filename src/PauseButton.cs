/*
 * Online, the pause button is hidden and its tween disabled, and any application pause or resume
 * logs out and shows a connection alert that returns to MainUI. Offline, sending the app to the
 * background during an active, unfrozen run plays the button tween, as a click would.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

  void Awake() {
    UIButtonTween tween = GetComponent<UIButtonTween>();
    if(tween != null) {
      tween.enabled = Online.Singleton.offlineMode;
    }

    if(!Online.Singleton.offlineMode) {
      transform.localScale = Vector3.zero;
    }
  }

  void OnApplicationPause(bool isPause) {
    if(!Online.Singleton.offlineMode) {
      Online.Singleton.Logout();
      UIAlert.Show("ConnectFail", delegate(int idx) {
        if(Application.loadedLevelName != "MainUI") {
          LoadingManager.LoadLevel("MainUI");
        }
      });
    } else {
      if(isPause) {
        if(Time.timeScale != 0) {
          if(GamingManager.GameState == GameStateEnum.NormalGame || GamingManager.GameState == GameStateEnum.SpecialEvent || GamingManager.GameState == GameStateEnum.HeadStarting) {
            UIButtonTween buttonTween = GetComponent<UIButtonTween>();
            if(buttonTween != null) {
              buttonTween.Play(true);
            }
          }
        }
      }
    }
  }
}
