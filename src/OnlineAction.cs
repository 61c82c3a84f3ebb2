/*
 * Forwards a UI click to the Online.Singleton operation chosen by action. Enum values not handled
 * below do nothing.
 */
using UnityEngine;

public class OnlineAction : MonoBehaviour
{
    public OnlineActionEnum action;
    private void OnClick()
    {
        switch (this.action)
        {
            case OnlineActionEnum.Login:
                Online.Singleton.Login(null);
                return;
            case OnlineActionEnum.Logout:
                Online.Singleton.Logout();
                return;
            // Uses JoinRandomRoom, so in FB mode friends' rooms are tried first.
            case OnlineActionEnum.RoomIn:
                Online.Singleton.JoinRandomRoom();
                return;
            case OnlineActionEnum.RoomOut:
                Online.Singleton.LeaveRoom();
                return;
            case OnlineActionEnum.FindFriends:
                Online.Singleton.FindFriends();
                return;
        }
    }
}
