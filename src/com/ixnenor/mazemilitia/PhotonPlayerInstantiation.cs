using UnityEngine;
using Ixnenor.MazeMilitia.Gameplaycode;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Puts the players of the Photon room into the match scene.
    /// </summary>
    public class PhotonPlayerInstantiation : MonoBehaviour
    {
        public static PhotonPlayerInstantiation Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Puts the local player into the match through Photon, carrying its equipped guns; the
        /// other players' clients do the same for theirs.
        /// </summary>
        void Start()
        {
            torrelio.ui.mazemilitia.GameData data = torrelio.ui.mazemilitia.DataManager.Instance.Gamedata;
            PhotonNetwork.Instantiate(PrefabManager.PlayerPrefabName, Vector3.zero, Quaternion.identity, 0, new object[] { data.equipedPrimaryGunName, data.equipedSecondaryGunName });
        }

        /// <summary>
        /// A player who leaves the room leaves the match's list (Photon removes its copy).
        /// </summary>
        void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
            torrelio.ui.mazemilitia.GameManager.Instance.playerList.Remove(otherPlayer.ID);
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
