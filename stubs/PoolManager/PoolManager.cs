// Stand-in for PathologicalGames' PoolManager (outside library, absent here): the spawn pools by name.
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public static class PoolManager {
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

	static PoolManager() { Engine.Resetting += Pools.Clear; }
}

public class SpawnPoolsDict : Dictionary<string, SpawnPool> {
	// A new pool on a new GameObject of that name.
	public SpawnPool Create(string poolName) {
		GameObject go = new GameObject(poolName);
		return go.AddComponent<SpawnPool>();
	}
}

// The instances of one prefab kept by a pool.
public class PrefabPool {
	public Transform prefab;
	public int preloadAmount;
	public int preloadFrames;   // all preloading happens at once here
	internal readonly List<Transform> despawned = new List<Transform>();

	public PrefabPool(Transform prefab) { this.prefab = prefab; }
}
