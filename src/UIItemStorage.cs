using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A store of items, one per slot index (UIStorageSlot shows one of them).
/// </summary>
public class UIItemStorage : MonoBehaviour
{
	List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem (int slot)
	{
		return (slot >= 0 && slot < mItems.Count) ? mItems[slot] : null;
	}

	/// <summary>
	/// Puts the item in the slot and returns the one that was there; for a negative slot, the item
	/// is handed back.
	/// </summary>
	public InvGameItem Replace (int slot, InvGameItem item)
	{
		if (slot < 0) return item;

		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem prev = mItems[slot];
		mItems[slot] = item;
		return prev;
	}
}
