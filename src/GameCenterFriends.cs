/*
 * Logs the local user's friend list when enabled, if the 2D UI camera is ready and the user is
 * logged into the platform social service.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterFriends : MonoBehaviour
{
    #region MonoBehaviour
    void OnEnable()
    {
        if (UI3DCameraControl.IsUI2DCameraReady && GameCenterInitialize.IsLoggedIn)
        {
            GetFriends();
        }
    }
    #endregion

    #region Private Methods
    void GetFriends()
    {
        Social.localUser.LoadFriends(onLoadFriends);
    }
    void onLoadFriends(bool success)
    {
        Debug.Log("onLoadFriends: success = " + success);
        // The friend list is read even when loading failed.
        var friends = Social.localUser.friends;
        foreach (IUserProfile friend in friends)
        {
            Debug.Log("friend = " + friend.userName);
        }
    }
    #endregion
}
