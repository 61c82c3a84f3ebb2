/*
 * Writes a message prefixed with "[Online]" only when Online.Singleton.DebogLog is set, so it
 * needs the singleton to exist.
 */
using UnityEngine;
public static class OnlineDebug
{
    public static void Log(object message)
    {
        if (Online.Singleton.DebogLog)
        {
            Debug.Log(string.Format("[Online] {0}", message));
        }
    }
}
