using System;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    [Serializable]
    public class PlayerMissionProgress
    {
        public int NoOfDeaths;
        public int NoOfKills;
    }
}
