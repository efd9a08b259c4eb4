using System;
using Newtonsoft.Json;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Maze and round time (in minutes) of the match.
    /// </summary>
    [Serializable]
    public class GameStartData
    {
        public string MazeName;
        public int RoundTime = 5;

        public string SerializeGameStartData()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
