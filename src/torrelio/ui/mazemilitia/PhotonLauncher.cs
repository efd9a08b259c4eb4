using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Connects to Photon with the game version.
    /// </summary>
    public class PhotonLauncher : MonoBehaviour
    {
        public static PhotonLauncher Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Connects to that region; none means the region saved in the settings.
        /// </summary>
        public void Connect(CloudRegionCode regionCode)
        {
            if (regionCode == CloudRegionCode.none)
            {
                regionCode = DataManager.Instance.Gamedata.gameSettings.regionCode;
            }
            DebugHelper.Log("Connecting to Photon region : " + regionCode);
            PhotonNetwork.ConnectToRegion(regionCode, Application.version);
        }
    }
}
