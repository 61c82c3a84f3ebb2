/*
 * Result step that resets its tween on enable and plays it on Play; it never invokes
 * onAnimationComplete, so a sequence stops after it.
 */
using UnityEngine;

[RequireComponent(typeof(UITweener))]
public class UIGameOverButtonsTween : AbstractGameOverTweener {
  private UITweener tweener;

  void Awake() {
    tweener = GetComponent<UITweener>();
  }

  void OnEnable() {
    tweener.Reset();
  }

  public override void Play() {
    if(tweener != null) { 
      tweener.Play(true);
    }
  }
}
