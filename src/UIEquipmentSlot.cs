using UnityEngine;

/// <summary>
/// Inventory item slot that represents a specific equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot = InvBaseItem.Slot.None;
	
	/// <summary>
	/// Get the item this slot is hovering over.
	/// </summary>
	
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }
	
	/// <summary>
	/// We want to replace some item.
	/// </summary>
	
	protected override InvGameItem Replace (InvGameItem item)
	{
		if (item == null) return (equipment != null) ? equipment.Replace(slot, null) : null;
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
