using System.Collections.Generic;
using com.clans.server;
using com.ixnenor.mazemilitia;
using UnityEngine;
using UnityEngine.UI;

namespace com.clans.UI
{
    /// <summary>
    /// The clan screen: the header buttons and the clan panels shown one at a time.
    /// </summary>
    public class ClanPanel : MonoBehaviour
    {
        public ClanHeaderButtonPanel headerButtonPanel;
        public JoinClanPanel joinClanPanel;
        public MyClanWarPanel myClanWarPanel;
        [SerializeField] private GameObject myClanPanel;
        [SerializeField] private GameObject createClanPanel;

        /// <summary>
        /// Shows or hides the join-clan, my-clan, clan-war and create-clan panels.
        /// </summary>
        public void ChangeClanPanels(bool joinClan, bool myClan, bool clanWar, bool createClan)
        {
            joinClanPanel.gameObject.SetActive(joinClan);
            myClanPanel.SetActive(myClan);
            myClanWarPanel.gameObject.SetActive(clanWar);
            createClanPanel.SetActive(createClan);
        }
    }

    public class ClanHeaderButtonPanel : MonoBehaviour
    {
        [SerializeField] private GameObject myClanButton;
        [SerializeField] private GameObject joinClanButton;

        /// <summary>
        /// A clan member gets the My Clan button, everyone else the Join Clan button.
        /// </summary>
        public void CheckForClanJoin()
        {
            bool inClan = !string.IsNullOrEmpty(ClanManager.Instance.MyClanId);
            myClanButton.SetActive(inClan);
            joinClanButton.SetActive(!inClan);
        }
    }

    public class JoinClanPanel : MonoBehaviour
    {
        [SerializeField] private Text quickJoinButtonText;

        public void SetQuickJoinButtonText(string text)
        {
            quickJoinButtonText.text = text;
        }
    }

    public class MyClanWarPanel : MonoBehaviour
    {
        [SerializeField] private Text readyMembersText;
        private readonly List<string> readyMembers = new List<string>();

        /// <summary>
        /// A member answered the quick fetch for the war: counted once among the ready members.
        /// </summary>
        public void CheckForMemberWhenQuickFetchingPlayer(string uid)
        {
            if (!readyMembers.Contains(uid))
                readyMembers.Add(uid);
            readyMembersText.text = "Ready Members : " + readyMembers.Count;
        }

        /// <summary>
        /// Joins the war's Photon room.
        /// </summary>
        public void StartWarRoom(string roomName)
        {
            NetworkManager.Instance.JoinRoomBy(roomName, null);
        }
    }
}
