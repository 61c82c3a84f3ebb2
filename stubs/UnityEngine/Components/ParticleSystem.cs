// Stand-in for Unity's ParticleSystem (engine absent here): play state and settings, no particles.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }

		public void Play() { isPlaying = true; isPaused = false; }
		public void Stop() { isPlaying = false; isPaused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
		public void Clear() { }
	}
}
