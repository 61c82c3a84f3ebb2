/*
 * Runs a three-second start countdown on scene start and on every Restart broadcast. The game is
 * paused and the follow-up tweens are reset. After the wait, the game is unpaused, those tweens
 * are shown and played, and the state becomes NormalGame.
 */
using UnityEngine;
using System.Collections;

public class StartCountingDown : MonoBehaviour {

  public UITweener[] tweenersAfterStart;

  void Start() {
    Restart();
    Messenger.AddListener("Restart", Restart);

  }

  public void Restart() {
    Messenger.Broadcast("Pause", true);
    if(tweenersAfterStart != null) {
      foreach(UITweener tweener in tweenersAfterStart) {
        if(tweener != null) {
          tweener.Reset();
        }
      }
    }
    StopCoroutine("RealStart");
    StartCoroutine("RealStart");
  }

  IEnumerator RealStart() {
    // WaitForSeconds counts scaled game time, so the countdown does not advance while
    // Time.timeScale is 0.
    yield return new WaitForSeconds(3);
    Messenger.Broadcast("Pause", false);
    
    foreach(UITweener tweener in tweenersAfterStart) {
      if(tweener != null) {
        tweener.gameObject.SetActive(true);
        tweener.Play(true);
      }
    }

    GamingManager.GameState = GameStateEnum.NormalGame;
  }
}
