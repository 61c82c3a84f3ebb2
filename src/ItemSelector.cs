/*
 * Spawn point that, each time it is enabled, takes a coin, random item or mission item prefab from
 * ItemsDatabase according to type. It spawns the prefab from the Items pool as its child and gives
 * it the prefab's local transform. On disable, it returns pooled children to the pool.
 */
using UnityEngine;

public class ItemSelector : MonoBehaviour {

    public ItemType type;

    public enum ItemType
    {
        CoinType,
        ItemType,
        MissionType
    }

    private Transform myTransform;
    private Transform MyTransform
    {
        get
        {
            if (myTransform == null)
            {
                myTransform = transform;
            }
            return myTransform;
        }
    }

    /// <summary>
    /// Clears children present at load, before OnEnable spawns the first item. Destroy is deferred
    /// to the end of the frame, so the child count stays valid during the loop.
    /// </summary>
    void Awake() {
        int childCount = MyTransform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Destroy(MyTransform.GetChild(i).gameObject);
        }
    }

	void OnEnable () {
        Transform itemPrefab = null;
        switch (type)
        {
            case ItemType.CoinType:
                itemPrefab = ItemsDatabase.GetCoin();
                break;
            case ItemType.ItemType:
                itemPrefab = ItemsDatabase.GetRandomItem();
                break;
            case ItemType.MissionType:
                itemPrefab = ItemsDatabase.GetMissionItem();
                break;
        }
        // With no prefab, the point stays empty.
        if (itemPrefab == null) return;

        Transform newTransform = PoolManager.Pools["Items"].Spawn(itemPrefab, MyTransform.position, MyTransform.rotation);
        newTransform.parent = MyTransform;
        newTransform.localPosition = itemPrefab.localPosition;
        newTransform.localRotation = itemPrefab.localRotation;
        newTransform.localScale = itemPrefab.localScale;
	}

    void OnDisable()
    {
        //重置子节点
        for (int i = 0; i < MyTransform.childCount; i++)
        {
            Transform child = MyTransform.GetChild(i);
            if (PoolManager.Pools["Items"].IsSpawned(child))
            {
                PoolManager.Pools["Items"].Despawn(child);
            }
        }
    }
}
