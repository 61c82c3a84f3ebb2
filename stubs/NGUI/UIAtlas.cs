// Stand-in for NGUI's UIAtlas (outside library, absent here): a named list of sprite rectangles.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name;
		public Rect outer;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in spriteList)
		{
			if (s.name == name) return s;
		}
		return null;
	}
}
