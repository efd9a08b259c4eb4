// Stand-in for Photon PUN classic's enums (the Photon cloud cannot be reached here).

/// <summary>
/// Photon cloud regions.
/// </summary>
public enum CloudRegionCode
{
    eu,
    us,
    asia,
    none
}

/// <summary>
/// The client's connection state; the ones from ConnectedToMaster on count as connected.
/// </summary>
public enum ClientState
{
    PeerCreated,
    ConnectingToMasterserver,
    Disconnected,
    ConnectedToMaster,
    JoinedLobby,
    Joined
}

public enum DisconnectCause
{
    ExceptionOnConnect
}

public enum PhotonTargets
{
    All
}
