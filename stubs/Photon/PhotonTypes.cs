// Stand-in for Photon PUN's small types (outside library, absent here): states, causes, targets, auth values, friend info.
public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting }

public enum PeerState { Uninitialized, PeerCreated, Connecting, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnecting, Disconnected }

public enum DisconnectCause { ExceptionOnConnect, TimeoutDisconnect, DisconnectByServer, DisconnectByServerUserLimit, InvalidAuthentication, MaxCcuReached, Exception }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }

public enum CustomAuthenticationType { Custom = 0, Steam = 1, Facebook = 2, None = 255 }

public class AuthenticationValues
{
	public CustomAuthenticationType AuthType = CustomAuthenticationType.None;
	public string AuthParameters;

	public void SetAuthParameters(string user, string token)
	{
		// A null user or token is sent as an empty value here, whereas Uri.EscapeDataString itself
		// throws on null.
		AuthParameters = "username=" + System.Uri.EscapeDataString(user ?? "") + "&token=" + System.Uri.EscapeDataString(token ?? "");
	}
}

public class FriendInfo
{
	public string Name { get; internal set; }
	public bool IsOnline { get; internal set; }
	public string Room { get; internal set; }
	public bool IsInRoom { get { return IsOnline && !string.IsNullOrEmpty(Room); } }

	public override string ToString()
	{
		return string.Format("{0} {1}{2}", Name, IsOnline ? "online" : "offline", IsInRoom ? " in room " + Room : "");
	}
}
