/*
 * Central hub for one run: Awake stores this component in static fields and spawns the player's
 * plane, and the static accessors and methods all read or write that single instance, so they need
 * Awake to have run first. It tracks game state, plane health with injury, shield and post-hit
 * lock rules, coins, and pickup timers. Each pickup timer is a coroutine started by name, so a
 * repeat pickup restarts it. Zero health leads to a revive offer or, online, to GameOver three
 * seconds later; Restart and Reset return the fields to a fresh run.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Gaming(Gaming Scene) Manager.
/// </summary>
public class GamingManager : MonoBehaviour
{
    #region static Members
    
    /// <summary>
    /// Set in Awake and handed to the ad request in GameOver.
    /// </summary>
    static GameObject instance;
    public static GamingManager manager;
	#endregion
    
    #region Special Road Event Controller
    public delegate void SpecialRoadEventHandler(bool isEnter, SpecialRoadsType type);

    private event SpecialRoadEventHandler m_SpecialRoadEvent;

    public static SpecialRoadsType CurrentSpecialEventType { get; private set; }

    /// <summary>
    /// Subscribers live on the instance, so adding or removing a handler forwards to manager and
    /// needs Awake to have run.
    /// </summary>
    public static event SpecialRoadEventHandler SpecialRoadEventDelegate
    {
        add { manager.m_SpecialRoadEvent += value; }
        remove { manager.m_SpecialRoadEvent -= value; }
    }

    /// <summary>
    /// GameState and CurrentSpecialEventType are updated before subscribers are invoked, so
    /// handlers already see the new state. Entering also cancels a head start that still grants
    /// invincibility, including its after-boost phase. Leaving returns to NormalGame and None.
    /// </summary>
    public static void SpecialRoadEvent(bool isEnter, SpecialRoadsType type)
    {
        if (isEnter)
        {
            GameState = GameStateEnum.SpecialEvent;
            CurrentSpecialEventType = type;

			if (HeadStartInvincible) StopHeadStartCoroutine ();
        }
        else
        {
            GameState = GameStateEnum.NormalGame;
            CurrentSpecialEventType = SpecialRoadsType.None;
        }
        manager.m_SpecialRoadEvent(isEnter, type);
    }
    #endregion

#region Inspector Members
	public Transform coinPosition;
	public GameObject music;
	public GameObject x2SpriteGameObject;
	
	public Transform plane;
	public Transform mainCamera;
	
	/// <summary>
	/// Seconds of damage immunity after a hit, a shield break or a revive; see
	/// HealthLockAfterInjured.
	/// </summary>
	public float PlaneLockHealthDuration = 1.0f;
	/// <summary>
	/// Seconds after the last non-fatal hit until Update refills health to full.
	/// </summary>
	public float PlaneHealthRecoveryDuration = 5.0f;
	
	/// <summary>
	/// Divisor in Score's speed bonus: an average speed of 30 times this value gives a bonus factor
	/// of 2.
	/// </summary>
	public float baseAvgSpeed = 2.8f;

	/// <summary>
	/// Seconds spent in the HeadStarting state; headStartEndDuration then adds further
	/// invincibility.
	/// </summary>
	public float HeadStartDuration = 5.0f;
	public float headStartEndDuration = 3.0f;
	public float planeHeadStartSpeed = 20.0f;

	/// <summary>
	/// Boost speed that Rush uses in place of planeHeadStartSpeed.
	/// </summary>
	public float RushSpeed = 10.0f;
#endregion
	
    #region Static Accessors
	public static Transform CoinPosition { get { return manager.coinPosition; } }
	
    public static Transform Plane { get { return manager.plane; } }

    /// <summary>
    /// The setter only assigns and notifies nothing. Several methods also write the gameState field
    /// directly.
    /// </summary>
    public static GameStateEnum GameState
    {
        get { return manager.gameState; }
        set
        {
            if (manager.gameState != value)
            {
                manager.gameState = value;
            }
        }
    }

    /// <summary>
    /// Distance in meters derived from the plane's z position. Score, PlaneAvgSpeed, GameOver and
    /// RevivePrice all build on it.
    /// </summary>
    public static float PlaneFlyingMeters
    {
        get
        {
            return Plane.position.z * PlaneProperties.MultiplyMeters * 30;
        }
    }

    /// <summary>
    /// Looked up on mainCamera on first use and cached; while none is found, the lookup repeats on
    /// each call.
    /// </summary>
    public static CameraFollowController CameraFollowControler
    {
        get
        {
            if (manager.cameraFollowControler == null)
            {
                manager.cameraFollowControler = manager.mainCamera.GetComponent<CameraFollowController>();
            }
            return manager.cameraFollowControler;
        }
    }

    /// <summary>
    /// AcquireCoins already stores doubled amounts while the x2 pickup is active, and this applies
    /// a second factor from Gobal.DoubleCoins. So 5 coins taken under x2 are stored as 10 and read
    /// as 20 when Gobal.DoubleCoins is set.
    /// </summary>
    public static float AcquiredCoins
    {
        get
        {
            return manager.acquiredCoins * (Gobal.DoubleCoins ? 2 : 1);
        }
    }

    /// <summary>
    /// The trackers receive the amount after the pickup's doubling, not the raw coins.
    /// </summary>
    public static void AcquireCoins(float coins)
    {
        float acquiredCoins = coins * (DoubleCoins ? 2 : 1);
        manager.acquiredCoins += acquiredCoins;

        AchievementManager.Singleton.Fetch(AchievementEnum.TotalCoins, acquiredCoins);
        MissionManager.Singleton.Fetch(MissionEnum.TotalCoins, acquiredCoins);
        MissionManager.Singleton.Fetch(MissionEnum.OneCoins, acquiredCoins);
    }

    public static bool DoubleCoins
    {
        get { return manager.doubleCoins; }
    }

    /// <summary>
    /// Every change, including healing, is ignored while lockHealth is set. A decrease is absorbed
    /// by head-start invincibility. The shield also absorbs it: the shield is used up and the
    /// post-hit lock starts, but health does not drop. Otherwise the hit either kills the plane or
    /// injures it and schedules recovery. Death and injury both play the shake and the sound; a
    /// rise to full health stops the injured effect.
    /// </summary>
    public static int Planehealth
    {
        get
        {
            return manager.planeHealth;
        }
        set
        {
            if (manager.lockHealth)
            {
                return;
            }

            if (manager.planeHealth > value) //Suffer injured
            {
				if (HeadStartInvincible)
                {
                    return;
                }
                else if (Invincible)
                {
                    Invincible = false;
                    manager.StartCoroutine("HealthLockAfterInjured");
                    return;
                }
				else if (value <= 0) // The plane fall
                {
                    GamingManager.GameState= GameStateEnum.Dead;
                    if (null != GamingManager.EffectManager)
                    {
                        EffectManager.PlayPlaneEffectsInChildren(PlaneEffectType.Death);
                    }

                    manager.gameOverTime = Time.time;

                    if(Online.Singleton.offlineMode)
                    {
                        ReviveNow.ShowReviveNow();
                    }
                    else
                    {
                        Online.Singleton.Finish();
                        InitCoroutine.Timer(3.0f, delegate() { GamingManager.GameOver(); }, ICTType.Once, true).Start();
                    }

                    Messenger.Broadcast("PlaneFallen");
                }
                else
                {
                    manager.StartCoroutine("HealthLockAfterInjured");
                    if (null != GamingManager.EffectManager)
                    {
                        EffectManager.PlayPlaneEffectsInChildren(PlaneEffectType.Injured);
                    }
                    // Example: a hit at 10 s with a 5 s recovery duration lets Update restore full
                    // health just after 15 s, unless a later hit pushes this time back.
                    manager.planeHealthWillRecoveryTime = Time.time + manager.PlaneHealthRecoveryDuration;
                }
                manager.PlayInjuredAnimation();
                AudioController.PlayEffect(manager.costHealthAudio);
            }
            else if (value == PlaneProperties.PlaneHealth && null != GamingManager.EffectManager)
            {
				EffectManager.StopPlayingPlaneEffectsInChildren(PlaneEffectType.Injured);
            }
            manager.planeHealth = value;
        }
    }

    /// <summary>
    /// Blocks every health change for PlaneLockHealthDuration seconds and shows the invincible
    /// effect meanwhile. If the coroutine is stopped early, Reset clears lockHealth itself.
    /// </summary>
    IEnumerator HealthLockAfterInjured()
    {
        lockHealth = true;
        if (null != GamingManager.EffectManager)
        {
			EffectManager.PlayPlaneEffectsInChildren(PlaneEffectType.Invincible);
        }
        yield return new WaitForSeconds(PlaneLockHealthDuration);
        if (null != GamingManager.EffectManager)
        {
			EffectManager.StopPlayingPlaneEffectsInChildren(PlaneEffectType.Invincible);
        }
        lockHealth = false;
    }

    void PlayInjuredAnimation()
    {
        CameraFollowControler.ShakeCamera();
        Messenger.Broadcast("BrokenEffect_ShowBrokenEffect");
    }

    public static RoadsDifficulty CurrentRoadType { get { return manager.currentRoadType; } set { manager.currentRoadType = value; } }

    public static SceneTypes CurrentSceneType { get { return manager.currentSceneType; } set { manager.currentSceneType = value; } }

    /// <summary>
    /// Shield flag. The setter acts only on a change, toggling the invincible effect when an
    /// EffectManager exists.
    /// </summary>
    public static bool Invincible
    {
        get
        {
            return manager.invincible;
        }
        set
        {
            if (manager.invincible != value)
            {
                if (null != GamingManager.EffectManager)
                {
                    if (value)
                    {
						EffectManager.PlayPlaneEffectsInChildren(PlaneEffectType.Invincible);
                    }
                    else
                    {
						EffectManager.StopPlayingPlaneEffectsInChildren(PlaneEffectType.Invincible);
                    }
                }
                manager.invincible = value;
            }
        }
    }

    /// <summary>
    /// Moves the run's start later by fixValue seconds, shortening FlyTime by that amount.
    /// </summary>
    public static void StartTimeFix(float fixValue)
    {
        manager.startTime += fixValue;
    }

    /// <summary>
    /// gameOverTime is set only when health reaches zero, so this measures the run up to the last
    /// fall.
    /// </summary>
    public static float FlyTime
    {
        get { return manager.gameOverTime - manager.startTime; }
    }

    public static float PlaneAvgSpeed
    {
        get
        {
            return PlaneFlyingMeters / FlyTime;
        }
    }

    /// <summary>
    /// Example: 3000 m at an average of 84 with baseAvgSpeed 2.8 gives 3000 / 30 = 100, times (1 +
    /// 84 / 30 / 2.8) = 2, so 200 times the document's Level.
    /// </summary>
    public static float Score
    {
        get { return PlaneFlyingMeters / 30 * (1 + PlaneAvgSpeed / 30/ manager.baseAvgSpeed) * GamingController.Document.Level; }
    }
    
    /// <summary>
    /// Writes are dropped during a special event, so roads loaded there leave the count unchanged.
    /// </summary>
    public static int LoadedRoadCount { get { return manager.loadedRoadCount; } set { if (GameState != GameStateEnum.SpecialEvent) manager.loadedRoadCount = value; } }
    #endregion
    
    #region Methods
    /// <summary>
    /// manager must be set first, because the Plane accessor below reads it. Offline, the plane is
    /// the hangar prefab at CurrentPlayUsingPlane; online, it is a Photon network object whose
    /// prefab name is the player's ID string. In both cases it becomes a child of plane with an
    /// identity local transform.
    /// </summary>
    void Awake()
    {
        instance = gameObject;
        manager = this;

        if(Online.Singleton.offlineMode)
        {
            m_PlaneGameObject = Instantiate(GamingController.PlaneHangars[GamingController.CurrentPlayUsingPlane]) as GameObject;
        }
        else
        {
            m_PlaneGameObject = PhotonNetwork.Instantiate(PhotonNetwork.player.ID.ToString(), Vector3.zero, Quaternion.identity, 0);
        }
        
        m_PlaneGameObject.SetActive(true);
        Transform trans = m_PlaneGameObject.transform;
        trans.parent = Plane;
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;
        trans.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Runs as a coroutine. Initial state is set first; after one frame the GameOver scene loads
    /// additively at low background priority, ready for the end of the run.
    /// </summary>
    IEnumerator Start()
    {
        CurrentSpecialEventType = SpecialRoadsType.None;
        if (null != EffectManager)
        {
            EffectManager.PlayPlaneEffectsInChildren(PlaneEffectType.Flying);
        }
        planeHealth = PlaneProperties.PlaneHealth;
        // Revive runs whenever "Revive" is broadcast through Messenger.
        Messenger.AddListener("Revive", new Callback(Revive));

        Holoville.HOTween.HOTween.Init(true, true, true);

        MissionManager.Singleton.ResetOne();

        startTime = Time.time;

        yield return 0;
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        Application.LoadLevelAdditiveAsync ("GameOver");
    }

    /// <summary>
    /// Auto-recovery: once planeHealthWillRecoveryTime passes, health returns to full through the
    /// setter, which also stops the injured effect. While lockHealth is on, the write is ignored
    /// and tried again on the next frame.
    /// </summary>
    void Update()
    {
        if (Planehealth < PlaneProperties.PlaneHealth &&
            Time.time > planeHealthWillRecoveryTime)
        {
            Planehealth = PlaneProperties.PlaneHealth;
        }
    }


    #region DoubleCoins
    /// <summary>
    /// Restarting the coroutine means a second pickup resets the timer to the full duration instead
    /// of adding time. StopCoroutine by name stops only coroutines started by name, which this one
    /// is.
    /// </summary>
    public static void DoubleAcquireCoins()
    {
        manager.doubleCoins = true;
        try
        {
            manager.StopCoroutine("DoubleAcquireCoinsCoroutine");
        }
        catch { }
        manager.StartCoroutine("DoubleAcquireCoinsCoroutine");

        AchievementManager.Singleton.Fetch(AchievementEnum.TotalItems);
        MissionManager.Singleton.Fetch(MissionEnum.TotalItems);
        MissionManager.Singleton.Fetch(MissionEnum.OneItems);

        AchievementManager.Singleton.Fetch(AchievementEnum.TotalItemDoubleCoins);
        MissionManager.Singleton.Fetch(MissionEnum.TotalItemDoubleCoins);
        MissionManager.Singleton.Fetch(MissionEnum.OneItemDoubleCoins);
    }

    public IEnumerator DoubleAcquireCoinsCoroutine()
    {
        x2SpriteGameObject.SetActive(true);
        AudioSource source = AudioController.PlayEffect(manager.effectItemDurationAudio, true);
        yield return new WaitForSeconds(PlaneProperties.DoubleCoinsDuration);
        AudioController.StopPlayingEffect(source);
        AudioController.PlayEffect(manager.effectItemFinishAudio);
        manager.doubleCoins = false;
        x2SpriteGameObject.SetActive(false);
    }
    #endregion

    #region Shield
    /// <summary>
    /// Restarts ShieldCoroutine, so the shield lasts a full ShieldDuration from the latest pickup.
    /// A hit during it sets Invincible false in the health setter, which ends protection early
    /// while the coroutine still runs to its end.
    /// </summary>
    public static void ReceiveShield(bool isReceive)
    {
        manager.StopCoroutine("ShieldCoroutine");
        manager.StartCoroutine("ShieldCoroutine");

        AchievementManager.Singleton.Fetch(AchievementEnum.TotalItems);
        MissionManager.Singleton.Fetch(MissionEnum.TotalItems);
        MissionManager.Singleton.Fetch(MissionEnum.OneItems);

        AchievementManager.Singleton.Fetch(AchievementEnum.TotalItemShield);
        MissionManager.Singleton.Fetch(MissionEnum.TotalItemShield);
        MissionManager.Singleton.Fetch(MissionEnum.OneItemShield);
    }

    IEnumerator ShieldCoroutine()
    {
        Invincible = true;
        AudioSource source = AudioController.PlayEffect(manager.effectItemDurationAudio, true);
        yield return new WaitForSeconds(PlaneProperties.ShieldDuration);
        AudioController.StopPlayingEffect(source);
        AudioController.PlayEffect(manager.effectItemFinishAudio);
        Invincible = false;
    }
    #endregion

    #region Coins Road
    public static void LoadCoinsRoads()
    {
        // The road type to return to is saved only when coin roads are not already active, so a
        // second treasure map taken during the first still returns to the original difficulty.
        if (CurrentRoadType != RoadsDifficulty.Coin)
            manager.roadTypeBeforeLoadCoinsRoad = CurrentRoadType;

        try
        {
            manager.StopCoroutine("LoadCoinsRoadsCoroutine");
        }
        catch { }
        manager.StartCoroutine("LoadCoinsRoadsCoroutine");

        AchievementManager.Singleton.Fetch(AchievementEnum.TotalItems);
        MissionManager.Singleton.Fetch(MissionEnum.TotalItems);
        MissionManager.Singleton.Fetch(MissionEnum.OneItems);

        AchievementManager.Singleton.Fetch(AchievementEnum.TotalItemTreasureMap);
        MissionManager.Singleton.Fetch(MissionEnum.TotalItemTreasureMap);
        MissionManager.Singleton.Fetch(MissionEnum.OneItemTreasureMap);
    }

    /// <summary>
    /// Example: on Easy roads, a pickup switches to Coin for TreasureMapDuration seconds and then
    /// back to Easy, resetting the road random stack at both switches.
    /// </summary>
    public IEnumerator LoadCoinsRoadsCoroutine()
    {
        currentRoadType = RoadsDifficulty.Coin;
        SceneLoader.ResetRoadRandomStack();
        yield return new WaitForSeconds(PlaneProperties.TreasureMapDuration);
        currentRoadType = roadTypeBeforeLoadCoinsRoad;
        SceneLoader.ResetRoadRandomStack();
    }
    #endregion

    #region Magnet
    public static bool MagnetActive { get { return manager.magnetActive; } }

    /// <summary>
    /// Same restart pattern as the other pickups; MagnetActive stays true for CoinsMagnetDuration
    /// seconds after the latest pickup.
    /// </summary>
    public static void ActiveMagnet()
    {
        manager.StopCoroutine("ActiveMagnetCoroutine");
        manager.StartCoroutine("ActiveMagnetCoroutine");

        AchievementManager.Singleton.Fetch(AchievementEnum.TotalItems);
        MissionManager.Singleton.Fetch(MissionEnum.TotalItems);
        MissionManager.Singleton.Fetch(MissionEnum.OneItems);

        AchievementManager.Singleton.Fetch(AchievementEnum.TotalItemMagnet);
        MissionManager.Singleton.Fetch(MissionEnum.TotalItemMagnet);
        MissionManager.Singleton.Fetch(MissionEnum.OneItemMagnet);
    }

    public IEnumerator ActiveMagnetCoroutine()
    {
        manager.magnetActive = true;
        AudioSource source = AudioController.PlayEffect(manager.effectItemDurationAudio, true);
        yield return new WaitForSeconds(PlaneProperties.CoinsMagnetDuration);
        AudioController.StopPlayingEffect(source);
        AudioController.PlayEffect(manager.effectItemFinishAudio);
        manager.magnetActive = false;
    }
    #endregion

    #region Restart
    /// <summary>
    /// Any open special event is closed first, so its subscribers see the exit before Reset clears
    /// the state.
    /// </summary>
    public static void Restart()
    {
        if (CurrentSpecialEventType != SpecialRoadsType.None)
        {
            SpecialRoadEvent(false, CurrentSpecialEventType);
        }

        manager.Reset();
        GameOverController.HideGameOverPanel();
        Messenger.Broadcast("Restart");


		manager.music.SetActive(true);
        MissionManager.Singleton.ResetOne();
    }

    /// <summary>
    /// StopAllCoroutines ends every pickup, lock and head-start timer without running their closing
    /// steps. That is why the flags those coroutines would clear are cleared here instead.
    /// gameState is written directly to Starting, and the tween engine is restarted and then
    /// paused.
    /// </summary>
    public void Reset()
    {
        if (null != EffectManager)
        {
			EffectManager.StopPlayingPlaneEffectsInChildren(PlaneEffectType.Death);
			EffectManager.StopPlayingPlaneEffectsInChildren(PlaneEffectType.Injured);
			EffectManager.StopPlayingPlaneEffectsInChildren(PlaneEffectType.Invincible);
        }
        planeHealth = PlaneProperties.PlaneHealth;
        acquiredCoins = 0;
		treasureBoxCount = 0;
        doubleCoins = false;
        lockHealth = false;
        Invincible = false;
        isInHeadStart = false;
        headStartInvincible = false;
        currentRoadType = RoadsDifficulty.Easy;
        currentSceneType = SceneTypes.None;
        StopAllCoroutines();
        roadTypeBeforeLoadCoinsRoad = RoadsDifficulty.Easy;
        magnetActive = false;
        try
        {
            StopCoroutine("ActiveMagnetCoroutine");
        }
        catch { }
        gameState = GameStateEnum.Starting;

        PoolManager.Pools["Items"].DespawnAll();

        Holoville.HOTween.HOTween.Restart();
        Holoville.HOTween.HOTween.Pause();
        startTime = Time.time;
    }

    /// <summary>
    /// Health is written to the field, bypassing the setter's lock and death rules. The state then
    /// leaves any special event or returns to NormalGame, and the post-hit lock gives
    /// PlaneLockHealthDuration seconds of immunity.
    /// </summary>
    void Revive()
    {
        if ( null != EffectManager)
        {
			EffectManager.StopPlayingPlaneEffectsInChildren(PlaneEffectType.Death);
			EffectManager.StopPlayingPlaneEffectsInChildren(PlaneEffectType.Injured);
        }
        Messenger.Broadcast("BrokenEffect_HideBrokenEffect");
        AudioController.PlayEffect(reviveAudio);
        planeHealth = PlaneProperties.PlaneHealth;
        if (CurrentSpecialEventType != SpecialRoadsType.None)
        {
            SpecialRoadEvent(false, CurrentSpecialEventType);
        }
        else
        {
            GameState = GameStateEnum.NormalGame;
        }
        StartCoroutine("HealthLockAfterInjured");

        AchievementManager.Singleton.Fetch(AchievementEnum.BuyRevive);
        MissionManager.Singleton.Fetch(MissionEnum.BuyRevive);
    }
    #endregion

    #region Head Start

	/// <summary>
	/// Deducts HeadStartPrice from gold, sets the boost speed and starts the boost for
	/// HeadStartDuration. A head start still in its main phase is cancelled first.
	/// </summary>
	public static void HeadStart()
		{
			GamingController.Document.GoldCoins = GamingController.Document.GoldCoins - PlaneProperties.HeadStartPrice;
			PlaneHeadStartSpeed = manager.planeHeadStartSpeed;
			if (IsInHeadStart) StopHeadStartCoroutine ();
			manager.StartCoroutine("HeadStartCoroutine", manager.HeadStartDuration );
			try
			{
				AchievementManager.Singleton.Fetch(AchievementEnum.BuyHeadStart);
			}
			catch{}
			MissionManager.Singleton.Fetch(MissionEnum.BuyHeadStart);
		}

		public static float HeadStartEndDuration { get {return manager.headStartEndDuration;}}
		/// <summary>
		/// Ends either phase of a head start at once, clearing both flags and the invincible
		/// effect.
		/// </summary>
		public static void StopHeadStartCoroutine()
		{
			manager.StopCoroutine("HeadStartCoroutine");
			manager.isInHeadStart = false;
			AudioController.StopPlayingEffect(manager.headStartAudio);
			if (null != EffectManager)
			{
				EffectManager.StopPlayingPlaneEffectsInChildren( PlaneEffectType.Invincible);
			}
			manager.headStartInvincible = false;
		}
		
		/// <summary>
		/// Runs in two phases. For duration seconds the state is HeadStarting and IsInHeadStart is
		/// true; then for headStartEndDuration more seconds only headStartInvincible stays set.
		/// Example: 5 and 3 give 8 seconds of damage immunity. The state returns to NormalGame only
		/// if it is still HeadStarting.
		/// </summary>
		IEnumerator HeadStartCoroutine( float duration )
		{
			isInHeadStart = true;
			headStartInvincible = true;
			AudioSource source = AudioController.PlayEffect(headStartAudio, true);
			if (null != EffectManager)
			{
				EffectManager.PlayPlaneEffectsInChildren( PlaneEffectType.Invincible);
			}
			gameState = GameStateEnum.HeadStarting;
			yield return new WaitForSeconds(duration);
			isInHeadStart = false;
			AudioController.StopPlayingEffect(source);

			if (gameState == GameStateEnum.HeadStarting)
			{
				gameState =GameStateEnum.NormalGame;
			}



			yield return new WaitForSeconds(headStartEndDuration);
			if (null != EffectManager)
			{
				EffectManager.StopPlayingPlaneEffectsInChildren( PlaneEffectType.Invincible);
			}
			headStartInvincible = false;
		}

		public static bool IsInHeadStart { get { return manager.isInHeadStart; } }
		public static bool HeadStartInvincible { get { return manager.headStartInvincible; } }

		public static float PlaneHeadStartSpeed 
		{ 
			get { return manager._planeHeadStartSpeed; }
			private set{ manager._planeHeadStartSpeed = value; }
		}

    #endregion

    #region Game Over

    /// <summary>
    /// Shows the treasure panel when boxes were collected and the game over panel otherwise. It
    /// then silences effects and music and passes this run's distance, average speed and score to
    /// PlayerDetails.
    /// </summary>
    public static void GameOver()
    {
        ADManager.Singleton.PlayHavenRequestContent(instance);
        if (TreasureBoxCount > 0)
        {
            GameOverController.ShowTreasurePanel();
        }
        else
        {
            GameOverController.ShowGameOverPanel();
        }

        AudioController.StopAllEffects();
		manager.music.SetActive(false);

		PlayerDetails.MaxMeter = (int)PlaneFlyingMeters;
		PlayerDetails.MaxSpeed = (int)PlaneAvgSpeed;
		PlayerDetails.BestScore = (int)Score;
		PlayerDetails.PlayTimes++;
    }

    #endregion

		public static int TreasureBoxCount { get {return manager.treasureBoxCount;} set{ manager.treasureBoxCount = value;}}
    #region Revive
    public static int RevivePrice()
    {
        // The base price starts at 100 and rises by 50 per full 6000 m: 0 m gives 100, and 13000 m
        // gives (2 + 2) * 50 = 200. A RevivePrice delegate on PlaneProperties, when set, receives
        // this base and returns the final price.
        int price = ((int)(PlaneFlyingMeters / 6000) + 2) * 50;
        if (null != PlaneProperties.RevivePrice)
        {
            price = PlaneProperties.RevivePrice(price);
        }
        return price;
    }
    #endregion

    #region Rush
    /// <summary>
    /// Reuses the head start coroutine with RushSpeed for TreasureMapDuration seconds. The speed is
    /// set before the check, so during a head start's main phase the current boost simply continues
    /// at RushSpeed.
    /// </summary>
    public static void Rush()
    {
        PlaneHeadStartSpeed = manager.RushSpeed;
        float duration = PlaneProperties.TreasureMapDuration;
        
		if(!manager.isInHeadStart) manager.StartCoroutine("HeadStartCoroutine", duration);
    }
    #endregion
    #endregion

    #region private members
	GameStateEnum gameState = GameStateEnum.Starting;
    
	float acquiredCoins;
	
	bool doubleCoins;
	 
	/// <summary>
	/// Time after which Update refills health; set on each non-fatal hit.
	/// </summary>
	float planeHealthWillRecoveryTime;
    
	int planeHealth;
	
	public AudioClip costHealthAudio;
	bool lockHealth;
    
	iTweenEvent cameraShakeEvent;
    
	CameraFollowController cameraFollowControler;
    
	/// <summary>
	/// Starts at 1; Reset leaves it unchanged.
	/// </summary>
	int loadedRoadCount = 1;
    RoadsDifficulty currentRoadType;
    SceneTypes currentSceneType;
    
    public bool invincible;

	float startTime;
	float gameOverTime;

    GameObject m_PlaneGameObject;
	#region PlaneEffectManager

    PlaneEffectManager _EffectManager;
    public static GameObject PlaneGameObject { get { return manager.m_PlaneGameObject; } }

    /// <summary>
    /// Found on the spawned plane when first needed. It is null before then, or if the plane has no
    /// PlaneEffectManager, so callers check for null.
    /// </summary>
    public static PlaneEffectManager EffectManager
    {
        get
        {
            if (manager._EffectManager == null && manager.m_PlaneGameObject != null)
            {
                manager._EffectManager = manager.m_PlaneGameObject.GetComponent<PlaneEffectManager>();
            }
            return manager._EffectManager;
        }
    }
	#endregion

	public AudioClip effectItemDurationAudio;
	public AudioClip effectItemFinishAudio;
	public PlayAudioOnEnable WarningAudio;
	public static void PlayWarningAudio(bool play)
	{
		manager.WarningAudio.enabled=play;
	}

    RoadsDifficulty roadTypeBeforeLoadCoinsRoad;
    bool magnetActive;
    public AudioClip reviveAudio;
	public AudioClip headStartAudio;
	bool isInHeadStart;
	bool headStartInvincible;
	float _planeHeadStartSpeed;
	int treasureBoxCount;
    #endregion
}
