/*
 * When enabled, works out a rating of one to three stars from the run's average speed. Play then
 * fills the star sliders one after another and swaps each full slider for its star animation.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ResultStars : AbstractGameOverTweener {

  public UISlider[] stars;
  public UITweener[] ResultStarsTweener;

  public float sliderValue;

  private int star;

  public AudioClip starPlayingAudio;
  public AudioClip starPlayFinishedAudio;

  private AudioSource source;

  void OnEnable() {
    sliderValue = 0;
    foreach(UISlider us in stars) {
      us.gameObject.SetActive(true);
      us.sliderValue = 0;
    }
    foreach(UITweener t in ResultStarsTweener) {
      t.Reset();
      t.gameObject.SetActive(false);
    }
    star = 0;

    // Divides the average speed by 30 and then by baseAvgSpeed: below 1 gives one star, above 1.4
    // three, otherwise two. With baseAvgSpeed 10 and an average of 360, the rate is 1.2, giving
    // two stars.
    float speedRate = GamingManager.PlaneAvgSpeed / 30.0f / GamingManager.manager.baseAvgSpeed;
    if(speedRate < 1.0f) {
      star = 1;
    } else if(speedRate > 1.4) {
      star = 3;
    } else {
      star = 2;
    }

    if(star == 3) {
      // The achievement and mission reports are wrapped separately, so a failure in one blocks
      // neither the other nor the result screen.
      try {
        AchievementManager.Singleton.Fetch(AchievementEnum.Star3);
      } catch { }
      try {
        MissionManager.Singleton.Fetch(MissionEnum.Star3);
        Messenger.Broadcast("MissionStatusChanged");
      } catch { }
    }
  }

  public override void Play() {
    source = AudioController.PlayEffect(starPlayingAudio, true);
    // Tweens sliderValue from 0 to the star count at 0.5 s per star, while looping audio plays
    // until OnComplete.
    HOTween.To(this, star * 0.5f, new TweenParms().Prop("sliderValue", star).OnUpdate(OnTweenUpdate).OnComplete(OnComplete));
  }

  void OnComplete() {
    AudioController.StopPlayingEffect(source);
    AudioController.PlayEffect(starPlayFinishedAudio);
    onAnimationComplete();
  }

  void OnTweenUpdate() {
    for(int i=0;i<stars.Length;i++) {
      // Star i shows the part of sliderValue beyond i. At 1.3 the first star is full and replaced
      // by its animation, and the second is 0.3 filled.
      stars[i].sliderValue = sliderValue - i;
      if(stars[i].sliderValue >= 1) {
        stars[i].gameObject.SetActive(false);
        ResultStarsTweener[i].gameObject.SetActive(true);
        ResultStarsTweener[i].Play(true);
      }
    }
  }
}
