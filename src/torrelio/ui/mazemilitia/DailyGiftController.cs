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
        /// Once per day: advances GameData.DayCount (wrapping at maxDayDailyBonus when
        /// DbMaxDayCount equals it, else at minDayDailyBonus), shows the gift panel and calls
        /// onDayReward with the 0-based day, then callback. days is not used.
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
