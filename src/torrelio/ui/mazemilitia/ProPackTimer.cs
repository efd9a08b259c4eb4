using System;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Pro-pack state: a purchased pro-pack stays active; time given by the daily bonus runs until
    /// GameData.LastPropackTime (UTC) and then the pro-pack is switched off.
    /// </summary>
    public class ProPackTimer : MonoBehaviour
    {
        /// <summary>
        /// Public so the main menu can check again after it opens.
        /// </summary>
        public void OnEnable()
        {
            CheckProPackTime();
        }

        void Update()
        {
            CheckProPackTime();
        }

        public void ProPackPurchased()
        {
            DataManager.Instance.Gamedata.playerProfile.hasPropackPurchased = true;
            DataManager.Instance.Gamedata.playerProfile.hasProPackActivated = true;
            DataManager.Instance.SaveGameData();
        }

        /// <summary>
        /// Adds the minutes to the time still left, or to now when none is left.
        /// </summary>
        public void PropackTimeADD(int minutes)
        {
            GameData gamedata = DataManager.Instance.Gamedata;
            DateTime from = gamedata.LastPropackTime > DateTime.UtcNow ? gamedata.LastPropackTime : DateTime.UtcNow;
            gamedata.LastPropackTime = from.AddMinutes(minutes);
            gamedata.playerProfile.hasProPackActivated = true;
            DataManager.Instance.SaveGameData();
        }

        void CheckProPackTime()
        {
            GameData gamedata = DataManager.Instance.Gamedata;
            if (gamedata.playerProfile.hasProPackActivated && !gamedata.playerProfile.hasPropackPurchased &&
                DateTime.UtcNow >= gamedata.LastPropackTime)
            {
                gamedata.playerProfile.hasProPackActivated = false;
                DataManager.Instance.SaveGameData();
            }
        }
    }
}
