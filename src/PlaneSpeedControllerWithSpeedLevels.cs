/*
 * Steps forward speed through the levels in Speeds. Each click of the acceleration button raises
 * the level by one and pushes back a deadline; when the deadline passes, the level drops by one.
 * Shortly before a drop, the UITweener for the current level plays as a warning, and a click
 * during that warning only renews the deadline. Sliders show progress between adjacent speeds, and
 * the top slider fills over HighSpeedRewardDuration at the highest level. CurrentSpeed is tweened
 * with HOTween and copied to PlaneController.SpeedStraight each frame. Special road events,
 * Restart and Revive return to level 0.
 */
using UnityEngine;
using Holoville.HOTween;

public class PlaneSpeedControllerWithSpeedLevels : MonoBehaviour {
	
	public float[] Speeds;
	public float CurrentSpeed;
	
	public UISlider[] SpeedsSlider;
	public UITweener[] SpeedsTweener;
	/// <summary>
	/// IsInSpeed Level
	/// </summary>
	bool isInHighSpeed = false;
	float highSpeedRewardTime = 0;
	
	public GameObject AccelerationButton;
	
	Tweener tweener;
	
	int currentSpeedLevel = 0;
	/// <summary>
	/// Every change re-tweens CurrentSpeed. Reaching the last level starts the high-speed timer;
	/// any other level stops it and clears the top slider.
	/// </summary>
	int CurrentSpeedLevel
	{
		get { return currentSpeedLevel; }
		set {
			if(currentSpeedLevel != value) {
				currentSpeedLevel = value;
				SpeedChangeTween();
				
				if(currentSpeedLevel == speedLevelCount - 1) {
					isInHighSpeed = true;
					highSpeedRewardTime = Time.time + HighSpeedRewardDuration;
				}
				else {
					isInHighSpeed = false;
					SpeedsSlider[speedLevelCount - 1].sliderValue = 0;
				}
			}
		}
	}
	
	CameraFollowController cameraFollowControl;
	
	bool isPlayingSpeedWillDownTween = false;
	
	float speedWillDownTime = 0;
	float speedDownTime = 0;

    public UITweener SpeedControlerTweener;
    
    public float SpeedUpDuration = 1.0f / 5.0f;
    public EaseType HOTweenEaseType = EaseType.EaseInOutQuart;
    public float SpeedKeepDuration = 5.0f;
    public float SpeedWillDownDuration = 1.5f;
    public float HighSpeedRewardDuration = 15f;
	
	int speedLevelCount = 4;
	
	// Use this for initialization
	void Start () {
		// Requires at least four speeds, with exactly one slider per speed. Otherwise the
		// component destroys itself.
		if(Speeds.Length < 4 || SpeedsSlider.Length < 4 || Speeds.Length != SpeedsSlider.Length) {
			Destroy(this);
			return;
		}
		isInHighSpeed = false;
		currentSpeedLevel = 0;
		// Replaces the default of 4 with the actual number of speeds.
		speedLevelCount = Speeds.Length;
		UIEventListener.Get(AccelerationButton).onClick = OnAccelerationButtonClicked;
		
		GamingManager.SpecialRoadEventDelegate += SpecialRoadEvent;

		CurrentSpeed = Speeds[0];

		foreach(UITweener t in SpeedsTweener) {
		    t.onFinished = OnUITweenerPlayForwardFinish;
		}

		cameraFollowControl = GamingManager.CameraFollowControler;
		
		Messenger.AddListener("Restart", Restart);
		Messenger.AddListener("Revive", Restart);
	}
	
	// Update is called once per frame
	void Update () {
		PlaneController.SpeedStraight = CurrentSpeed;
		
		for(int i = 0; i < speedLevelCount - 1; i++) {
			// Example: with speeds 4 and 6 and CurrentSpeed 5, the value is (5 - 4) / 2 = 0.5.
			// Speeds outside the pair give values below 0 or above 1, and these are assigned
			// unchanged.
			SpeedsSlider[i].sliderValue = (CurrentSpeed - Speeds[i]) / (Speeds[i + 1] - Speeds[i]);
		}

		if(CurrentSpeedLevel < 1) {
			return;
		}

		// The warning starts SpeedWillDownDuration before speedDownTime, since speedWillDownTime
		// is always set that far ahead of it.
		if(Time.time > speedWillDownTime && !isPlayingSpeedWillDownTween) {
			//将要GameDown
			PlaySpeedWillDownTween(true);
		}

		if(Time.time > speedDownTime) {
			DeAcceleration();
		}

		if(isInHighSpeed) {
			// Example: with a duration of 15 and 6 seconds left, the value is 1 - 6/15 = 0.6.
			float value = 1 - (highSpeedRewardTime - Time.time) / HighSpeedRewardDuration;
			SpeedsSlider[speedLevelCount - 1].sliderValue = value;
		}
	}
	
