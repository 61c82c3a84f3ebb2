// Active only shows or hides the target (UICameraEffect's default case).
public enum UICameraEffectType
{
	Move,
	Scale,
	Active
}
