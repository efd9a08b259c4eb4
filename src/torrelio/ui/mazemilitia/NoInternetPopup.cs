namespace torrelio.ui.mazemilitia
{
    using UnityEngine;

    using System;
    using UnityEngine.UI;
    using MovementEffects;
    using Ixnenor.MazeMilitia.Gameplaycode;

    public class NoInternetPopup : MonoBehaviour
    {
        public Button settingButton;
        public Button updateButton;
        public Button exitButton;
        public Button retryButton;
        public Text popUptext;
        private Action _retryAction;

        #region internet connection checker

        /// <summary>
        /// Sets the text message.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="settingBtn">If set to <c>true</c> setting button.</param>
        /// <param name="updateBtn">If set to <c>true</c> update button.</param>
        /// <param name="retrybtn">If set to <c>true</c> retrybtn.</param>
        /// <param name="exitBtn">If set to <c>true</c> exit button.</param>
        public void SetTextMessage(string message, bool settingBtn = false, bool updateBtn = false, bool retrybtn = false, bool exitBtn = false, Action retryAction = null)
        {
            // Always overwritten, so an earlier retry action does not carry over to a later
            // message.
            _retryAction = retryAction;
            popUptext.text = message;
            settingButton.gameObject.SetActive(settingBtn);
            updateButton.gameObject.SetActive(updateBtn);
            exitButton.gameObject.SetActive(exitBtn);
            retryButton.gameObject.SetActive(retrybtn);
        }

        /// <summary>
        /// Retries checking network availability.
        /// </summary>
        public void OnRetryButtonClick()
        {
            // While there is still no network, retry does nothing and the popup stays open.
            if (InternetConnectionChecker.IsDeviceConnectedToNetwork())
            {
                gameObject.SetActive(false);

                // With no custom action, the loading screen is hidden after 2 s instead.
                if(_retryAction == null)
                this.InvokeAction(() =>
                    {
                        StartGameUI.Instance.EnableLoadingScreen(false);
                    }, 2.0f);
                else
                {
                    _retryAction();
                }

            }
        }

        #endregion
    }

}
