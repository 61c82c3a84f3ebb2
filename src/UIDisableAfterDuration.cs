/*
 * Deactivates its own object a set number of seconds after each enable; disabling it sooner
 * cancels the pending countdown.
 */
using UnityEngine;
using System.Collections;

public class UIDisableAfterDuration : MonoBehaviour 
{
    public float duration = 2;

    void OnEnable()
    {
        // Started by name so that OnDisable can stop it by the same name.
        StartCoroutine ("DisableGameobjecAfterTime");
    }

    IEnumerator DisableGameobjecAfterTime()
    {
        yield return new WaitForSeconds(duration);

        gameObject.SetActive (false);
    }

    void OnDisable()
    {
        StopCoroutine ("DisableGameobjecAfterTime");
    }
}
