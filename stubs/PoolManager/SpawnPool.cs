// Stand-in for PathologicalGames' SpawnPool (outside library, absent here): reuses despawned instances of prefabs.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
	public class SpawnPool : MonoBehaviour {
		public string poolName = "";     // empty: the GameObject's name
		readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
		readonly Dictionary<Transform, PrefabPool> spawned = new Dictionary<Transform, PrefabPool>();

		void Awake() {
			// An empty poolName takes the GameObject's name unchanged, whereas PoolManager's own
			// SpawnPool strips the word "Pool" from that name. So a GameObject named "EnemiesPool"
			// registers as "EnemiesPool" here but as "Enemies" there.
			if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
			PoolManager.Pools[poolName] = this;
		}

		void OnDestroy() {
			SpawnPool registered;
			if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
				PoolManager.Pools.Remove(poolName);
		}

		// Registers a prefab (once) and makes its preloaded, inactive instances.
		public void CreatePrefabPool(PrefabPool prefabPool) {
			if (Find(prefabPool.prefab) != null) return;
			prefabPools.Add(prefabPool);
			for (int i = 0; i < prefabPool.preloadAmount; i++) {
				Transform inst = Make(prefabPool.prefab, transform.position, transform.rotation);
				inst.gameObject.SetActive(false);
				prefabPool.despawned.Add(inst);
			}
		}

		public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.position, prefab.rotation); }

		// A despawned instance of the prefab if there is one, else a new one; under this pool, active.
		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
			PrefabPool pp = Find(prefab);
			if (pp == null) {
				pp = new PrefabPool(prefab);
				prefabPools.Add(pp);
			}
			pp.despawned.RemoveAll(t => t == null);
			Transform inst;
			if (pp.despawned.Count > 0) {
				inst = pp.despawned[0];
				pp.despawned.RemoveAt(0);
				inst.parent = transform;
				inst.position = pos;
				inst.rotation = rot;
			} else {
				inst = Make(prefab, pos, rot);
			}
			spawned[inst] = pp;
			inst.gameObject.SetActive(true);
			inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		// Spawns the particle system's object, plays it and despawns it once it has stopped playing.
		public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot) {
			ParticleSystem ps = Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>();
			ps.Play();
			StartCoroutine(DespawnWhenStopped(ps));
			return ps;
		}

		IEnumerator DespawnWhenStopped(ParticleSystem ps) {
			while (ps != null && ps.isPlaying) yield return null;
			if (ps != null && spawned.ContainsKey(ps.transform)) Despawn(ps.transform);
		}

		public void Despawn(Transform inst) {
			PrefabPool pp;
			if (inst == null || !spawned.TryGetValue(inst, out pp)) {
				Debug.LogWarning("SpawnPool " + poolName + ": " + (inst == null ? "null" : inst.name) + " was not spawned by this pool");
				return;
			}
			spawned.Remove(inst);
			pp.despawned.Add(inst);
			inst.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			inst.gameObject.SetActive(false);
		}

		public void Despawn(Transform inst, float seconds) { StartCoroutine(DespawnLater(inst, seconds)); }

		IEnumerator DespawnLater(Transform inst, float seconds) {
			yield return new WaitForSeconds(seconds);
			if (inst != null && spawned.ContainsKey(inst)) Despawn(inst);
		}

		public void DespawnAll() {
			foreach (Transform inst in new List<Transform>(spawned.Keys)) {
				if (inst == null) spawned.Remove(inst);
				else Despawn(inst);
			}
		}

		public bool IsSpawned(Transform inst) { return inst != null && spawned.ContainsKey(inst); }

		PrefabPool Find(Transform prefab) {
			foreach (PrefabPool pp in prefabPools) if (pp.prefab == prefab) return pp;
			return null;
		}

		Transform Make(Transform prefab, Vector3 pos, Quaternion rot) {
			Transform inst = (Transform)Instantiate(prefab, pos, rot);
			inst.parent = transform;
			return inst;
		}
	}
}
