/*
 * Runs the Facebook action chosen in the inspector when it gets OnClick, through the static
 * helpers on FacebookInitialize or by opening a page.
 */
using UnityEngine;

public class FacebookAction : MonoBehaviour
{
    public Action action;
    
    public enum Action
    {
        Unknown,
        Share,
        Invite,
        Query,
        Gift,
        Url,
    }

    public FBGifts gift;
    public int num = 1;

    void OnClick()
    {
        // Disabled components still receive OnClick messages, so this check keeps a disabled
        // button inert.
        if (enabled)
        {
            switch (action)
            {
                case Action.Share:
                    FacebookInitialize.Utils.ShareToMyWall();
                    break;
                case Action.Invite:
                    FacebookInitialize.Utils.InviteMyFriends();
                    break;
                case Action.Query:
                    FacebookInitialize.Utils.GetAppUserInMyFriends();
                    break;
                case Action.Gift:
                    // Sends a one-entry map of num copies of gift; with num at 1 the message uses
                    // the singular localization key.
                    FacebookInitialize.Gifting.SendGiftToMyFriend("1", new System.Collections.Generic.Dictionary<FBGifts, int>() { { gift, num } });
                    break;
                case Action.Url:
                    Application.OpenURL("https://www.facebook.com/examplegamepage");
                    break;
                default:
                    Debug.LogError("Unknown Facebook action!");
                    break;
            }
        }
    }
}
