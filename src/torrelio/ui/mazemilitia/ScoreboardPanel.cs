/*
 * Gives the scoreboard a reference to its reward panel.
 */
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// End-of-match scoreboard.
    /// </summary>
    public class ScoreboardPanel : MonoBehaviour
    {
        public RewardPanel rewardPanel;
    }
}
