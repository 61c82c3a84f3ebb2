/*
 * Schedules timed callbacks. AddTimeEvent records an end time, on game time or real time, in a
 * shared static list. A persistent TimeEventHelper, created when the type is first used, checks
 * that list every frame and calls each callback whose end time has passed. Repeating events move
 * their end time forward by one duration per firing, and other events are removed after they fire.
 * Removals set a flag that runs GC.Collect on the next frame, and disabling the helper clears
 * every pending event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class TimeEventManager
{
    static TimeEventHelper eventHelper = new GameObject("TimeEventHelper").AddComponent<TimeEventHelper>();

    public static List<TimeEventModel> eventModels = new List<TimeEventModel>();

    //最简单的调用
    public static TimeEventModel AddTimeEvent(
        float duration,
        Action<TimeEventModel> onEventTriggered
        ) {
        return AddTimeEvent(duration, false, onEventTriggered);
    }

    public static TimeEventModel AddTimeEvent(
        float duration,
        bool ignoreTimeScale,
        Action<TimeEventModel> onEventTriggered
        ) {
        return AddTimeEvent(duration, ignoreTimeScale, false, 0, onEventTriggered);
    }

    public static TimeEventModel AddTimeEvent(
        float duration,
        bool repeat,
        int repeatCount,
        Action<TimeEventModel> onEventTriggered
        ) {
        return AddTimeEvent(duration, false, repeat, repeatCount, onEventTriggered);
    }
    
    /// <summary>
    /// With duration 2 at Time.time 10 the end time is 12. With ignoreTimeScale the same sum uses
    /// realtimeSinceStartup, so the event still fires while timeScale is 0.
    /// </summary>
    public static TimeEventModel AddTimeEvent(
        float duration,
        bool ignoreTimeScale,
        bool repeat,
        int repeatCount,
        Action<TimeEventModel> onEventTriggered
        ) {
        float endTime = 0;
        if (ignoreTimeScale) {
            endTime = Time.realtimeSinceStartup + duration;
        }else {
            endTime = Time.time + duration;
        }
        TimeEventModel newModel = new TimeEventModel(duration, endTime, ignoreTimeScale, repeat, repeatCount, onEventTriggered);
        eventModels.Add(newModel);
        return newModel;
    }

    public static void StopTimeEvent( TimeEventModel toStop ) {
        eventModels.Remove(toStop);
    }

    /// <summary>
    /// The countdown restarts from now, not from the old end time, so a 3-second event renewed at
    /// Time.time 7 ends at 10. repeatFinishedCount is left unchanged.
    /// </summary>
    public static void ReNewTimeEvent(TimeEventModel toReNew) {
        float endTime = 0;
        if (toReNew.ignoreTimeScale) {
            endTime = Time.realtimeSinceStartup + toReNew.duration;
        } else {
            endTime = Time.time + toReNew.duration;
        }
        toReNew.endTime = endTime;
    }
}

public class TimeEventModel {
    public float duration, endTime;
    public bool ignoreTimeScale, repeat;
    public int repeatCount, repeatFinishedCount;
    public System.Action<TimeEventModel> onEventTriggered;

    public TimeEventModel(float duration, float endTime, bool ignoreTimeScale, bool repeat, int repeatCount, Action<TimeEventModel> onEventTriggered) {
        this.duration = duration;
        this.endTime = endTime;
        this.ignoreTimeScale = ignoreTimeScale;
        this.repeat = repeat;
        this.repeatCount = repeatCount;
        this.onEventTriggered = onEventTriggered;
        repeatFinishedCount = 0;
    }
}

public sealed class TimeEventHelper : MonoBehaviour
{
    private void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    bool shouldGC;

    private void Update() {
        if (shouldGC) {
            shouldGC = false;
            GC.Collect();
        }
        float newTimeStamp = Time.time;
        float newRealTimeStamp = Time.realtimeSinceStartup;
        List<TimeEventModel> triggeredEvents = new List<TimeEventModel>();
        foreach(TimeEventModel eventModel in TimeEventManager.eventModels.ToArray()) { // a callback may add or stop events
            // The Contains check skips events that a callback earlier in the same frame has
            // stopped.
            bool shouldEventTriggered = TimeEventManager.eventModels.Contains(eventModel) && ((eventModel.ignoreTimeScale && newRealTimeStamp >= eventModel.endTime) || (!eventModel.ignoreTimeScale && newTimeStamp >= eventModel.endTime));
            if (shouldEventTriggered) {
                eventModel.onEventTriggered(eventModel);
                if (eventModel.repeat) {
                    // A repeating event fires repeatCount + 1 times in all. With repeatCount 2 it
                    // fires and counts 1, fires and counts 2, fires a third time and is then
                    // removed. A repeatCount of -1 never reaches the limit.
                    if (eventModel.repeatFinishedCount < eventModel.repeatCount || eventModel.repeatCount == -1) {
                        eventModel.repeatFinishedCount++;
                        // Adding duration to the old end time rather than to the current time
                        // keeps the schedule from drifting. If several periods are missed, each
                        // Update fires the event only once, so it catches up one period per frame.
                        eventModel.endTime += eventModel.duration;
                        continue;
                    }
                }
                triggeredEvents.Add(eventModel);
            }
        }
        // Any removal sets shouldGC, so a full collection runs at the start of the next Update.
        foreach (TimeEventModel triggered in triggeredEvents) {
            this.shouldGC = true;
            TimeEventManager.eventModels.Remove(triggered);
        }
        triggeredEvents.Clear();
    }
    public void OnDisable() {
        TimeEventManager.eventModels.Clear();
    }
}
