/*
 * Sets up the online start panel. In offline mode it shows only the offline panel. Otherwise it
 * shows the entry price and the editable player name, and it starts Online.Timeout, which logs out
 * and then closes itself. Price is static so the waiting room charges the same amount when the
 * match starts.
 */
using UnityEngine;

public class StartPlay : MonoBehaviour {

	public int price;
	public GameObject online;
	public GameObject offline;
	public GameObject btnBack;

	UIInput PlayerName;

	public static int Price;
	static System.Action ji;

	void Awake () {
		online.transform.FindChild ("btnStart").transform.FindChild ("price").
			GetComponent<UILabel>().text = price.ToString();
		PlayerName = online.transform.FindChild ("Input").GetComponent<UIInput>();
		PlayerName.onSubmit = (inputString) => {
            // A blank or whitespace-only name restores the stored name instead of being saved.
            if(string.IsNullOrEmpty(inputString.Trim())) 
            {
                PlayerName.text = Online.Singleton.FreeName;
            } 
            else 
            {
                Online.Singleton.FreeName = inputString;
            }
		};
	}

	void OnEnable() {
		UIEventListener.Get (CoinsBarController.BtnBuy).onClick = (GameObject go) => {
			Disable();
			Online.Singleton.Logout();
		};

		if (Online.Singleton.offlineMode) {
			offline.SetActive(true);
			online.SetActive(false);
		} else {
			Price = price;
			offline.SetActive(false);
			online.SetActive(true);

			if(Online.Singleton)
			{
				PlayerName.text = Online.Singleton.FreeName;
			}

			UIEventListener.Get (btnBack).onClick = (GameObject go) => {
				Disable();
			};

			Online.Timeout.Init (() => {
				Online.Singleton.Logout();
			}, () => {
				Disable();
			}, true);
			Online.Timeout.Start();
		}
	}

	void Disable() {
		Online.Timeout.Close ();
	}
}
