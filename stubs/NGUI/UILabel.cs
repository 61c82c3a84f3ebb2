// Stand-in for NGUI's UILabel (outside library, absent here): holds its text.
public class UILabel : UIWidget
{
	public string text = string.Empty;
}
