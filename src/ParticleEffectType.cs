/// <summary>
/// Particle system kinds an effect can use; numbered 0 and 1.
/// </summary>
public enum ParticleEffectType
{
	XffectParticleSystem,
	UnityParticleSystem
}
