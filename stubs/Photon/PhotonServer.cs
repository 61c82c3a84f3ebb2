// Stand-in-only host API of the in-process Photon server (no such class in PUN): lets the example or a test act as the other clients.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonServer
{
	public static IList<Room> Rooms { get { return PhotonNetwork.rooms.AsReadOnly(); } }

	// Connect attempts fail with OnFailedToConnectToPhoton(cause) while set.
	public static DisconnectCause? ConnectFailure { get { return PhotonNetwork.connectFailure; } set { PhotonNetwork.connectFailure = value; } }

	// Connect attempts with custom authentication get OnCustomAuthenticationFailed(message) while set.
	public static string AuthFailure { get { return PhotonNetwork.authFailure; } set { PhotonNetwork.authFailure = value; } }

	public static Room CreateRemoteRoom(string name, int maxPlayers, Hashtable props = null)
	{
		var room = new Room(name, maxPlayers, true, true);
		PhotonPlayer.Merge(room.customProperties, props);
		PhotonNetwork.rooms.Add(room);
		return room;
	}

	// Another client joins (room null: the local client's room). Null when the room is missing, closed or full.
	public static PhotonPlayer AddRemotePlayer(string name, Hashtable props = null, Room room = null)
	{
		room = room ?? PhotonNetwork.room;
		if (room == null || !room.CanJoin) return null;
		var p = new PhotonPlayer(false, room.nextActorID++, name);
		PhotonPlayer.Merge(p.customProperties, props);
		PhotonNetwork.Later(() =>
		{
			if (!room.CanJoin) return;
			room.Add(p, p.ID);
			if (room == PhotonNetwork.room) PhotonNetwork.Broadcast("OnPhotonPlayerConnected", p);
		});
		return p;
	}

	public static void SetRemotePlayerProperties(PhotonPlayer player, Hashtable props)
	{
		PhotonNetwork.Later(() =>
		{
			PhotonPlayer.Merge(player.customProperties, props);
			if (player.room != null && player.room == PhotonNetwork.room) PhotonNetwork.Broadcast("OnPhotonPlayerPropertiesChanged", player);
		});
	}

	public static void RemoveRemotePlayer(PhotonPlayer player)
	{
		PhotonNetwork.Later(() =>
		{
			Room room = player.room;
			if (room == null) return;
			bool wasMaster = player.isMasterClient;
			room.Remove(player);
			if (room != PhotonNetwork.room) return;
			PhotonNetwork.Broadcast("OnPhotonPlayerDisconnected", player);
			if (wasMaster && room.Master != null) PhotonNetwork.Broadcast("OnMasterClientSwitched", room.Master);
		});
	}

	// A user online outside any room, for FindFriends (players in rooms count as online there).
	public static void SetUserOnline(string name, bool online)
	{
		if (online) PhotonNetwork.onlineUsers.Add(name); else PhotonNetwork.onlineUsers.Remove(name);
	}

	// The server drops the connection: OnConnectionFail(cause), then OnDisconnectedFromPhoton.
	public static void DropConnection(DisconnectCause cause)
	{
		PhotonNetwork.DropConnection(cause);
	}

	// A remote player's PhotonNetwork.Instantiate as it arrives here: a copy from NetworkingPeer.PrefabCache owned by that player.
	public static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data = null)
	{
		return PhotonNetwork.Spawn(NetworkingPeer.PrefabCache, prefabName, position, rotation, data, owner);
	}

	// A remote owner's OnPhotonSerializeView data, read by the local copy on a later frame.
	public static void Serialize(PhotonView view, params object[] data)
	{
		PhotonNetwork.Later(() => { if (view != null) view.Serialize(false, data, view.owner); });
	}

	// What the local view last wrote in OnPhotonSerializeView (sent to the remote copies).
	public static object[] LastSerialized(PhotonView view)
	{
		return view.lastSent;
	}

	// A remote client's RPC on a view, run here on a later frame.
	public static void RPC(PhotonView view, string methodName, PhotonPlayer sender, params object[] args)
	{
		PhotonNetwork.Later(() => { if (view != null) view.ExecuteRpc(methodName, sender, args); });
	}
}
