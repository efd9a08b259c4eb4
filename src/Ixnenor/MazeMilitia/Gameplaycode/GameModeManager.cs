using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Sets the mode of the game about to be played.
    /// </summary>
    public class GameModeManager : MonoBehaviour
    {
        public static GameModeManager Instance;

        void Awake()
        {
            Instance = this;
        }

        public void SetGameMode(GameMode mode)
        {
            com.ixnenor.mazemilitia.GameManager.Instance.gametype = mode;
        }
    }
}
