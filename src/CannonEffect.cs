/*
 * Runs one cannon's fire cycle as a coroutine. First comes Preparing, with a charge effect, a
 * forward plane animation and the preparing audio. Then comes Shooting, with a beam effect and a
 * countdown. Finally, a reverse animation and Cooling lead back to Available and
 * OnEffectCompleted. Effect objects are instantiated on the first shot and reset and reactivated
 * on later ones. The cycle runs only while the game state is SpecialEvent; otherwise the coroutine
 * ends at once and the state stays as it was.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public enum CannonState
{
    Available,
    Cooling,
    Preparing,
    Shooting,
}

public class CannonEffect : MonoBehaviour {


    public XffectComponent Cannon;
    public XffectComponent CannonPreparing;
    /// <summary>
    /// Counts down in 0.5 s steps during Shooting. CannonBattery reads it to time a delayed cannon.
    /// </summary>
    private float shootingTimeLeft;

    public UnityEngine.Animation SmallPlanePrepareAnimation;

    private XffectComponent cannonInGame;
    private XffectComponent cannonPreparingInGame;

    public float PrepareingDuration = 2f;
    public float ShootingDuration = 3f;
    public float AnimationSpeed = 1f;
    public float ShootingTimeLeft {
        get { return shootingTimeLeft; }
        private set { shootingTimeLeft = value; }
    }
    public float CoolingDuration = 2f;

    public AudioClip preparingAudio;
    public AudioClip shootingAudio;

    private CannonState state;

    public CannonState State {
        get { return state; }
    }
    public System.Action OnEffectCompleted;

    System.Collections.IEnumerator ShootCoroutine() {
        if (GamingManager.GameState == GameStateEnum.SpecialEvent) {
            // Normalized time 0 with a positive speed plays "Take 001" forward. The end of the
            // cycle uses time 1 with a negative speed to play it in reverse.
            SmallPlanePrepareAnimation["Take 001"].normalizedTime = 0f;
            SmallPlanePrepareAnimation["Take 001"].speed = AnimationSpeed;
            SmallPlanePrepareAnimation.Play();
            if (cannonPreparingInGame == null) {
                if (CannonPreparing != null) {
                    // When CannonPreparing is unset, the state is not changed here and the cannon
                    // still reads Available while it waits.
                    state = CannonState.Preparing;
                    // LifeTime is set on the prefab reference before instantiating, so the spawned
                    // copy starts with that lifetime. Later shots reuse the copy instead.
                    CannonPreparing.LifeTime = PrepareingDuration;
                    var cannonPreparingGameObject = GameObjectUtilities.InstantiateToChildWithOrginalLocalPosition(CannonPreparing.gameObject, transform);
                    cannonPreparingInGame = cannonPreparingGameObject.GetComponent<XffectComponent>();
                }
            } else {
                state = CannonState.Preparing;
                cannonPreparingInGame.Reset();
                cannonPreparingInGame.Active();
            }
            AudioController.PlayEffect(preparingAudio, true);
            yield return new WaitForSeconds(PrepareingDuration);
            AudioController.StopPlayingEffect(preparingAudio);

            if (cannonInGame == null) {
                if (Cannon != null) {
                    state = CannonState.Shooting;
                    Cannon.LifeTime = ShootingDuration;
                    var cannonGameObject = GameObjectUtilities.InstantiateToChildWithOrginalLocalPosition(Cannon.gameObject, transform);
                    cannonInGame = cannonGameObject.GetComponent<XffectComponent>();
                }
            } else {
                state = CannonState.Shooting;
                cannonInGame.Reset();
                cannonInGame.Active();
            }
            // The countdown subtracts 0.5 after each wait. A ShootingDuration of 3 ends after six
            // waits, while 3.2 needs seven and ends at -0.3.
            shootingTimeLeft = ShootingDuration;
            AudioController.PlayEffect(shootingAudio, true);
            while (shootingTimeLeft > 0) {
                yield return new WaitForSeconds(0.5f);
                shootingTimeLeft -= 0.5f;
            }
            AudioController.StopPlayingEffect(shootingAudio);

            SmallPlanePrepareAnimation["Take 001"].normalizedTime = 1f;
            SmallPlanePrepareAnimation["Take 001"].speed = -AnimationSpeed;
            SmallPlanePrepareAnimation.Play();
            // Cooling lasts CoolingDuration before the cannon reports Available and invokes the
            // callback.
            state = CannonState.Cooling;
            yield return new WaitForSeconds(CoolingDuration);
            state = CannonState.Available;
            if (OnEffectCompleted != null) {
                OnEffectCompleted();
            }
        }
    }

    public void Shoot() {
        // Calls made while a cycle is running are ignored. StartCoroutine runs up to the first
        // yield immediately, so the state leaves Available within this call.
        if (this.State == CannonState.Available) {
            StartCoroutine("ShootCoroutine");
        }
    }

    void OnDestroy() {
        // Both clips are stopped here in case destruction cuts the coroutine off mid-phase, before
        // its own Stop calls run.
        StopCoroutine("ShootCoroutine");
        AudioController.StopPlayingEffect(preparingAudio);
        AudioController.StopPlayingEffect(shootingAudio);
    }
}
