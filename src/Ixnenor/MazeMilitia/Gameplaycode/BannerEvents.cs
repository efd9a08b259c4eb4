using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Keeps the session's banner counters and builds the banner texts from them.
    /// </summary>
    public class BannerEvents : MonoBehaviour
    {
        public static BannerEvents Instance;

        /// <summary>
        /// Missions won in this session.
        /// </summary>
        public int bannerVictory;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Text of the exit popup, which asks when to remind the player to play again.
        /// </summary>
        public string ExitScreenBanner()
        {
            if (bannerVictory > 0)
            {
                return "You won " + bannerVictory + " battles today. When should we remind you to fight again?";
            }
            return "Leaving the battlefield? When should we remind you to fight again?";
        }
    }
}
