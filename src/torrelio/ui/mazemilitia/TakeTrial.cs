using System;
using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Gun trial.
    /// </summary>
    public class TakeTrial : MonoBehaviour
    {
        private const string TrialSceneName = "GunTrial";

        public static TakeTrial Instance;
        /// <summary>
        /// Raised with true when the trial scene has loaded, and with false when the trial ends.
        /// </summary>
        public Action<bool> trialSceneLoaded;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        /// <summary>
        /// Trial button of gun select: loads the trial scene, which holds the local player.
        /// </summary>
        public void OnTakeTrialButtonClicked()
        {
            MainMenuManager.Instance.gunSelectPanel.takeTrailScreenOn = true;
            SceneManager.sceneLoaded += OnSceneLoaded;
            Utility.LoadScene(TrialSceneName, false);
        }

        /// <summary>
        /// Ends the trial: the main menu scene loads again behind the loading screen.
        /// </summary>
        public void OnEndTrialButtonClicked()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            Utility.LoadScene("Mainmenu");
        }

        /// <summary>
        /// Raises trialSceneLoaded once the trial scene (true) or the menu (false) has loaded.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            trialSceneLoaded(scene.name == TrialSceneName);
        }
    }
}
