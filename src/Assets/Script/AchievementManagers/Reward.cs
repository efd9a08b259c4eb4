using System;

namespace Assets.Script.AchievementManagers
{
    /// <summary>
    /// What an achievement gives.
    /// </summary>
    [Serializable]
    public class Reward
    {
        public enum RewardName
        {
            Gold
        }

        public RewardName RName;
        public int Amount;
    }
}
