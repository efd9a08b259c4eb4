namespace torrelio.ui.mazemilitia
{
    //<summary>
    // in app popup
    //</summary>

    using UnityEngine;
    using Ixnenor.MazeMilitia.Gameplaycode;
    using UnityEngine.UI;

    public class InAppPopup : MonoBehaviour
    {
        public Text iosDetailsText, androidDetailsText;
        public GameObject iosButtons, androidButtons;

        private void OnEnable()
        {
            #if UNITY_IOS
            iosDetailsText.gameObject.SetActive(true);
            androidDetailsText.gameObject.SetActive(false);
            iosButtons.SetActive(true);
            androidButtons.SetActive(false);
            #else //android
            iosDetailsText.gameObject.SetActive(false);
            androidDetailsText.gameObject.SetActive(true);
            iosButtons.SetActive(false);
            androidButtons.SetActive(true);

            #endif
        }

        /// <summary>
        /// Ons the login fb to buy button click.
        /// </summary>
        public void OnLoginFbToBuyButtonClick()
        {
            MainMenuManager.Instance.profilePanel.FBConnectButtonPressed();
            OnClickLaterButtonClicked();
        }

        /// <summary>
        /// Ons the click later button clicked.
        /// </summary>
        public void OnClickLaterButtonClicked()
        {
            gameObject.SetActive(false);
        }
    }
}
