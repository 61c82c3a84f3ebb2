// Stand-in for NGUI's UISprite (outside library, absent here): holds its atlas and sprite name.
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}
