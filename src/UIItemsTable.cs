/*
 * Fills a grid with one pooled entry for each inventory item in the selected slot of the current
 * database. Awake makes sure a pool named "UIItemsTable" exists and registers a prefab pool for
 * element with 3 preloaded entries. A slot button's name picks the slot, and LoadData then
 * despawns old entries, spawns matching ones and lays them out. Enabling the table hides
 * disabledObjs, and disabling it shows them again and returns every entry to the pool.
 */
using UnityEngine;

public class UIItemsTable : MonoBehaviour 
{
	public Transform element;

    private InvBaseItem[] slotItems;

	private Transform localTransform;

	private UIGrid table;

    public GameObject[] disabledObjs;

    private InvBaseItem.Slot currentSlot;

	private UIDraggablePanel mDrag;

    void Awake()
    {
        localTransform = transform;
        table = GetComponent<UIGrid>();

        // The pool is found by name, so instances share it and only the first one creates it.
        if (!PoolManager.Pools.ContainsKey("UIItemsTable"))
        {
            PoolManager.Pools.Create("UIItemsTable");
        }
        PrefabPool planeItemPool = new PrefabPool(element);
        planeItemPool.preloadAmount = 3;
        planeItemPool.preloadFrames = 3;
        PoolManager.Pools["UIItemsTable"].CreatePrefabPool(planeItemPool);
    }

	void OnEnable () {

		foreach (GameObject o in disabledObjs) {
			o.SetActive(false);
		}
	}
	
	void OnDisable () {

		foreach (GameObject o in disabledObjs) {
			o.SetActive(true);
		}
		// Any exception from DespawnAll is swallowed, so disabling never throws from here.
		try {
			PoolManager.Pools["UIItemsTable"].DespawnAll();
		} catch {

		}
	}

	public void LoadData(GameObject receiver)
	{
		// For example, "2Wing_Button" becomes "2Wing", which selects Wing. A name that matches no
		// case changes nothing and reloads nothing.
		string slotName = receiver.name.Replace("_Button", string.Empty);
		switch (slotName) {
			case "1Header":
				this.SetElementData(InvBaseItem.Slot.Header);
				break;
			case "2Wing":
                this.SetElementData(InvBaseItem.Slot.Wing);
				break;
			case "3Tail":
                this.SetElementData(InvBaseItem.Slot.Tail);
				break;
			case "4Accessory":
                this.SetElementData(InvBaseItem.Slot.Accessory);
				break;
		}
	}

	private void SetElementData (InvBaseItem.Slot slot) {
        this.currentSlot = slot;
		this.LoadData ();
	}

	public void LoadData () {

		// Old entries go back to the pool first, so repeated loads do not pile up rows.
		PoolManager.Pools ["UIItemsTable"].DespawnAll ();

		if (mDrag == null) {
			mDrag = NGUITools.FindInParents<UIDraggablePanel> (gameObject);
		}
		
        foreach (InvGameItem item in ConstractorController.Items)
        {
            if (item.baseItem == null)
            {
                Debug.LogError("null" + item.name);
                continue;
            }
            // Items must match the slot, and the top bits of baseItemID (shifted right by 16) must
            // equal the current database. For example, 0x00020005 >> 16 = 2.
            if (currentSlot == item.baseItem.slot && item.baseItemID >> 16 == ConstractorController.CurrentDatabaseID)
            {
                Transform entry = PoolManager.Pools["UIItemsTable"].Spawn(element, localTransform.position, localTransform.rotation);
                // Entries spawn at the table's world position, so they are reparented and their
                // scale reset before the grid lays them out.
                entry.parent = localTransform;
                entry.localScale = Vector3.one;

                entry.GetComponent<UIPlanePartSlot>().SetItem(item);
				entry.name = item.name;
            }
        }
		
		// The grid is laid out first, then the draggable panel is reset to fit the new content.
		table.Reposition();
		mDrag.ResetPosition();
	}
}
