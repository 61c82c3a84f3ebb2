/*
 * Runs the end-of-match result screen: it fills the player boards, plays the intro tweens, then
 * credits the coin reward and logs out. Its buttons play the tweens backwards and, when they
 * finish, hand off to the main menu, hangar or coin shop. The three to-flags record which button
 * was pressed, because the hand-off happens only in the reverse-play callback on tweens[0]. Board
 * 0 always holds the local player, and boards 1 onward hold the other cached players in cache
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlineResule : MonoBehaviour {
    public GameObject bg2;
	public GameObject btnMain;
	public GameObject btnPlayAgain;

	public TweenPosition[] tweens;
	public List<RoomPlayer> players;

	UILabel reward;
	UILabel label;
	UISprite light;
	UISprite cup;
	UILocalize flag;

    bool toBank, toMain, toHangar;
    BackToMainUI backToMain, backToHangar;

	/// <summary>
	/// Zero on a loss, so both the coin credit and the counting label get nothing.
	/// </summary>
	int Reward {
		get {
			return Online.Singleton.IsWin ? Online.Singleton.Reward : 0;
		}
	}

	void Awake () {
		UIEventListener.Get (btnMain).onClick = (GameObject go) => {
            toMain = true;
			Online.Singleton.Logout ();
			Disable ();
		};

		UIEventListener.Get (btnPlayAgain).onClick = (GameObject go) => {
            toHangar = true;
			Online.Singleton.LeaveRoom ();
			Disable ();
		};

        backToMain = btnMain.GetComponent<BackToMainUI>();
        backToHangar = btnPlayAgain.GetComponent<BackToMainUI>();

		var cup = transform.FindChild ("Cup");
		label = cup.FindChild ("Label").GetComponent<UILabel>();
		reward = cup.FindChild ("Reward").GetComponent<UILabel>();
		light = cup.FindChild ("Light").GetComponent<UISprite> ();
		this.cup = cup.FindChild ("Cup").GetComponent<UISprite> ();
		flag = transform.FindChild ("Flag").GetComponent<UILocalize> ();

		for (int i = 0; i < players.Count; ++i) {
			players [i].Initialize ();
		}
	}

	void OnEnable() {
		UIEventListener.Get (CoinsBarController.BtnBuy).onClick = (GameObject go) => {
            toBank = true;
			Online.Singleton.Logout ();
		};

		if (PhotonNetwork.room != null) {
            bg2.SetActive(!Online.Singleton.IsWin);
			players [0].Set (PhotonNetwork.player, Online.Singleton.IsWin);
			int position_index = 0;
			foreach (var p in Online.PlayerCache) {
                // Cache keys are strings, so the local ID is converted before comparing, and this
                // is how the local entry is skipped.
                if (p.Key == PhotonNetwork.player.ID.ToString()) 
                {
					continue;
				}
				// Other players get the opposite of the local win flag, so their medals show only
				// when the local player lost.
				players [position_index + 1].Set (p.Value.player, !Online.Singleton.IsWin);
				++position_index;
			}

			if (!Online.Singleton.IsWin) {
				label.color = new Color32 (98, 98, 98, 255);
				light.enabled = false;
				cup.spriteName = "duoren_02";
				flag.key = "OL-Lose";
				flag.Localize ();
			}

			reward.text = string.Empty;
			// The reward is credited when the first tween finishes playing forward. The callback
			// clears itself first, so a later finish does not add the coins twice.
			tweens [0].onFinished = (tween) => {
				tweens [0].onFinished = null;
				reward.GetComponent<UILabelChangingIntNum> ().TargetNum =  Reward;
                GamingController.Document.GoldCoins += Reward;
				Online.Singleton.Logout ();
			};
			for (int i = 0; i < tweens.Length; ++i) {
				tweens [i].Play (true);
			}
		}
	}

	public void Disable() {
		// a button pressed before the intro's end: its reward crediting still runs, at the end of the way back
		var credit = tweens [0].onFinished;
		tweens [0].onFinished = (tween) => {
			tweens [0].onFinished = null;
			if (credit != null) credit (tween);
			for (int i = 0; i < players.Count; ++i) {
				players [i].Clear ();
			}

			if(toBank) {
				CoinsBarController.normal.enabled = true;
				CoinsBarController.normal.OnClick();
                toBank = false;
			}

            if(toMain) {
                backToMain.enabled = true;
                backToMain.OnClick();
                toMain = false;    
            }


            if(toHangar) {
                backToHangar.enabled = true;
                backToHangar.OnClick();
                toHangar = false;
            }
		};

		for (int i = 0; i < tweens.Length; ++i) {
			tweens [i].delay = 0f;
			tweens [i].Play (false);
		}
	}
}
