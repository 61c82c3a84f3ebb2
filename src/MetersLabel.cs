/*
 * Shows the distance flown in whole meters, refreshing the text only every fifth frame.
 */
using UnityEngine;

public class MetersLabel : MonoBehaviour {

  public string Format = "{0:0} m";
  private UILabel label;

  void Awake() {
    label = GetComponent<UILabel>();
  }

  void Update() {
    if(Time.frameCount % 5 == 0)
      label.text = string.Format(Format, (int)GamingManager.PlaneFlyingMeters);
  }
}
