using System;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    [Serializable]
    public class PlayerId
    {
        public string PlayerName;
        public bool isLocal;

        public bool IsLocalPlayer()
        {
            return isLocal;
        }
    }
}
