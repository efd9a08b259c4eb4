using System;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Recommended gun of the main menu: one more gun is recommended every LevelsPerGun levels.
    /// </summary>
    public class MainMenuRecommendItem : MonoBehaviour
    {
        private const int LevelsPerGun = 3;

        public static MainMenuRecommendItem Instance;

        private readonly string[] recommendedGuns = { "MK18", "AKM", "Saiga", "KrissVector", "Remington", "M4Carbine", "CQ16" };

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        /// <summary>
        /// Back from a gun trial: the trial is over and the gun select background returns.
        /// </summary>
        public void RentSceneToGunSelect()
        {
            MainMenuManager.Instance.gunSelectPanel.takeTrailScreenOn = false;
            MainMenuManager.Instance.BackgroundManager(2);
        }

        /// <summary>
        /// Returns the newest gun recommended up to the level (with onlyLocked, the newest one not
        /// unlocked yet), or an empty string. The callback runs once the choice is made.
        /// </summary>
        public string SetRecommendedItem(int level, Action callback, bool onlyLocked)
        {
            string gunName = string.Empty;
            for (int i = Mathf.Min(level / LevelsPerGun, recommendedGuns.Length - 1); i >= 0; i--)
            {
                if (!onlyLocked || !DataManager.Instance.Gamedata.Unlockgun.Contains(recommendedGuns[i]))
                {
                    gunName = recommendedGuns[i];
                    break;
                }
            }
            if (callback != null)
            {
                callback();
            }
            return gunName;
        }
    }
}
