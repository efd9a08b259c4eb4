using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Reward part of the scoreboard.
    /// </summary>
    public class RewardPanel : MonoBehaviour
    {
        /// <summary>
        /// Whether the match shown was won.
        /// </summary>
        public bool IsGameVictory { get; set; }
    }
}
