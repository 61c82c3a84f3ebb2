/*
 * Passes the flag to AudioController.EnableMusicFilter when the object is enabled, and its
 * negation when it is disabled.
 */
using UnityEngine;

public class EnableFilterOnEnable : MonoBehaviour {

    public bool enableFilterOnEnable = false;

    private void OnEnable()
    {
        AudioController.EnableMusicFilter(enableFilterOnEnable);
    }

    private void OnDisable()
    {
        AudioController.EnableMusicFilter(!enableFilterOnEnable);
    }
}
