// Stand-in for NGUI's UITexture (outside library, absent here): holds the texture it shows.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
