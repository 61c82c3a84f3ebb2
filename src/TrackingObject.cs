/*
 * Makes the model follow the player plane sideways. Once the item event fires, a coroutine reads
 * the player's x every restTime seconds. Each frame, Update eases the model toward the last value
 * read.
 */
using UnityEngine;
using System.Collections;

public class TrackingObject : BaseItemScript
{
    public Transform model;

    public float restTime = 1.0f;

    // 玩家飞机的Transform
    private Transform player;

    void Start() {
        base.Start();
        if(model == null){
            model = this.transform;
        }
            
        player = GamingManager.manager.plane;
    }

    private Vector3 targetPos;
    private float targetX;

    /// <summary>
    /// The step is proportional to the gap: a 4-unit gap at 0.02 s per frame moves 0.08 units.
    /// Before the first reading, targetX is 0.
    /// </summary>
    void Update() {
        base.Update();
        // 朝目标点方向移动怪物
        model.Translate((targetX - model.position.x) * Time.deltaTime,0 ,0);
    }

    public override void DoItemEvent() {
        // Started by name so that OnDisable can stop it with StopCoroutine under the same name.
        StartCoroutine("Tacking");
    }

    public IEnumerator Tacking(){
        while(true){
            // Checks again each frame until the plane exists.
            if(player == null){
                player = GamingManager.manager.plane;
                yield return null;
                continue;
            }
            targetX = player.position.x;
            yield return new WaitForSeconds(restTime);
        }
    }

    void OnDisable(){
        StopCoroutine("Tacking");
    }
}
