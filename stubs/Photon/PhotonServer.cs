// Stand-in for the Photon cloud (master and game servers) and the other players in it, for tests and the host.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The in-process Photon cloud: its rooms, and calls that let other (simulated) players create, join and
/// leave rooms and send RPCs and events to the local client. The local client's callbacks arrive on the
/// next frame. Cleared on Engine.Reset.
/// </summary>
public static class PhotonServer
{
    public class SentEvent
    {
        public byte Code;
        public object Content;
        public int[] TargetActors;
    }

    public class SentRpc
    {
        public string Method;
    }

    /// <summary>False: connecting fails, and a connected client is dropped on the next frame.</summary>
    public static bool Online = true;

    public static readonly List<Room> Rooms = new List<Room>();

    /// <summary>Events the local client raised.</summary>
    public static readonly List<SentEvent> SentEvents = new List<SentEvent>();

    /// <summary>RPCs the local client sent.</summary>
    public static readonly List<SentRpc> SentRpcs = new List<SentRpc>();

    static List<Action> _pending = new List<Action>();

    /// <summary>The prefab and data the local client instantiated in its room, or null.</summary>
    static string _prefabName;
    static object[] _data;

    static PhotonServer()
    {
        Engine.Tick += Tick;
        Engine.Resetting += Reset;
    }

    /// <summary>
    /// Another player creates a room and becomes its master; returns that player.
    /// </summary>
    public static PhotonPlayer CreateRoom(string roomName, RoomOptions options, string nickName)
    {
        Room created = new Room(roomName, options);
        Rooms.Add(created);
        return Enter(created, new PhotonPlayer(false, nickName));
    }

    /// <summary>
    /// Another player joins the named room; null when it is missing or full.
    /// </summary>
    public static PhotonPlayer Join(string roomName, string nickName)
    {
        Room named = Find(roomName);
        return named == null || IsFull(named) ? null : Enter(named, new PhotonPlayer(false, nickName));
    }

