using System.Collections.Generic;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Queue of main menu popups by name; they open one after another, because closing a popup
    /// opens the next.
    /// </summary>
    public class PopupSequencer : MonoBehaviour
    {
        public List<string> popups = new List<string>();

        /// <summary>
        /// Takes the first name off the queue and opens that popup of the main menu.
        /// </summary>
        public void OpenPopupInSequence()
        {
            if (popups.Count == 0)
                return;

            string popupName = popups[0];
            popups.RemoveAt(0);
            switch (popupName)
            {
                case "AchivementPopup":
                    MainMenuManager.Instance.achievementPopup.gameObject.SetActive(true);
                    break;
                case "RateUsPopup":
                    MainMenuManager.Instance.rateUsPopup.gameObject.SetActive(true);
                    break;
                case "LevelupgradePopup":
                    MainMenuManager.Instance.levelUpgradePopup.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
