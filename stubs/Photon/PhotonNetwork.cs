// Stand-in for Photon PUN's PhotonNetwork and NetworkingPeer (outside library, absent here): the client of an in-process game server.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public class NetworkingPeer
{
	public PeerState State = PeerState.PeerCreated;
	public bool loadingLevelAndPausedNetwork;

	public static Dictionary<string, GameObject> PrefabCache { get { return PhotonNetwork.peerPrefabCache; } }

	public int ServerTimeInMilliSeconds { get { return (int)(PhotonNetwork.time * 1000.0); } }
}

public static class PhotonNetwork
{
	public static NetworkingPeer networkingPeer;
	public static Dictionary<string, GameObject> PrefabCache;
	internal static Dictionary<string, GameObject> peerPrefabCache;
	public static AuthenticationValues AuthValues;
	public static bool isMessageQueueRunning;
	public static List<FriendInfo> Friends;
	public static PhotonPlayer player;
	public static Room room { get; private set; }

	internal static List<Room> rooms;
	internal static HashSet<string> onlineUsers;
	internal static DisconnectCause? connectFailure;
	internal static string authFailure;
	static HashSet<int> allocatedViewIDs;
	static int lastViewSubID, session;
	static bool offline;
	static float nextSerialize;
	static List<KeyValuePair<int, Action>> queue;
	static PhotonHandler handler;

	static PhotonNetwork()
	{
		Init();
		Engine.Resetting += Init;
	}

	static void Init()
	{
		networkingPeer = new NetworkingPeer();
		PrefabCache = new Dictionary<string, GameObject>();
		peerPrefabCache = new Dictionary<string, GameObject>();
		AuthValues = null;
		isMessageQueueRunning = true;
		Friends = new List<FriendInfo>();
		player = new PhotonPlayer(true, 1, "");
		room = null;
		rooms = new List<Room>();
		onlineUsers = new HashSet<string>();
		connectFailure = null;
		authFailure = null;
		allocatedViewIDs = new HashSet<int>();
		lastViewSubID = session = 0;
		offline = false;
		nextSerialize = 0f;
		queue = new List<KeyValuePair<int, Action>>();
		handler = null;
	}

	static PeerState State { get { return networkingPeer.State; } set { networkingPeer.State = value; } }

	public static string playerName { get { return player.name; } set { player.name = value; } }

	/// <summary>
	/// While connected online this gives a fixed text, not a real server address as in PUN.
	/// </summary>
	public static string ServerAddress { get { return connected && !offline ? "in-process" : string.Empty; } }

