/*
 * When the item event fires, one reusable tween drops the model to endLocalPosition. On disable
 * the tween is rewound and paused at its starting position.
 */
using UnityEngine;
using Holoville.HOTween;

public class DropFromSky : BaseItemScript 
{
	public Transform model;
	private Tweener tweener;
	private Vector3 position;
	private Quaternion rotation;
	public float duration = 1.0f;
	public Vector3 endLocalPosition = new Vector3(0, 0.2f, 0);
	public EaseType easeType = EaseType.EaseInCubic;
	public UpdateType updateType = UpdateType.FixedUpdate;
	
	public override void DoItemEvent() {
        if (tweener == null || tweener.isEmpty)
        {
            // AutoKill(false) keeps the finished tween alive, so later events replay it and do not
            // build a new one.
            tweener = HOTween.To(this.model, duration, new TweenParms().Prop("localPosition", endLocalPosition).Ease(easeType).UpdateType(updateType).AutoKill(false));
        }
		tweener.Play();
	}

	void OnDisable(){
        if (tweener != null && !tweener.isEmpty)
        {
            tweener.Restart();
            tweener.Pause();
        }
	}


}
