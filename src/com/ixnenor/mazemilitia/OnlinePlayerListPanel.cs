using System.Collections.Generic;
using Ixnenor.MazeMilitia.Gameplaycode;
using MovementEffects;
using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Players of the joined room; the master client gets the master controls (start).
    /// </summary>
    public class OnlinePlayerListPanel : MonoBehaviour
    {
        public int MinPlayerTostartGame = 2;

        [SerializeField] private GameObject masterControls;

        public void OnEnableInUI()
        {
            gameObject.SetActive(true);
            masterControls.SetActive(PhotonNetwork.isMasterClient);
        }

        /// <summary>
        /// Starts the match once: loads "&lt;maze&gt;Online" when the player prefab is loaded.
        /// </summary>
        public void ForGameStartProcess()
        {
            if (NetworkManager.Instance.gameIsGoingToStartAlreadyCalled)
            {
                return;
            }
            NetworkManager.Instance.gameIsGoingToStartAlreadyCalled = true;
            gameObject.SetActive(false);
            Timing.RunCoroutine(LoadMazeWhenReady());
        }

        private IEnumerator<float> LoadMazeWhenReady()
        {
            while (!PrefabManager.Instance.playerPrefabLoaded)
            {
                yield return 0f;
            }
            // A joiner without the room's "maze" property takes the maze from the room's GSD.
            string mazeName = GameManager.Instance.Mazename;
            if (string.IsNullOrEmpty(mazeName))
            {
                mazeName = Ixnenor.MazeMilitia.Gameplaycode.DataManager.Instance.gameStartData.MazeName;
            }
            Utility.LoadScene(mazeName + "Online");
        }

        /// <summary>
        /// After a match: closes the list so the next match can start again.
        /// </summary>
        public void ForGameEndProcess()
        {
            NetworkManager.Instance.gameIsGoingToStartAlreadyCalled = false;
            gameObject.SetActive(false);
        }

        public void BecameNewMasterClient()
        {
            masterControls.SetActive(true);
        }
    }
}
