using System.Collections.Generic;
using com.clans.UI;
using Ixnenor.MazeMilitia.Gameplaycode;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Holds the LAN, online and clan panels of the main menu.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public static UIManager Instance;

        [Header("LAN")]
        public LanCreateJoinPanel lan_CreateJoinPanel;
        public LanJoinGamePanel lan_JoinGamePanel;
        public UIPanel lan_ModeSelectPanel;
        public UIPanel lan_GameDataSetPanel;
        public LanPlayerListPanel lan_PlayerListPanel;

        [Header("Online")]
        public OnlineCreateJoinPanel online_CreateJoinPanel;
        public OnlineJoinGamePanel online_JoinGamePanel;
        public OnlineModeSelectPanel online_ModeSelectPanel;
        public UIPanel online_GameDataSetPanel;
        public UIPanel online_InviteFriendListPanel;
        public OnlinePlayerListPanel online_playerListPanel;
        public UIPanel online_JoinPopupPanel;
        public UIPanel online_TeamSelectionPanel;

        [Header("Clan")]
        public ClanPanel clanPanel;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }
    }

    /// <summary>
    /// A panel that is only shown and hidden.
    /// </summary>
    public class UIPanel : MonoBehaviour
    {
    }

    #region LAN panels

    public class LanCreateJoinPanel : MonoBehaviour
    {
        public void EnableInUi()
        {
            gameObject.SetActive(true);
        }
    }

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

    public class LanPlayerListPanel : MonoBehaviour
    {
        /// <summary>
        /// Seconds between two checks that a listed host still broadcasts.
        /// </summary>
        public float hostListRefreshRate = 3f;

        public void DisableThisPanel()
        {
            gameObject.SetActive(false);
        }
    }

    #endregion

    #region Online panels

    public class OnlineCreateJoinPanel : MonoBehaviour
    {
        public Button createButton;
        public Text regionCode;

        public void EnableInUi()
        {
            gameObject.SetActive(true);
        }

        public void DisableInUi()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Quick play: joins a random room of the chosen mode, or creates one.
        /// </summary>
        public void OnQuickPlayButtonClicked()
        {
            NetworkManager.Instance.QuickPlay();
        }
    }

    public class OnlineJoinGamePanel : MonoBehaviour
    {
        public Text regionText;
    }

    public class OnlineModeSelectPanel : MonoBehaviour
    {
        /// <summary>
        /// Mode of the rooms created and joined; it ends the room names.
        /// </summary>
        public string CurrentGamemode = "DeathMatch";
    }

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

    #endregion
}
