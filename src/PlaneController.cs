/*
 * Moves the player's plane each physics step through a CharacterController. Sideways speed comes
 * from device tilt when gyro steering is on, forward speed from the static SpeedStraight that a
 * speed controller writes every frame, and vertical speed from the controller's current fall
 * velocity. Two paused HOTween tweeners, built in Start, tilt the plane model and roll the camera
 * toward the turn. Each step also reports the distance flown since the previous step to the
 * achievement and mission managers. Restart and Revive arrive through Messenger; they kill both
 * tweeners and call Start again to rebuild them.
 */
using UnityEngine;
using System.Collections;

using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;

public class PlaneController : MonoBehaviour {
	
    CharacterController characterController;
    Transform thisTransform, planeTF, cameraTF;
	private Vector3 planeDefaultPosition;
	
    //Gyro
    public float gyroDamp = 2.0f;
    public float speedTurn = 0.5f;
    public float tiltAngleMax = 30;
    public float tiltCameraRate = .2f;
    public float tiltDuration = 0.5f;
	
    /// <summary>
    /// Shared by every instance. Speed controller scripts write it in Update, and FixedUpdate reads
    /// it as the forward component of SimpleMove.
    /// </summary>
    static float speedStraight = 0;
    public static float SpeedStraight
    {
    	get {
			return speedStraight;
		}
    	set {
			if(Mathf.Approximately(speedStraight, value) == false) {
				speedStraight = value;
			}
		}
    }
    
    /// <summary>
    /// Created paused with AutoKill off, so FixedUpdate can keep re-targeting them with
    /// ResetAndChangeParms instead of building new tweens.
    /// </summary>
    Tweener planeTurnTweener;
	Tweener cameraTurnTweener;
	
	float currentTurnSpeed;
	
	Vector3 cameraAngles;
    
    void Awake()
    {
    	thisTransform = transform;
    	planeTF = GamingManager.PlaneGameObject.transform;
    	characterController = GetComponent<CharacterController>();
    	planeDefaultPosition = transform.position;
    	cameraTF = GamingManager.manager.mainCamera;
    	
    	CameraFollowController cameraFollowController = cameraTF.GetComponent<CameraFollowController>();
    	cameraAngles = cameraFollowController.NomalGameCameraEulerAngles;
    	
    	Messenger.AddListener<bool>("Pause", Pause);
    	Messenger.AddListener("Restart", Restart);
    	
    	Messenger.AddListener("PlaneFallen", Fallen);
    	Messenger.AddListener("Revive", Revive);
    }
    
    // Use this for initialization
    void Start () {
    	planeTurnTweener = HOTween.To(planeTF, tiltDuration,
		                  new TweenParms().Prop("localRotation", new Vector3(0, 0, 0), false).Ease(EaseType.Linear).AutoKill(false).Pause());
						  
		cameraTurnTweener = HOTween.To(cameraTF, tiltDuration,
		                  new TweenParms().Prop("rotation", cameraAngles, true).Ease(EaseType.Linear).AutoKill(false).Pause());
		
		cameraTurnTweener.Pause();
		
		lastFlyingMeters = 0;
    }
	
