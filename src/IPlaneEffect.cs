// A part of the plane that shows effects; PlaneEffectManager calls it on its children.
public interface IPlaneEffect
{
	void PlayPlaneEffect(PlaneEffectType type, float duration);
	void StopPlayingEffect(PlaneEffectType type);
}
