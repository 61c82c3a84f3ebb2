/// <summary>
/// Special road kinds; None is 0, the default of an unset field.
/// </summary>
public enum SpecialRoadsType
{
	None,
	BossBattle,
	Dradon
}
