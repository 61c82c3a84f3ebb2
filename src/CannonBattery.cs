/*
 * Spawns one CannonEffect per configured local offset under this object and fires a subset that
 * depends on difficulty. Easy fires one random cannon, normal fires two distinct random cannons,
 * and hard fires three after a shuffle, the third one delayed. Each cannon reports back through a
 * shared handler. When every cannon is Available again, the battery raises
 * OnCannonBatteryShootCompleted.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Path;

public enum CannonBatteryDifficulty
{
    Easy,
    Nomal,
    Hard,
}

public class CannonBattery : MonoBehaviour {

    public CannonEffect CannonPrefab;


    public Vector3[] CannonLocalPositions;

    private CannonEffect[] cannonEffects;

    public System.Action OnCannonBatteryShootCompleted;

    private int cannonsCount;

    void Awake() {
        var thisTransform = transform;

        cannonsCount = CannonLocalPositions.Length;

        cannonEffects = new CannonEffect[cannonsCount];

        for (int i = cannonsCount - 1; i >= 0; i--) {
            // The configured offset is added on top of the prefab's own local position rather than
            // replacing it.
            var cannonGameObject = GameObjectUtilities.InstantiateToChildWithOrginalLocalPosition(CannonPrefab.gameObject, thisTransform);
            cannonGameObject.transform.localPosition += CannonLocalPositions[i];
            cannonEffects[i] = cannonGameObject.GetComponent<CannonEffect>();
            // Every cannon shares one completion handler, which checks the whole battery.
            cannonEffects[i].OnEffectCompleted = OnCannonsEffectCompleted;
        }
    }

    public void ShootCannons(CannonBatteryDifficulty difficulty) {
        switch (difficulty) {
            case CannonBatteryDifficulty.Easy:
                ShootCannonWithEasyMode();
                break;
            case CannonBatteryDifficulty.Nomal:
                ShootCannonWithNomalMode();
                break;
            case CannonBatteryDifficulty.Hard:
                ShootCannonWithHardMode();
                break;
            default:
                break;
        }
    }

    #region 简单模式
    void ShootCannonWithEasyMode() {
        int randomIndex = Random.Range(0, cannonsCount);
        cannonEffects[randomIndex].Shoot();
    }
    #endregion

    #region 正常模式
    void ShootCannonWithNomalMode() {
        int randomIndex = Random.Range(0, cannonsCount);
        int secondRandomIndex = 0;
        // Redraws until the second index differs from the first, so this mode needs at least two
        // cannons for the loop to exit.
        do {
            secondRandomIndex = Random.Range(0, cannonsCount);
        } while (secondRandomIndex == randomIndex);
        cannonEffects[randomIndex].Shoot();
        cannonEffects[secondRandomIndex].Shoot();
    }
    #endregion

    #region 困难模式
    void ShootCannonWithHardMode() {
        // Swaps each slot with a random one, permanently reordering cannonEffects, so indexes 0 to
        // 2 are a random three. This mode needs at least three cannons.
        for (int i = 0; i < cannonsCount; i++) {
            int randomIndex = Random.Range(0, cannonsCount);
            var temp = cannonEffects[i];
            cannonEffects[i] = cannonEffects[randomIndex];
            cannonEffects[randomIndex] = temp;
        }
        cannonEffects[0].Shoot();
        cannonEffects[1].Shoot();
        StartCoroutine("HartCannonsCoroutine");
    }
    System.Collections.IEnumerator HartCannonsCoroutine() {
        yield return new WaitForSeconds(cannonEffects[0].PrepareingDuration * Time.deltaTime);
        // Polls every 0.2 s until cannon 0 enters Shooting, then waits its remaining shooting time
        // minus half its prepare duration. For example, 3 s left with a 2 s prepare gives a 2 s
        // wait.
        while (cannonEffects[0].State != CannonState.Shooting) {
            yield return new WaitForSeconds(0.2f);
        }
        float delay = cannonEffects[0].ShootingTimeLeft - cannonEffects[0].PrepareingDuration * 0.5f;
        if (delay > 0) {
            yield return new WaitForSeconds(delay);
        }
        cannonEffects[2].Shoot();
    }
    #endregion

    /// <summary>
    /// Completion is reported only when every cannon is Available, so the event fires once, after
    /// the last active cannon finishes cooling.
    /// </summary>
    void OnCannonsEffectCompleted() {
        bool isCompleted = true;
        foreach (var cannon in cannonEffects) {
            if (cannon.State != CannonState.Available) {
                isCompleted = false;
                break;
            }
        }
        if (isCompleted) {
            OnCannonBatteryShootCompleted();
        }
    }

    void OnDestroy() {
        // The name string must match the one used in StartCoroutine for the stop to take effect.
        StopCoroutine("HartCannonsCoroutine");
    }
}
