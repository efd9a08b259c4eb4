/*
 * Holds the picture and text components of one leaderboard row, which FBLeaderboard fills from a
 * score entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class FBLeaderboardPlayer : MonoBehaviour
    {
        public RawImage profilePic;
        public Text playerNameText;
        public Text rankText;
        public Text killsText;
    }
}
