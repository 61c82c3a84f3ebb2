// Stand-in for NGUI's TweenAlpha (outside library, absent here): tweens the alpha of its widget, or else of its panel.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float a = from * (1f - factor) + to * factor;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.alpha = a; return; }
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.alpha = a;
	}
}
