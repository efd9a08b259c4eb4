using torrelio.ui.mazemilitia;
using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    public class LanCreateJoinPanel : MonoBehaviour
    {
        /// <summary>
        /// Shows the panel; its own hide is added to the back actions, after the menu's.
        /// </summary>
        public void EnableInUi()
        {
            gameObject.SetActive(true);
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
