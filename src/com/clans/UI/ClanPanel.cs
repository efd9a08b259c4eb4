using UnityEngine;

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
}
