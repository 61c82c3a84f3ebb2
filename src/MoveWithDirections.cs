/*
 * Once the item event fires, moves the model back and forth along direction from its current local
 * position, forever.
 */
using UnityEngine;
using Holoville.HOTween;

public class MoveWithDirections : BaseItemScript
{
    public Transform model;
	public Vector3 direction = new Vector3(1, 0, 0);
    public float speed = 0.1f;

    private Tweener tweener;

    public override void DoItemEvent(){
        if (tweener == null || tweener.isEmpty)
        {
            // The duration is 1/speed, so the default 0.1 gives ten seconds per leg; the true flag
            // makes direction a relative offset.
            tweener = HOTween.To(this.model, 1 / speed, new TweenParms().Prop("localPosition", direction, true).Loops(-1, LoopType.YoyoInverse).Ease(EaseType.Linear).AutoKill(false));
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
