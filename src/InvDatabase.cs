using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of base items under one database id. Every enabled database is listed, and an item is
/// found by its full id: the database id in the upper 16 bits, the item's id16 in the lower.
/// </summary>
public class InvDatabase : MonoBehaviour
{
	private static List<InvDatabase> mList = new List<InvDatabase>();

	public int databaseID = 0;

	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static List<InvDatabase> list
	{
		get
		{
			mList.RemoveAll(db => db == null);
			return mList;
		}
	}

	void OnEnable()
	{
		if (!mList.Contains(this)) mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

	public static InvDatabase GetDatabase(int dbID)
	{
		foreach (InvDatabase db in list)
		{
			if (db.databaseID == dbID) return db;
		}
		return null;
	}

	private InvBaseItem GetItem(int id16)
	{
		foreach (InvBaseItem item in items)
		{
			if (item.id16 == id16) return item;
		}
		return null;
	}

	public static InvBaseItem FindByID(int id32)
	{
		InvDatabase db = GetDatabase(id32 >> 16);
		return (db != null) ? db.GetItem(id32 & 0xFFFF) : null;
	}

	/// <summary>
	/// The full id of the item, or -1 when no database holds it.
	/// </summary>
	public static int FindItemID(InvBaseItem item)
	{
		foreach (InvDatabase db in list)
		{
			if (db.items.Contains(item)) return (db.databaseID << 16) | item.id16;
		}
		return -1;
	}
}
