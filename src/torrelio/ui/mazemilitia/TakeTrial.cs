using System;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Gun trial.
    /// </summary>
    public class TakeTrial : MonoBehaviour
    {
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
    }
}
