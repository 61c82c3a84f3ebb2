using UnityEngine;

/// <summary>
/// A UI slot for one item; UIEquipmentSlot and UIStorageSlot say where the item lives.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
	/// <summary>
	/// The item this slot observes.
	/// </summary>
	abstract protected InvGameItem observedItem { get; }

	/// <summary>
	/// Puts the item in the slot (null takes it out) and returns the item it replaced.
	/// </summary>
	abstract protected InvGameItem Replace (InvGameItem item);
}
