/*
 * Starts a run with the selected plane: it refuses a plane without a body and, offline, loads the
 * Gaming scene directly. Online, it compares the match price with the player's coins before
 * joining a random room. Choosing the bank instead closes the timeout and logs out. OnJoinedRoom
 * then switches the camera effect from the hangar to the online view.
 */
using UnityEngine;

public class StartPlayButton : MonoBehaviour {

  void OnClick() {
    if(GamingController.PlaneHangarModel[GamingController.CurrentPlayUsingPlane].PlaneBodyID == -1) {
      UIAlert.Show("InvalidPlane");
      return;
    }

    if(Online.Singleton.offlineMode) {
      LoadingManager.LoadLevel("Gaming");
      return;
    }

    Online.Singleton.SetPlayerGO();

    if(StartPlay.Price > 0) {
      // This only compares the coins; none are deducted here, and a price of zero or less skips
      // both prompts.
      if(GamingController.Document.GoldCoins - StartPlay.Price < 0) {
        UIAlert.Show(Localization.Localize("BuyMoreCoins"), UIABtns.YesNo, delegate(int idx) {
          if(idx == 0) {
            Online.Timeout.Close();
            Online.Singleton.Logout();
            // open up bank
            Messenger.Broadcast<UIIdentifier, UIIdentifier[]>("UI3DCameraChange", UIIdentifier.Bank, new UIIdentifier[] { UIIdentifier.Main });
          }
        });
      } else {
        UIAlert.Show(string.Format(Localization.Localize("PlayOnlinePrice"), StartPlay.Price), UIABtns.YesNo, delegate(int idx) {
          if(idx == 0) {
            Online.Timeout.Close();
            Online.Singleton.JoinRandomRoom();
          }
        });
      }
    } else {
      Online.Timeout.Close();
      Online.Singleton.JoinRandomRoom();
    }
  }

  public void OnJoinedRoom() {
    Messenger.Broadcast<float, bool>("UICameraEffect" + UIIdentifier.Online, -1, true);
    Messenger.Broadcast<float, bool>("UICameraEffect" + UIIdentifier.Hangar, -1, false);
  }
}
