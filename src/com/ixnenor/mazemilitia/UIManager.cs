/*
 * Singleton that holds references to the main menu's LAN, online and clan panels, set in the
 * Inspector and grouped under Header labels; other code reaches each panel through
 * UIManager.Instance.
 */
using com.clans.UI;
using UnityEngine;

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
            // The first UIManager to wake stays the singleton; a later one keeps its own fields
            // but is never reachable through Instance.
            if (Instance == null)
            {
                Instance = this;
            }
        }
    }
}
