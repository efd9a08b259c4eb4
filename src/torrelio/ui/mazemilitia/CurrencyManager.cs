using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Mission credits earned in a match; the respawn screen buys guns with them.
    /// </summary>
    public class CurrencyManager : MonoBehaviour
    {
        public static CurrencyManager Instance;

        int missionCredits;

        /// <summary>
        /// Setting it also shows the new value on the respawn screen.
        /// </summary>
        public int MissionCredits
        {
            get
            {
                return missionCredits;
            }
            set
            {
                missionCredits = value;
                MainMenuManager.Instance.inGameRespawn.UpdateMissionCreditsText(missionCredits);
            }
        }

        void Awake()
        {
            Instance = this;
        }
    }
}
