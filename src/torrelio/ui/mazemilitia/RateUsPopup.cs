namespace torrelio.ui.mazemilitia
{
    using UnityEngine;
    using UnityEngine.UI;
    using Ixnenor.MazeMilitia.Gameplaycode;

    //<summary>
    //  popup for rate us
    //</summary>
    public class RateUsPopup : MonoBehaviour
    {
        [Header("References")]
        public Image[] starImages;
        //reference to star image which will be enable when we will rate the game

        private int rateValue;

        private void OnEnable()
        {
            rateValue = 0;

            // Every open starts with no stars lit and no rating chosen.
            for (int i = 0; i < starImages.Length; i++)
            {
                starImages[i].gameObject.SetActive(false);
            }

            // Counts opens up to 9; RateNowButton later sets it to 10, which lets other code
            // tell a finished rating from a plain open count.
            int openCount = PlayerPrefs.GetInt("RateDone", 0);
            if (openCount < 9)
                openCount++;
            PlayerPrefs.SetInt("RateDone", openCount);
        }

        #region public methods

        /// <summary>
        /// Ons the no button clicked.
        /// </summary>
        public void OnNoButtonClicked()
        {
            gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // Closing this popup opens the next one in the sequence.
            MainMenuManager.Instance.popupSequencers.OpenPopupInSequence();
        }

        /// <summary>
        /// Clicks the on star.
        /// </summary>
        public void ClickOnStart(int noOfStar)
        {
            // noOfStar is a zero-based index, so rateValue runs 1..N; stars 0..noOfStar are lit.
            rateValue = noOfStar + 1;

            for (int i = 0; i < starImages.Length; i++)
            {
                if (noOfStar >= i)
                {
                    starImages[i].gameObject.SetActive(true);
                }
                else
                {
                    starImages[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Sends the email.
        /// </summary>
        public void SendEmail()
        {
            string email = "support@gamestudio.example";
            string subject = MyEscapeURL("Maze Militia Rate Report");
            string body = MyEscapeURL("Please, Let us know how can we improve this game.");
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        }

        /// <summary>
        /// Mies the escape URL.
        /// </summary>
        string MyEscapeURL(string url)
        {
            // EscapeURL writes spaces as "+", which mail clients do not decode in mailto links, so
            // they become %20.
            return WWW.EscapeURL(url).Replace("+", "%20");
        }

        /// <summary>
        ///  When user press the rate Now button
        /// </summary>
        public void RateNowButton()
        {
            Analytics.LogEventWithParam("RateUs", "stars", rateValue);

            // A rating of 1–2, or 0 when no star was tapped, opens the feedback email instead of
            // the store page.
            if (rateValue <= 2)
            {
                SendEmail();
            }
            else
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixnenor.maze.militia");
            }

            PlayerPrefs.SetInt("RateDone", 10);
            OnNoButtonClicked();
        }

        #endregion
    }
}
