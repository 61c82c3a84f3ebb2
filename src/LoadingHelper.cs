/*
 * Loads scenes in two steps. LoadingManager.LoadLevel stores the target scene and optional
 * callbacks in static fields, sets time scale to 0 and opens "Loading" through Photon.
 * LoadingHelper.Start then keeps itself alive, loads the stored scene asynchronously and runs the
 * hooks in this order: beforeLoading, onLoading, onLoaded, the shouLoadNext polling loop, then
 * afterLoaded. Exceptions from every hook are swallowed, so a throwing callback does not stop the
 * sequence.
 */
using System.Collections;
using UnityEngine;

public class LoadingHelper : MonoBehaviour
{
    private IEnumerator Start()
    {
        DontDestroyOnLoad(gameObject);
        if (LoadingManager.beforeLoading != null)
        {
            try
            {
                LoadingManager.beforeLoading();
            }
            catch { }
        }
        // While the level changes, incoming Photon messages are held in the queue instead of being
        // dispatched. Both settings are restored once the async load reports done.
        PhotonNetwork.isMessageQueueRunning = false;
        PhotonNetwork.networkingPeer.loadingLevelAndPausedNetwork = true;
        AsyncOperation async = Application.LoadLevelAsync(LoadingManager.loadingSceneName);
        yield return async;
        if (LoadingManager.onLoading != null)
        {
            try
            {
                LoadingManager.onLoading();
            }
            catch { }
        }
        while (!async.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        PhotonNetwork.networkingPeer.loadingLevelAndPausedNetwork = false;
        PhotonNetwork.isMessageQueueRunning = true;

        if (LoadingManager.onLoaded != null)
        {
            try
            {
                LoadingManager.onLoaded();
            }
            catch { }
        }

        // shouLoadNext is polled once per frame until it returns true. An exception counts as
        // true, so a throwing judge cannot keep the loop waiting forever.
        if (LoadingManager.shouLoadNext != null)
        {
            bool wait = true;
            do
            {
                try
                {
                    wait = !LoadingManager.shouLoadNext();
                }
                catch { wait = false; }
                if (wait)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            while (wait);
        }

        if (LoadingManager.afterLoaded != null)
        {
            try
            {
                LoadingManager.afterLoaded();
            }
            catch { }
        }
        // The helper removes itself, and time scale goes back to 1, undoing the 0 set in
        // LoadLevel.
        Destroy(gameObject);
        Time.timeScale = 1;

        if (LoadingManager.loadingSceneName == "Gaming")
        {
            GamingManager.PlayWarningAudio(true);
        }
    }
}

public static class LoadingManager
{
    public static string loadingSceneName;
    public static System.Func<bool> shouLoadNext;
    public static System.Action beforeLoading;
    public static System.Action onLoading;
    public static System.Action onLoaded;
    public static System.Action afterLoaded;

    /// <summary>
    /// The one-argument form sets every hook to null, so callbacks left over from an earlier load
    /// are not reused.
    /// </summary>
    public static void LoadLevel(string sceneName)
    {
        LoadLevel(sceneName, null, null, null, null, null);
    }

    public static void LoadLevel(string sceneName, System.Func<bool> shouLoadNextJudge, System.Action _beforeLoading = null, System.Action _onLoading = null, System.Action _onLoaded = null, System.Action _afterLoaded = null)
    {
        Time.timeScale = 0;
        loadingSceneName = sceneName;
        shouLoadNext = shouLoadNextJudge;
        beforeLoading = _beforeLoading;
        onLoading = _onLoading;
        onLoaded = _onLoaded;
        afterLoaded = _afterLoaded;
        PhotonNetwork.LoadLevel("Loading");
    }
}
