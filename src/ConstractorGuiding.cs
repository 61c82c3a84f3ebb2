/*
 * Steps the player through a list of guide objects, one at a time, behind a background that moves
 * to the next guide on each click. On its first Start in a session it shows the guides
 * automatically if the persisted tick count is below 3, and adds one to that count. The Button
 * restarts the guides from the first one. The static currentGuide is shared by all instances.
 * While guides are showing the coin bar is force-hidden, and it is released after the last guide.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConstractorGuiding : MonoBehaviour 
{
	public GameObject Button;

	public GameObject BG;

	public List<GameObject> Guides;
	
	// currentGuide = -1: is not init; currentGuide = 0: start or show guide
	static int currentGuide = -1;

	/// <summary>
	/// Persisted through xDataPrefs under "GuideTick", so the limit of three automatic showings
	/// holds across runs.
	/// </summary>
	int GuideTick {
		get
		{
			return xDataPrefs.Get<int> ("GuideTick");
		}
		set
		{
			xDataPrefs.Set ("GuideTick", value);
		}
	}

	public bool NeedGuide {
		get
		{
			return GuideTick < 3 && Guides.Count > 0;
		}
	}

	void HideGuides()
	{
		for (int i = 0; i < Guides.Count; i++) 
		{
			Guides[i].SetActive(false);
		}

		BG.SetActive (false);
	}

	void ShowGuides()
	{
		BG.SetActive (true);
		Guides [0].SetActive (true);
	}

	void Awake()
	{
		HideGuides ();
		UIEventListener.Get (BG).onClick = delegate {
			Guiding ();
		};

		UIEventListener.Get (Button).onClick = delegate {
			currentGuide = 0;
			ShowGuides ();
			CoinsBarController.forceHide = true;
		};
	}

	void Start()
	{
		// Only the first instance in a session with currentGuide still -1 decides; later Starts
		// leave it as it is.
		if (currentGuide == -1) {
			currentGuide = NeedGuide ? 0 : -1;
			
			if(currentGuide == 0)
			{
				GuideTick ++;
				ShowGuides();
				CoinsBarController.forceHide = true;
			}
		}
	}

	void Guiding()
	{
		// Clicking on the last guide closes everything; any other guide is replaced by the next
		// one in list order.
		if (currentGuide == Guides.Count - 1) {
			HideGuides ();
			CoinsBarController.forceHide = false;
		} else {
			Guides [currentGuide].SetActive (false);
			currentGuide++;
			Guides [currentGuide].SetActive(true);
		}
	}
}
