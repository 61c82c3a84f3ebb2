using UnityEngine;

/// <summary>
/// The items a plane body wears, one per slot. An equipped part is shown on the body's
/// InvAttachmentPoint for its slot (the point's default child when the slot is empty), and the
/// body's paint is put on every renderer of the plane.
/// </summary>
public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems;
	Material mMaterial;

	/// <summary>
	/// Equips the item in its own slot and returns the item it replaced.
	/// </summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null) return item;
		return Replace(item.baseItem.slot, item);
	}

	/// <summary>
	/// Puts the item (or nothing, for null) in the slot and returns the item that was there. An
	/// item that belongs to another slot is not equipped and is handed back.
	/// </summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (slot == InvBaseItem.Slot.None) return item;
		if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;

		if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot.Accessory];

		int index = (int)slot - 1;
		InvGameItem prev = mItems[index];
		mItems[index] = item;

		GameObject prefab = (item != null) ? item.baseItem.attachment : null;
		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>())
		{
			if (point.slot != slot) continue;

			GameObject child = point.Attach(prefab);
			if (child != null && mMaterial != null) SetMaterial(child, mMaterial);
		}
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		int index = (int)slot - 1;
		if (mItems == null || index < 0 || index >= mItems.Length) return null;
		return mItems[index];
	}

	/// <summary>
	/// One entry per slot (null where empty), or null when nothing was ever equipped.
	/// </summary>
	public InvGameItem[] GetAllEquipedItes()
	{
		return mItems;
	}

	/// <summary>
	/// Paints the plane; parts equipped later get the same material. Null leaves it as it is.
	/// </summary>
	public void ChangeRendererMaterial(Material material)
	{
		if (material == null) return;

		mMaterial = material;
		SetMaterial(gameObject, material);
	}

	static void SetMaterial(GameObject go, Material material)
	{
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
		{
			r.sharedMaterial = material;
		}
	}
}
