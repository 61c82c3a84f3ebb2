// Stand-in for NGUI's UISprite (outside library, absent here): holds its atlas and sprite name.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	// Scales the sprite to its size in the atlas, when the atlas knows it.
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sp != null)
		{
			transform.localScale = new Vector3(Mathf.Round(sp.outer.width), Mathf.Round(sp.outer.height), 1f);
		}
		base.MakePixelPerfect();
	}
}
