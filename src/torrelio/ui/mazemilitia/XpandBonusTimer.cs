using System;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// XP boost state: a 150% or 200% boost runs until GameData.LastXpandCashBonusTime (UTC) and
    /// is then switched off.
    /// </summary>
    public class XpandBonusTimer : MonoBehaviour
    {
        /// <summary>
        /// Public so the main menu can check again after it opens.
        /// </summary>
        public void OnEnable()
        {
            RefreshXpBonusPanel();
        }

        void Update()
        {
            RefreshXpBonusPanel();
        }

        /// <summary>
        /// Ends a boost whose time has passed.
        /// </summary>
        public void RefreshXpBonusPanel()
        {
            GameData gamedata = DataManager.Instance.Gamedata;
            if ((gamedata.playerProfile.hasXp150BoostActivated || gamedata.playerProfile.hasXp200BoostActivated) &&
                DateTime.UtcNow >= gamedata.LastXpandCashBonusTime)
            {
                gamedata.playerProfile.hasXp150BoostActivated = false;
                gamedata.playerProfile.hasXp200BoostActivated = false;
                DataManager.Instance.SaveGameData();
            }
        }

        /// <summary>
        /// Starts a boost of the given minutes from now; it replaces a running one. is150 picks the
        /// 150% boost, otherwise the 200% one.
        /// </summary>
        public void ActiveXPBonus(int minutes, bool is150)
        {
            GameData gamedata = DataManager.Instance.Gamedata;
            gamedata.LastXpandCashBonusTime = DateTime.UtcNow.AddMinutes(minutes);
            gamedata.playerProfile.hasXp150BoostActivated = is150;
            gamedata.playerProfile.hasXp200BoostActivated = !is150;
            DataManager.Instance.SaveGameData();
        }
    }
}
