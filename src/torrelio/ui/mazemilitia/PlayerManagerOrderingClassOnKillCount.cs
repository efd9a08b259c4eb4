/*
 * Sorting comparer for players, keyed on each player's mission kill count.
 */
using System.Collections.Generic;
using Ixnenor.MazeMilitia.Gameplaycode;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Orders players by kills, highest first.
    /// </summary>
    public class PlayerManagerOrderingClassOnKillCount : IComparer<PlayerManager>
    {
        public int Compare(PlayerManager a, PlayerManager b)
        {
            // The operands are reversed: a with 7 kills and b with 3 gives 3.CompareTo(7), which
            // is negative, so a sorts first.
            return b.playerMissionProgress.NoOfKills.CompareTo(a.playerMissionProgress.NoOfKills);
        }
    }
}
