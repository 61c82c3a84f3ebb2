/*
 * Manages the Photon connection, lobby, room and per-player state for online play as one Unity
 * component. Requests that need a connection go through LobbyCall or RoomCall. If Photon is
 * connected, the action runs at once. Otherwise it is queued in oLobbyAction or oRoomAction and
 * doConnect starts a connection, and the OnJoinedLobby and OnJoinedRoom callbacks later drain
 * those queues. Player state is shared with other clients through player custom properties under
 * "PC-" keys. Each remote player in a room gets a cached plane and a networked copy in the static
 * PlayerCache, which is built and cleared as players come and go.
 */
using ExitGames.Client.Photon;
using Facebook;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Online : MonoBehaviour
{
    // 类属性
    public float timeout = 60f;
    /// <summary>
    /// Gates every OnlineDebug.Log call.
    /// </summary>
    public bool DebogLog;
    public string version = "1.0";
    /// <summary>
    /// Created once in Awake from timeout, so changing timeout after Awake does not affect it.
    /// </summary>
    public static OnlineTimeout Timeout;
    /// <summary>
    /// Chosen by Login from the Facebook login state, and dropped to Free when custom
    /// authentication fails. It decides how doConnect authenticates and whether a random join tries
    /// friends' rooms first.
    /// </summary>
    private Online.OnlineMode loginMode = Online.OnlineMode.FB;
    /// <summary>
    /// Copied to PhotonNetwork.offlineMode on each Login.
    /// </summary>
    public bool offlineMode = true;
    public int maxPlayers = 4;
    /// <summary>
    /// Parent of all cached player planes, kept across scene loads.
    /// </summary>
    private GameObject online;
    /// <summary>
    /// Actions waiting for the lobby. They are combined while not connected and run once by
    /// callLobbyAction.
    /// </summary>
    private System.Action oLobbyAction;
    /// <summary>
    /// Actions waiting for a room. They are combined while not connected and run once by
    /// callRoomAction from OnJoinedRoom.
    /// </summary>
    private System.Action oRoomAction;
    /// <summary>
    /// Set by Logout so the following disconnect callback shows no connection-failed alert.
    /// </summary>
    private bool logouting;
    /// <summary>
    /// Set by the failure callbacks so the disconnect that follows does not show a second alert.
    /// </summary>
    private bool disconnecting;
    /// <summary>
    /// One-second loop started in OnJoinedRoom and closed in OnLeftRoom.
    /// </summary>
    private ICT Heartbeat;
    /// <summary>
    /// Friends' room names still to try. It is null when a specific room was requested, which makes
    /// a join failure alert at once.
    /// </summary>
    private Queue<string> rooms;
    [HideInInspector]
    public bool IsGaming;
    [HideInInspector]
    public bool IsWin;
    [HideInInspector]
    public int Reward;
    private ICT loadingTimer;
    /// <summary>
    /// Set by loadingTimer after 30 seconds so the level starts even if some players never report
    /// Loaded.
    /// </summary>
    private bool forceLoad;
    /// <summary>
    /// Maps Facebook uid to name and is filled by FindFriends. IsFriends looks players up by their
    /// Photon name, which doConnect sets to the Facebook user id in FB mode.
    /// </summary>
    private Dictionary<string, string> Friends = new Dictionary<string, string>();
    /// <summary>
    /// Keyed by the player's ID as a string.
    /// </summary>
    public static Dictionary<string, Online.OnlinePlayer> PlayerCache = new Dictionary<string, Online.OnlinePlayer>();

    // 类方法
    public static Online Singleton
    {
        get;
        set;
    }

    /// <summary>
    /// Keeps the first instance as Singleton. Later instances destroy only this component, not
    /// their game object, and skip the setup below.
    /// </summary>
    private void Awake()
    {
        if (Online.Singleton == null)
        {
            Online.Singleton = this;
        }
        else
        {
            UnityEngine.Object.Destroy(this);
            return;
        }
        this.online = new GameObject("Online-PlayerCache");
        UnityEngine.Object.DontDestroyOnLoad(this.online);
        Online.Timeout = new OnlineTimeout(this.timeout);
    }

    /// <summary>
    /// Returns true when connected, null while connecting, and false in every other state.
    /// doConnect starts a connection only on false, so a call made while connecting just queues its
    /// action and waits for the connection already under way.
    /// </summary>
    public bool? IsOK
    {
        get
        {
            if (PhotonNetwork.connectionState == ConnectionState.Connected)
            {
                return new bool?(true);
            }
            if (PhotonNetwork.connectionState == ConnectionState.Connecting)
            {
                return null;
            }
            return new bool?(false);
        }
    }

    /// <summary>
    /// Stored in prefs with "Player" as the default. The setter also publishes the value as
    /// PC-ShareName.
    /// </summary>
    public string FreeName
    {
        get
        {
            return xDataPrefs.Get<string>("Online", "FreeName", "Player");
        }
        set
        {
            xDataPrefs.Set("Online", "FreeName", value);
            this.SetPlayerCustomProperties("PC-ShareName", value);
        }
    }

    public string FBName
    {
        get
        {
            return FacebookInitialize.UserName;
        }
    }

    /// <summary>
    /// Runs each queued lobby action once, in order. An exception in one is logged and the rest
    /// still run. Each callback is removed as it runs, and the queue is set to null at the end, so
    /// actions added during the run are dropped too. onConnect then hides the connect indicator if
    /// no room actions remain.
    /// </summary>
    private void callLobbyAction()
    {
        if (this.oLobbyAction != null)
        {
            try
            {
                OnlineDebug.Log("Call lobby action.");
                Delegate[] invocationList = this.oLobbyAction.GetInvocationList();
                foreach (Delegate callback in invocationList)
                {
                    try
                    {
                        ((System.Action)callback)();
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                    finally
                    {
                        this.oLobbyAction -= ((System.Action)callback);
                    }
                }
            }
            catch
            {

            }
            finally
            {
                this.oLobbyAction = null;
            }
        }
        this.onConnect();
    }

    /// <summary>
    /// Same drain as callLobbyAction, applied to the room queue.
    /// </summary>
    private void callRoomAction()
    {
        if (this.oRoomAction != null)
        {
            try
            {
                OnlineDebug.Log("Call room action.");
                Delegate[] invocationList = this.oRoomAction.GetInvocationList();
                foreach (Delegate callback in invocationList)
                {
                    try
                    {
                        ((System.Action)callback)();
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                    finally
                    {
                        this.oRoomAction -= ((System.Action)callback);
                    }
                }
            }
            catch
            {

            }
            finally
            {
                this.oRoomAction = null;
            }
        }
        this.onConnect();
    }

    /// <summary>
    /// When connected, both actions run immediately, lobby first. Otherwise they are appended to
    /// their queues and doConnect is asked to connect. A queued room action waits for OnJoinedRoom,
    /// not just for the connection.
    /// </summary>
    private void OnlineCall(System.Action lobbyAction = null, System.Action roomAction = null)
    {
        bool? isOK = this.IsOK;
        if (isOK == true)
        {
            if (lobbyAction != null)
            {
                lobbyAction();
            }
            if (roomAction != null)
            {
                roomAction();
            }
        }
        else
        {
            if (lobbyAction != null)
            {
                this.oLobbyAction = (Action)Delegate.Combine(this.oLobbyAction, lobbyAction);
            }
            if (roomAction != null)
            {
                this.oRoomAction = (Action)Delegate.Combine(this.oRoomAction, roomAction);
            }
            this.doConnect();
        }
    }

    /// <summary>
    /// A null action is replaced by an empty one so the lobby queue is not empty. That keeps
    /// onConnect from hiding the connect indicator before the lobby is joined.
    /// </summary>
    private void LobbyCall(System.Action lobbyAction = null)
    {
        if (lobbyAction == null)
        {
            lobbyAction = delegate ()
            {
            };
        }
        this.OnlineCall(lobbyAction, null);
    }

    /// <summary>
    /// Same substitution as LobbyCall, so the indicator stays up until a room is joined.
    /// </summary>
    private void RoomCall(System.Action roomAction = null)
    {
        if (roomAction == null)
        {
            roomAction = delegate ()
            {
            };
        }
        this.OnlineCall(null, roomAction);
    }

    /// <summary>
    /// Hides the connect indicator only once both queues are empty.
    /// </summary>
    private void onConnect()
    {
        if (this.oLobbyAction == null && this.oRoomAction == null)
        {
            UIActivityIndicator.Hide(UIActivityIndicatorTag.OnlineConnect);
        }
    }

    /// <summary>
    /// Drops all pending actions so a failed connection does not run them on a later connect.
    /// </summary>
    private void failConnect()
    {
        this.oLobbyAction = null;
        this.oRoomAction = null;
        this.onConnect();
    }

    /// <summary>
    /// Acts only when IsOK is false, so repeated calls while connecting do not open a second
    /// connection.
    /// </summary>
    private void doConnect()
    {
        bool? isOK = this.IsOK;
        if (isOK == false)
        {
            UIActivityIndicator.Show(UIActivityIndicatorTag.OnlineConnect, 0);

            string playerName;
            if (loginMode == Online.OnlineMode.FB)
            {
                OnlineDebug.Log("FB Mode");
                // FB mode uses Photon's Facebook custom authentication with the access token, and
                // the Facebook user id becomes the Photon player name.
                PhotonNetwork.AuthValues = new AuthenticationValues
                {
                    AuthType = CustomAuthenticationType.Facebook
                };
                PhotonNetwork.AuthValues.SetAuthParameters(string.Empty, FacebookInitialize.AccessToken);
                PhotonNetwork.playerName = FacebookInitialize.UserId;
                playerName = this.FBName;
            }
            else
            {
                OnlineDebug.Log("Free Mode");
                // Free mode clears authentication and uses the device's unique identifier as the
                // Photon name, with FreeName shown to others.
                PhotonNetwork.AuthValues = null;
                PhotonNetwork.playerName = SystemInfo.deviceUniqueIdentifier;
                playerName = this.FreeName;
            }

            // The share name is published before connecting so it is already set when the player
            // appears to others.
            this.SetPlayerCustomProperties("PC-ShareName", playerName);
            // A peer still in Disconnecting is marked Disconnected before ConnectUsingSettings is
            // called.
            if (PhotonNetwork.networkingPeer.State == PeerState.Disconnecting)
            {
                PhotonNetwork.networkingPeer.State = PeerState.Disconnected;
            }
            PhotonNetwork.ConnectUsingSettings(this.version);
        }
    }

    /// <summary>
    /// Clears both queues, picks the mode from the current Facebook login, applies offlineMode,
    /// then connects through LobbyCall.
    /// </summary>
    public void Login(System.Action action = null)
    {
        this.oLobbyAction = null;
        this.oRoomAction = null;
        this.loginMode = FacebookInitialize.IsLoggedIn ? Online.OnlineMode.FB : Online.OnlineMode.Free;
        PhotonNetwork.offlineMode = this.offlineMode;
        this.LobbyCall(action);
    }

    /// <summary>
    /// Clears the queues so nothing left over runs on the next connection.
    /// </summary>
    public void Logout()
    {
        this.logouting = true;
        this.oLobbyAction = null;
        this.oRoomAction = null;
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Photon callback. Marks the player Idle, runs the queued lobby actions, then FindFriends,
    /// which runs at once because the client is now connected.
    /// </summary>
    public void OnJoinedLobby()
    {
        this.SetPlayerCustomProperties("PC-PlayerState", PlayerState.Idle);
        this.callLobbyAction();
        this.FindFriends();
    }

    public void OnConnectedToPhoton()
    {
        OnlineDebug.Log("ConnectedToPhoton: " + PhotonNetwork.ServerAddress);
    }

    /// <summary>
    /// Shows the alert only if this disconnect comes neither from Logout nor after a failure
    /// callback. Both flags are reset afterwards.
    /// </summary>
    public void OnDisconnectedFromPhoton()
    {
        this.OnLeftRoom();
        OnlineDebug.Log("DisconnectedFromPhoton");
        UIActivityIndicator.Kill();
        if (this.logouting)
        {
            this.logouting = false;
        }
        else
        {
            if (!this.disconnecting)
            {
                UIAlert.Show(string.Format("{0}", Localization.Localize("ConnectFail")));
            }
        }
        this.disconnecting = false;
    }

    /// <summary>
    /// Setting disconnecting suppresses the alert in the disconnect callback. failConnect drops
    /// queued actions so they do not run on a later connect.
    /// </summary>
    public void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        this.OnLeftRoom();
        this.disconnecting = true;
        OnlineDebug.Log(cause);
        UIAlert.Show(string.Format("{0}\n{1}", Localization.Localize("ConnectFail"), cause.ToString()));
        this.failConnect();
    }

    /// <summary>
    /// Unlike OnFailedToConnectToPhoton, this keeps the queued actions. Closing the alert returns
    /// to MainUI unless that level is already loaded.
    /// </summary>
    public void OnConnectionFail(DisconnectCause cause)
    {
        this.OnLeftRoom();
        this.disconnecting = true;
        OnlineDebug.Log(cause);
        UIAlert.Show(string.Format("{0}\n{1}", Localization.Localize("ConnectFail"), cause.ToString()), new UIAlertAction(delegate (int idx)
        {
            if (Application.loadedLevelName != "MainUI")
            {
                LoadingManager.LoadLevel("MainUI");
            }
        }));
    }

    /// <summary>
    /// Falls back to Free mode and reconnects with the device id. loginMode stays Free until the
    /// next Login.
    /// </summary>
    public void OnCustomAuthenticationFailed(string debugMessage)
    {
        OnlineDebug.Log(debugMessage);
        this.loginMode = Online.OnlineMode.Free;
        this.doConnect();
    }

    /// <summary>
    /// Sends one key per call and does nothing outside a room.
    /// </summary>
    public void SetRoomCustomProperties(object key, object value)
    {
        if (PhotonNetwork.room != null)
        {
            ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
            hashtable.Add(key, value);
            PhotonNetwork.room.SetCustomProperties(hashtable);
        }
    }

    /// <summary>
    /// Creates a room with a null name, visible and open, limited to maxPlayers.
    /// </summary>
    public void CreateRoom()
    {
        this.LobbyCall(delegate
        {
            UIActivityIndicator.Show(UIActivityIndicatorTag.OnlineCreateRoom, 0);
            PhotonNetwork.CreateRoom(null, true, true, this.maxPlayers);
        });
    }

    /// <summary>
    /// In FB mode, queues the room of every friend who is currently in a room, in the order
    /// RandomList returns them, and tries them one at a time before a random join. Free mode joins
    /// a random room directly.
    /// </summary>
    public void JoinRandomRoom()
    {
        this.LobbyCall(delegate
        {
            UIActivityIndicator.Show(UIActivityIndicatorTag.OnlineJoinRoom, 0);
            if (this.loginMode == Online.OnlineMode.FB)
            {
                this.rooms = new Queue<string>();
                PhotonNetwork.Friends.RandomList((FriendInfo arg) => arg.IsInRoom).ForEach(delegate (FriendInfo obj)
                {
                    this.rooms.Enqueue(obj.Room);
                });
                this.JoinRoom();
            }
            else
            {
                PhotonNetwork.JoinRandomRoom();
            }
        });
    }

    /// <summary>
    /// Tries the next friend room. With none left, it does a random join, and if that fails
    /// OnPhotonRandomJoinFailed creates a new room.
    /// </summary>
    private void JoinRoom()
    {
        if (this.rooms.Count > 0)
        {
            PhotonNetwork.JoinRoom(this.rooms.Dequeue());
        }
        else
        {
            PhotonNetwork.JoinRandomRoom();
        }
    }

    /// <summary>
    /// Sets rooms to null so a failure here shows an alert instead of trying friend rooms.
    /// </summary>
    public void JoinRoom(string roomName)
    {
        this.LobbyCall(delegate
        {
            UIActivityIndicator.Show(UIActivityIndicatorTag.OnlineJoinRoom, 0);
            this.rooms = null;
            PhotonNetwork.JoinRoom(roomName);
        });
    }

    public void LeaveRoom()
    {
        if (PhotonNetwork.room != null)
        {
            PhotonNetwork.LeaveRoom();
        }
    }

    /// <summary>
    /// No random room could be joined, so a new room is created and the join indicator is swapped
    /// for the create indicator.
    /// </summary>
    public void OnPhotonRandomJoinFailed()
    {
        this.CreateRoom();
        UIActivityIndicator.Hide(UIActivityIndicatorTag.OnlineJoinRoom);
    }

    public void OnCreatedRoom()
    {
        UIActivityIndicator.Hide(UIActivityIndicatorTag.OnlineCreateRoom);
    }

    public void OnPhotonCreateRoomFailed()
    {
        UIAlert.Show("OL-JoinRoomFailed");
        UIActivityIndicator.Hide(UIActivityIndicatorTag.OnlineCreateRoom);
        UIActivityIndicator.Kill();
    }

    public void OnJoinedRoom()
    {
        UIActivityIndicator.Hide(UIActivityIndicatorTag.OnlineJoinRoom);
        UIActivityIndicator.Hide(UIActivityIndicatorTag.OnlineCreateRoom);
        // Every second, publishes PhotonNetwork.time as PC-PlayerHeart and marks a cached player
        // lost when that player's last heartbeat is over 20 seconds old. For example, at time
        // 100.0 a heart of 79.5 gives 20.5, so the player is lost. The local player's own entry is
        // refreshed by the same publish.
        this.Heartbeat = InitCoroutine.Timer(1f, delegate
        {
            this.RoomCall(delegate
            {
                this.SetPlayerCustomProperties("PC-PlayerHeart", PhotonNetwork.time);
                foreach (KeyValuePair<string, Online.OnlinePlayer> current in Online.PlayerCache)
                {
                    current.Value.IsLost = (PhotonNetwork.time - current.Value.player.Heart() > 20.0);
                }
            });
        }, ICTType.Loop, true);
        this.Heartbeat.Start();
        // Runs the actions that were waiting for a room.
        this.callRoomAction();
        UIActivityIndicator.Kill();
    }

    /// <summary>
    /// While friend rooms remain, a failed join moves on to the next one. Otherwise it alerts and
    /// clears the indicators.
    /// </summary>
    public void OnPhotonJoinRoomFailed()
    {
        if (this.rooms != null && this.rooms.Count > 0)
        {
            this.JoinRoom();
        }
        else
        {
            UIAlert.Show("OL-JoinRoomFailed");
            UIActivityIndicator.Hide(UIActivityIndicatorTag.OnlineJoinRoom);
            UIActivityIndicator.Kill();
        }
    }

    /// <summary>
    /// Also called from every disconnect and failure callback. It stops the heartbeat, empties the
    /// player cache and ends gaming.
    /// </summary>
    public void OnLeftRoom()
    {
        if (this.Heartbeat != null)
        {
            this.Heartbeat.Close();
        }
        this.RemoveAllPlayer();
        this.IsGaming = false;
    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        OnlineDebug.Log("Players in room: " + PhotonNetwork.room.playerCount);
        this.AddPlayer(newPlayer);
    }

    /// <summary>
    /// Broadcasts OnRoomPlayerChanged with false. The true case comes from
    /// OnPhotonPlayerPropertiesChanged when a player reaches Waiting.
    /// </summary>
    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        OnlineDebug.Log("Players in room: " + PhotonNetwork.room.playerCount);
        this.RemovePlayer(otherPlayer);
        Messenger.Broadcast<PhotonPlayer, bool>("OnRoomPlayerChanged", otherPlayer, false);
    }

    /// <summary>
    /// Publishes Waiting, which other clients pick up in OnPhotonPlayerPropertiesChanged.
    /// </summary>
    public void InRoom()
    {
        this.RoomCall(delegate
        {
            this.SetPlayerCustomProperties("PC-PlayerState", PlayerState.Waiting);
        });
    }

    /// <summary>
    /// The master client closes and hides the room so no one joins mid-game. Setting IsGaming also
    /// freezes PlayerCache, because AddPlayer and RemovePlayer return early while it is true.
    /// </summary>
    public void Play(int price, int reward)
    {
        this.RoomCall(delegate
        {
            if (PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.room.open = false;
                PhotonNetwork.room.visible = false;
            }
            this.IsGaming = true;
            this.IsWin = false;
            this.Reward = reward;
            GamingController.Document.GoldCoins -= price;
            this.forceLoad = false;
            // After 30 seconds of waiting, forceLoad lets the level start regardless of other
            // players.
            this.loadingTimer = InitCoroutine.Timer(30f, delegate
            {
                OnlineDebug.Log("Force Load");
                this.forceLoad = true;
            }, ICTType.Idle, true);
            // The first callback decides when loading may finish. It requires every cached player
            // to be at Loaded or later, or marked lost, unless forceLoad is set. For example, one
            // player Loaded and one still Loading and not lost gives false until the 30-second
            // timer fires. The other callbacks publish Loading (starting the timer), Ready and
            // Alive, and the last one closes the timer.
            LoadingManager.LoadLevel("Gaming", delegate
            {
                bool allLoaded = true;
                foreach (KeyValuePair<string, Online.OnlinePlayer> current in Online.PlayerCache)
                {
                    // Relies on the PlayerState order, where every state after Loaded counts as
                    // loaded.
                    allLoaded &= (current.Value.player.PlayerState() >= PlayerState.Loaded || current.Value.IsLost);
                }
                return allLoaded || this.forceLoad;
            }, delegate
            {
                this.SetPlayerCustomProperties("PC-PlayerState", PlayerState.Loading);
                this.loadingTimer.Start();
            }, null, delegate
            {
                this.SetPlayerCustomProperties("PC-PlayerState", PlayerState.Ready);
            }, delegate
            {
                this.SetPlayerCustomProperties("PC-PlayerState", PlayerState.Alive);
                this.loadingTimer.Close();
            });
        });
    }

    /// <summary>
    /// Stops the heartbeat and marks this player Dead. The player wins unless some other player who
    /// is cached and not lost is still Alive. Players missing from the cache are ignored. For
    /// example, others A (Alive but lost) and B (Dead) give a win.
    /// </summary>
    public void Finish()
    {
        this.Heartbeat.Stop();
        Online.Singleton.SetPlayerCustomProperties("PC-PlayerState", PlayerState.Dead);
        this.IsWin = true;
        if (PhotonNetwork.otherPlayers.Length > 0)
        {
            for (int i = 0; i < PhotonNetwork.otherPlayers.Length; i++)
            {
                PhotonPlayer photonPlayer = PhotonNetwork.otherPlayers[i];
                string key = photonPlayer.ID.ToString();
                if (Online.PlayerCache.ContainsKey(key))
                {
                    if (Online.PlayerCache[key].IsLost)
                    {
                        continue;
                    }
                    if (photonPlayer.PlayerState() == PlayerState.Alive)
                    {
                        this.IsWin = false;
                        break;
                    }
                }
            }
        }
        if (this.IsWin)
        {
            PlayerDetails.OnlineWinTimes++;
        }
    }

    /// <summary>
    /// Broadcasts OnRoomPlayerChanged once per cached remote player, the first time that player's
    /// state is seen as Waiting. IsWaiting prevents repeats on later property changes.
    /// </summary>
    private void OnPhotonPlayerPropertiesChanged(PhotonPlayer player)
    {
        string key = player.ID.ToString();
        if (Online.PlayerCache.ContainsKey(key) && player.ID != PhotonNetwork.player.ID && 
            player.PlayerState() == PlayerState.Waiting && 
            !Online.PlayerCache[key].IsWaiting)
        {
            Online.PlayerCache[key].IsWaiting = true;
            Messenger.Broadcast<PhotonPlayer, bool>("OnRoomPlayerChanged", player, true);
        }
    }

    /// <summary>
    /// Sends a single key per call.
    /// </summary>
    public void SetPlayerCustomProperties(object key, object value)
    {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        hashtable.Add(key, value);
        PhotonNetwork.SetPlayerCustomProperties(hashtable);
    }

    /// <summary>
    /// Publishes the current plane model as JSON, which AddPlayer on other clients reads back, and
    /// the avatar as PNG bytes, or null when there is no image.
    /// </summary>
    public void SetPlayerGO()
    {
        this.SetPlayerCustomProperties("PC-PlayerGO", GamingController.PlaneHangarModel[GamingController.CurrentPlayUsingPlane].Jsonize());
        this.SetPlayerCustomProperties("PC-PlayerImage", (!(UIUserImage.Image != null)) ? null : ((Texture2D)UIUserImage.Image).EncodeToPNG());
    }

    /// <summary>
    /// Includes the local player as well as every other player.
    /// </summary>
    public void AddAllPlayer()
    {
        this.AddPlayer(PhotonNetwork.player);
        for (int i = 0; i < PhotonNetwork.otherPlayers.Length; i++)
        {
            this.AddPlayer(PhotonNetwork.otherPlayers[i]);
        }
    }

    /// <summary>
    /// Unlike RemovePlayer, this ignores IsGaming and the room check, destroying every cached plane
    /// before clearing all three caches.
    /// </summary>
    public void RemoveAllPlayer()
    {
        foreach (Online.OnlinePlayer current in Online.PlayerCache.Values)
        {
            Online.Singleton.DestroyPlayerGO(current.key);
        }
        Online.PlayerCache.Clear();
        PhotonNetwork.PrefabCache.Clear();
        NetworkingPeer.PrefabCache.Clear();
    }

    /// <summary>
    /// Adds the player first if missing, then returns a new copy of the cached plane. It returns
    /// null when the player could not be cached, for example outside a room, while gaming, or when
    /// the plane could not be created.
    /// </summary>
    public GameObject GetPlayerGO(PhotonPlayer player)
    {
        GameObject result = null;
        string key = player.ID.ToString();
        if (!Online.PlayerCache.ContainsKey(key))
        {
            this.AddPlayer(player);
        }
        if (Online.PlayerCache.ContainsKey(key))
        {
            result = (UnityEngine.Object.Instantiate(Online.PlayerCache[key].go) as GameObject);
        }
        return result;
    }

    /// <summary>
    /// Skipped outside a room or while gaming. Builds the plane from the player's PC-PlayerGO JSON
    /// and keeps it as a template under online. A second copy gets an OnlineCharacter observed by a
    /// PhotonView with unreliable sync. Any earlier entry for the same ID is removed first, so
    /// re-adding replaces it. The OnlinePlayer constructor then registers the copy in both prefab
    /// caches.
    /// </summary>
    private void AddPlayer(PhotonPlayer player)
    {
        if (PhotonNetwork.room == null || this.IsGaming)
        {
            return;
        }
        string key = player.ID.ToString();
        GameObject plane = GamingController.CreateOtherPlane(player.ID, player.GetPropertie<string>("PC-PlayerGO").Dejsonize());
        if (plane != null)
        {
            plane.SetActive(true);
            plane.name = string.Format("GO - [{0}]", key);
            plane.transform.parent = this.online.transform;
            GameObject prefab = UnityEngine.Object.Instantiate(plane) as GameObject;
            prefab.name = string.Format("GO2 - [{0}]", key);
            prefab.transform.parent = this.online.transform;
            OnlineCharacter character = prefab.AddComponent<OnlineCharacter>();
            PhotonView view = prefab.AddComponent<PhotonView>();
            view.observed = character;
            view.synchronization = ViewSynchronization.Unreliable;
            this.RemovePlayer(player);
            Online.PlayerCache.Add(key, new Online.OnlinePlayer(player, plane, prefab));
        }
    }

    /// <summary>
    /// Uses the same guard as AddPlayer, so players who leave during a game stay cached until
    /// OnLeftRoom.
    /// </summary>
    private void RemovePlayer(PhotonPlayer player)
    {
        if (PhotonNetwork.room == null || this.IsGaming)
        {
            return;
        }
        string key = player.ID.ToString();
        this.DestroyPlayerGO(key);
        Online.PlayerCache.Remove(key);
    }

    /// <summary>
    /// Destroys the cached plane and the networked copy held in both prefab caches, which the
    /// OnlinePlayer constructor filled under the same key. Clear then removes those cache entries.
    /// </summary>
    private void DestroyPlayerGO(string key)
    {
        if (Online.PlayerCache.ContainsKey(key))
        {
            UnityEngine.Object.DestroyImmediate(Online.PlayerCache[key].go);
            PhotonNetwork.Destroy(PhotonNetwork.PrefabCache[key]);
            UnityEngine.Object.DestroyImmediate(PhotonNetwork.PrefabCache[key]);
            UnityEngine.Object.DestroyImmediate(NetworkingPeer.PrefabCache[key]);
            Online.PlayerCache[key].Clear();
        }
    }

    public bool IsFriends(PhotonPlayer player)
    {
        return this.Friends.ContainsKey(player.name);
    }

    /// <summary>
    /// Runs only in the lobby, in FB mode and while logged in to Facebook. It rebuilds Friends from
    /// the Facebook friends who use the app and asks Photon for their status only when
    /// UIActivityIndicator.Show returns true.
    /// </summary>
    public void FindFriends()
    {
        this.LobbyCall(delegate
        {
            if (PhotonNetwork.insideLobby && this.loginMode == Online.OnlineMode.FB && FacebookInitialize.IsLoggedIn)
            {
                this.Friends.Clear();
                List<string> friends = new List<string>();
                List<object> appUserInMyFriends = FacebookInitialize.Utils.GetAppUserInMyFriends();
                if (appUserInMyFriends.Count > 0)
                {
                    appUserInMyFriends.ForEach(delegate (object obj)
                    {
                        Dictionary<string, object> fBDict = obj.ToFBDict();
                        string uid = fBDict["uid"].ToString();
                        string userName = fBDict["name"].ToString();
                        this.Friends.Add(uid, userName);
                        friends.Add(uid);
                    });
                    if (UIActivityIndicator.Show(UIActivityIndicatorTag.OnlineFindFriends, 0))
                    {
                        PhotonNetwork.FindFriends(friends.ToArray());
                    }
                }
            }
        });
    }

    /// <summary>
    /// Only logs the friend list when the find-friends indicator was actually hidden.
    /// </summary>
    public void OnUpdatedFriendList()
    {
        if (UIActivityIndicator.Hide(UIActivityIndicatorTag.OnlineFindFriends))
        {
            PhotonNetwork.Friends.ForEach(delegate (FriendInfo friend)
            {
                OnlineDebug.Log(friend.ToString());
            });
        }
    }

    /// <summary>
    /// Pairs a PhotonPlayer with its cached plane. key is the player's ID string. IsLost is set by
    /// the heartbeat, and IsWaiting is set once the player is first seen Waiting.
    /// </summary>
    public class OnlinePlayer
    {
        public PhotonPlayer player
        {
            get;
            private set;
        }
        public GameObject go
        {
            get;
            private set;
        }
        public string key
        {
            get;
            private set;
        }
        public bool IsLost;
        public bool IsWaiting;

        /// <summary>
        /// Registers the networked copy in both prefab caches under the player's key, replacing any
        /// existing entry.
        /// </summary>
        public OnlinePlayer(PhotonPlayer _player, GameObject _go, GameObject _prefab)
        {
            this.player = _player;
            this.go = _go;
            this.key = this.player.ID.ToString();
            if (PhotonNetwork.PrefabCache.ContainsKey(this.key))
            {
                PhotonNetwork.PrefabCache.Remove(this.key);
            }
            PhotonNetwork.PrefabCache.Add(this.key, _prefab);
            if (NetworkingPeer.PrefabCache.ContainsKey(this.key))
            {
                NetworkingPeer.PrefabCache.Remove(this.key);
            }
            NetworkingPeer.PrefabCache.Add(this.key, _prefab);
        }

        /// <summary>
        /// Removes this player's prefab cache entries and blanks the key.
        /// </summary>
        public void Clear()
        {
            PhotonNetwork.PrefabCache.Remove(this.key);
            NetworkingPeer.PrefabCache.Remove(this.key);
            this.key = string.Empty;
        }
    }

    private enum OnlineMode
    {
        Free,
        FB
    }
}