    /// <summary>
    /// Another player random-joins as PhotonNetwork.JoinRandomRoom does; null when nothing matches.
    /// </summary>
    public static PhotonPlayer JoinRandom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, string nickName)
    {
        Room match = FindRandom(expectedCustomRoomProperties, expectedMaxPlayers);
        return match == null ? null : Enter(match, new PhotonPlayer(false, nickName));
    }

    /// <summary>
    /// That player leaves its room; a leaving master hands over to the next player.
    /// </summary>
    public static void Leave(PhotonPlayer player)
    {
        Exit(player);
    }

    /// <summary>
    /// An RPC from that player reaches the [PunRPC] method of the local PhotonView with that viewID.
    /// </summary>
    public static void SendRpc(PhotonPlayer from, int viewId, string method, params object[] args)
    {
        if (InLocalRoom(from))
        {
            Later(() =>
            {
                foreach (PhotonView view in Engine.FindAll<PhotonView>(true).Where(v => v.viewID == viewId))
                {
                    view.Execute(method, args);
                }
            });
        }
    }

    /// <summary>
    /// An event from that player reaches PhotonNetwork.OnEventCall.
    /// </summary>
    public static void RaiseEvent(PhotonPlayer from, byte code, object content)
    {
        if (InLocalRoom(from))
        {
            Later(() => PhotonNetwork.OnEventCall?.Invoke(code, content, from.ID));
        }
    }

    /// <summary>
    /// The local client instantiated its player: every other player of the room, and each who joins
    /// later, gets its copy from the same prefab and data, owned by that player, as its own client
    /// would make it. Returns the local player's copy.
    /// </summary>
    internal static GameObject InstantiatePlayers(string prefabName, object[] data, Vector3 position)
    {
        _prefabName = prefabName;
        _data = data;
        foreach (PhotonPlayer other in PhotonNetwork.room.players.Where(p => !p.IsLocal).ToList())
        {
            Spawn(other, Vector3.zero);
        }
        return Spawn(PhotonNetwork.player, position);
    }

    /// <summary>
    /// Copies the prefab with the owner and data on its view, then calls OnPhotonInstantiate on the
    /// copy's behaviours.
    /// </summary>
    static GameObject Spawn(PhotonPlayer owner, Vector3 position)
    {
        PhotonView view = Resources.Load<GameObject>(_prefabName).GetComponent<PhotonView>();
        view.owner = owner;
        view.instantiationData = _data;
        GameObject copy = UnityEngine.Object.Instantiate(view.gameObject);
        view.owner = null;
        view.instantiationData = null;
        copy.transform.position = position;
        PhotonMessageInfo info = new PhotonMessageInfo { sender = owner, photonView = copy.GetComponent<PhotonView>() };
        foreach (UnityEngine.MonoBehaviour behaviour in copy.GetComponents<UnityEngine.MonoBehaviour>())
        {
            Engine.Send(behaviour, "OnPhotonInstantiate", info);
        }
        return copy;
    }

    internal static Room Find(string roomName)
    {
        return Rooms.Find(r => r.Name == roomName);
    }

    internal static bool IsFull(Room room)
    {
        return room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers;
    }

    internal static Room FindRandom(Hashtable expected, byte maxPlayers)
    {
        return Rooms.Find(r => r.IsVisible && r.isOpen && !IsFull(r) && (maxPlayers == 0 || r.MaxPlayers == maxPlayers)
            && (expected == null || expected.All(p => r.lobbyKeys.Contains(p.Key as string) && r.CustomProperties.ContainsKey(p.Key) && Equals(r.CustomProperties[p.Key], p.Value))));
    }

    internal static PhotonPlayer Enter(Room room, PhotonPlayer player)
    {
        player.ID = ++room.lastActorId;
        player.room = room;
        room.players.Add(player);
        if (room.master == null)
        {
            room.master = player;
        }
        Engine.Record("Photon: " + player.NickName + " joined room " + room.Name + " (" + room.PlayerCount + " players)");
        if (!player.IsLocal && PhotonNetwork.room == room)
        {
            Later(() => Notify("OnPhotonPlayerConnected", player));
            if (_prefabName != null)
            {
                Later(() => Spawn(player, Vector3.zero));
            }
        }
        return player;
    }

    /// <summary>
    /// The player leaves its room and its copies go; the local player's leaving takes every copy.
    /// </summary>
    internal static void Exit(PhotonPlayer player)
    {
        Room room = player.room;
        room.players.Remove(player);
        player.room = null;
        foreach (PhotonView copy in Engine.FindAll<PhotonView>(true).Where(v => v.owner != null && (player.IsLocal || v.owner == player)))
        {
            UnityEngine.Object.Destroy(copy.gameObject);
        }
        if (player.IsLocal)
        {
            _prefabName = null;
        }
        Engine.Record("Photon: " + player.NickName + " left room " + room.Name);
        if (room.PlayerCount == 0)
        {
            Rooms.Remove(room);
            return;
        }
        if (PhotonNetwork.room == room)
        {
            Later(() => Notify("OnPhotonPlayerDisconnected", player));
        }
        if (room.master == player)
        {
            SwitchMaster(room, room.players[0]);
        }
    }

    internal static void SwitchMaster(Room room, PhotonPlayer master)
    {
        room.master = master;
        Engine.Record("Photon: " + master.NickName + " is master client of " + room.Name);
        if (PhotonNetwork.room == room)
        {
            Later(() => Notify("OnMasterClientSwitched", master));
        }
    }

    internal static void Merge(Hashtable into, Hashtable properties)
    {
        if (properties != null)
        {
            foreach (KeyValuePair<object, object> property in properties.ToList())
            {
                into[property.Key] = property.Value;
            }
        }
    }

    /// <summary>
    /// Runs the action on the next frame.
    /// </summary>
    internal static void Later(Action action)
    {
        _pending.Add(action);
    }

    /// <summary>
    /// Calls the method of that name on every live behaviour that has one (like PUN's mono messages); an
    /// exception is reported as the engine reports a message's.
    /// </summary>
    internal static void Notify(string callback, params object[] args)
    {
        foreach (UnityEngine.MonoBehaviour target in Engine.FindAll<UnityEngine.MonoBehaviour>(false))
        {
            if (target.live && (PhotonNetwork.SendMonoMessageTargets == null || PhotonNetwork.SendMonoMessageTargets.Contains(target.gameObject)))
            {
                Engine.Send(target, callback, args);
            }
        }
    }

    static bool InLocalRoom(PhotonPlayer player)
    {
        return player.room != null && PhotonNetwork.room == player.room;
    }

    static void Tick()
    {
        if (!Online && PhotonNetwork.connected)
        {
            PhotonNetwork.Drop();
        }
        List<Action> due = _pending;
        _pending = new List<Action>();
        foreach (Action action in due)
        {
            Engine.Guard(action, "Photon");
        }
    }

    static void Reset()
    {
        Online = true;
        Rooms.Clear();
        SentEvents.Clear();
        SentRpcs.Clear();
        _pending.Clear();
        _prefabName = null;
        PhotonView.ResetIds();
        PhotonNetwork.ResetClient();
    }
}
