/*
 * Shows a status card for each opponent during an online match and keeps it in step with the
 * shared player cache. Start hides every slot in gos, then fills one slot per cached player other
 * than the local one, in cache iteration order, and stores it in ps under the cache key. Update
 * walks the cache each frame and toggles each card's X, lost and dead markers. A card stops
 * changing once it shows dead, and all updates stop once the local player is dead.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlineGamingState : MonoBehaviour
{
	public GameObject[] gos;

	Dictionary<string, Player> ps;

	// Use this for initialization
	void Start ()
    {
		ps = new Dictionary<string, Player> ();
		foreach (var go in gos) {
			go.SetActive (false);
		}
		// Slots are taken in order, so gos needs at least as many entries as there are opponents
		// in the cache, or the index runs past the array.
		int position_index = 0;
		foreach (var p in Online.PlayerCache) {
			if (p.Value.player.ID == PhotonNetwork.player.ID)
			{
				continue;
			}
			gos [position_index].SetActive (true);
			var newOne = new Player ();
			newOne.X = gos [position_index].transform.FindChild ("X").gameObject;
			newOne.lost = gos [position_index].transform.FindChild ("State").FindChild ("Lost").gameObject;
			newOne.dead = gos [position_index].transform.FindChild ("State").FindChild ("Dead").gameObject;
			newOne.name = gos [position_index].transform.FindChild ("Name").GetComponent<UILabel> ();
			newOne.sprite = gos [position_index].transform.FindChild ("Image").GetComponentInChildren<UISprite> ();
			newOne.texture = gos [position_index].transform.FindChild ("Image").GetComponentInChildren<UITexture> ();
			newOne.X.SetActive (false);
			newOne.lost.SetActive (false);
			newOne.dead.SetActive (false);
			newOne.name.text = p.Value.player.ShareName ();
			newOne.SetImage (p.Value.player.Image ());
			ps.Add (p.Value.key, newOne);
			++position_index;
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(PhotonNetwork.player.PlayerState() == PlayerState.Dead) {
			return;
		}
		foreach (var p in Online.PlayerCache) {
			if (ps.ContainsKey (p.Key)) {
				var player = ps [p.Key];
				// A card marked dead is skipped, so a later state from the cache never brings it
				// back.
				if (player.IsDead) {
					continue;
				}
				if (p.Value.IsLost) {
					player.X.SetActive (true);
					player.lost.SetActive (true);
					player.dead.SetActive (false);
				} else if (p.Value.player.PlayerState () == PlayerState.Alive) {
					player.X.SetActive (false);
					player.lost.SetActive (false);
					player.dead.SetActive (false);
				} else {
					player.X.SetActive (true);
					if (p.Value.player.PlayerState() == PlayerState.Dead) {
						player.dead.SetActive (true);
						player.lost.SetActive (false);
						player.IsDead = true;
					} else {
						player.dead.SetActive (false);
						player.lost.SetActive (true);
					}
				}
			}
		}
	}

	class Player {
		public GameObject X;
		public GameObject lost;
		public GameObject dead;
		public UILabel name;
		public UISprite sprite;
		public UITexture texture;
		public bool IsDead = false;

		public void SetImage(Texture tex) {
			if (tex != null) {
				texture.mainTexture = tex;
				texture.enabled = true;
				sprite.enabled = false;
			} else {
				sprite.enabled = true;
				texture.enabled = false;
				texture.mainTexture = null;
			}
		}
	}
}