	void PlaySpeedWillDownTween(bool isPlay)
	{
		if(CurrentSpeedLevel < 1) {
			return;
		}
		
		isPlayingSpeedWillDownTween = isPlay;
		
		if(isPlay) {
			// The warning for level n is SpeedsTweener[n - 1], so the array needs at least
			// speedLevelCount - 1 entries.
			SpeedsTweener[CurrentSpeedLevel - 1].Play(true);
		}
		else {
			SpeedsTweener[CurrentSpeedLevel - 1].Play(false);
		}
	}
	
	void OnUITweenerPlayForwardFinish(UITweener t)
	{
		if(isPlayingSpeedWillDownTween) {
			// While the warning is on, each finished play reverses direction to keep it pulsing.
			// Once less than 1.5 tween durations remain before the drop, it plays backward.
			if(speedDownTime - Time.time > t.duration * 1.5f) {
				t.Play(t.direction != AnimationOrTween.Direction.Forward);
			}
			else {
				t.Play(false);
			}
		}
	}
	
	void OnAccelerationButtonClicked(GameObject o)
	{
		// Example with the defaults: a click at t = 10 on level 0 schedules the drop at 10 + 5 +
		// 0.2 = 15.2 and the warning at 13.7.
		speedDownTime = Time.time + SpeedKeepDuration;
		if(isPlayingSpeedWillDownTween) {
			PlaySpeedWillDownTween(false);
		}
		else if(isPlayingSpeedWillDownTween == false && CurrentSpeedLevel < speedLevelCount - 1) {
			speedDownTime += SpeedUpDuration;
			CurrentSpeedLevel++;
		}
		speedWillDownTime = speedDownTime - SpeedWillDownDuration;
	}
	
	void SpeedChangeTween()
	{
		// Skipped when the speed already equals the new level's speed.
		if(Mathf.Approximately(CurrentSpeed, Speeds[CurrentSpeedLevel])) {
			return;
		}
		
		TweenParms tweenParms = new TweenParms()
			.Prop("CurrentSpeed", Speeds[CurrentSpeedLevel])
			.AutoKill(false)
			.Ease(HOTweenEaseType)
			.UpdateType(UpdateType.Update);//You can also use UpdateType.UseGlobalTimeScale option for making the tween using the global Time.timeScale instead of the normal time (useful when pausing the game)
		
		if(tweener == null) {//new tween
			tweener = HOTween.To(this, SpeedUpDuration, tweenParms);
		}
		else {//change tween
			tweener.ResetAndChangeParms(TweenType.To, SpeedUpDuration, tweenParms);
		}
	}
	
	void DeAcceleration()
	{
		PlaySpeedWillDownTween(false);
		CurrentSpeedLevel -= 1;
		// Each drop schedules the next one. Without clicks, the level falls one step every
		// SpeedKeepDuration + SpeedUpDuration until it reaches level 0, where Update stops
		// checking.
		speedDownTime = Time.time + SpeedKeepDuration + SpeedUpDuration;
		speedWillDownTime = speedDownTime - SpeedWillDownDuration;
	}
	
	public void SpecialRoadEvent(bool isEnter, SpecialRoadsType type)
	{
	    if(SpeedControlerTweener != null) {
				SpeedControlerTweener.Play(!isEnter);
				// The handler is replaced on every event. It zeros all sliders when the controller
				// tween finishes.
				SpeedControlerTweener.onFinished = (tween) => {
					foreach(UISlider slider in SpeedsSlider) {
						slider.sliderValue = 0;
					}
				};
		}
		PlaySpeedWillDownTween(false);
		CurrentSpeedLevel = 0;
		cameraFollowControl.TargetDistance = cameraFollowControl.NomalGameDistance;
	}

	void Restart()
	{
		isInHighSpeed = false;
		CurrentSpeed = Speeds[0];
	    // Sets the backing field directly, so no tween or high-speed logic runs; the speed is
	    // reset by the direct CurrentSpeed assignment above.
	    currentSpeedLevel = 0;
		isPlayingSpeedWillDownTween = false;
		cameraFollowControl.TargetDistance = cameraFollowControl.NomalGameDistance;
		foreach(UISlider slider in SpeedsSlider) {
					slider.sliderValue = 0;
		}
	}
}
