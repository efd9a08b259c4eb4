/*
 * Checks what the save layer writes and reads back: the encrypted game save and keyed values, the
 * region picked from the time zone or a name, player renaming, Facebook login merging local
 * progress with the cloud dataset, change events from GameData, and the level and achievement
 * popups. Most tests boot the host on dataPath, change Data, then boot again to show what reached
 * disk. StartDataManager instead builds only an AWSManager and a DataManager with a given password
 * after Engine.Reset, which lets the encryption test open the same files under different
 * passwords. LoadMatch switches to the online match scene, where saving behaves differently.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Amazon;
using Ixnenor.MazeMilitia.Gameplaycode;
using torrelio.ui.mazemilitia;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using DataManager = torrelio.ui.mazemilitia.DataManager;

public class SaveAndProfileTests : Fresh
{
    static GameData Data => DataManager.Instance.Gamedata;

    /// <summary>
    /// Resets the engine, then creates the AWSManager before the DataManager and sets the
    /// encryption password on the returned component.
    /// </summary>
    static DataManager StartDataManager(string password)
    {
        Engine.Reset();
        new GameObject("AWSManager").AddComponent<AWSManager>();
        DataManager dataManager = new GameObject("DataManager").AddComponent<DataManager>();
        dataManager.ePassword = password;
        return dataManager;
    }

    static void LoadMatch()
    {
        // One 0.1-second run lets the scene load before the test goes on.
        SceneManager.LoadScene("WarehouseMazeOnline");
        Engine.Run(0.1f);
    }

    [Fact]
    public void EncryptedSaveIsReadBackOnlyWithItsPassword()
    {
        DataManager first = StartDataManager("secret");
        first.Gamedata.playerProfile.playerName = "Ada";
        first.Gamedata.Cash = 1234;
        first.Gamedata.Gold = 56;
        first.Gamedata.Unlockgun.Add("MK18");
        // Writes the forced game save and a separate keyed int; both must round-trip under the
        // same password.
        first.SaveGameData(true);
        first.SaveData(42, "score");

        DataManager second = StartDataManager("secret");
        Assert.Equal("Ada", second.Gamedata.playerProfile.playerName);
        Assert.Equal(1234, second.Gamedata.Cash);
        Assert.Equal(56, second.Gamedata.Gold);
        Assert.True(second.Gamedata.Unlockgun.Contains("MK18"));
        Assert.Equal(42, second.LoadData<int>("score"));
        // A key that was never saved reads back as the type default.
        Assert.Equal(0, second.LoadData<int>("missing"));

        DataManager wrong = StartDataManager("other");
        // Under the wrong password nothing is recovered: the profile falls back to a generated
        // name starting with "Player", zero cash, no unlocked gun and no stored score.
        Assert.StartsWith("Player", wrong.Gamedata.playerProfile.playerName);
        Assert.Equal(0, wrong.Gamedata.Cash);
        Assert.False(wrong.Gamedata.Unlockgun.Contains("MK18"));
        Assert.Equal(0, wrong.LoadData<int>("score"));
    }

    [Theory]
    [InlineData("Etc/GMT+1", CloudRegionCode.us)]
    [InlineData("America/St_Johns", CloudRegionCode.us)]
    [InlineData("UTC", CloudRegionCode.eu)]
    [InlineData("Etc/GMT-3", CloudRegionCode.eu)]
    [InlineData("Etc/GMT-4", CloudRegionCode.asia)]
    public void NewPlayerRegionFollowsWholeHoursOfTimeZone(string zone, CloudRegionCode expected)
    {
        // TZ is saved and restored so later tests are not left in the test's zone.
        string saved = Environment.GetEnvironmentVariable("TZ");
        try
        {
            // Cases: offsets below zero, including St. John's half-hour offset, give us; UTC to +3
            // give eu; +4 gives asia. Etc/GMT+1 is UTC-1 because of the inverted sign.
            Environment.SetEnvironmentVariable("TZ", zone);
            CultureInfo.CurrentCulture.ClearCachedData();
            Host.Boot(dataPath);
            Assert.Equal(expected, Data.gameSettings.regionCode);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", saved);
            CultureInfo.CurrentCulture.ClearCachedData();
        }
    }

    [Fact]
    public void MatchSavesOnlyWhenForcedAndNextStartKeepsName()
    {
        Host.Boot(dataPath);
        LoadMatch();
        Data.Cash = 777;
        // In the match scene a plain save is not persisted, so the next boot reads 0 cash; only
        // the forced save below survives a reboot.
        DataManager.Instance.SaveGameData();

        Host.Boot(dataPath);
        Assert.Equal(0, Data.Cash);
        LoadMatch();
        Data.Cash = 777;
        DataManager.Instance.SaveGameData(true);

        Host.Boot(dataPath);
        Assert.Equal(777, Data.Cash);
    }

    [Fact]
    public void RenameShowsFirstWordSetsHeadingAndSaves()
    {
        Host.Boot(dataPath);
        Data.playerProfile.playerName = "Ada Lovelace";
        Host.Step("EnterNamePopup.OpenPopup");
        // The edit box shows only the first word of the stored name.
        Assert.Equal("Ada", MainMenuManager.Instance.enternamePopup.editBox.text);

        // Setting the edit box and calling the update handler renames the player: the heading
        // shows the full name, the box shows its first word, and the name survives a reboot.
        Host.Step("EnterNamePopup.editBox=Grace Hopper");
        Host.Step("EnterNamePopup.OnUpdateUserDisaplyName");
        Assert.Contains("playerNameText: Grace Hopper", Host.Screen("renamed"));
        Assert.Equal("Grace", MainMenuManager.Instance.enternamePopup.editBox.text);

        Host.Boot(dataPath);
        Assert.Equal("Grace Hopper", Data.playerProfile.playerName);
        // An empty entry is ignored: the stored name and the heading stay the same.
        Host.Step("EnterNamePopup.editBox=");
        Host.Step("EnterNamePopup.OnUpdateUserDisaplyName");
        Assert.Equal("Grace Hopper", Data.playerProfile.playerName);
        Assert.Contains("playerNameText: Grace Hopper", Host.Screen("unchanged"));
    }

    [Theory]
    [InlineData("EUROPE", CloudRegionCode.eu)]
    [InlineData("USA", CloudRegionCode.us)]
    [InlineData("ASIA", CloudRegionCode.asia)]
    [InlineData("MOON", CloudRegionCode.asia)]
    public void RegionChoiceSetsCloudRegion(string region, CloudRegionCode expected)
    {
        Host.Boot(dataPath);
        Data.gameSettings.regionCode = CloudRegionCode.none;
        Host.Step("DataManager.SetCloudRegion:" + region);
        Assert.Equal(expected, Data.gameSettings.regionCode);
    }

    [Fact]
    public void FirstFacebookLoginKeepsProgressAchievementsPurchasesAndSubscribersSkipsId11AndRelocksRentals()
    {
        Host.Boot(dataPath);
        Data.achievementData["Achievements"] = "Killer";
        Data.Cash = 500;
        Data.Unlockgun.Add("FlamerThrower");
        Data.Unlockgun.Add("Saiga");
        Data.RentgunsList.Add("Saiga");
        Data.playerProfile.hasPropackPurchased = true;
        // Sets up a 30-minute XP bonus and then the first Facebook login, after which one frame
        // lets the merge run.
        Host.Step("XpandBonusTimer.ActiveXPBonus:30,true");
        Host.Step("MyFB.FbInit:true");
        Engine.Frame();

        // Cash, achievements and the pro pack survive the login. Both extra guns are locked again
        // and the rental list is emptied.
        Assert.Equal(500, Data.Cash);
        Assert.False(Data.Unlockgun.Contains("FlamerThrower"));
        Assert.False(Data.Unlockgun.Contains("Saiga"));
        Assert.Empty(Data.RentgunsList.customList);
        Assert.Equal("Killer", Data.achievementData["Achievements"]);
        Assert.True(Data.playerProfile.hasPropackPurchased);
        Assert.True(Data.playerProfile.hasXp150BoostActivated);
        // Setting the bonus timestamp to now switches the XP boost off on the next frame.
        Data.LastXpandCashBonusTime = DateTime.UtcNow;
        Engine.Frame();
        Assert.False(Data.playerProfile.hasXp150BoostActivated);
        Data.Victories = 1;
        // After login, changing Victories writes the value to the cloud PlayerInfo dataset and
        // unlocks the first-victory achievement.
        Assert.Equal("1", AwsCloud.OpenDataset("PlayerInfo").Get("win"));
        Assert.Contains("FirstVictory", Data.unlockedAchievementsName);
    }

    [Fact]
    public void FacebookLoginOnAnotherDeviceRestoresTheCloudSave()
    {
        Host.Boot(dataPath);
        Data.Cash = 321;
        Data.Gold = 45;
        Data.Level = 4;
        Data.LastGiftDateTime = new DateTime(2024, 5, 6);
        Data.Unlockgun.Add("MK18");
        Data.upgradeLevel["AKM"] = 3;
        Data.ammoCount["FragGrenade"] = 9;
        Host.Step("MyFB.FbInit:true");

        // A second data path acts as a fresh device. Its local Victories of 7 is replaced by the
        // cloud value 0, and every other field comes back as saved from the first device.
        Host.Boot(Path.Combine(dataPath, "other-device"));
        Data.Victories = 7;
        Host.Step("MyFB.FbInit:true");

        Assert.Equal(321, Data.Cash);
        Assert.Equal(45, Data.Gold);
        Assert.Equal(0, Data.Victories);
        Assert.Equal(4, Data.Level);
        Assert.Equal(new DateTime(2024, 5, 6), Data.LastGiftDateTime);
        Assert.True(Data.Unlockgun.Contains("MK18"));
        Assert.Equal(3, Data.upgradeLevel["AKM"]);
        Assert.Equal(9, Data.ammoCount["FragGrenade"]);
    }

    [Fact]
    public void UpdateKillsSetsKillsAndSaves()
    {
        Host.Boot(dataPath);
        DataManager.Instance.UpdateKills(12);
        Host.Boot(dataPath);
        // UpdateKills saves right away, so a reboot reads the new count back.
        Assert.Equal(12, Data.Kills);
    }

    [Fact]
    public void GameDataRaisesChangesWithCloudKeys()
    {
        Host.Boot(dataPath);
        var changed = new List<string>();
        var properties = new List<string>();
        // changed receives the cloud keys from the registered handler, and properties receives the
        // property names from propertyValueChanged.
        Action<string, object> handler = (key, value) => changed.Add(key + "=" + value);
        Data.RegisterDataValueChangedEvent(handler);
        Data.propertyValueChanged += (key, value) => properties.Add(key + "=" + value);

        Data.Cash = -5;
        Data.Gold = -5;
        Data.Kills = 2;
        Data.Deaths = 1;
        Data.GamesPlayed = 1;
        Data.DayCount = 1;
        Data.MedKit = 1;
        Data.DbMaxDayCount = 10;
        Data.FreeGunUpgrade = 1;
        Data.Experience = 1;
        Data.IsUserGetSignUpBonus = true;
        Data.Unlockgun.Add("MK18");
        Data.Unlockplayer.Add("MilitiaCommando");
        Data.RentgunsList.Add("Saiga");
        Data.AddKillCount("AKM", 2);
        Data.AddKillCount("AKM", 3);

        // Negative cash is clamped to 0 and reported as such, while gold keeps -5. Kill counts per
        // gun add up (2+3=5), and a gun with no kills reads 0.
        Assert.Equal(0, Data.Cash);
        Assert.Equal(-5, Data.Gold);
        Assert.Equal(5, Data.GetKillCount("AKM"));
        Assert.Equal(0, Data.GetKillCount("MK18"));
        Assert.Equal(3, Data.ammoCount["FragGrenade"]);
        // Kills fires no cloud event here but does appear as "kill" in the property events. List
        // changes report the whole list in their encoded form, and each AddKillCount reports the
        // running total.
        Assert.Equal(new[] { "cash=0", "gold=-5", "dth=1", "gp=1", "days=1", "med=1", "mDay=10", "fUp=1", "xp=1", "sb=True", "uGn=0,1,2,3", "uPl=0,1,2", "rGn=5", "kc4=2", "kc4=5" }, changed);
        Assert.Equal(new[] { "cash=0", "gold=-5", "kill=2", "deaths=1", "gameplay=1", "AKMKill=2", "AKMKill=5" }, properties);

        // After deregistering, neither a new unlock nor a new kill adds to changed, so it stays at
        // its 15 entries.
        Data.DeRegisterDataValueChangedEvent(handler);
        Data.Unlockgun.Add("AKM");
        Data.AddKillCount("AKM", 1);
        Assert.Equal(15, changed.Count);
    }

    [Theory]
    [InlineData(1, "Medal1")]
    [InlineData(8, "Medal1")]
    [InlineData(9, "Medal2")]
    [InlineData(16, "Medal2")]
    [InlineData(17, "Medal3")]
    public void LevelViewShowsProgressAndMedal(int level, string medal)
    {
        Host.Boot(dataPath);
        Data.Level = level;
        Data.Experience = 50;
        LevelViewPopUP popup = MainMenuManager.Instance.levelViewPopup;
        Host.Step("LevelViewPopUP.SetActive:true");

        int needed = DataManager.Instance.LevelUpValues[level];
        // The four texts are the current level, the next level, experience over the LevelUpValues
        // entry for that level, and the current level again; the slider uses the same maximum.
        Assert.Equal(new[] { "Level " + level, "Level " + (level + 1), " 50/" + needed + " EXP", "Level " + level }, Array.ConvertAll(popup.levelViewTexts, t => t.text));
        Assert.Equal(needed, popup.levelSlider.maxValue);
        Assert.Equal(50, popup.levelSlider.value);
        Assert.Equal("GUI/Medal/" + medal + "/" + level, popup.MedalImage.sprite.name);

        Host.Step("LevelViewPopUP.SetActive:false");
        // Hiding the popup releases the medal sprite.
        Assert.Null(popup.MedalImage.sprite);
    }

    [Fact]
    public void AchievementIsRecordedAndGrantedByMenuPopup()
    {
        Host.Boot(dataPath);
        int gold = Data.Gold;
        GameObject mediator = Engine.FindAll<AchievementMediator>(true)[0].gameObject;
        // Toggling the mediator's object off and on before changing Kills is needed for the kill
        // to record the achievement.
        mediator.SetActive(false);
        mediator.SetActive(true);
        Data.Kills = 1;

        // The first kill records FirstBlood in the unlocked list and in achievementData, and
        // stores its 10-gold gift in the AchivementGift pref.
        Assert.Equal(new[] { "FirstBlood" }, Data.unlockedAchievementsName);
        Assert.Equal("FirstBlood", Data.achievementData["Achievements"]);
        Assert.Equal("kill:1", Data.achievementData["Properties"]);
        Assert.Equal(10, PlayerPrefs.GetInt("AchivementGift"));

        MainMenuManager.Instance.gameObject.SetActive(false);
        MainMenuManager.Instance.gameObject.SetActive(true);
        // Reopening the menu and waiting one second shows the achievement popup and pays the
        // pending gift. It then empties the unlocked list and sets the pref back to 0.
        Engine.Run(1f);
        Assert.True(MainMenuManager.Instance.achievementPopup.gameObject.activeSelf);
        Assert.Contains(": FIRSTBLOOD", Host.Screen("achievements"));
        Assert.Equal(gold + 10, Data.Gold);
        Assert.Empty(Data.unlockedAchievementsName);
        Assert.Equal(0, PlayerPrefs.GetInt("AchivementGift"));
    }

    [Fact]
    public void MatchAchievementShowsNotificationAndQueuesTheNext()
    {
        Host.Boot(dataPath);
        LoadMatch();
        InGamePlayUi hud = MainMenuManager.Instance.inGamePlayui;
        hud.gameObject.SetActive(true);

        Data.Victories = 1;
        // Two achievements unlocked in a row: the first is shown at once and Champion waits in the
        // HUD queue, with both gifts summed in the pref.
        Data.Victories = 25;
        Assert.Contains("ACHIEVEMENT UNLOCKED | FIRSTVICTORY", Host.Screen("first"));
        Assert.Equal(new[] { "Champion" }, hud.achivementNames);
        Assert.Equal(60, PlayerPrefs.GetInt("AchivementGift"));

        // After about three seconds the queued notification is shown and the queue is empty.
        Engine.Run(3.1f);
        Assert.Contains("ACHIEVEMENT UNLOCKED | CHAMPION", Host.Screen("next"));
        Assert.Empty(hud.achivementNames);
    }
}