	/// <summary>
	/// Local unscaled time since startup here, not a clock synced with a server as in PUN.
	/// </summary>
	public static double time { get { return Time.realtimeSinceStartup; } }

	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			if (value == offline) return;
			if (value && connected) { Debug.LogError("PhotonNetwork: can't start offline mode while connected."); return; }
			offline = value;
			room = null;
			State = value ? PeerState.ConnectedToMaster : PeerState.Disconnected;
			if (value) Later("OnConnectedToMaster");
		}
	}

	public static ConnectionState connectionState
	{
		get
		{
			if (offline) return ConnectionState.Connected;
			switch (State)
			{
				case PeerState.Uninitialized:
				case PeerState.PeerCreated:
				case PeerState.Disconnected: return ConnectionState.Disconnected;
				case PeerState.Connecting: return ConnectionState.Connecting;
				case PeerState.Disconnecting: return ConnectionState.Disconnecting;
				default: return ConnectionState.Connected;
			}
		}
	}

	public static bool connected { get { return connectionState == ConnectionState.Connected; } }

	public static bool insideLobby { get { return !offline && State == PeerState.JoinedLobby; } }

	public static bool isMasterClient { get { return offline || player.isMasterClient; } }

	public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.ToArray(); } }

	public static PhotonPlayer[] otherPlayers { get { return room == null ? new PhotonPlayer[0] : room.players.Where(p => p != player).ToArray(); } }

	/// <summary>
	/// Always 0 in this stub; PUN returns the measured round-trip time to the server.
	/// </summary>
	public static int GetPing() { return 0; }

	/// <summary>
	/// Does nothing in this stub; in PUN this asks the server for its time.
	/// </summary>
	public static void FetchServerTimestamp() { }

	/// <summary>
	/// No settings file or network is used and the game version is ignored: the attempt resolves on
	/// a later frame and fails only when connectFailure is set, or when authFailure is set with a
	/// custom authentication type.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (offline || connectionState != ConnectionState.Disconnected)
		{
			Debug.LogWarning("PhotonNetwork: ConnectUsingSettings ignored in state " + State + (offline ? " (offline mode)" : ""));
			return false;
		}
		State = PeerState.Connecting;
		int s = ++session;
		Later(() =>
		{
			if (s != session) return;
			if (connectFailure != null) { State = PeerState.Disconnected; Broadcast("OnFailedToConnectToPhoton", connectFailure.Value); return; }
			Broadcast("OnConnectedToPhoton");
			if (authFailure != null && AuthValues != null && AuthValues.AuthType != CustomAuthenticationType.None)
			{
				State = PeerState.Disconnected;
				Broadcast("OnCustomAuthenticationFailed", authFailure);
				return;
			}
			ReachMaster();
		});
		return true;
	}

	static void ReachMaster()
	{
		State = PeerState.JoinedLobby;
		Broadcast("OnJoinedLobby");
	}

	public static void Disconnect()
	{
		if (offline)
		{
			offlineMode = false;
			Later("OnDisconnectedFromPhoton");
			return;
		}
		if (connectionState == ConnectionState.Disconnected) return;
		LeaveServerRoom();
		State = PeerState.Disconnecting;
		int s = ++session;
		Later(() =>
		{
			if (s == session) State = PeerState.Disconnected;
			Broadcast("OnDisconnectedFromPhoton");
		});
	}

	internal static void DropConnection(DisconnectCause cause)
	{
		if (offline || connectionState == ConnectionState.Disconnected) return;
		LeaveServerRoom();
		State = PeerState.Disconnected;
		++session;
		Later(() => { Broadcast("OnConnectionFail", cause); Broadcast("OnDisconnectedFromPhoton"); });
	}

	static void LeaveServerRoom()
	{
		if (room != null) room.Remove(player);
		room = null;
	}

	static bool CanEnterRoom(string what)
	{
		if (room == null && (offline || State == PeerState.ConnectedToMaster || State == PeerState.JoinedLobby)) return true;
		Debug.LogError("PhotonNetwork: " + what + " needs a connection to the master server, outside any room (state " + State + ").");
		return false;
	}

	static void EnterRoom(Room r, bool created)
	{
		r.Add(player, r.nextActorID++);
		room = r;
		if (!offline) State = PeerState.Joined;
		if (created) Broadcast("OnCreatedRoom");
		Broadcast("OnJoinedRoom");
	}

	static void RoomOperation(Action onServer)
	{
		if (!offline) State = PeerState.Joining;
		int s = session;
		Later(() => { if (s == session && room == null) onServer(); });
	}

	static void Refused(string message)
	{
		if (!offline) State = PeerState.JoinedLobby;
		Broadcast(message);
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		if (!CanEnterRoom("CreateRoom")) return false;
		RoomOperation(() =>
		{
			string n = roomName ?? Guid.NewGuid().ToString();
			if (offline) EnterRoom(new Room(n, maxPlayers, isVisible, isOpen), true);
			else if (rooms.Any(r => r.name == n)) Refused("OnPhotonCreateRoomFailed");
			else
			{
				var r = new Room(n, maxPlayers, isVisible, isOpen);
				rooms.Add(r);
				EnterRoom(r, true);
			}
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!CanEnterRoom("JoinRoom")) return false;
		RoomOperation(() =>
		{
			if (offline) { EnterRoom(new Room(roomName, 0, true, true), false); return; }
			Room r = rooms.FirstOrDefault(x => x.name == roomName);
			if (r != null && r.CanJoin) EnterRoom(r, false);
			else Refused("OnPhotonJoinRoomFailed");
		});
		return true;
	}

	public static bool JoinRandomRoom()
	{
		if (!CanEnterRoom("JoinRandomRoom")) return false;
		RoomOperation(() =>
		{
			if (offline) { EnterRoom(new Room("offline room", 0, true, true), false); return; }
			Room r = rooms.FirstOrDefault(x => x.visible && x.CanJoin);
			if (r != null) EnterRoom(r, false);
			else Refused("OnPhotonRandomJoinFailed");
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (room == null) { Debug.LogError("PhotonNetwork: LeaveRoom outside a room."); return false; }
		LeaveServerRoom();
		if (offline) { Later("OnLeftRoom"); return true; }
		State = PeerState.Leaving;
		int s = session;
		Later(() =>
		{
			if (s != session) return;
			State = PeerState.ConnectedToMaster;
			Broadcast("OnLeftRoom");
			Later(() => { if (s == session && State == PeerState.ConnectedToMaster) ReachMaster(); });
		});
		return true;
	}

	public static void SetPlayerCustomProperties(Hashtable customProperties)
	{
		player.SetCustomProperties(customProperties);
	}

	/// <summary>
	/// Answers a frame later from the in-process rooms and onlineUsers instead of asking a server.
	/// </summary>
	public static bool FindFriends(string[] friendsToFind)
	{
		if (offline || !connected || room != null) return false;
		Later(() =>
		{
			Friends = friendsToFind.Select(n =>
			{
				Room r = rooms.FirstOrDefault(x => x.players.Any(p => p.name == n && p != player));
				return new FriendInfo { Name = n, Room = r == null ? null : r.name, IsOnline = r != null || onlineUsers.Contains(n) };
			}).ToList();
			Broadcast("OnUpdatedFriendList");
		});
		return true;
	}

	public static void LoadLevel(string levelName)
	{
		Application.LoadLevel(levelName);
	}

	public static int AllocateViewID()
	{
		return AllocateViewID(player.ID);
	}

	internal static int AllocateViewID(int actorID)
	{
		int id;
		do id = actorID * 1000 + (++lastViewSubID % 1000); while (id % 1000 == 0 || allocatedViewIDs.Contains(id));
		allocatedViewIDs.Add(id);
		return id;
	}

	public static void UnAllocateViewID(int viewID)
	{
		allocatedViewIDs.Remove(viewID);
	}

	/// <summary>
	/// The group argument is ignored, and no other client hears of the object as it would in PUN.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data = null)
	{
		if (!connected) { Debug.LogError("PhotonNetwork: Instantiate needs a connection."); return null; }
		return Spawn(PrefabCache, prefabName, position, rotation, data, player);
	}

	internal static GameObject Spawn(Dictionary<string, GameObject> cache, string prefabName, Vector3 position, Quaternion rotation, object[] data, PhotonPlayer owner)
	{
		GameObject prefab;
		if (!cache.TryGetValue(prefabName, out prefab)) prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null) { Debug.LogError("PhotonNetwork: no prefab named " + prefabName + " in PrefabCache or Resources."); return null; }
		var go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
		int instantiationId = 0;
		foreach (var view in go.GetComponentsInChildren<PhotonView>(true))
		{
			view.viewID = AllocateViewID(owner.ID);
			view.ownerId = owner.ID;
			if (instantiationId == 0) instantiationId = view.viewID;
			view.instantiationId = instantiationId;
			view.instantiationData = data;
		}
		return go;
	}

	/// <summary>
	/// Only destroys the object here and frees its view IDs; no other client is told, unlike PUN.
	/// </summary>
	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null) return;
		var views = targetGo.GetComponentsInChildren<PhotonView>(true);
		if (!isMasterClient && views.Any(v => !v.isMine)) { Debug.LogError("PhotonNetwork: can't destroy " + targetGo.name + ", it is not ours."); return; }
		foreach (var v in views) allocatedViewIDs.Remove(v.viewID);
		UnityEngine.Object.Destroy(targetGo);
	}

	// The server's answers: run on a later frame, held while the message queue is paused.
	internal static void Later(Action action)
	{
		if (handler == null)
		{
			var go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
	}

	internal static void Later(string message, params object[] args)
	{
		Later(() => Broadcast(message, args));
	}

	internal static void Broadcast(string message, params object[] args)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			if (go == null) continue;
			if (args.Length == 0) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(message, args[0], SendMessageOptions.DontRequireReceiver);
		}
	}

	internal static void Tick(PhotonHandler from)
	{
		if (from != handler) { UnityEngine.Object.Destroy(from.gameObject); return; }
		while (isMessageQueueRunning && queue.Count > 0 && queue[0].Key < Time.frameCount)
		{
			var action = queue[0].Value;
			queue.RemoveAt(0);
			action();
		}
		if (!isMessageQueueRunning || room == null || offline || Time.realtimeSinceStartup < nextSerialize) return;
		nextSerialize = Time.realtimeSinceStartup + 0.1f;
		foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)))
			if (view != null && view.viewID != 0 && view.isMine && view.synchronization != ViewSynchronization.Off)
				view.Serialize(true, null, player);
	}
}

internal class PhotonHandler : MonoBehaviour
{
	void Update()
	{
		PhotonNetwork.Tick(this);
	}
}
