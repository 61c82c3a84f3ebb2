/*
 * Keeps the camera CurrentDistance units behind TargetTransform along the camera's own forward
 * axis, and tweens its rotation between a start pose, a normal gameplay angle and per-event
 * angles. Awake records the start pose and subscribes to Restart, Revive and the special-road
 * delegate. Start, which Restart also reruns, snaps back to that pose and then, after delays,
 * tweens rotation and distance. LateUpdate rebuilds the position each frame from whatever rotation
 * and CurrentDistance the tweens have produced. Special road events can also tween
 * TargetTransform's localPosition out, pause it halfway, and resume it on exit.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Path;

public class CameraFollowController : MonoBehaviour {

    public Transform TargetTransform;

    private float targetDistance = 1.0f;
    /// <summary>
    /// The setter acts only when the value differs. It stores the value and tweens CurrentDistance
    /// toward it over ShotDistanceDuration times Time.timeScale, so a timeScale of 0.5 and a
    /// duration of 1 pass 0.5 to HOTween. The existing tweener is reused unless it is null or
    /// destroyed.
    /// </summary>
    public float TargetDistance {
        get { return targetDistance; }
        set {
            if (!Mathf.Approximately(value, targetDistance)) {
                targetDistance = value;
                // HOTween finds "CurrentDistance" by name, so renaming that field silently breaks
                // the distance tween.
                var parms = new TweenParms().Prop("CurrentDistance", targetDistance).UpdateType(UpdateType.Update);
                if (distanceTweener == null || distanceTweener.destroyed) {
                    distanceTweener = HOTween.To(this, ShotDistanceDuration * Time.timeScale, parms);
                } else {
                    distanceTweener.ResetAndChangeParms(TweenType.Standard, ShotDistanceDuration * Time.timeScale, parms);
                    distanceTweener.Play();
                }
            }
        }
    }

    /// <summary>
    /// Holds the last requested target rotation rather than the live one. CameraEulerAngles
    /// compares against it to skip repeated requests.
    /// </summary>
    private Vector3 cameraCurrentEulerAngles;
    public Vector3 NomalGameCameraEulerAngles = new Vector3(15f, 0, 0f);

    private Vector3 cameraStartPosition;
    private Vector3 cameraStartEulerAngles;

    private Tweener distanceTweener;
    private Tweener cameraEulerAnglesTweener;

    public float NomalGameDistance = 0.37f;
    public float AccelerationDistance = 1.0f;
    public float CurrentDistance = 1.0f;
    public float ShotDistanceDuration = 1.0f;
    public float StartAnimationDuration = 3f;

    private float startDistance;
    private Transform thisTransform;

    public SpecialEventCameraTransformModel[] specialEventCameraModels;
    private bool isInSpecialEvent = false;
    private Tweener cameraTargetChildTweener;

    void Awake() {
        GamingManager.SpecialRoadEventDelegate += SpecialRoadEvent;
        startDistance = CurrentDistance;
        // Assigning the field rather than the property keeps a distance tween from starting during
        // Awake.
        targetDistance = CurrentDistance;
        thisTransform = transform;
        cameraStartEulerAngles = thisTransform.eulerAngles;
        cameraStartPosition = thisTransform.position;
        Messenger.AddListener("Restart", Restart);
        Messenger.AddListener("Revive", Revive);
    }

    /// <summary>
    /// With the defaults (StartAnimationDuration 3, ShotDistanceDuration 1), the rotation tween
    /// starts at 0.5 s and the distance change starts at 3.5 s.
    /// </summary>
    IEnumerator Start() {
        thisTransform.eulerAngles = cameraStartEulerAngles;
        thisTransform.position = cameraStartPosition;
        cameraCurrentEulerAngles = cameraStartEulerAngles;
        // Writing the field and CurrentDistance directly snaps the distance without a tween, so a
        // restart jumps straight back to the start distance.
        targetDistance = startDistance;
        CurrentDistance = startDistance;

        yield return new WaitForSeconds(0.5f);
        CameraEulerAngles(NomalGameCameraEulerAngles, StartAnimationDuration);
        yield return new WaitForSeconds(StartAnimationDuration - ShotDistanceDuration);
        TargetDistance = NomalGameDistance;
    }

    void LateUpdate() {
        // This places the camera behind the target along its view direction. For example, with an
        // identity rotation, a distance of 0.37 and the target at (0,0,10), the camera lands at
        // (0,0,9.63).
        thisTransform.position = (thisTransform.rotation * Vector3.forward) * (-CurrentDistance) + TargetTransform.position;

        if (GamingManager.GameState == GameStateEnum.Dead) {
            // Orbits at 36° per second, one full turn every 10 s. Copying the angles back means a
            // later Revive sees a difference from the normal angles and tweens back to them.
            thisTransform.RotateAround(TargetTransform.position, Vector3.up, 36f * Time.deltaTime);
            cameraCurrentEulerAngles = thisTransform.eulerAngles;
        }
    }

    void Restart() {
        // Both tweens are killed before Start reruns, so they stop driving rotation and distance
        // over the reset pose.
        if (distanceTweener != null && !distanceTweener.destroyed) {
            distanceTweener.Kill();
        }
        if (cameraEulerAnglesTweener != null && !cameraEulerAnglesTweener.destroyed) {
            cameraEulerAnglesTweener.Kill();
        }
        StartCoroutine(Start());
    }

    void Revive() {
        CameraEulerAngles(NomalGameCameraEulerAngles);
    }

    public void ShakeCamera() {
        // Shakes TargetTransform's localPosition by a relative (0,0.1,0) for 0.25 s scaled by
        // timeScale. The camera follows TargetTransform, so it shakes too.
        TweenParms tp = new TweenParms().Prop("localPosition", new Vector3(0, 0.1f, 0f), true);
        HOTween.Shake(TargetTransform, 0.25f * Time.timeScale, tp, 0.1f, 0.12f);
    }

    void CameraEulerAngles(Vector3 targetEulerAngles) {
        CameraEulerAngles(targetEulerAngles, 1f);
    }

    /// <summary>
    /// Does nothing if the target equals the last requested angles. Otherwise it tweens the
    /// transform's rotation to Quaternion.Euler(target), reusing the tweener when it is still
    /// alive.
    /// </summary>
    void CameraEulerAngles(Vector3 targetEulerAngles, float duration) {
        if (cameraCurrentEulerAngles != targetEulerAngles) {
            cameraCurrentEulerAngles = targetEulerAngles;
            var parms = new TweenParms().Prop("rotation", Quaternion.Euler(targetEulerAngles), false).UpdateType(UpdateType.Update);
            if (cameraEulerAnglesTweener == null || cameraEulerAnglesTweener.destroyed) {
                cameraEulerAnglesTweener = HOTween.To(thisTransform, duration, parms);
            } else {
                cameraEulerAnglesTweener.ResetAndChangeParms(TweenType.Standard, duration, parms);
                cameraEulerAnglesTweener.Play();
            }
        }
    }
    #region 特殊事件
    /// <summary>
    /// On enter, only Dradon and BossBattle change the camera, and other types keep the current
    /// pose. On exit, it restores the normal angles and resumes the paused target tween so it plays
    /// its return leg, then restores the normal distance.
    /// </summary>
    public void SpecialRoadEvent(bool isEnter, SpecialRoadsType type) {
        isInSpecialEvent = isEnter;
        if (isEnter) {
            switch (type) {
                case SpecialRoadsType.Dradon:
                    SpecialEvent(SpecialRoadsType.Dradon);
                    break;
                case SpecialRoadsType.BossBattle:
                    SpecialEvent(SpecialRoadsType.BossBattle);
                    break;
                default:
                    break;
            }
        } else {
            CameraEulerAngles(NomalGameCameraEulerAngles);
            if (TargetTransform != null && cameraTargetChildTweener != null && !cameraTargetChildTweener.destroyed) {
                cameraTargetChildTweener.Play();
            }
            TargetDistance = NomalGameDistance;
        }
    }

    void SpecialEvent(SpecialRoadsType specialRoadType) {
        SpecialEventCameraTransformModel specialCameraModel = null;
        // Uses the first model whose eventType matches. If none matches, the method returns and
        // the camera stays as it is.
        foreach (var item in specialEventCameraModels) {
            if (item.eventType == specialRoadType) {
                specialCameraModel = item;
                break;
            }
        }
        if (specialCameraModel == null) {
            return;
        }
        CameraEulerAngles(specialCameraModel.eulerAngles, specialCameraModel.duration * Time.timeScale);
        var targetPosition = specialCameraModel.localPosition;
        // A zero localPosition means the event does not move the target. The two Yoyo loops play
        // out and then back, and the step callback pauses between them until the exit resumes the
        // tween.
        if (targetPosition != Vector3.zero) {
            var parms = new TweenParms()
                .Prop("localPosition", targetPosition, false)
                .Loops(2, LoopType.Yoyo)
                .UpdateType(UpdateType.Update)
                .Ease(EaseType.Linear)
                .OnStepComplete(OnCameraTargetChildTweenStepComplete)
                .AutoKill(true);
            if (cameraTargetChildTweener == null || cameraTargetChildTweener.destroyed) {
                cameraTargetChildTweener = HOTween.To(TargetTransform, specialCameraModel.duration * Time.timeScale, parms);
            } else {
                cameraTargetChildTweener.ResetAndChangeParms(TweenType.Standard, specialCameraModel.duration * Time.timeScale, parms);
                cameraTargetChildTweener.PlayForward();
            }
        }
        TargetDistance = specialCameraModel.cameraDistance;
    }

    void OnCameraTargetChildTweenStepComplete(TweenEvent tEvent) {
        // OnStepComplete fires after each loop. Checking isComplete pauses only after the outward
        // loop and lets the final one finish and auto-kill.
        if (!cameraTargetChildTweener.isComplete) {
            cameraTargetChildTweener.Pause();
        }
    }
    #endregion

    void OnDestroy() {
        // Removing the handler from the static delegate stops later events from reaching this
        // destroyed component.
        GamingManager.SpecialRoadEventDelegate -= SpecialRoadEvent;
    }
}
