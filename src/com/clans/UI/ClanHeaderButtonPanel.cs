using com.clans.server;
using UnityEngine;

namespace com.clans.UI
{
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
}
