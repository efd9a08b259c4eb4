namespace torrelio.ui.mazemilitia
{
    using UnityEngine;

    /// <summary>
    /// Update checker popup.
    /// </summary>
    public class UpdateCheckerPopUp : MonoBehaviour
    {
        public string playStoreURL;
        public string appStoreURL;

        /// <summary>
        /// When user clicks on update Button.
        /// </summary>
        public void OnUpdateButtonClicked()
        {
            Application.OpenURL(playStoreURL);
        }

        /// <summary>
        /// When user clicks on exit button.
        /// </summary>
        public void OnExitButtonClicked()
        {
            Application.Quit();
        }
    }
}
