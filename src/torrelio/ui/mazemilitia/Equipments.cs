using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Equipment panel of the main menu. It shows over the equipment background, and Back hides it
    /// again.
    /// </summary>
    public class Equipments : MonoBehaviour
    {
        /// <summary>
        /// Shows the panel and takes away the loading screen the menu showed before it. Its own hide
        /// is added to the back actions, after the menu's.
        /// </summary>
        public void EnableInUi()
        {
            gameObject.SetActive(true);
            MainMenuManager.Instance.BackgroundManager(1);
            StartScreenUIManager.Instance.EnableLoadingScreen(false);
            MainMenuManager.Instance.SetBackButtonPressEvent(DisableInUi);
        }

        /// <summary>
        /// Hides the panel and brings the menu heading back.
        /// </summary>
        public void DisableInUi()
        {
            gameObject.SetActive(false);
            MainMenuManager.Instance.mainMenuHeading.gameObject.SetActive(true);
        }
    }
}
