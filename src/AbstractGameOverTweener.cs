/*
 * Base for result-screen steps: Play starts a step, and the step reports its end through
 * onAnimationComplete.
 */
using UnityEngine;

public abstract class AbstractGameOverTweener : MonoBehaviour {

  public System.Action onAnimationComplete;

  public abstract void Play();
}
