/*
 * Drives forward speed from a hold-to-accelerate button. During normal or special-event play,
 * holding the button targets MaxSpeed plus a distance bonus; releasing it targets NormalSpeed.
 * During head start the game manager's head-start speed is targeted. Setting TargetSpeed starts or
 * re-targets one HOTween tween on CurrentSpeed, and Update copies CurrentSpeed into
 * PlaneController.SpeedStraight. Pressing also swaps the flying and acceleration plane effects,
 * toggles camera shake, and moves the camera to its acceleration distance.
 */
using UnityEngine;
using Holoville.HOTween;

public class PlaneSpeedControllerWithAccelerationButton : MonoBehaviour {
	
	public GameObject AccelerationButton;
	
	public float NormalSpeed = 4;
	public float MaxSpeed = 7;
	public float CurrentSpeed = 0;
	
	public float AccelerationDuration = .3f;
	public float DeAccelerationDuration = .3f;
	public EaseType HOTweenEaseType = EaseType.EaseInOutQuart;
	
	public float SpeedStep = .5f;
	public float SpeedStepDistance = 100;
	public float SpeedStepMax = 2.5f;
	
	float _TargetSpeed = 0;
    float TargetSpeed
    {
    	get {
			return _TargetSpeed;
		}
    	set {
			// Update assigns the target every frame, so only an actual change starts a new tween.
			if (Mathf.Approximately(_TargetSpeed, value) == false) {
				_TargetSpeed = value;
				SpeedChangeTween();
			}
		}
    }
	
	Tweener tweener;
	
	void Awake()
	{
		if (AccelerationButton != null) {
			UIEventListener.Get(AccelerationButton).onPress = OnAccelerationButtonPress;
		}
		
		Messenger.AddListener("Restart", Restart);
		Messenger.AddListener("Revive", Restart);
	}

	// Use this for initialization
	void Start () {
		CurrentSpeed = NormalSpeed;
		// Writes the backing field directly, so no tween is started here.
		_TargetSpeed = NormalSpeed;
	}
	
	bool isPressing = false;

	// Update is called once per frame
	void Update () {
		// Copied every frame, whatever the game state.
		PlaneController.SpeedStraight = CurrentSpeed;
		
		if(GamingManager.GameState == GameStateEnum.HeadStarting) {
			TargetSpeed = GamingManager.PlaneHeadStartSpeed;
		}
		else if(GamingManager.GameState == GameStateEnum.Gaming || GamingManager.GameState == GameStateEnum.SpecialEvent)
		{
			// Example: at z = 250 with SpeedStepDistance 100 and SpeedStep 0.5, floor(2.5) = 2
			// steps gives a bonus of 1.0, so the held speed is 8 with the defaults. The bonus
			// reaches SpeedStepMax 2.5 from z = 500 onward.
			float step = Mathf.FloorToInt(GamingManager.Plane.position.z / SpeedStepDistance) * SpeedStep;
		    step = Mathf.Min(step, SpeedStepMax);
			
			float normalSpeed = NormalSpeed;
			float maxSpeed = MaxSpeed + step;
		    
			if(isPressing) {
				TargetSpeed = maxSpeed;
				GamingManager.CameraFollowControler.TargetDistance = GamingManager.CameraFollowControler.AccelerationDistance;
			}
			else {
			    // The camera distance is reset only in normal play. During a special event it is
			    // left as it is.
			    if(GamingManager.GameState == GameStateEnum.Gaming) {
					GamingManager.CameraFollowControler.TargetDistance = GamingManager.CameraFollowControler.NomalGameDistance;
				}
				TargetSpeed = normalSpeed;
			}
		}
	}
	
	void OnAccelerationButtonPress(GameObject o, bool isPress)
	{
		isPressing = isPress;
		//加速前抖震镜头
		
		//如果要加速的话
		if(GamingManager.EffectManager != null) {
			if(isPressing) {
				GamingManager.EffectManager.StopPlayingPlaneEffectsInChildren(PlaneEffectType.Flying);
				GamingManager.EffectManager.PlayPlaneEffectsInChildren(PlaneEffectType.Acceleration);
				
				GamingManager.EffectManager.StartShaking();
			}
			else {
				GamingManager.EffectManager.StopPlayingPlaneEffectsInChildren(PlaneEffectType.Acceleration);
				GamingManager.EffectManager.PlayPlaneEffectsInChildren(PlaneEffectType.Flying);
				
				GamingManager.EffectManager.StopShaking();
			}
		}
	}
	
	void SpeedChangeTween()
	{
		TweenParms tweenParms = new TweenParms()
			.Prop("CurrentSpeed", TargetSpeed)
			.AutoKill(false)
			.Ease(HOTweenEaseType)
			.UpdateType(UpdateType.Update);//You can also use UpdateType.UseGlobalTimeScale option for making the tween using the global Time.timeScale instead of the normal time (useful when pausing the game)
		
		// Slowing down uses DeAccelerationDuration; holding or raising speed uses
		// AccelerationDuration.
		float duration = TargetSpeed < CurrentSpeed ? DeAccelerationDuration : AccelerationDuration;
		// The first change creates the tween. Later changes reuse it, which AutoKill(false) keeps
		// possible.
		if(tweener == null) {//new tween
			tweener = HOTween.To(this, duration, tweenParms);
		}
		else {//change tween
			tweener.ResetAndChangeParms(TweenType.To, duration, tweenParms);
		}
	}
	
	void Restart()
	{
		Start();
	}
}
