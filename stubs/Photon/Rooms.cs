// Stand-in for Photon PUN classic's RoomInfo, Room, RoomOptions, TypedLobby and RaiseEventOptions (the Photon cloud cannot be reached here).
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// A room on the stand-in cloud; the client and <see cref="PhotonServer"/> share the same object.
/// </summary>
public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal PhotonPlayer master;
    internal int lastActorId;
    internal bool isOpen;
    internal string[] lobbyKeys;

    public string Name { get; internal set; }

    public Hashtable CustomProperties { get; } = new Hashtable();

    public byte MaxPlayers { get; internal set; }

    public int PlayerCount
    {
        get { return players.Count; }
    }
}

public class Room : RoomInfo
{
    internal Room(string roomName, RoomOptions options)
    {
        options = options ?? new RoomOptions();
        Name = roomName;
        MaxPlayers = options.MaxPlayers;
        IsVisible = options.IsVisible;
        isOpen = options.IsOpen;
        lobbyKeys = options.CustomRoomPropertiesForLobby ?? new string[0];
        PhotonServer.Merge(CustomProperties, options.CustomRoomProperties);
    }

    /// <summary>
    /// Whether random joins and the lobby's room list see the room.
    /// </summary>
    public bool IsVisible { get; set; }

    /// <summary>
    /// Merges the properties into the room and raises OnPhotonCustomRoomPropertiesChanged on the next frame.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        PhotonServer.Merge(CustomProperties, propertiesToSet);
        PhotonServer.Later(() => PhotonServer.Notify("OnPhotonCustomRoomPropertiesChanged", propertiesToSet));
    }
}

public class RoomOptions
{
    /// <summary>0 means no limit.</summary>
    public byte MaxPlayers;
    public bool IsVisible { get; set; } = true;
    public bool IsOpen { get; set; } = true;
    public int PlayerTtl;
    public int EmptyRoomTtl;
    public Hashtable CustomRoomProperties;
    /// <summary>The properties random joins can match on.</summary>
    public string[] CustomRoomPropertiesForLobby;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RaiseEventOptions
{
    /// <summary>The actor IDs to send to; null sends to every other player in the room.</summary>
    public int[] TargetActors;
}
