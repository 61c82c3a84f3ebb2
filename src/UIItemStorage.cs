using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A store of up to maxItemCount items, one per slot index (UIStorageSlot shows one of them).
/// </summary>
[AddComponentMenu("NGUI/Examples/UI Item Storage")]
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	List<InvGameItem> mItems = new List<InvGameItem>();

	/// <summary>
	/// One entry per slot, null where empty.
	/// </summary>
	public List<InvGameItem> items
	{
		get
		{
			while (mItems.Count < maxItemCount) mItems.Add(null);
			return mItems;
		}
	}

	public InvGameItem GetItem (int slot)
	{
		return (slot >= 0 && slot < items.Count) ? mItems[slot] : null;
	}

	/// <summary>
	/// Puts the item in the slot and returns the one that was there; out of range, the item is
	/// handed back.
	/// </summary>
	public InvGameItem Replace (int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;

		InvGameItem prev = items[slot];
		mItems[slot] = item;
		return prev;
	}
}
