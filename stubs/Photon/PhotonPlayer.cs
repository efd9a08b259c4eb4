// Stand-in for Photon PUN classic's PhotonPlayer (the Photon cloud cannot be reached here).
using ExitGames.Client.Photon;

/// <summary>
/// The local player or another player of the room (simulated by <see cref="PhotonServer"/>).
/// </summary>
public class PhotonPlayer
{
    internal Room room;

    internal PhotonPlayer(bool isLocal, string nickName)
    {
        IsLocal = isLocal;
        NickName = nickName;
    }

    /// <summary>The actor number in the current room.</summary>
    public int ID { get; internal set; }

    public string NickName { get; set; }

    public bool IsLocal { get; }

    public bool IsMasterClient
    {
        get { return room != null && room.master == this; }
    }

    public Hashtable CustomProperties { get; } = new Hashtable();

    /// <summary>
    /// The player of that actor number in the local player's room, or null.
    /// </summary>
    public static PhotonPlayer Find(int id)
    {
        Room current = PhotonNetwork.room;
        return current == null ? null : current.players.Find(p => p.ID == id);
    }

    /// <summary>
    /// Merges the properties and raises OnPhotonPlayerPropertiesChanged(player and properties) on the next frame.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        PhotonServer.Merge(CustomProperties, propertiesToSet);
        PhotonServer.Later(() => PhotonServer.Notify("OnPhotonPlayerPropertiesChanged", (object)new object[] { this, propertiesToSet }));
    }
}
