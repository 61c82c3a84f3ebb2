/*
 * Plays one looping music track on a persistent object. It fades the track with a TweenVolume
 * component and can muffle it with high- and low-pass filters whose cutoffs HOTween animates. A
 * different clip is switched in only after the current one fades out: StopPlaying sets the
 * tweener's finish callback to stop the source and start the new clip. The new clip then fades in
 * from 0 to the requested volume. The filter components are added on first use and stay on the
 * object.
 */
using Holoville.HOTween;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    private AudioHighPassFilter _highPassFilter;
    private AudioLowPassFilter _lowPassFilter;

    private GameObject _gameObject;
    private AudioSource _audio;
    private TweenVolume tweener;

    private AudioHighPassFilter HighPassFilter
    {
        get
        {
            if (_highPassFilter == null)
            {
                _highPassFilter = _gameObject.AddComponent<AudioHighPassFilter>();
            }
            return _highPassFilter;
        }
    }

    private AudioLowPassFilter LowPassFilter
    {
        get
        {
            if (_lowPassFilter == null)
            {
                _lowPassFilter = _gameObject.AddComponent<AudioLowPassFilter>();
            }
            return _lowPassFilter;
        }
    }

    /// <summary>
    /// The tweener ignores time scale, so fades still run while Time.timeScale is 0, as it is
    /// during LoadingManager.LoadLevel.
    /// </summary>
    private void Awake()
    {
        _gameObject = gameObject;
        DontDestroyOnLoad(_gameObject);
        _audio = _gameObject.AddComponent<AudioSource>();
        tweener = _gameObject.AddComponent<TweenVolume>();
        tweener.from = 0;
        tweener.to = Gobal.MusicVolume;
        tweener.duration = 0.2f;
        tweener.ignoreTimeScale = true;
    }

    public void ChangeMusicVolume(float volume)
    {
        volume = volume * Gobal.MusicVolume;
        _audio.volume = volume;
    }

    /// <summary>
    /// There are three cases. With no current clip, the new one starts at once. A different clip
    /// whose scaled volume is above 0.01 fades the old one out first. The same clip only updates
    /// pitch, volume and filters. A different clip at low volume is ignored: volume 0.1 with
    /// MusicVolume 0.05 gives 0.005, and the track does not switch.
    /// </summary>
    public void PlaySound(AudioClip clip, float volume, float pitch, bool enableFilters)
    {
        volume = volume * Gobal.MusicVolume;
        if (clip == null)
            return;
        if (_audio.clip == null)
        {
            PlayNewClip(clip, volume, pitch, enableFilters);
        }
        else if (clip != null && volume > 0.01f && !_audio.clip.Equals(clip))
        {
            StopPlaying(() =>
            {
                PlayNewClip(clip, volume, pitch, enableFilters);
            });
        }
        else if (_audio.clip.Equals(clip))
        {
            _audio.pitch = pitch;
            _audio.volume = volume;
            SetFilter(enableFilters);
        }
    }

    private void PlayNewClip(AudioClip clip, float volume, float pitch, bool enableFilters)
    {
        _audio.pitch = pitch;
        _audio.loop = true;
        _audio.clip = clip;
        _audio.volume = volume;
        _audio.Play();
        SetFilter(enableFilters);
        //do fade in
        tweener.to = volume;
        // The forward fade restarts from the tweener's from value (0, set in Awake) toward volume.
        // onFinished is cleared so a stop callback left by StopPlaying does not run when the
        // fade-in ends.
        tweener.Reset();
        tweener.onFinished = null;
        tweener.Play(true);
    }

    /// <summary>
    /// Enabling sweeps the high-pass cutoff from 10 to 5000 and the low-pass cutoff from 22000 to
    /// 5000 over one second, leaving a narrow band near 5000 Hz. Disabling tweens them back to 10
    /// and 22000 and then turns each filter off. A filter that is already enabled at 5000 is left
    /// alone, so repeated enable calls do not restart the sweep.
    /// </summary>
    public void SetFilter(bool isEnable)
    {
        AudioHighPassFilter highPassFilter = HighPassFilter;
        if (isEnable)
        {
            if (!highPassFilter.enabled || highPassFilter.cutoffFrequency != 5000)
            {
                highPassFilter.cutoffFrequency = 10;
                highPassFilter.enabled = true;
                HOTween.To(highPassFilter, 1f, new TweenParms().Prop("cutoffFrequency", 5000).OnComplete(() =>
                {
                    highPassFilter.enabled = true;
                }));
            }
        }
        if (!isEnable && highPassFilter.enabled)
        {
            HOTween.To(highPassFilter, 1f, new TweenParms().Prop("cutoffFrequency", 10).OnComplete(() =>
            {
                highPassFilter.enabled = false;
            }));
        }
        AudioLowPassFilter lowPassFilter = LowPassFilter;
        if (isEnable)
        {
            if (!lowPassFilter.enabled || lowPassFilter.cutoffFrequency != 5000)
            {
                lowPassFilter.cutoffFrequency = 22000;
                lowPassFilter.enabled = true;
                HOTween.To(lowPassFilter, 1f, new TweenParms().Prop("cutoffFrequency", 5000).OnComplete(() =>
                {
                    lowPassFilter.enabled = true;
                }));
            }
        }
        if (!isEnable && lowPassFilter.enabled)
        {
            HOTween.To(lowPassFilter, 1f, new TweenParms().Prop("cutoffFrequency", 22000).OnComplete(() =>
            {
                lowPassFilter.enabled = false;
            }));
        }
    }

    /// <summary>
    /// Play(false) runs the fade backwards toward the from value, and when it finishes the source
    /// stops and callBack starts the next clip. If the source is not playing, callBack is never
    /// invoked.
    /// </summary>
    private void StopPlaying(System.Action callBack)
    {
        if(_audio.isPlaying)
        {
            tweener.onFinished = (tween)=> {
                _audio.Stop();
                callBack();
            };
            tweener.Play(false);
        }
    }
}