    void FixedUpdate () {
    	// Only a falling velocity is carried over. For example, y = 1.2 becomes 0, while y = -3
    	// stays -3.
    	float moveDown = characterController.velocity.y > 0 ? 0 : characterController.velocity.y;
		if(GamingManager.GameState != GameStateEnum.Dead) {
			if (PlaneProperties.UseGyro)
			{
				Vector3 accelerationLevel = Input.acceleration;
				if(Mathf.Approximately(accelerationLevel.x, 0f) == false && !pause)
				{
		            // Example: speedTurn 0.5, gyroDamp 2 and acceleration.x 0.3 give 0.5 * 0.3 * 2
		            // = 0.3, which lies inside the clamp range of -0.5 to 0.5.
		            currentTurnSpeed = Mathf.Clamp(speedTurn * accelerationLevel.x * gyroDamp, - speedTurn, + speedTurn);
					
					if(planeTurnTweener.destroyed == false ) {
						// The tilt angle has the opposite sign to the turn speed. With
						// tiltAngleMax 30 and turn speed 0.3, z = 30 * 0.3 / -1.3 ≈ -6.9 degrees.
						planeTurnTweener.ResetAndChangeParms(TweenType.To, tiltDuration,
						                  new TweenParms().Prop("localRotation", new Vector3(0, 0, tiltAngleMax * currentTurnSpeed / - 1.3f), false)
						                  .Ease(EaseType.Linear).AutoKill(false));
					}
		            
					// The camera roll is the plane tilt scaled by tiltCameraRate. It is not
					// re-targeted while a special event is running.
					if(cameraTurnTweener.destroyed == false && GamingManager.GameState != GameStateEnum.SpecialEvent) {
						cameraTurnTweener.ResetAndChangeParms(TweenType.To, tiltDuration,
						                  new TweenParms().Prop("rotation", new Vector3(cameraAngles.x, cameraAngles.y, tiltCameraRate * tiltAngleMax * currentTurnSpeed / - 1.3f), false)
						                  .Ease(EaseType.Linear).AutoKill(false));
					}
				}
			}
			
			float currentflyingMeters = GamingManager.PlaneFlyingMeters;
			// The managers receive the increment since the last physics step, not the running
			// total. Start resets lastFlyingMeters to 0, so the first step after a rebuild reports
			// everything flown so far.
			float flyingMeters = currentflyingMeters - lastFlyingMeters;
			AchievementManager.Singleton.Fetch(AchievementEnum.TotalMeters, flyingMeters);
			MissionManager.Singleton.Fetch(MissionEnum.TotalMeters, flyingMeters);
			
			MissionManager.Singleton.Fetch(MissionEnum.OneMeters, flyingMeters);
			
			lastFlyingMeters = currentflyingMeters;
			
			// Side limits at x = ±0.43. Turning further outward is zeroed, but turning back toward
			// the centre still moves the plane.
			if(thisTransform.position.x <= -0.43f) {
				if(currentTurnSpeed < 0) {
					currentTurnSpeed = 0;
				}
			}
			else if(thisTransform.position.x >= 0.43f) {
				if(currentTurnSpeed > 0) {
					currentTurnSpeed = 0;
				}
			}
			
			characterController.SimpleMove(new Vector3(currentTurnSpeed, moveDown, SpeedStraight));
		}
		else {
			// While dead, SimpleMove still runs each step, but with no input motion.
			characterController.SimpleMove(Vector3.zero);
		}
    }
	
	void Fallen()
	{
		StartCoroutine("Fallening");
	}
	
	IEnumerator Fallening()
	{
		// Waits one frame before pausing both tweeners. Restart and Revive stop this coroutine by
		// name before they kill the tweeners.
		yield return 0;
		planeTurnTweener.Pause();
		cameraTurnTweener.Pause();
	}
	
	bool pause = false;
	public void Pause(bool isPause)
	{
		pause = isPause;
	}
	
	float lastFlyingMeters = 0;
	
	public void Restart()
	{
		transform.position = planeDefaultPosition;
		planeTF.rotation = Quaternion.identity;
		currentTurnSpeed = 0;
		characterController.SimpleMove(Vector3.zero);
		StopCoroutine("Fallening");
		planeTurnTweener.Kill();
		cameraTurnTweener.Kill();
		// Start rebuilds both tweeners and resets lastFlyingMeters. Position, rotation and turn
		// speed have already been reset above.
		Start();
	}
    
	void Revive()
	{
	    StopCoroutine("Fallening");
		planeTurnTweener.Kill();
		cameraTurnTweener.Kill();
		// Unlike Restart, this keeps the plane's position and rotation and only rebuilds the
		// tweeners.
		Start();
	}
}
