using System;
using System.Collections.Generic;
using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// The running match: its players by actor id and the local one. It exists only in a match
    /// scene, so DataManager skips plain saves while it does.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance;

        public PlayerManager LocalPlayer;
        public Dictionary<int, PlayerManager> playerList = new Dictionary<int, PlayerManager>();
        /// <summary>
        /// Raised by the match when the round's limit is reached.
        /// </summary>
        public Action roundLimitReached;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Entering the match hides the menu and shows the match UI.
        /// </summary>
        void Start()
        {
            MainMenuManager.Instance.EnableMainUiObjects(false);
        }
    }
}
