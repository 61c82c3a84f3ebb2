/*
 * Chooses online or offline play on click. Online first logs in and moves to the hangar screen
 * only from the login callback; offline goes straight there.
 */
using UnityEngine;

public class PreparePlayButton : MonoBehaviour {

  public bool IsOnlineMode;

  void OnClick() {
    Online.Singleton.offlineMode = !IsOnlineMode;

    if(IsOnlineMode) {
      Online.Singleton.Login(() => { GoToPlay(); });
    } else if(!IsOnlineMode) {
      GoToPlay();
    }
  }

  private void GoToPlay() {
    Messenger.Broadcast<UIIdentifier, UIIdentifier[]>("UI3DCameraChange", UIIdentifier.Hangar, null);
  }
}
