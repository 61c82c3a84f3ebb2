/*
 * When the item event fires, moves the model through the transformList waypoints as one looping
 * sequence. On disable the sequence is rewound and paused. The positions object is destroyed on
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class MoveThoughPositions : BaseItemScript
{
    public Transform positions;
    public bool finished = false;
    public float stepTime = 1;
    public List<LocalTransform> transformList;
    public Transform model;
    public LoopType loopType = LoopType.Yoyo;

    private Sequence sequence;

    void Start() {

        base.Start();

        Destroy(this.positions.gameObject);
    }

    
    public override void DoItemEvent()
    {
        if(sequence == null || sequence.isEmpty || sequence.destroyed)
        {
            // Loops(-1) repeats forever; with the default Yoyo, each pass runs the waypoints
            // forward and then back, and each waypoint step takes stepTime seconds.
            sequence = new Sequence(new SequenceParms().Loops(-1, this.loopType).AutoKill(false));
            foreach (LocalTransform lt in transformList)
            {
                sequence.Append(HOTween.To(this.model, stepTime, new TweenParms().Prop("localPosition", lt.position).Prop("localRotation", lt.rotation).Prop("localScale", lt.scale)));
            }
        }
        sequence.Play();
    }

    void OnDisable(){
        if (sequence != null && !sequence.isEmpty)
        {
            sequence.Restart();
            sequence.Pause();
        }
    }


}
