/// <summary>
/// Head start kinds; Cheap is 0 and Expensive is 1.
/// </summary>
public enum HeadStartType
{
	Cheap,
	Expensive
}
