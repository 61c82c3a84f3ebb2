using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The constant data of one kind of item (a plane body or a plane part), kept in an InvDatabase.
/// Its full id is the database id shifted left 16 bits plus id16.
/// </summary>
[Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		AirPlaneType,	// a plane body
		Header,
		Wing,
		Tail,
		Accessory
	}

	public int id16 = 0;
	public string name;
	public Slot slot = Slot.None;

	// Level range of instances made from this item.
	public int minItemLevel = 1;
	public int maxItemLevel = 1;

	public List<InvStat> stats = new List<InvStat>();

	// The object shown for the item: a body's prefab, or a part's prefab put on an attachment point.
	public GameObject attachment;

	// A body's paint colours, with the atlas of their icons.
	public List<InvGameMaterial> materials = new List<InvGameMaterial>();
	public UIAtlas materialIconAtlas;

	// A body's id of the database that holds its parts.
	public int airPlanePartsDatabaseId;

	public UIAtlas iconAtlas;
	public string iconName = "";
}
