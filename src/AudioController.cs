using UnityEngine;

/// <summary>
/// The game's entry to sound: effects go to the AudioEffectManager and music to the MusicManager.
/// Each manager is the one in the scene, or one made on a persistent object when there is none.
/// </summary>
public static class AudioController
{
	private static AudioEffectManager effects;
	private static MusicManager music;
	private static float musicVolume = 1f;	// volume of the music playing now, before Gobal.MusicVolume

	private static AudioEffectManager Effects
	{
		get
		{
			if (effects == null)
			{
				effects = Object.FindObjectOfType(typeof(AudioEffectManager)) as AudioEffectManager;
			}
			if (effects == null)
			{
				effects = new GameObject("AudioEffectManager").AddComponent<AudioEffectManager>();
			}
			return effects;
		}
	}

	private static MusicManager Music
	{
		get
		{
			if (music == null)
			{
				music = Object.FindObjectOfType(typeof(MusicManager)) as MusicManager;
			}
			if (music == null)
			{
				music = new GameObject("MusicManager").AddComponent<MusicManager>();
			}
			return music;
		}
	}

	/// <summary>
	/// Plays a clip once; there is no source to hand back for a one-shot sound, so it returns null.
	/// </summary>
	public static AudioSource PlayEffect(AudioClip clip)
	{
		return PlayEffect(clip, false);
	}

	/// <summary>
	/// A looping clip gets its own source, which is returned so the caller can stop it.
	/// </summary>
	public static AudioSource PlayEffect(AudioClip clip, bool loop)
	{
		return Effects.PlaySound(clip, 1f, 1f, loop);
	}

	public static void StopPlayingEffect(AudioSource source)
	{
		Effects.StopPlaySound(source);
	}

	public static void StopPlayingEffect(AudioClip clip)
	{
		Effects.StopPlaySound(clip);
	}

	public static void StopAllEffects()
	{
		Effects.StopAllEffects();
	}

	public static void PlayMusic(AudioClip clip, float volume, float pitch, bool filters)
	{
		if (clip != null)
		{
			musicVolume = volume;
		}
		Music.PlaySound(clip, volume, pitch, filters);
	}

	/// <summary>
	/// Muffles the music (high and low pass filters) or clears it again.
	/// </summary>
	public static void EnableMusicFilter(bool enable)
	{
		Music.SetFilter(enable);
	}

	/// <summary>
	/// Gobal.MusicVolume changed: the music playing now follows it.
	/// </summary>
	public static void RefreshMusicVolume()
	{
		Music.ChangeMusicVolume(musicVolume);
	}
}
