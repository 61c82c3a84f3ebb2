/*
 * One row of the mission list, showing a mission's text, progress, and reward or skip price, and
 * redrawing on the MissionStatusChanged message. After a successful reward or skip, the row
 * animates out, asks MissionManager for a replacement mission and animates back in. Daily rows
 * shrink to zero scale and grow back. Other rows slide 1000 units left and return to the position
 * saved in Awake.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIMissionItem : MonoBehaviour {

	public UISprite Bar;
	public UILabel Description;
	public UILabel RateOfProgress;
	public UILabel labReward;
	public UILabel labSkip;

	public GameObject btnReward;
	public GameObject btnSkip;
	
	private Transform target;
	private Vector3 oPosition;
	private int index;

	public bool daily { get; private set; }

	public Mission mission { get; private set; }

	void Awake() {

		//rigisterEvent
		this.target = this.transform;
		// Saved once, so Show can return a slid-out row to its original spot.
		this.oPosition = this.target.localPosition;
		UIEventListener.Get(this.btnReward).onClick = this.OnRewardButtonClick;
		UIEventListener.Get(this.btnSkip).onClick = this.OnSkipButtonClick;
		// Paired with RemoveListener in OnDestroy, so a destroyed row stops getting the message.
		Messenger.AddListener("MissionStatusChanged", this.Refresh);
	}

	void OnDestroy() {
		Messenger.RemoveListener("MissionStatusChanged", this.Refresh);
	}

	public void SetMission(int _index, Mission _mission, bool _daily) {

		this.index = _index;
		this.mission = _mission;
		this.daily = _daily;
		this.Refresh();
	}

	void OnEnable() {
		this.Refresh();
	}

	void Refresh() {
		// Even and odd rows use different bar sprites.
		this.Bar.spriteName = (index % 2 == 0) ? "renwu_06" : "renwu_07";
		if(mission != null) {
			// A reward of -1 hides the reward button. The skip button shows only in that case, and
			// only for non-daily missions.
			this.btnReward.SetActive((this.mission.reward != -1));
			this.btnSkip.SetActive( (this.mission.reward == -1) && !this.daily );
			this.Description.text = this.mission.Description;
			this.RateOfProgress.text = this.mission.RateOfProgress;

			this.labReward.text = this.mission.ValueOfReward;
			this.labSkip.text = this.mission.PriceOfSkip;
		} else {
			this.btnReward.SetActive(false);
			this.btnSkip.SetActive(false);
			this.Description.text = string.Empty;
			this.RateOfProgress.text = string.Empty;
			
			this.labReward.text = string.Empty;
			this.labSkip.text = string.Empty;
		}
	}

	void OnRewardButtonClick( GameObject go) {
		MissionManager.Singleton.Reward( this.mission.key, reward=> {

			// Hide runs only when the callback gets a non-null result.
			if(reward != null)
			this.Hide();
		});
	}

	void Hide() {
		if(daily) {
			HOTween.To(this.target, 0.5f,
			           new TweenParms().Prop("localScale", Vector3.zero).AutoKill(true).OnComplete(this.Show)).Play();
		}
		else {
			HOTween.To(this.target, 0.5f,
			           new TweenParms().Prop("localPosition", this.oPosition - new Vector3(1000,0,0)).AutoKill(true).OnComplete(this.Show)).Play();
		}
	}

	void Show() {
		// The new mission is set before the row animates back in, so the row comes back already
		// showing it.
		this.SetMission( this.index, MissionManager.Singleton.GetNewMission(this.daily), this.daily );		
		if(daily) {
			HOTween.To(this.target, 0.5f,
			           new TweenParms().Prop("localScale", Vector3.one).AutoKill(true)).Play();
		}
		else {
			HOTween.To(this.target, 0.5f,
			           new TweenParms().Prop("localPosition", this.oPosition).AutoKill(true)).Play();
		}
	}

	void OnSkipButtonClick( GameObject go) {
		MissionManager.Singleton.Skip( this.mission.key, skip=> {
			if( skip != null )
			this.Hide();
		});
	}
}
