/*
 * When Play is called, counts a label up from 0 to one result of the run, chosen by labelType, and
 * reports completion when the counter's callback fires. For the coins label, the earned coins are
 * added to the player's total once per showing: on Play, or on disable if Play never ran.
 */
using UnityEngine;

[RequireComponent(typeof(UILabelChangingIntNum))]
public class UIGameOverLabels : AbstractGameOverTweener {

  private UILabelChangingIntNum changing;
  /// <summary>
  /// The completion callback is attached on first access, so every use must go through this
  /// property.
  /// </summary>
  UILabelChangingIntNum ChangingNum {
    get {
      if(changing == null) {
        changing = GetComponent<UILabelChangingIntNum>();
        changing.onNumChangeCompleteCallBack = OnComplete;
      }
      return changing;
    }
  }

  public LabelType labelType;
  private int resultValue;

  private bool isPlayed = false;

  void OnEnable() {
    ChangingNum.currentNum = 0;
    
    resultValue = 0;
    isPlayed = false;
    switch(labelType) {
      case LabelType.Coins:
        // Coins, meters and score are truncated, while speed is rounded: 12.7 becomes 12 meters
        // but 13 speed.
        resultValue = (int)GamingManager.AcquiredCoins;
        break;
      case LabelType.Meters:
        resultValue = (int)GamingManager.PlaneFlyingMeters;
        break;
      case LabelType.Scores:
        resultValue = (int)GamingManager.Score;
        break;
      case LabelType.Speed:
        resultValue = Mathf.RoundToInt(GamingManager.PlaneAvgSpeed);
        break;
    }
  }

  public override void Play() {
    ChangingNum.TargetNum = resultValue;
    if(labelType == LabelType.Coins) {
      GamingController.Document.GoldCoins += resultValue;
    }
    isPlayed = true;
  }

  void OnDisable() {
    if(!isPlayed) {
      switch(labelType) {
        case LabelType.Coins:
          GamingController.Document.GoldCoins += resultValue;
          break;
      }
    }
  }

  void OnComplete() {
    if(onAnimationComplete != null) {
      onAnimationComplete();
    }
  }
}
