using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Holds the data a match starts with; it travels in the room property "GSD".
    /// </summary>
    public class DataManager : MonoBehaviour
    {
        public static DataManager Instance;

        public GameStartData gameStartData = new GameStartData();
        public BroadcastData broadcastData = new BroadcastData();

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Reads the string made by GameStartData.SerializeGameStartData back into gameStartData.
        /// </summary>
        public void OnGameStartDataReceived(string gameStartData)
        {
            this.gameStartData = JsonConvert.DeserializeObject<GameStartData>(gameStartData);
        }
    }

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

    /// <summary>
    /// What a LAN host broadcasts about its game.
    /// </summary>
    [Serializable]
    public class BroadcastData
    {
        public string mazeName;
    }
}
