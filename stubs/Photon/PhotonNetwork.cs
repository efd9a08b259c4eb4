// Stand-in for Photon PUN classic's PhotonNetwork (the Photon cloud cannot be reached here): the client side of the in-process cloud.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The local client. Requests run on the next frame against <see cref="PhotonServer"/> and call the
/// PUN callbacks by name on every active behaviour, with the Photon server's failure codes.
/// </summary>
public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    static ClientState _state;
    static PhotonPlayer _player;

    /// <summary>Joins the lobby after connecting and after leaving a room.</summary>
    public static bool autoJoinLobby;

    /// <summary>When set, callbacks go only to the behaviours of these GameObjects.</summary>
    public static HashSet<GameObject> SendMonoMessageTargets;

    /// <summary>Receives the events other players raise. Kept across Engine.Reset.</summary>
    public static EventCallback OnEventCall;

    static PhotonNetwork()
    {
        RuntimeHelpers.RunClassConstructor(typeof(PhotonServer).TypeHandle);
        ResetClient();
    }

    public static ClientState connectionStateDetailed
    {
        get { return _state; }
    }

    public static bool connected
    {
        get { return _state >= ClientState.ConnectedToMaster; }
    }

    public static bool insideLobby
    {
        get { return _state == ClientState.JoinedLobby; }
    }

    public static bool inRoom
    {
        get { return _player.room != null; }
    }

    public static Room room
    {
        get { return _player.room; }
    }

    public static PhotonPlayer player
    {
        get { return _player; }
    }

    public static bool isMasterClient
    {
        get { return _player.IsMasterClient; }
    }

    /// <summary>The players of the room, the local one included (out of a room: the local one).</summary>
    public static PhotonPlayer[] playerList
    {
        get { return inRoom ? _player.room.players.ToArray() : new[] { _player }; }
    }

    public static string playerName
    {
        get { return _player.NickName; }
        set { _player.NickName = value; }
    }

    /// <summary>
    /// Connects on the next frame (OnConnectedToPhoton, then the lobby or OnConnectedToMaster), or fails with
    /// OnFailedToConnectToPhoton while <see cref="PhotonServer.Online"/> is false.
    /// </summary>
    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        _state = ClientState.ConnectingToMasterserver;
        Engine.Record("Photon: connecting to region " + region + ", version " + gameVersion);
        PhotonServer.Later(() =>
        {
            if (!PhotonServer.Online)
            {
                _state = ClientState.Disconnected;
                Engine.Record("Photon: failed to connect");
                PhotonServer.Notify("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
                return;
            }
            _state = ClientState.ConnectedToMaster;
            Engine.Record("Photon: connected");
            PhotonServer.Notify("OnConnectedToPhoton");
            BackToMaster();
        });
        return true;
    }

    /// <summary>
    /// Asks for the friends' online status; OnUpdatedFriendList follows.
    /// </summary>
    public static bool FindFriends(string[] friendsToFind)
    {
        return Request(() =>
        {
            Engine.Record("Photon: find friends " + string.Join(",", friendsToFind));
            PhotonServer.Notify("OnUpdatedFriendList");
        });
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return Request(() =>
        {
            if (inRoom)
            {
                return;
            }
            if (PhotonServer.Find(roomName) != null)
            {
                Fail("OnPhotonCreateRoomFailed", 32766, "A game with the specified id already exist.");
                return;
            }
            Room created = new Room(roomName, roomOptions);
            PhotonServer.Rooms.Add(created);
            Engine.Record("Photon: created room " + roomName);
            Enter(created, "OnCreatedRoom");
        });
    }

    /// <summary>
    /// Joins the named room; a missing, full or closed room fails with OnPhotonJoinRoomFailed.
    /// </summary>
    public static bool JoinRoom(string roomName)
    {
        return Request(() =>
        {
            if (inRoom)
            {
                return;
            }
            Room named = PhotonServer.Find(roomName);
            if (named == null)
            {
                Fail("OnPhotonJoinRoomFailed", 32758, "Game does not exist");
            }
            else if (PhotonServer.IsFull(named))
            {
                Fail("OnPhotonJoinRoomFailed", 32765, "Game full");
            }
            else if (!named.isOpen)
            {
                Fail("OnPhotonJoinRoomFailed", 32764, "Game closed");
            }
            else
            {
                Enter(named, null);
            }
        });
    }

    public static bool ReJoinRoom(string roomName)
    {
        return JoinRoom(roomName);
    }

    /// <summary>
    /// Joins a visible, open, not full room whose lobby properties equal the expected ones and whose
    /// MaxPlayers equals expectedMaxPlayers (0: any); none gives OnPhotonRandomJoinFailed.
    /// </summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        return Request(() =>
        {
            if (inRoom)
            {
                return;
            }
            Room match = PhotonServer.FindRandom(expectedCustomRoomProperties, expectedMaxPlayers);
            if (match == null)
            {
                Fail("OnPhotonRandomJoinFailed", 32760, "No match found");
            }
            else
            {
                Enter(match, null);
            }
        });
    }

    /// <summary>
    /// Leaves the room (OnLeftRoom), then goes back to the lobby as after connecting.
    /// </summary>
    public static bool LeaveRoom()
    {
        return Request(() =>
        {
            if (inRoom)
            {
                PhotonServer.Exit(_player);
                PhotonServer.Notify("OnLeftRoom");
                BackToMaster();
            }
        });
    }

    public static void Disconnect()
    {
        Request(Drop);
    }

    /// <summary>
    /// Makes that player of the room the master client; everyone gets OnMasterClientSwitched.
    /// </summary>
    public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
    {
        return Request(() =>
        {
            if (inRoom && masterClientPlayer.room == _player.room && !masterClientPlayer.IsMasterClient)
            {
                PhotonServer.SwitchMaster(_player.room, masterClientPlayer);
            }
        });
    }

    /// <summary>The visible rooms, while in the lobby.</summary>
    public static RoomInfo[] GetRoomList()
    {
        return insideLobby ? PhotonServer.Rooms.Where(r => r.IsVisible).ToArray<RoomInfo>() : new RoomInfo[0];
    }

    /// <summary>
    /// Makes the local player's networked copy of the Resources prefab, with its data; the other players
    /// of the room get theirs from the same prefab and data (see <see cref="PhotonServer"/>). Out of a
    /// room nothing is made.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!inRoom)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }
        return PhotonServer.InstantiatePlayers(prefabName, data, position);
    }

    /// <summary>
    /// Sends an event to the other players of the room (or options.TargetActors); recorded in <see cref="PhotonServer.SentEvents"/>.
    /// </summary>
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        if (!inRoom)
        {
            return false;
        }
        PhotonServer.SentEvents.Add(new PhotonServer.SentEvent { Code = eventCode, Content = eventContent, TargetActors = options == null ? null : options.TargetActors });
        return true;
    }

    /// <summary>
    /// Queues the request for the next frame when connected; it runs only if still connected then.
    /// </summary>
    static bool Request(Action operation)
    {
        if (!connected)
        {
            return false;
        }
        PhotonServer.Later(() =>
        {
            if (connected)
            {
                operation();
            }
        });
        return true;
    }

    static void Enter(Room target, string firstCallback)
    {
        _state = ClientState.Joined;
        PhotonServer.Enter(target, _player);
        if (firstCallback != null)
        {
            PhotonServer.Notify(firstCallback);
        }
        PhotonServer.Notify("OnJoinedRoom");
    }

    static void BackToMaster()
    {
        if (autoJoinLobby)
        {
            EnterLobby();
        }
        else
        {
            _state = ClientState.ConnectedToMaster;
            PhotonServer.Notify("OnConnectedToMaster");
        }
    }

    static void EnterLobby()
    {
        _state = ClientState.JoinedLobby;
        Engine.Record("Photon: joined lobby");
        PhotonServer.Notify("OnJoinedLobby");
        PhotonServer.Notify("OnReceivedRoomListUpdate");
    }

    static void Fail(string callback, short code, string message)
    {
        Engine.Record("Photon: " + callback + " " + code + " " + message);
        PhotonServer.Notify(callback, (object)new object[] { code, message });
    }

    /// <summary>
    /// Ends the connection: out of any room, then OnDisconnectedFromPhoton.
    /// </summary>
    internal static void Drop()
    {
        if (inRoom)
        {
            PhotonServer.Exit(_player);
        }
        _state = ClientState.Disconnected;
        Engine.Record("Photon: disconnected");
        PhotonServer.Notify("OnDisconnectedFromPhoton");
    }

    internal static void ResetClient()
    {
        _state = ClientState.PeerCreated;
        _player = new PhotonPlayer(true, string.Empty);
        autoJoinLobby = true;
        SendMonoMessageTargets = null;
    }
}
