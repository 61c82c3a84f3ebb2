/*
 * Freezes game time and silences the warning sound while this panel is active, also requesting ad
 * content, and undoes both on disable.
 */
using UnityEngine;

public class PauseWhenShow : MonoBehaviour {

  void OnEnable() {
    ADManager.Singleton.PlayHavenRequestContent(gameObject);

    GamingManager.PlayWarningAudio(false);
    Time.timeScale = 0;
  }

  void OnDisable() {
    Time.timeScale = 1;
    GamingManager.PlayWarningAudio(true);
  }

  /// <summary>
  /// Forces time back to a freeze if something sets the time scale to 1 while the panel is shown.
  /// </summary>
  void Update() {
    if(Time.timeScale == 1) {
      Time.timeScale = 0;
    }
  }
}
