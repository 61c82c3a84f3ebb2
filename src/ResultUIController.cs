/*
 * Plays the result panel's own tween, then runs the labelsSequence steps strictly one after
 * another. Each step gets NextSequence as its completion callback before Play, and the chain ends
 * after the last step. Re-enabling restarts from step 0, and disabling resets the panel tween.
 */
using UnityEngine;

public class ResultUIController : MonoBehaviour {

  private UITweener tweener;
  public AbstractGameOverTweener[] labelsSequence;
  private int currentSequence;
  private int sequenceSize;

  void Awake() {
    // Length is cached once, so labelsSequence must be filled before Awake.
    sequenceSize = labelsSequence.Length;
  }

  void Update() {

  }

  void OnEnable() {
    if(tweener == null) {
      tweener = GetComponent<UITweener>();
    }
    tweener.onFinished = delegate(UITweener tween) {
      PlaySequenceAnimation();
    };
    tweener.Play(true);
    currentSequence = 0;
  }

  void OnDisable() {
    tweener.Reset();
  }

  void PlaySequenceAnimation() {
    if(currentSequence < sequenceSize) {
      labelsSequence[currentSequence].onAnimationComplete = NextSequence;
      try {
        labelsSequence[currentSequence].Play();
      } catch { }
    }
  }

  void NextSequence() {
    currentSequence++;
    PlaySequenceAnimation();
  }
}
