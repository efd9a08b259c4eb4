using UnityEngine;
using Ixnenor.MazeMilitia.Gameplaycode;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Holds the players of the Photon room in the match scene.
    /// </summary>
    public class PhotonPlayerInstantiation : MonoBehaviour
    {
        public static PhotonPlayerInstantiation Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Once the room is left, its players are removed from the scene.
        /// </summary>
        public void LeftRoom()
        {
            foreach (PlayerManager player in FindObjectsOfType<PlayerManager>())
            {
                Destroy(player.gameObject);
            }
        }

        public void MasterClientBadlayo()
        {
            DebugHelper.Log("Master client badlayo, I am master : " + PhotonNetwork.isMasterClient);
        }
    }
}
