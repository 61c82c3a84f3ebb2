/*
 * On each enable, plays audioClip through AudioController as music or as an effect, and removes
 * this component when no clip is set. An effect source returned by AudioController is stopped when
 * the object is disabled.
 */
using UnityEngine;

public class PlayAudioOnEnable : MonoBehaviour
{
    public float volume = 1;
    public AudioClip audioClip;
    public bool isMusic;
    public bool enableFilters = false;
    public bool loopEffect = false;
    public bool stopOnDisable = false;

    /// <summary>
    /// Set only for effects. Music playback leaves it null, so OnDisable stops nothing.
    /// </summary>
    private AudioSource source;

    private void OnEnable()
    {
        if( audioClip == null )
        {
            Destroy( this );
            return;
        }
        source = null;
        if (isMusic)
            AudioController.PlayMusic( audioClip, volume, 1f, enableFilters );
        else
            source = AudioController.PlayEffect( audioClip, loopEffect );
    }

    private void OnDisable()
    {
        if (source != null)
        {
            AudioController.StopPlayingEffect(source);
        }
    }
}
