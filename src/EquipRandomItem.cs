using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Goes hand-in-hand with the UIButtonItem script, equipping the item on click.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		
		// Get a random item from the database
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		
		int randomQuality = 4;
		
		int id = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[id];

		InvGameItem gameItem = new InvGameItem(id, baseItem);
		gameItem.quality = (InvGameItem.Quality)Random.Range(0, randomQuality);
		gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(gameItem);
	}
}
