/*
 * Restarts the run on click, after the review prompt finishes when needReview is set.
 */
using UnityEngine;

public class RestartButton : MonoBehaviour {
  public bool needReview;

  void OnClick() {
    if(needReview) {
      Reviews.Run( delegate() {
        GamingManager.Restart();
      });
    } else {
      GamingManager.Restart();
    }
  }
}
