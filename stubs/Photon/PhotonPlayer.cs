// Stand-in for Photon PUN's PhotonPlayer, RoomInfo and Room (outside library, absent here): players and rooms of the in-process server.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string name;
	public readonly bool isLocal;
	public Hashtable customProperties = new Hashtable();
	internal Room room;

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		ID = actorID;
		this.name = name;
	}

	public bool isMasterClient { get { return room != null && room.Master == this; } }

	/// <summary>
	/// Properties merge into the local table at once and reach no other client; the change message
	/// is queued only while this player is in the current room.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		Merge(customProperties, propertiesToSet);
		if (room != null && room == PhotonNetwork.room)
			PhotonNetwork.Later("OnPhotonPlayerPropertiesChanged", this);
	}

	internal static void Merge(Hashtable into, Hashtable from)
	{
		if (from == null) return;
		foreach (var pair in from)
		{
			if (pair.Value == null) into.Remove(pair.Key);
			else into[pair.Key] = pair.Value;
		}
	}

	public override string ToString()
	{
		return string.Format("#{0:00} '{1}'", ID, name);
	}
}

public class RoomInfo
{
	public string name { get; internal set; }
	public int maxPlayers;
	public bool open = true;
	public bool visible = true;
	public Hashtable customProperties = new Hashtable();
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

	public int playerCount { get { return players.Count; } }
}

public class Room : RoomInfo
{
	internal int nextActorID = 1;

	internal Room(string roomName, int maxPlayers, bool isVisible, bool isOpen)
	{
		name = roomName;
		this.maxPlayers = maxPlayers;
		visible = isVisible;
		open = isOpen;
	}

	internal bool CanJoin { get { return open && (maxPlayers <= 0 || players.Count < maxPlayers); } }

	internal PhotonPlayer Master
	{
		get
		{
			PhotonPlayer master = null;
			foreach (var p in players)
				if (master == null || p.ID < master.ID) master = p;
			return master;
		}
	}

	internal void Add(PhotonPlayer player, int id)
	{
		player.ID = id;
		player.room = this;
		players.Add(player);
		players.Sort((a, b) => a.ID.CompareTo(b.ID));
	}

	internal void Remove(PhotonPlayer player)
	{
		players.Remove(player);
		player.room = null;
		if (players.Count == 0) PhotonNetwork.rooms.Remove(this);
	}

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		PhotonPlayer.Merge(customProperties, propertiesToSet);
		if (this == PhotonNetwork.room)
			PhotonNetwork.Later("OnPhotonCustomRoomPropertiesChanged");
	}

	public override string ToString()
	{
		return string.Format("Room: '{0}' {1}/{2} players", name, playerCount, maxPlayers);
	}
}
