using System.Collections;
using System.Collections.Generic;
using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;
using UnityEngine.UI;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Match HUD: gun status, explosive buttons, chat log, option menu, respawning panel and the
    /// in-game achievement notification.
    /// </summary>
    public class InGamePlayUi : MonoBehaviour
    {
        private const float AchievementNotificationSeconds = 3f;

        public GunStatusShower gunStatus;
        public Text chatMessageLog;
        public Button remoterFireButton;
        public GameObject optionMenuPanel;
        public RespawningUiPanel respawningUiPanel;
        public Text pulsepistolText;
        public Text fragGranadeText;
        public Text remoterText;
        /// <summary>
        /// True while an achievement notification shows; later names wait in achivementNames.
        /// </summary>
        public bool _achievementnotification;
        public List<string> achivementNames = new List<string>();

        [SerializeField] private GameObject achievementNotification;
        [SerializeField] private Text achievementNotificationText;
        [SerializeField] private Image achievementNotificationImage;
        [SerializeField] private GameObject waitingForOtherPanel;
        [SerializeField] private GameObject roundTimeCountDown;
        [SerializeField] private GameObject fullGamePlayControls;

        /// <summary>
        /// Counts the explosive buttons hidden in this match.
        /// </summary>
        public int AmmoExplosiveCounter { get; set; }

        private void OnDisable()
        {
            // The hiding coroutine stops with this object, so the notification is closed here.
            _achievementnotification = false;
            achievementNotification.SetActive(false);
        }

        /// <summary>
        /// Shows the notification for a few seconds, then the next queued name, if any.
        /// </summary>
        public void AchivementOpenNotification(string achievementName, string spritePath, string heading)
        {
            _achievementnotification = true;
            achievementNotificationText.text = heading + "\n" + achievementName.ToUpper();
            MainMenuManager.Instance.LoadSprite(achievementNotificationImage, spritePath + achievementName);
            achievementNotification.SetActive(true);
            StartCoroutine(CloseAchievementNotification(spritePath, heading));
        }

        private IEnumerator CloseAchievementNotification(string spritePath, string heading)
        {
            yield return new WaitForSeconds(AchievementNotificationSeconds);
            achievementNotification.SetActive(false);
            MainMenuManager.Instance.UnloadResourceImage(achievementNotificationImage);
            _achievementnotification = false;
            if (achivementNames.Count > 0)
            {
                string nextName = achivementNames[0];
                achivementNames.RemoveAt(0);
                AchivementOpenNotification(nextName, spritePath, heading);
            }
        }

        /// <summary>
        /// Closes the match panels when the connection is lost.
        /// </summary>
        public void OnDisconnected()
        {
            optionMenuPanel.SetActive(false);
            respawningUiPanel.DisableInUi();
            WaitingForOtherDisable();
            StopRoundTimeCountDown();
        }

        public void WaitingForOtherDisable()
        {
            waitingForOtherPanel.SetActive(false);
        }

        public void StopRoundTimeCountDown()
        {
            roundTimeCountDown.SetActive(false);
        }

        /// <summary>
        /// Shows or hides the controls of a full match (a gun trial shows only the basic ones).
        /// </summary>
        public void EnableFullGamePlayControls(bool enable)
        {
            fullGamePlayControls.SetActive(enable);
        }
    }
}
