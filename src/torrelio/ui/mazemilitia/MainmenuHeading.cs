using com.ixnenor.mazemilitia;
using UnityEngine;
using UnityEngine.UI;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Top bar of the main menu: player name, exit and back buttons, new-medal mark, settings, and
    /// the news-feed and invite buttons.
    /// </summary>
    public class MainmenuHeading : MonoBehaviour
    {
        public Button Exitbuttons;
        public Button Backbuttons;
        public Image NewMedalImage;
        public SettingsPanel settingsPanel;

        [SerializeField] private Text playerNameText;
        [SerializeField] private GameObject newsFeedButton;
        [SerializeField] private GameObject inviteButton;

        private void Start()
        {
            SetTextInUI(DataManager.Instance.Gamedata.playerProfile.playerName);
        }

        /// <summary>
        /// Shows the player name.
        /// </summary>
        public void SetTextInUI(string text)
        {
            playerNameText.text = text;
        }

        /// <summary>
        /// The news feed is online content, so its button shows only with a network.
        /// </summary>
        public void ManageNewsFeedButton()
        {
            newsFeedButton.SetActive(InternetConnectionChecker.IsDeviceConnectedToNetwork());
        }

        /// <summary>
        /// Friends are invited through Facebook, so the button shows only with read permission.
        /// </summary>
        public void InviteButtonCheck()
        {
            inviteButton.SetActive(MyFB.Instance.HaveReadPermissions());
        }

        /// <summary>
        /// Queues the level-up popup with the rewards of every level gained since the last one seen
        /// ("OldLevel"; the first check only records the current level). BonusCaseValue and
        /// BonusGoldValue hold the reward of level n at index n - 1.
        /// </summary>
        public void CheckLevelUpgrader()
        {
            int level = DataManager.Instance.Gamedata.Level;
            if (!PlayerPrefs.HasKey("OldLevel"))
            {
                PlayerPrefs.SetInt("OldLevel", level);
            }
            int oldLevel = PlayerPrefs.GetInt("OldLevel");
            PopupSequencer sequencer = MainMenuManager.Instance.popupSequencers;
            if (level > oldLevel && !sequencer.popups.Contains("LevelupgradePopup"))
            {
                LevelupgradePopup popup = MainMenuManager.Instance.levelUpgradePopup;
                PlayerPrefs.SetInt("NewLevel", level);
                popup.totalCash = 0;
                popup.totalGold = 0;
                for (int i = oldLevel; i < level; i++)
                {
                    popup.totalCash += popup.BonusCaseValue[i];
                    popup.totalGold += popup.BonusGoldValue[i];
                }
                sequencer.popups.Add("LevelupgradePopup");
            }
        }

        /// <summary>
        /// Exit button: opens the exit popup, whose Yes quits the game.
        /// </summary>
        public void OnExitButtonClicked()
        {
            MainMenuManager.Instance.exitPanelPopup.methodAfterYes = Application.Quit;
            MainMenuManager.Instance.exitPanelPopup.OpenPopup();
        }
    }
}
