using System.Collections.Generic;
using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// List of the LAN hosts heard; each row is a HostData child.
    /// </summary>
    public class LanJoinGamePanel : MonoBehaviour
    {
        /// <summary>
        /// Last broadcast of each host, by its IP address.
        /// </summary>
        public Dictionary<string, LanBroadcastResult> broadcastResults = new Dictionary<string, LanBroadcastResult>();

        /// <summary>
        /// Opens the LAN player list in place of this panel.
        /// </summary>
        public void EnablePlayerList()
        {
            gameObject.SetActive(false);
            UIManager.Instance.lan_PlayerListPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Forgets a host that stopped broadcasting and removes its row.
        /// </summary>
        public void RemoveFromHostList(string ipAddress)
        {
            broadcastResults.Remove(ipAddress);
            foreach (HostData host in GetComponentsInChildren<HostData>(true))
            {
                if (host.ipAddress == ipAddress)
                {
                    Destroy(host.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// What a LAN host broadcasts.
    /// </summary>
    public class LanBroadcastResult
    {
        public int AvailablePlayerCount;
    }
}
