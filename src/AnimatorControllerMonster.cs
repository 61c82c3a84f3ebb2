/*
 * Plays this object's legacy Animation at AnimationSpeed, with its audio, when the item event
 * fires, and on disable stops it and puts the object back in the clip's first-frame pose.
 */
using UnityEngine;

public class AnimatorControllerMonster : BaseItemScript
{
    private Animation _animation;
    public AudioSource _audio;

    public float AnimationSpeed = 1.0f;

    public bool isSpecialEventMonster = true;

	Animation animation {
		get { if(_animation == null) _animation = this.GetComponent<Animation>();
			return _animation;
		}
	}
	
    public override void DoItemEvent()
    {
		// A monster that is not a special-event monster always plays; a special-event one plays
		// only while the game state is SpecialEvent.
		if((isSpecialEventMonster && GamingManager.GameState == GameStateEnum.SpecialEvent) || !isSpecialEventMonster ) {
	        foreach (AnimationState state in animation)
	            state.speed = AnimationSpeed;

	        animation.Play();
	
	        if (_audio == null) _audio = this.audio;
	        
	        _audio.Play();
		}
    }

    void OnDisable()
    {
        if (animation.isPlaying)
        {
            animation.Stop();
        }
        this.gameObject.SampleAnimation(animation.clip, 0);
    }

}
