/*
 * Tracks the game counters the achievements watch, marks each achievement whose goal is reached
 * and saves the progress. AssignValue is fed property changes; it loads the saved state lazily
 * through LoadData, updates the counter and raises achievementCompleted for newly reached goals.
 * SaveData writes the completed names and counters back into GameData as comma-joined strings and
 * saves them. Both public methods call LoadData first, so the save is read once, on first use.
 */
using System;
using System.Collections.Generic;
using torrelio.ui.mazemilitia;
using UnityEngine;

namespace Assets.Script.AchievementManagers
{
    /// <summary>
    /// Follows the GameData property values the achievements track and raises achievementCompleted
    /// once for each achievement whose goal is reached. The completed names and the tracked values
    /// are kept in GameData.achievementData under "Achievements" and "Properties".
    /// </summary>
    public class AchievementManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is null until a manager wakes; a later manager replaces it.
        /// </summary>
        public static AchievementManager Instance;

        /// <summary>
        /// Name (also the sprite under "Achievement/"), tracked property, goal and gold reward.
        /// </summary>
        public List<Achievement> achievements = new List<Achievement>
        {
            new Achievement("FirstBlood", "kill", 1, 10),
            new Achievement("Killer", "kill", 100, 50),
            new Achievement("FirstVictory", "victory", 1, 10),
            new Achievement("Champion", "victory", 25, 50),
            new Achievement("Veteran", "gameplay", 50, 25),
            new Achievement("Wealthy", "cash", 5000, 25),
            new Achievement("Grenadier", "FragGrenadeKill", 10, 20),
            new Achievement("Sharpshooter", "SpecialTsKIBS00SVUKill", 25, 30),
        };

        /// <summary>
        /// Gets the achievement name and its rewards; when null, the completion is still recorded
        /// but nothing is raised.
        /// </summary>
        public Action<string, List<Reward>> achievementCompleted;

        /// <summary>
        /// Null until LoadData runs; propertyValues being null marks "not loaded".
        /// </summary>
        List<string> completedAchievements;
        Dictionary<string, int> propertyValues;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Receives GameData.propertyValueChanged; values of properties no achievement tracks are
        /// ignored.
        /// </summary>
        public void AssignValue(string propertyName, object value)
        {
            // Returning here means an untracked property never triggers reading the save.
            if (!achievements.Exists(achievement => achievement.propertyName == propertyName))
                return;

            LoadData();
            // The value replaces the stored counter rather than adding to it; Convert.ToInt32
            // throws on a value it cannot convert.
            propertyValues[propertyName] = Convert.ToInt32(value);
            for (int i = 0; i < achievements.Count; i++)
            {
                Achievement achievement = achievements[i];
                // Example: kill set to 1 completes FirstBlood; kill set to 100 later completes
                // Killer, and FirstBlood is skipped because it is already listed.
                if (achievement.propertyName == propertyName && propertyValues[propertyName] >= achievement.goal &&
                    !completedAchievements.Contains(achievement.name))
                {
                    completedAchievements.Add(achievement.name);
                    if (achievementCompleted != null)
                        achievementCompleted(achievement.name, achievement.rewards);
                }
            }
        }

        public void SaveData()
        {
            // Loading first means a save before any AssignValue writes back the stored progress
            // instead of failing on null lists.
            LoadData();
            List<string> properties = new List<string>();
            foreach (KeyValuePair<string, int> propertyValue in propertyValues)
            {
                // Each entry is written as name:value, e.g. "kill:3", the form LoadData parses.
                properties.Add(propertyValue.Key + ":" + propertyValue.Value);
            }
            StringValuedDictionary achievementData = DataManager.Instance.Gamedata.achievementData;
            achievementData["Achievements"] = string.Join(",", completedAchievements);
            achievementData["Properties"] = string.Join(",", properties);
            DataManager.Instance.SaveGameData();
        }

        /// <summary>
        /// Reads the saved progress on first use.
        /// </summary>
        void LoadData()
        {
            if (propertyValues != null)
                return;

            StringValuedDictionary achievementData = DataManager.Instance.Gamedata.achievementData;
            // RemoveEmptyEntries turns an empty saved string into an empty list, not one empty
            // name.
            completedAchievements = new List<string>(achievementData["Achievements"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            propertyValues = new Dictionary<string, int>();
            foreach (string property in achievementData["Properties"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nameAndValue = property.Split(':');
                // A repeated name keeps its last value.
                propertyValues[nameAndValue[0]] = int.Parse(nameAndValue[1]);
            }
        }
    }

    [Serializable]
    public class Achievement
    {
        public string name;
        public string propertyName;
        public int goal;
        public List<Reward> rewards;

        public Achievement(string name, string propertyName, int goal, int gold)
        {
            this.name = name;
            this.propertyName = propertyName;
            this.goal = goal;
            // Each achievement carries a single gold reward of the given amount.
            rewards = new List<Reward> { new Reward { RName = Reward.RewardName.Gold, Amount = gold } };
        }
    }
}
