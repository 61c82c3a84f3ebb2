// Test support: the plane parts database prefab that GamingController.planePartsDatabase holds (scene
// content), with blank placeholder art. Database 0 holds the plane bodies; databases 1 and 2 the
// parts of each plane type, id16 1-6 headers, 7-12 tails, 13-18 wings, 19-24 accessories, so the
// ids that GamingController's defaults name (65541, 65551, 65547, 65555, body 0) exist.
using System.Collections.Generic;
using UnityEngine;

public static class PartsDatabase
{
	public static readonly InvBaseItem.Slot[] PartSlots =
		{ InvBaseItem.Slot.Header, InvBaseItem.Slot.Tail, InvBaseItem.Slot.Wing, InvBaseItem.Slot.Accessory };

	// Each part adds 1 of one stat, by slot: base speed, shield time, magnet time, coin percentage.
	public static readonly InvStat.Identifier[] SlotStats =
		{ InvStat.Identifier.PlaneBaseSpeed, InvStat.Identifier.ShieldTime, InvStat.Identifier.MagnetTime, InvStat.Identifier.GoldCoinPencentage };

	public static int Id(int database, int id16) { return database << 16 | id16; }

	public static InvBaseItem.Slot SlotOf(int id16) { return PartSlots[(id16 - 1) / 6]; }

	/// <summary>The prefab: a root holding one InvDatabase per database id.</summary>
	public static GameObject Prefab()
	{
		GameObject root = new GameObject("PlanePartsDatabase");
		root.SetActive(false);
		InvDatabase bodies = root.AddComponent<InvDatabase>();
		bodies.databaseID = 0;
		for (int type = 1; type <= 2; type++)
		{
			bodies.items.Add(Body(type - 1, type));
			InvDatabase parts = root.AddComponent<InvDatabase>();
			parts.databaseID = type;
			for (int id16 = 1; id16 <= 24; id16++)
				parts.items.Add(Part(id16));
		}
		return Engine.MakePrefab(root);
	}

	/// <summary>A live copy of the database, as the Constractor scene holds it.</summary>
	public static GameObject Live()
	{
		return (GameObject)Object.Instantiate(Prefab());
	}

	static InvBaseItem Body(int id16, int partsDatabase)
	{
		InvBaseItem item = new InvBaseItem();
		item.id16 = id16;
		item.name = "Body" + id16;
		item.slot = InvBaseItem.Slot.AirPlaneType;
		item.airPlanePartsDatabaseId = partsDatabase;
		for (int i = 0; i < 3; i++)
			item.materials.Add(new InvGameMaterial { id = i, price = 100 * i, iconName = "Paint" + i, material = new Material((Shader)null) { name = "Paint" + i } });

		GameObject body = Art("Body" + id16);
		body.AddComponent<InvEquipment>();
		body.AddComponent<EquipItems>();
		body.AddComponent<AirPlaneDragRotation>();
		foreach (InvBaseItem.Slot slot in PartSlots)
		{
			GameObject point = new GameObject(slot + "Point");
			point.transform.parent = body.transform;
			point.AddComponent<InvAttachmentPoint>().slot = slot;
		}
		item.attachment = Engine.MakePrefab(body);
		return item;
	}

	static InvBaseItem Part(int id16)
	{
		InvBaseItem item = new InvBaseItem();
		item.id16 = id16;
		item.name = "Part" + id16;
		item.slot = SlotOf(id16);
		item.iconName = item.name;
		int kind = (id16 - 1) / 6;
		item.stats.Add(new InvStat { id = SlotStats[kind], modifier = InvStat.Modifier.Added, amount = 1 });
		item.attachment = Engine.MakePrefab(Art(item.name));
		return item;
	}

	// The skills database prefab that GamingController.skillsDatabase holds: one skill per stat that
	// PlaneProperties trains, three levels at 100, 200, 300 coins. A level multiplies by 1 + level/10
	// (a price skill by 1 - level/10; MultiplyMeters adds level/10).
	public static readonly InvStat.Identifier[] SkillTypes =
	{
		InvStat.Identifier.HeadStartPrice, InvStat.Identifier.RevivalPrice, InvStat.Identifier.MagnetTime,
		InvStat.Identifier.TreasureMapTime, InvStat.Identifier.X2Time, InvStat.Identifier.ShieldTime,
		InvStat.Identifier.GoldCoinPencentage, InvStat.Identifier.ItemPencentage, InvStat.Identifier.MultiplyMeters
	};

	public static GameObject Skills()
	{
		GameObject root = new GameObject("SkillsDatabase");
		root.SetActive(false);
		List<TrainSkillModel> skills = new List<TrainSkillModel>();
		foreach (InvStat.Identifier type in SkillTypes)
		{
			TrainSkillModel skill = new TrainSkillModel { skillType = type, imageName = "Skill" + type, levelPrice = new[] { 100, 200, 300 }, levelAmount = new float[4] };
			bool price = type == InvStat.Identifier.HeadStartPrice || type == InvStat.Identifier.RevivalPrice;
			for (int level = 0; level < 4; level++)
				skill.levelAmount[level] = type == InvStat.Identifier.MultiplyMeters ? level / 10f : 1 + (price ? -level : level) / 10f;
			skills.Add(skill);
		}
		root.AddComponent<SkillsDatabase>().skills = skills.ToArray();
		return Engine.MakePrefab(root);
	}

	// Blank placeholder art: a mesh and a renderer with nothing to draw.
	static GameObject Art(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		go.AddComponent<MeshRenderer>();
		return go;
	}
}
