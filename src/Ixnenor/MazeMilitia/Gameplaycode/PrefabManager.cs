using System.Collections;
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Loads the player prefab before a match scene needs it.
    /// </summary>
    public class PrefabManager : MonoBehaviour
    {
        public static PrefabManager Instance;

        /// <summary>
        /// Resources path of the player prefab.
        /// </summary>
        public const string PlayerPrefabName = "Player";

        public bool playerPrefabLoaded;

        GameObject _playerPrefab;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The load takes a frame; playerPrefabLoaded turns true once it is done.
        /// </summary>
        public void LoadPlayerPrefab()
        {
            StartCoroutine(LoadingPlayerPrefab());
        }

        IEnumerator LoadingPlayerPrefab()
        {
            yield return null;
            // Kept referenced so unloading unused assets does not free it.
            _playerPrefab = Resources.Load<GameObject>(PlayerPrefabName);
            playerPrefabLoaded = true;
        }
    }
}
