/*
 * Exposes stored player statistics as static properties backed by xDataPrefs under one section
 * key. The MaxMeter, MaxSpeed and BestScore setters store a value only when it exceeds the stored
 * one, so they keep records. ImageIdx, PlayTimes and OnlineWinTimes store whatever is assigned. A
 * new best score is also reported to Game Center and Facebook when those are logged in, and it
 * requests ad content. Online wins are reported to Game Center on every assignment.
 */
using UnityEngine;

public class PlayerDetails 
{
    /// <summary>
    /// Section key shared by every stored field of this class.
    /// </summary>
    private const string index = "Details";

    public static int ImageIdx
    {
        get
        {
            return xDataPrefs.Get<int>(index, "ImageIdx");
        }

        set
        {
            xDataPrefs.Set(index, "ImageIdx", value);
        }
    }

    public static int MaxMeter
    {
        get
        {
            return xDataPrefs.Get<int>(index, "MaxMeter");
        }

        set
        {
            // Lower or equal values are ignored, so a worse run never overwrites the record: with
            // 500 stored, assigning 300 leaves 500.
            if(value > xDataPrefs.Get<int>(index, "MaxMeter"))
            {
                xDataPrefs.Set(index, "MaxMeter", value);
            }
        }
    }

    public static int MaxSpeed
    {
        get
        {
            return xDataPrefs.Get<int>(index, "MaxSpeed");
        }

        set
        {
            if(value > xDataPrefs.Get<int>(index, "MaxSpeed"))
            {
                xDataPrefs.Set(index, "MaxSpeed", value);
            }
        }
    }

    public static int BestScore
    {
        get
        {
            return xDataPrefs.Get<int>(index, "BestScore");
        }

        set
        {
            if(value > xDataPrefs.Get<int>(index, "BestScore"))
            {
                xDataPrefs.Set(index, "BestScore", value);

                Debug.Log("BestScore: " + value);

                // Remote reports happen only after the local record is saved, and each login check
                // is independent.
                if(GameCenterInitialize.IsLoggedIn)
                {
                    string leaderboardId = string.Empty;

                    leaderboardId = "YOUR_BEST_SCORE_LEADERBOARD_ID";

                    GameCenterInitialize.Singleton.ReportScore(value, leaderboardId, (success) =>
                    {
                        Debug.Log(string.Format("Report BestScore to GC: {0}", success));
                    });
                }

                if(FacebookInitialize.IsLoggedIn)
                {
                    FacebookInitialize.Utils.ReportScore(value, (success)=>
                    {
                        Debug.Log(string.Format("Report BestScore to FB: {0}", success));
                    });
                }

                ADManager.Singleton.PlayHavenRequestContent("new_high_score");
            }
        }
    }

    public static int PlayTimes
    {
        get
        {
            return xDataPrefs.Get<int>(index, "PlayTimes");
        }

        set
        {
            xDataPrefs.Set(index, "PlayTimes", value);
        }
    }

    public static int OnlineWinTimes
    {
        get
        {
            return xDataPrefs.Get<int>(index, "OnlineWinTimes");
        }

        set
        {
            // Unlike the record setters, this stores and reports any value, including a lower one.
            xDataPrefs.Set(index, "OnlineWinTimes", value);

            Debug.Log("OnlineWinTimes: " + value);

            if(GameCenterInitialize.IsLoggedIn)
            {
                string leaderboardId = string.Empty;

                leaderboardId = "YOUR_ONLINE_WINS_LEADERBOARD_ID";

                GameCenterInitialize.Singleton.ReportScore(value, leaderboardId, (success)=>
                {
                    Debug.Log(string.Format("Report OnlineWinTimes to GC: {0}", success));
                });
            }
        }
    }
}
