using System;
using UnityEngine;

/// <summary>
/// One paint colour of a plane body: its material, its price in coins (0 or less is free) and icon.
/// </summary>
[Serializable]
public class InvGameMaterial
{
	public int id;
	public int price;
	public string iconName;
	public Material material;
}
