/*
 * Connects achievement events to saved data and to the in-game UI. Once registered, the
 * achievement manager calls AchievementCompleted, which records the name, adds the first reward's
 * amount to a total kept in PlayerPrefs, and shows or queues a notification. Changes to game-data
 * properties are passed on to the manager's AssignValue. Registration is delayed in Start,
 * repeated on each later enable and undone on every disable.
 */
using System.Collections;
using System.Collections.Generic;
using torrelio.ui.mazemilitia;
using UnityEngine;

public class AchievementMediator : MonoBehaviour {

    #region AchievementRelated Methods
    /// <summary>
    /// Expects rewards to hold at least one entry, since only rewards[0].Amount is read. The name
    /// is stored and saved only once, but the gift total grows on every call: with 30 stored and an
    /// Amount of 20, the key then holds 50.
    /// </summary>
    public void AchievementCompleted(string achievementName, List<Assets.Script.AchievementManagers.Reward> rewards)
    {
        DebugHelper.Log("Achievement completed : " + achievementName);
       

        if (!DataManager.Instance.Gamedata.unlockedAchievementsName.Contains(achievementName))
        {
            DataManager.Instance.Gamedata.unlockedAchievementsName.Add(achievementName);
            Assets.Script.AchievementManagers.AchievementManager.Instance.SaveData();
        }

        int totalReward = PlayerPrefs.GetInt("AchivementGift", 0);
        totalReward += (rewards[0].Amount);
        PlayerPrefs.SetInt("AchivementGift", totalReward);

        // Nothing is shown while the in-game UI is inactive. Otherwise the name is queued while
        // _achievementnotification is set, or opened at once.
        if (MainMenuManager.Instance.inGamePlayui.gameObject.activeInHierarchy)
        {
            if (MainMenuManager.Instance.inGamePlayui._achievementnotification)
            {
                MainMenuManager.Instance.inGamePlayui.achivementNames.Add(achievementName);
            }
            else
            {
                MainMenuManager.Instance.inGamePlayui.AchivementOpenNotification(achievementName, "Achievement/", "ACHIEVEMENT UNLOCKED");
            }
        }
    }

    /// <summary>
    /// Only Gold rewards have an effect: Amount times multiplier is added to the gold and saved, so
    /// 50 with a multiplier of 2 adds 100.
    /// </summary>
    void GiveReward(Assets.Script.AchievementManagers.Reward reward, int multiplier)
    {
        switch (reward.RName)
        {
            case Assets.Script.AchievementManagers.Reward.RewardName.Gold:
                DataManager.Instance.Gamedata.Gold += (reward.Amount * multiplier);
                DataManager.Instance.SaveGameData(false);
                break;

            default:
                break;
        }
    }

    void RegisterMethods()
    {
        Assets.Script.AchievementManagers.AchievementManager.Instance.achievementCompleted += AchievementCompleted;
        DataManager.Instance.Gamedata.propertyValueChanged += Assets.Script.AchievementManagers.AchievementManager.Instance.AssignValue;
    }
    void UnregisterMethods()
    {
        Assets.Script.AchievementManagers.AchievementManager.Instance.achievementCompleted -= AchievementCompleted;
        DataManager.Instance.Gamedata.propertyValueChanged -= Assets.Script.AchievementManagers.AchievementManager.Instance.AssignValue;
    }
    #endregion
   
    #region UnityMethods
    bool started;

    /// <summary>
    /// Start hooks the handlers up the first time; each later enable hooks them up again.
    /// </summary>
    void OnEnable()
    {
        if (started)
        {
            RegisterMethods();
        }
    }

    IEnumerator Start()
    {
        started = true;
        // Registration waits for two frame ends, so both singletons must exist by then.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
      
        RegisterMethods();
     
    }


    /// <summary>
    /// Unhooks here so the handlers are not added a second time when OnEnable hooks them up again.
    /// </summary>
    void OnDisable()
    {
        UnregisterMethods();
    }
    #endregion
   
}
