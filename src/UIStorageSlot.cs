/*
 * Item slot whose item lives in a UIItemStorage at index slot; reading and replacing the item both
 * go through that storage, and with no storage the observed item is null.
 */
using UnityEngine;

/// <summary>
/// Storage slot tied directly to an item storage.
/// </summary>
[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
    /// <summary>
    /// Storage that's being observed.
    /// </summary>

    public UIItemStorage storage;

    /// <summary>
    /// Storage slot that's being observed.
    /// </summary>

    public int slot;

    /// <summary>
    /// Returns the item for the specified equipment slot.
    /// </summary>

    protected override InvGameItem observedItem { get { return storage != null ? storage.GetItem(slot) : null; } }

    /// <summary>
    /// Replace the equipment in the specified slot with a new item.
    /// </summary>

    protected override InvGameItem Replace(InvGameItem item)
    {
        // Without a storage, nothing is stored and the offered item is handed back.
        return storage != null ? storage.Replace(slot, item) : item;
    }
}
