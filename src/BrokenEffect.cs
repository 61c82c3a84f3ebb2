/*
 * Plays a damage overlay tween when BrokenEffect_ShowBrokenEffect is broadcast and hides it on
 * BrokenEffect_HideBrokenEffect. The tween lasts as long as plane health recovery and hides the
 * object when it ends. Subscribing happens in Awake before the object turns itself off, so it must
 * start active.
 */
using UnityEngine;

[RequireComponent(typeof(UITweener))]
[RequireComponent(typeof(UIWidget))]
public class BrokenEffect : MonoBehaviour {
  private UITweener tweener;
  private UIWidget widget;

  void Awake() {
    tweener = GetComponent<UITweener>();
    widget = GetComponent<UIWidget>();
    tweener.duration = GamingManager.manager.PlaneHealthRecoveryDuration;
    tweener.onFinished = delegate(UITweener tween) {
      tween.Reset();
      gameObject.SetActive(false);
    };

    Messenger.AddListener("BrokenEffect_ShowBrokenEffect", ShowBrokenEffect);
    Messenger.AddListener("BrokenEffect_HideBrokenEffect", HideBrokenEffect);

    gameObject.SetActive(false);
  }

  void Update() {

  }

  public void ShowBrokenEffect() {
    // Resetting first makes a repeated show restart the tween from the beginning.
    tweener.Reset();
    gameObject.SetActive(true);
    tweener.Play(true);
  }

  public void HideBrokenEffect() {
    gameObject.SetActive(false);
  }
}
