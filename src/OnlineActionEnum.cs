/// <summary>
/// Online action kinds, numbered 0 to 4 in declaration order.
/// </summary>
public enum OnlineActionEnum
{
	Login,
	Logout,
	RoomIn,
	RoomOut,
	FindFriends
}
