/// <summary>
/// What a label shows; numbered 0 to 3 in declaration order.
/// </summary>
public enum LabelType
{
	Coins,
	Meters,
	Scores,
	Speed
}
