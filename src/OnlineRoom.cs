/*
 * Runs the waiting room before an online match: it seats the local player on board 0 and others on
 * later boards, shows the pooled reward, and starts the match through one of two timers. playTimer
 * (WaitForPlaying seconds) is used when three others are present. waitTimer (WaitForPlayer
 * seconds) runs once at least MinNumOfPlayers are in the room. Both call Play. Refresh recomputes
 * all of this after each OnRoomPlayerChanged message, and Online.Timeout runs only while nobody
 * else is in the room.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlineRoom : MonoBehaviour {

	public int WaitForPlaying = 3;
	public int WaitForPlayer = 8;
	public int MinNumOfPlayers;
	public int RewardPerPlayer;

	public GameObject btnBack;
	public TweenPosition[] tweens;
	public List<RoomPlayer> players;

	UILabel reward;

	ICT playTimer;
	/// <summary>
	/// Static so RoomPlayer can read its progress for the empty-seat countdown bars.
	/// </summary>
	public static ICT waitTimer;
	bool toBank;

	int Reward {
		get {
			// Counts every player in the room, the local one included; four players with
			// RewardPerPlayer 50 give 200.
			return PhotonNetwork.playerList.Length * RewardPerPlayer;
		}
	}

	void Awake () {
		UIEventListener.Get (btnBack).onClick = (GameObject go) => {
            doBackClick();
		};
        AndroidBackKey.Back.Push(doBackClick);

		var reward = transform.FindChild ("Cup").FindChild ("Reward");
		this.reward = reward.GetComponent<UILabel> ();

		for (int i = 0; i < players.Count; ++i) {
			players [i].Initialize ();
		}
	}

    bool doBackClick() {
        waitTimer.Stop();
        playTimer.Stop();
        Online.Singleton.LeaveRoom();
        LeftRoom();
        return true;
    }

	void OnEnable() {
		UIEventListener.Get (CoinsBarController.BtnBuy).onClick = (GameObject go) => {
            toBank = true;
			Online.Singleton.Logout ();
		};

		Online.Timeout.Init (() => {
			waitTimer.Stop();
			playTimer.Stop();
			Online.Singleton.LeaveRoom();
		}, () => {
			LeftRoom ();
		}, false);

		playTimer = InitCoroutine.Timer (WaitForPlaying, Play, ICTType.Idle, true);
		waitTimer = InitCoroutine.Timer (WaitForPlayer, Play, ICTType.Idle, true);

		if (PhotonNetwork.room != null) {
			players [0].Set (PhotonNetwork.player);
			for (int i = 0; i < PhotonNetwork.otherPlayers.Length; ++i) {
				players [i + 1].Set (PhotonNetwork.otherPlayers [i]);
			}
			for (int i = 0; i < tweens.Length; ++i) {
				tweens [i].Play (true);
			}

			Online.Singleton.InRoom ();
			// GetPing returns an int, so dividing by 1000 truncates, and any ping below one second
			// gives a zero delay.
			InitCoroutine.Timer (PhotonNetwork.GetPing () / 1000, () => {
				Refresh ();
			}, ICTType.Once, true).Start ();

			Messenger.AddListener<PhotonPlayer, bool> ("OnRoomPlayerChanged", OnRoomPlayerChanged);
		}
	}

	void OnDisable() {
		Messenger.RemoveListener<PhotonPlayer, bool> ("OnRoomPlayerChanged", OnRoomPlayerChanged);
		Online.Timeout.Close ();
		playTimer.Close ();
		waitTimer.Close ();
	}

	void Play() {
		Online.Timeout.Close ();
		Online.Singleton.Play (StartPlay.Price, Reward);
	}

	void Refresh() {
		reward.GetComponent<UILabelChangingIntNum> ().TargetNum = Reward;

		if (PhotonNetwork.otherPlayers.Length > 0) {
			Online.Timeout.Stop ();
		} else {
			Online.Timeout.Start ();
		}

		if (PhotonNetwork.otherPlayers.Length == 3) {
			waitTimer.Stop();
			playTimer.Start();
		} else {
			playTimer.Stop();
			// With MinNumOfPlayers 2, one other player is enough, and each change restarts the
			// countdown from zero.
			if (PhotonNetwork.otherPlayers.Length >= MinNumOfPlayers - 1) {
				waitTimer.Restart ();
			} else {
				waitTimer.Stop();
			}
		}
	}

	public void OnRoomPlayerChanged(PhotonPlayer player, bool InOrOut) {
		if (InOrOut) {
			for (int i = 1; i < players.Count; ++i) {
				// A player who is already seated is ignored, so a repeated join message never
				// fills two boards.
				if (players [i].ID == player.ID) {
					return;
				}
			}

			for (int i = 1; i < players.Count; ++i) {
				if (players [i].ID == 0) {
					players [i].Set (player);
					break;
				}
			}
		} else {
			for (int i = 1; i < players.Count; ++i) {
				if (players [i].ID == player.ID) {
					players [i].Clear ();
					break;
				}
			}
		}
		Refresh ();
	}

	void LeftRoom() {
		Online.Timeout.Close ();
		// The hand-off back to the hangar waits for the last tween to finish its reverse play. The
		// callback clears itself so a later forward play does not repeat it.
		tweens [tweens.Length - 1].onFinished = (tween) => {
			tweens [tweens.Length - 1].onFinished = null;
			Messenger.Broadcast("UICameraEffect" + UIIdentifier.Hangar, -1f, true);
			Messenger.Broadcast("UICameraEffect" + UIIdentifier.Online, -1f, false);
			for (int i = 0; i < players.Count; ++i) {
				players [i].Clear ();
			}

			if(toBank) {
				CoinsBarController.normal.enabled = true;
				CoinsBarController.normal.OnClick();
                toBank = false;
			}
		};
		for (int i = 0; i < tweens.Length; ++i) {
			tweens [i].Play (false);
		}
	}
}
