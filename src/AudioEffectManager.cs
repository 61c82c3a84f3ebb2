/*
 * Plays sound effects from one object that persists across scene loads. One-shot clips share a
 * single AudioSource that is added on first use. Each looping clip gets its own AudioSource, kept
 * in playingAudios and reused when the same clip is asked for again. Stopping a looped clip halts
 * its source and clears its loop flag but keeps it in the list, so a later PlaySound of that clip
 * restarts the existing source instead of adding another component.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioEffectManager : MonoBehaviour
{
    private GameObject _gameObject;
    private AudioSource oneShotAudioSource;
    private List<AudioSource> playingAudios = new List<AudioSource>();

    private void Awake()
    {
        _gameObject = gameObject;
        DontDestroyOnLoad(_gameObject);
    }

    /// <summary>
    /// The volume is scaled by Gobal.SoundVolume before anything else, so 0.5 with SoundVolume 0.8
    /// plays at 0.4. Non-looping calls return null, so callers only get a handle for looped sounds.
    /// </summary>
    public AudioSource PlaySound(AudioClip clip, float volume, float pitch, bool loop)
    {
        volume = volume * Gobal.SoundVolume;
        if (clip == null)
            return null;
        if (loop == false)
        {
            if (oneShotAudioSource == null)
            {
                oneShotAudioSource = _gameObject.AddComponent<AudioSource>();
            }
            oneShotAudioSource.pitch = pitch;
            oneShotAudioSource.PlayOneShot(clip, volume);
            return null;
        }
        else
        {
            // The search is linear by clip. A source that is still playing the clip is returned as
            // it is, so its volume and pitch are not updated by this call.
            foreach (var audio in playingAudios)
            {
                if (audio.clip.Equals(clip))
                {
                    if (audio.isPlaying)
                        return audio;
                    else
                    {
                        audio.loop = loop;
                        audio.volume = volume;
                        audio.pitch = pitch;
                        audio.Play();
                        return audio;
                    }
                }
            }
            AudioSource newAudio = _gameObject.AddComponent<AudioSource>();
            newAudio.clip = clip;
            newAudio.loop = loop;
            newAudio.volume = volume;
            newAudio.pitch = pitch;
            newAudio.Play();
            playingAudios.Add(newAudio);
            return newAudio;
        }
    }

    public void StopPlaySound(AudioClip clip)
    {
        if (clip == null)
            return;
        foreach (var audio in playingAudios)
        {
            if (audio.clip.Equals(clip))
            {
                StopPlaySound(audio);
                return;
            }
        }
    }

    public void StopPlaySound(AudioSource audio)
    {
        if (audio != null)
        {
            audio.Stop();
            audio.loop = false;
        }
    }

    public void StopAllEffects()
    {
        foreach (var audio in playingAudios)
        {
            audio.Stop();
        }
    }
}
