/*
 * Moves a chaser along z behind a target, closing the gap each physics step and ending the run
 * when it gets close enough. FixedUpdate measures the gap, shows a warning camera when the chaser
 * is near during Ready or Pause, broadcasts a closeness value, and then snaps, kills or moves it.
 * Messenger events restart and revive it. The special-road delegate freezes the gap on entry and
 * resets it on leave, spawning a shooting cannon battery for boss battles.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class KillerFollow : MonoBehaviour {
	
	public Transform target;
	public float killerSpeed = 2;
	public float killerSpeedStep =1;
	public float killerSpeedChangeDistance = 100;
	public float killerMaxSpeedStep = 4;
	public float defaultMaxDistance = 20;
	public float deadDistance = 0.2f;
	/// <summary>
	/// This is the cap on the gap: when it is exceeded, FixedUpdate snaps the killer forward to
	/// this distance behind the target. Awake and leaving a special road reset it from
	/// defaultMaxDistance.
	/// </summary>
	public float maxDistance = 10f;
	public float killerCameraShowDistance = 1f;
	public float specialEventFinishKillerRecoveryDuration = 10;
	
	private Transform thisTransform;
	private Rigidbody thisRigidbody;
	
	private bool isKilling;
	
	private Vector3 defaultPosition;
	
	private bool pause = true;
	
	public GameObject KillerCamera;
	public UITweener KillerCameraTweener;
	public UITweener KillerProgressTweener;
	
	//Special Road event
	//General
	private bool killerRecovering = false;
	//BossBattle
	public float bossBattleDistance = 0.8f;
	public int BossBattleDifficultyRoadCountSpan = 10;
	public CannonBattery LazerBatteryPrefab;
	private CannonBattery cannonBattery;
	
	
	void Awake(){
		
		thisTransform = this.gameObject.transform;
		defaultPosition = thisTransform.position;
		thisRigidbody = this.gameObject.rigidbody;
		
		Messenger.AddListener("Restart",new Callback(Restart));
		Messenger.AddListener<bool>("Pause",new Callback<bool >(Pause));
		Messenger.AddListener("Revive",new Callback(Revive));
		
		GamingManager.SpecialRoadEventDelegate += SpecialRoadEvent;
		
		maxDistance = defaultMaxDistance;
	}
	
	IEnumerator Start(){
		yield return new WaitForSeconds(1.5f);
		
		pause = false;
	}
	
	void OnDestroy(){
		GamingManager.SpecialRoadEventDelegate -=SpecialRoadEvent;
	}
	
	void FixedUpdate () {
		
		//Tokill condition -常规正常缓慢的接近
		if(!isKilling){
			if(GamingManager.GameState == GameStateEnum.Dead) // target freez
			{
				thisRigidbody.velocity = Vector3.zero;
				
				return;
			}
			
			
			float distance = GetTargetDistance();
			
			if((GamingManager.GameState == GameStateEnum.Ready || GamingManager.GameState == GameStateEnum.Pause) && distance <= killerCameraShowDistance)
			{
				KillerCamera.SetActive(true);
				KillerCameraTweener.gameObject.SetActive(true);
				// Clearing the callback keeps a hide callback left over from the else branch from
				// deactivating the camera when this forward play ends.
				KillerCameraTweener.onFinished = null;//Sort!!! Otherwise next Play not be called.
				KillerCameraTweener.Play(true);
				KillerProgressTweener.Play(true);
			}
			else
			{
				KillerCameraTweener.onFinished = (tween)=>{
					KillerCamera.SetActive(false);
					KillerCameraTweener.gameObject.SetActive(false);
				};
				KillerCameraTweener.Play(false);
				KillerProgressTweener.Play(false);
			}
			
			// This is closeness for the UI. With defaultMaxDistance 20, a gap of 20 sends 0, a gap
			// of 5 sends 0.75, and touching sends 1.
			Messenger.Broadcast<float>("sldKiller",(defaultMaxDistance-distance)/defaultMaxDistance);
			
			
			//Tokill condition -达到最大触发距离
			if(distance > maxDistance)
			{
				thisTransform.position = new Vector3(0,0,target.position.z - maxDistance);
			}
			//Tokill condition -达到击杀距离
			else if(distance <= deadDistance)
			{
				isKilling = true;
				Messenger.Broadcast("BrokenEffect_ShowBrokenEffect");
				//自动Game Over：由处理GameOver的逻辑来自动设置，实际就是Game State改变而预计触发的。
				GamingManager.Planehealth = 0;
				thisRigidbody.velocity = new Vector3(0,0,0);
				
				return;
			}
			//通常的移动
			if(GamingManager.GameState != GameStateEnum.SpecialEvent)
			{
				//速度会加快的
				float speed = killerSpeed + Mathf.FloorToInt(this.thisTransform.position.z / killerSpeedChangeDistance) * killerSpeedStep;
				speed = Mathf.Min(speed,killerSpeed + killerMaxSpeedStep);
				
				if(killerRecovering)
				{
					speed = 1;
				}
				
				thisRigidbody.velocity = new Vector3(0,0,speed);
			}
			else{
				thisRigidbody.velocity = Vector3.zero;
			}
			
		}
		//Kill hange by target打飞了 near
		else
		{
			// While killing, the killer rides deadDistance behind the target each step, so it
			// follows if the target is knocked forward.
			thisTransform.position = new Vector3(0,0,target.position.z - deadDistance);
		}
	}

	private void Restart(){
		isKilling = false;
		thisTransform.position = defaultPosition;
		// Start is an IEnumerator, so running it again repeats the 1.5 s delay before unpausing.
		StartCoroutine("Start");
	}
	
	private void Revive(){
		isKilling = false;
		thisTransform.position = new Vector3(0,0,target.position.z - maxDistance);
	}
	
	private void Pause(bool isPause){
		pause = isPause;
	}
	
	public void SpecialRoadEvent(bool isEnter,SpecialRoadsType type){
		thisRigidbody.velocity = Vector3.zero;
		// On both entry and leave the current gap becomes the cap, so the killer holds its
		// distance instead of closing in.
		StayInCurrentDistance();
		
		//Enter
		if(isEnter)
		{
			switch (type) {
			case SpecialRoadsType.BossBattle:
				BossBattleEvent();
				break;
			default:
				break;
			}
			
		}
		//Leave
		else{
			//default
			maxDistance = defaultMaxDistance;
			//Attach
			if(cannonBattery != null)
				Object.Destroy(cannonBattery.gameObject);
			
			// This runs on every leave, after the battery is destroyed, to free assets no longer
			// referenced.
			Resources.UnloadUnusedAssets();
		}
	}
	
	IEnumerator RecoveryingKiller(float delay){
		yield return new WaitForSeconds(delay);
		killerRecovering = false;
	}
	
	//BossBattle
	private void BossBattleEvent(){
		StartCoroutine("BossBattleFighting");
	}
	
	IEnumerator BossBattleFighting(){
		
		//Add cannon battery
		if(LazerBatteryPrefab != null)
		{
			GameObject cannonBatteryGameObj = GameObjectUtilities.InstantiateToChildWithOrginalLocalPosition(LazerBatteryPrefab.gameObject,thisTransform);
			// The offset along local z places the battery bossBattleDistance short of the target's
			// current gap.
			Vector3 shouldBe_localPosition = new Vector3(0,0,GetTargetDistance()-bossBattleDistance);
			HOTween.To(cannonBatteryGameObj.transform,2,new TweenParms().Prop("localPosition",shouldBe_localPosition,true));
			
			cannonBattery = cannonBatteryGameObj.GetComponent<CannonBattery>();
			// Integer division raises the level once per 10 loaded roads, clamped to 0–2: 7 roads
			// give 0, 15 give 1, and 40 give 2.
			CannonBatteryDifficulty difficulty = (CannonBatteryDifficulty) Mathf.Clamp(GamingManager.LoadedRoadCount / BossBattleDifficultyRoadCountSpan,0,2);
			// Each finished volley starts the next one while the state is still SpecialEvent, so
			// the firing loop ends with the event.
			cannonBattery.OnCannonBatteryShootCompleted = ()=>{
				if(GamingManager.GameState == GameStateEnum.SpecialEvent) //Check for that in case Prompt Lazze
					cannonBattery.ShootCannons(difficulty);
			};
			// The first volley waits 3 s, which covers the 2 s slide of the battery into place.
			yield return new WaitForSeconds(3);
			
			cannonBattery.ShootCannons(difficulty);
		}
	}
	
	//----------Events
	
	private void CatchUpToDistance(float targetMaxDistance){
		HOTween.To(this,2.8f * Time.timeScale,new TweenParms().Prop("maxDistance",targetMaxDistance).Ease(EaseType.EaseOutQuad).UpdateType(UpdateType.Update));
	}
	
	private void StayInCurrentDistance(){
		float targetDistance = GetTargetDistance();
		maxDistance = targetDistance;
	}
	
	//----------Math
	private float GetTargetDistance(){
		return target.position.z - thisTransform.position.z;
	}
}
