// Stand-in for Unity's audio components (engine absent here): no sound, only the clip, settings and play state.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }   // seconds; settable here since there is no sound data
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public AudioClip lastOneShot { get; private set; }   // stand-in only: the last clip given to PlayOneShot

		bool playing, paused;
		float startedAt, pausedTime;

		// Real time, as sound is not slowed by timeScale; a non-looping clip ends after its length.
		public float time
		{
			get
			{
				if (!playing) return 0f;
				float t = paused ? pausedTime : (Time.realtimeSinceStartup - startedAt) * Mathf.Abs(pitch);
				return loop && clip != null && clip.length > 0f ? t % clip.length : t;
			}
			set { startedAt = Time.realtimeSinceStartup - value / Mathf.Max(Mathf.Abs(pitch), 0.0001f); pausedTime = value; }
		}

		public bool isPlaying
		{
			get
			{
				if (!playing || paused || clip == null) return false;
				return loop || time < clip.length;
			}
		}

		public void Play() { playing = true; paused = false; time = 0f; }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { if (playing && !paused) { pausedTime = time; paused = true; } }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { lastOneShot = clip; }
	}

	public class AudioHighPassFilter : Behaviour
	{
		public float cutoffFrequency { get; set; } = 5000f;
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency { get; set; } = 5000f;
	}
}
