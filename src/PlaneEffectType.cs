/// <summary>
/// Plane effect kinds, passed to IPlaneEffect's play and stop calls.
/// </summary>
public enum PlaneEffectType
{
	Flying,
	Acceleration,
	Injured,
	Invincible,
	Death
}
