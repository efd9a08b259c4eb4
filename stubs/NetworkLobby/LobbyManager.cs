// Stand-in for the Unity Network Lobby sample's LobbyManager (LAN play over UNET cannot run here).
using UnityEngine;

namespace Prototype.NetworkLobby
{
    public class LobbyManager : MonoBehaviour
    {
        public static LobbyManager s_Singleton;

        public string networkAddress;

        /// <summary>
        /// Stand-in state: whether a client start was asked for and not stopped since.
        /// </summary>
        public bool isClientStarted;

        void Awake()
        {
            s_Singleton = this;
        }

        public void StartClientRequested()
        {
            isClientStarted = true;
            Engine.Record("LAN client started to " + networkAddress);
        }

        public void StopClientRequest()
        {
            isClientStarted = false;
            Engine.Record("LAN client stopped");
        }
    }
}
