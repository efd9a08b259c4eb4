using System;
using torrelio.ui.mazemilitia;
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Start of the main menu: runs the version check and offers the loading screen, the main UI
    /// and the no-internet popup to the other scripts.
    /// </summary>
    public class StartGameUI : MonoBehaviour
    {
        public static StartGameUI Instance;

        public NoInternetPopup noInternetPopup;
        public PlayerUnlockTimer playerUnlockTimer = new PlayerUnlockTimer();

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            UpdateChecker.Instance.CheckForUpdatedVersion();
        }

        public void EnableLoadingScreen(bool enable, Action onShown = null, float fadeIn = 0.5f, float fadeOut = 0.5f)
        {
            StartScreenUIManager.Instance.EnableLoadingScreen(enable, onShown, fadeIn, fadeOut);
        }

        public void EnableMainUI()
        {
            MainMenuManager.Instance.EnableInUi();
            MainMenuManager.Instance.mainMenuHeading.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the popup with a retry button; retryAction runs when retry finds a connection.
        /// </summary>
        public void ShowInternetPopup(Action retryAction, bool settingBtn, bool updateBtn, string message)
        {
            noInternetPopup.SetTextMessage(message, settingBtn, updateBtn, true, false, retryAction);
            noInternetPopup.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Locks rented outfits again.
    /// </summary>
    [Serializable]
    public class PlayerUnlockTimer
    {
        /// <summary>
        /// Removes the outfit from the unlocked ones; if it was worn, the standard outfit is worn
        /// instead.
        /// </summary>
        public void LockItem(string itemName)
        {
            GameData gamedata = torrelio.ui.mazemilitia.DataManager.Instance.Gamedata;
            gamedata.Unlockplayer.Remove(itemName);
            if (gamedata.equipedPlayerName == itemName)
            {
                gamedata.equipedPlayerName = "StandardOutfit";
            }
        }
    }
}
