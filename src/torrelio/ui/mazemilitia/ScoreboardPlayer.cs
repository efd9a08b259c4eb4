using UnityEngine;
using UnityEngine.UI;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// One scoreboard row; child 0 highlights the local player.
    /// </summary>
    public class ScoreboardPlayer : MonoBehaviour
    {
        public Text deathText;
        public Text killsText;
        public Text playerNameText;
    }
}
