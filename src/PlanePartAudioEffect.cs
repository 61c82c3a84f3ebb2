/*
 * Plays and stops audio clips keyed by plane effect type, storing each playing source at the index
 * of its model so it can be stopped later.
 */
using UnityEngine;

public class PlanePartAudioEffect : MonoBehaviour
{
    public PlanePartAudioEffectModel[] audioEffects;

    private AudioSource[] source;

	// Use this for initialization
	void Awake () 
    {
        source = new AudioSource[audioEffects.Length];
	}
	
    public void PlayAudioEffect(PlaneEffectType type)
    {
        if (audioEffects == null)
            return;

        // The search runs from the end, so only the last model with a matching type plays;
        // stopping walks all matches.
        for (int i = audioEffects.Length -1; i >=0 ; i--)
        {
            if (audioEffects[i].type == type)
            {
                source[i] = AudioController.PlayEffect(audioEffects[i].effectAudio, false);
                break;
            }
        }
    }

    public void StopPlayingAudioEffect(PlaneEffectType type)
    {
        for (int i = audioEffects.Length - 1; i >= 0; i--)
        {
            if (audioEffects[i].type == type)
            {
                AudioController.StopPlayingEffect(source[i]);
            }
        }
    }

}

[System.Serializable]
public class PlanePartAudioEffectModel
{
    public PlaneEffectType type;
    public AudioClip effectAudio;
}
