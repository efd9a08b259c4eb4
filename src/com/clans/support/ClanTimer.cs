/*
 * Counts down each frame to a UTC time parsed from a string, showing the hours, minutes and
 * seconds left and stopping at zero.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace com.clans.support
{
    /// <summary>
    /// Counts down to the clan time that the server sends in UTC.
    /// </summary>
    public class ClanTimer : MonoBehaviour
    {
        public static ClanTimer Instance;

        [SerializeField] private Text timerText;
        private DateTime clanTime;

        void Awake()
        {
            if (Instance == null)
                Instance = this;
        }

        public void SetClanTimerFromUniversalTime(string universalTime)
        {
            // A string without a zone is read as UTC and kept in UTC, so subtracting
            // DateTime.UtcNow gives the real time left.
            clanTime = DateTime.Parse(universalTime, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        void Update()
        {
            TimeSpan left = clanTime - DateTime.UtcNow;
            if (left < TimeSpan.Zero)
                left = TimeSpan.Zero;
            // Days stay in the hour count: 26 h 3 min 4 s shows 26:03:04.
            timerText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }
    }
}
