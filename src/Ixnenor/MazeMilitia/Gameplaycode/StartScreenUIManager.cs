using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Shows and hides the loading screen behind a screen fade, and tells when the LAN lobby scene
    /// has loaded.
    /// </summary>
    public class StartScreenUIManager : MonoBehaviour
    {
        public static StartScreenUIManager Instance;

        public LoadingPanel loadingPanel;

        /// <summary>
        /// Run once the "LobbyScene" has loaded; the loading screen is hidden afterwards.
        /// </summary>
        public Action onLanLobbySceneLoaded;

        void Awake()
        {
            Instance = this;
        }

        void OnEnable()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name == "LobbyScene" && onLanLobbySceneLoaded != null)
            {
                onLanLobbySceneLoaded();
                EnableLoadingScreen(false);
            }
        }

        /// <summary>
        /// Fades the screen in over fadeIn; while it is covered the loading panel is shown (or
        /// hidden) with the loading set and message, and onShown runs. The screen then fades out
        /// over fadeOut and afterShown runs. loadingScreenNo -1 uses the set picked on the first
        /// screen.
        /// </summary>
        public void EnableLoadingScreen(bool enable, Action onShown = null, float fadeIn = 0.5f, float fadeOut = 0.5f, Action afterShown = null, int loadingScreenNo = -1, string message = "")
        {
            ScreenFader.Instance.StartFadeInOut(fadeIn, fadeOut, null, () =>
            {
                loadingPanel.loadingSetNo = loadingScreenNo == -1 ? PlayerPrefs.GetInt("loadingIndexOnFirstScreen", 1) : loadingScreenNo;
                loadingPanel.GetComponentInChildren<Text>(true).text = message;
                loadingPanel.gameObject.SetActive(enable);
                if (onShown != null)
                {
                    onShown();
                }
            }, afterShown);
        }

        public void DisableLodingScreen(float delay)
        {
            this.InvokeAction(() => EnableLoadingScreen(false), delay);
        }
    }
}
