/*
 * Maps a button click to one of three platform actions chosen in the inspector: the review prompt,
 * the Game Center leaderboard or the achievements screen.
 */
using UnityEngine;

public enum UIButtonActionEnum
{
    Review, GCLeaderboard, GCAchievement
}

public class UIButtonAction : MonoBehaviour
{
    public UIButtonActionEnum action;

    void OnClick()
    {
        switch (action)
       {
            case UIButtonActionEnum.Review:
                Reviews.Run ();
                break;

            case UIButtonActionEnum.GCLeaderboard:
                // An empty id is passed instead of a specific leaderboard.
                GameCenterInitialize.Singleton.ShowLeaderboardUI (string.Empty);
                break;

            case UIButtonActionEnum.GCAchievement:
                GameCenterInitialize.Singleton.ShowAchievementsUI ();
                break;

        default:
            Debug.LogWarning ("Unknown button action!");
            break;
       }
    }
}
