using System;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// What a LAN host broadcasts about its game.
    /// </summary>
    [Serializable]
    public class BroadcastData
    {
        public string mazeName;
    }
}
