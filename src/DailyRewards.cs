/*
 * Tracks a daily reward streak in xDataPrefs under the "DailyRewards" group. It stores the last
 * claim time, the number of claimed days, and when and how many times a new day was first seen
 * while the panel was open. Opening the panel resets everything once two or more calendar days
 * have passed since the last claim. Claiming takes network time, advances the streak, and puts a
 * reward count capped at 5 into DailyRewardsCount, which ConstractorController shows and clears.
 * Update shows the time left until the next UTC midnight.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyRewards : MonoBehaviour
{
    string index = "DailyRewards";

    private DateTime ReceiveTime
    {
        get { return xDataPrefs.Get<DateTime>(index, "ReceiveTime"); }
        set { xDataPrefs.Set(index, "ReceiveTime", value); }
    }
    private int ReceiveDays
    {
        get { return xDataPrefs.Get<int>(index, "ReceiveDays"); }
        set { xDataPrefs.Set(index, "ReceiveDays", value); }
    }

    private DateTime TodayTime
    {
        get { return xDataPrefs.Get<DateTime>(index, "TodayTime"); }
        set { xDataPrefs.Set(index, "TodayTime", value); }
    }

    private int TodayCount
    {
        get { return xDataPrefs.Get<int>(index, "TodayCount"); }
        set { xDataPrefs.Set(index, "TodayCount", value); }
    }

    private bool IsNewDay
    {
        // A claim is allowed once NetworkTime reports a new day since the last claim time.
        get { return NetworkTime.IsNewDay(ReceiveTime); }
    }

    private bool IsNewToday
    {
        get { return NetworkTime.IsNewDay(ReceiveTime) && NetworkTime.IsNewDay(TodayTime); }
    }

    public UIButton btnReceive;
    public UILabel RemainTime;

    public Transform Days;

    List<Transform> days;

    void Awake()
    {
        days = new List<Transform>();
        for (int i = 0; i < Days.childCount; i++)
        {
            days.Add(Days.GetChild(i));
        }
    }

    void OnEnable()
    {
        btnReceive.isEnabled = IsNewDay;
        UIEventListener.Get(btnReceive.gameObject).onClick = OnReceive;
        if (IsNewToday)
        {
            // Example: a last claim two calendar days ago is a gap of 2 days, so the streak and
            // the today counter restart before today is counted.
            if ((NetworkTime.UtcNow.Value.Date - ReceiveTime.Date).Days >= 2)
            {
                Debug.Log(string.Format("Break after day {0}", ReceiveDays));
                ReceiveTime = default(DateTime);
                ReceiveDays = 0;

                TodayTime = default(DateTime);
                TodayCount = 0;
            }
            // TodayTime moves to now, so IsNewToday stays false for the rest of the day and
            // TodayCount rises once per day.
            TodayTime = NetworkTime.UtcNow.Value;
            TodayCount++;
        }
        RefreshDays();
    }

    void OnReceive(GameObject go)
    {
        NetworkTime.Run(datetime =>
        {
            if (datetime != null)
            {
                ReceiveTime = datetime.Value;
                ReceiveDays++;
                Debug.Log(string.Format("Receive at day {0}|{1}", ReceiveDays, ReceiveTime));

                //Refresh ui
                btnReceive.isEnabled = false;
                RefreshDays();
                // Example: ReceiveDays 7 gives a pending count of 5.
                DailyRewardsCount = ReceiveDays >= 5 ? 5 : ReceiveDays;
            }
        });
    }

    void RefreshDays()
    {
        for (int i = 0; i < days.Count; i++)
        {
            var day = i + 1;
            days[i].FindChild("Label").GetComponent<UILabel>().text =
                string.Format(Localization.Localize("DR-labDay"), day < days.Count ? day.ToString() : days.Count + "+");
            days[i].FindChild("Background").GetComponent<UISprite>().spriteName =
                day <= ReceiveDays ? "meiri_02_1" : "meiri_02";
        }

        // TodayCount is clamped to the number of slots, so streaks longer than the row mark the
        // last slot.
        var idx = TodayCount > days.Count ? days.Count : TodayCount;
        days[idx - 1].FindChild("Label").GetComponent<UILabel>().text = Localization.Localize("DR-labToday");
    }

    void Update()
    {
        if (!IsNewDay)
        {
            if (NetworkTime.UtcNow != null)
                RemainTime.text = InitExtension.ToString2(TimeSpan.FromDays(1).Subtract(NetworkTime.UtcNow.Value.TimeOfDay));
            else
                RemainTime.text = "23:59:59";
        }
        else
        {
            RemainTime.text = "00:00:00";
        }
    }

    public static int DailyRewardsCount = 0;
}
