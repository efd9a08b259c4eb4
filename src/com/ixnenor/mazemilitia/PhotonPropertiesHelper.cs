namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Writes the room's custom properties.
    /// </summary>
    public static class PhotonPropertiesHelper
    {
        /// <summary>
        /// Stores the remaining round time in seconds as room property "RT".
        /// </summary>
        public static void SetRoundTimeProperty(int remainingSeconds)
        {
            PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "RT", remainingSeconds } });
        }
    }
}
