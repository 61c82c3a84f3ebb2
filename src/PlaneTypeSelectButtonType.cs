/// <summary>
/// Select button states; Selectable is 0 and CommingSoon is 1.
/// </summary>
public enum PlaneTypeSelectButtonType
{
	Selectable,
	CommingSoon
}
