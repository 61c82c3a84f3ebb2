/*
 * Keeps a clock based on the HTTP Date headers of several public websites, for checks such as
 * whether a new day has started. It stores the server time and the device time taken together.
 * UtcNow is then the device's UtcNow moved by their difference, and it stays null until that pair
 * exists. Request queues callbacks and starts one batch of parallel requests with a 5 s timeout.
 * Callbacks fire once, on the first usable answer or when every request has ended. Pausing the app
 * drops the pair, and resuming fetches it again.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using UnityEngine;

public delegate void NetworkTimeAction(DateTime? datetime);

public class NetworkTime : MonoBehaviour
{
    /// <summary>
    /// Only the first instance is kept. Later ones destroy their component.
    /// </summary>
    private static NetworkTime instance;

    private static DateTime? internetTime;
    private static DateTime? localTime;

    public static DateTime? UtcNow
    {
        get
        {
            if (internetTime != null && localTime != null)
            {
                // Example: server 12:00:00 against device 11:58:00 is an offset of +2 minutes, so
                // when the device later reads 12:30 this returns 12:32.
                return DateTime.UtcNow.Add(internetTime.Value - localTime.Value);
            }
            return null;
        }
    }

    private NetworkTimeAction onCallback;
    /// <summary>
    /// Counts requests still in flight. When it reaches 0, the queued callbacks are released.
    /// </summary>
    private int tick = 0;

    private void Awake()
    {
        if (!instance)
            instance = this;
        else
            Destroy(this);

        Run(
            (DateTime? datetime) =>
            {
            }
        );
    }

    private void OnApplicationPause(bool pause)
    {
        onApplicationPause(pause);
    }
    private void onApplicationPause(bool pause)
    {
        if (pause)
        {
            tick = 0;
            internetTime = null;
            localTime = null;
        }
        else
        {
            Run(
                (DateTime? datetime) =>
                {
                }
            );
        }
    }

    #region static function...

    public static bool IsNewDay(DateTime original)
    {
        // True when a full day has passed or the day of the month differs. So 23:50 on the 5th
        // compared with 00:10 on the 6th counts as a new day.
        return UtcNow != null && ((UtcNow.Value - original).Days >= 1 || (UtcNow.Value.Day != original.Day));
    }

    public static void Run(NetworkTimeAction onComplete)
    {
        if (instance)
        {
            instance.Request(onComplete);
        }
        else
        {
            Debug.LogError("[NetworkTime] Uninstanced!");
        }
    }

    private void Request(NetworkTimeAction onComplete)
    {
        if (UtcNow != null)
        {
            Debug.Log(string.Format("[NetworkTime] Internet time: {0}", (internetTime != null) ? internetTime.Value.ToString() : "null"));
            onComplete(UtcNow);
        }
        else if (Application.isEditor)
        {
            Debug.Log("[NetworkTime] Application is editor.");
            internetTime = DateTime.UtcNow;
            localTime = DateTime.UtcNow;
            onComplete(UtcNow);
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("[NetworkTime] Network not reachable.");
            internetTime = null;
            localTime = null;
            onComplete(UtcNow);
        }
        else
        {
            onCallback += onComplete;
            // A new batch starts only when none is in flight. Otherwise the callback waits for the
            // running batch.
            if (tick <= 0)
            {
                tick = 0;
                internetTime = null;
                localTime = null;
                StartCoroutine(timeout());
                // All three requests run at once, and the first to return a Date header sets the
                // time.
                StartCoroutine(request("http://www.wwp.greenwichmeantime.com/"));
                StartCoroutine(request("http://www.google.com"));
                StartCoroutine(request("http://www.baidu.com"));
            }
        }
    }

    #endregion

    #region private function...
    private IEnumerator request(string url)
    {
        try
        {
            tick++;
            var www = new WWW(url);
            // The finally block lowers nothing itself. It releases callbacks when this was the
            // last request to end, even if it failed, so callers then get null.
            yield return www;

            tick--;
            string date;
            if (www.isDone && www.error == null && www.responseHeaders.TryGetValue("DATE", out date))
            {
                DateTime internetDateTime = date.ToDateTime().ToUniversalTime();
                DateTime localDateTime = DateTime.UtcNow;
                Debug.Log(string.Format("[NetworkTime] [I: {0}][L: {1}][{2}]", internetDateTime, localDateTime, url));
                // Later answers are logged but ignored, so the first one wins.
                if (internetTime == null)
                {
                    internetTime = internetDateTime;
                    localTime = localDateTime;
                    OnCallback();
                }
            }
        }
        finally
        {
            if (tick == 0) OnCallback();
        }
    }

    private IEnumerator timeout()
    {
        try
        {
            yield return new WaitForSeconds(5f);

            // After 5 s with requests still pending, they are stopped and the count is reset so
            // the finally block releases the callbacks.
            if (tick > 0)
            {
                StopAllCoroutines();
                tick = 0;
            }
        }
        finally
        {
            if (tick == 0) OnCallback();
        }
    }

    private void OnCallback()
    {
        if (onCallback != null &&
            onCallback.GetInvocationList().Length > 0)
        {
            Debug.Log(string.Format("[NetworkTime] Internet time: {0}", (internetTime != null) ? internetTime.Value.ToString() : "null"));
            Delegate[] dels = onCallback.GetInvocationList();
            foreach (var item in dels)
            {
                var callback = (NetworkTimeAction)item;
                // Each callback runs once with the current time and is then removed. Its
                // exceptions are swallowed so the rest still run.
                try { callback(UtcNow); }
                catch { }
                finally { onCallback -= callback; }
            }
        }
    }
    #endregion
}
