/*
 * Displays one player seat on the room and result screens: name, avatar texture or fallback
 * sprite, friend marker, optional medal, and a player model placed in the seat's Viewport. ID
 * marks whether the seat is taken, with 0 meaning empty, and the room screen uses it to find and
 * free seats. Initialize must run before Set, because it looks up the image components; Update
 * does nothing until then.
 */
using UnityEngine;

public class RoomPlayer : MonoBehaviour {

	public UILabel Name;
	public GameObject Image;
	public UISprite FB;

	UISlider Waiting;
	GameObject go;

	bool isInited = false;
	UISprite sprite;
	UITexture texture;
	int id = 0;
	public int ID {
		get {
			return id;
		}
	}

	void Awake () {
		Waiting = transform.FindChild ("Waiting").GetComponent<UISlider> ();
	}

	public void Initialize () {
		isInited = true;
		sprite = Image.GetComponentInChildren<UISprite>();
		texture = Image.GetComponentInChildren<UITexture>();
		Clear ();
	}

	public void Clear () {
            id = 0;
            Name.text = string.Empty;
            SetImage(null);
			FB.enabled = false;
            DestroyImmediate(go);
	}

	public void Set(PhotonPlayer player, bool isWin = false) {
            id = player.ID;
            Name.text = player.ShareName();
            SetImage(player.Image());
			FB.enabled = Online.Singleton.IsFriends(player);
            transform.FindChild("Medal").gameObject.SetActive(isWin);
            if (isWin && player.isLocal) 
            {
                transform.FindChild("Board").GetComponent<UISprite>().spriteName = "duoren_04_1";
            }
            go = Online.Singleton.GetPlayerGO(player);
            if (go != null)
            {
                go.transform.parent = transform.FindChild("Viewport");
                go.transform.localPosition = Vector3.one;
                go.AddComponent<SelfRotation>().rotationTo = new Vector3(0, 90, 0);
            }
	}

	void SetImage(Texture tex) {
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

	void Update()
	{
		if(isInited)
		{
			// Only empty seats show the countdown bar, filled as Elapsed over Interval; 4 of 8
			// seconds gives 0.5.
			if (OnlineRoom.waitTimer.Enabled && ID == 0)
			{
				if (!Waiting.gameObject.activeSelf)
				{
					Waiting.gameObject.SetActive(true);
				}
				Waiting.sliderValue = OnlineRoom.waitTimer.Elapsed / OnlineRoom.waitTimer.Interval;
			}
			else
			{
				if (Waiting.gameObject.activeSelf)
				{
					Waiting.gameObject.SetActive(false);
				}
			}
		}
	}
}
