using System;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Daily bonus: one reward per calendar day, stepping through the day table the save selects.
    /// It sits on a child of the gift panel.
    /// </summary>
    public class DailyGiftController : MonoBehaviour
    {
        /// <summary>
        /// When the last gift was given before today, advances GameData.DayCount (wrapping at the
        /// table length: maxDayDailyBonus when DbMaxDayCount equals it, else minDayDailyBonus),
        /// stamps LastGiftDateTime, shows the gift panel and calls onDayReward with the 0-based
        /// day, then callback. On the same day it does nothing. days (28 from the menu) is not
        /// used: the table length comes from the save.
        /// </summary>
        public void Start(Action<int> onDayReward, int days, Action callback)
        {
            GameData gamedata = DataManager.Instance.Gamedata;
            if (gamedata.LastGiftDateTime.Date >= DateTime.Now.Date)
                return;

            int tableLength = gamedata.DbMaxDayCount == DataManager.Instance.maxDayDailyBonus
                ? DataManager.Instance.maxDayDailyBonus
                : DataManager.Instance.minDayDailyBonus;
            int day = gamedata.DayCount % tableLength;
            gamedata.DayCount = (day + 1) % tableLength;
            gamedata.LastGiftDateTime = DateTime.Now;
            // Reminds the player when tomorrow's gift is ready.
            LNBase.ScheduleDailyBonus();

            transform.parent.gameObject.SetActive(true);
            onDayReward(day);
            if (callback != null)
                callback();
        }
    }
}
