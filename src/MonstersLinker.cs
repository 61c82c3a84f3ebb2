/*
 * On Start, spawns a copy of the monster prefab from the Monsters pool under this object. It is
 * placed at monsterLocalPosition with the prefab's own local scale and rotation.
 */
using UnityEngine;
using PathologicalGames;

public class MonstersLinker : MonoBehaviour {
	public Transform monster;

	public Vector3 monsterLocalPosition = Vector3.zero;

	public void Start(){
		if(monster == null) { Debug.LogError("MonsterLiner Null Exception on " + this.transform.parent.name); return; }
		var mon = PoolManager.Pools["Monsters"].Spawn(monster);
		mon.parent = this.transform;
		mon.localPosition = monsterLocalPosition;
		mon.localScale = monster.localScale;
		mon.localRotation = monster.localRotation;
	}
}
