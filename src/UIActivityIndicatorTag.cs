/// <summary>
/// One tag per awaited task; UIActivityIndicator keeps a set of them.
/// </summary>
public enum UIActivityIndicatorTag
{
	FacebookLogin,
	GPGSLogin,
	OnlineConnect,
	OnlineCreateRoom,
	OnlineJoinRoom,
	OnlineFindFriends
}
