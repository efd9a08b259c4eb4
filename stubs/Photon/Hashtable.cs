// Stand-in for Photon's ExitGames.Client.Photon.Hashtable (the Photon client library cannot run here).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Property table of rooms and players.
    /// </summary>
    public class Hashtable : Dictionary<object, object>
    {
    }
}
