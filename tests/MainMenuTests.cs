/*
 * Exercises the main menu: the equipped-gun display and queued popups, the daily gift and its
 * reward table, gun rentals and their expiry, equipment, crate, LAN and back navigation,
 * back-button actions, the pro-pack purchase, mission results, the gun trial and a few UI helpers.
 * Most tests boot on a new folder. BootOnGiftDay instead saves a due gift and boots again, so the
 * gift is handed out during startup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using com.ixnenor.mazemilitia;
using Ixnenor.MazeMilitia.Gameplaycode;
using torrelio.ui.mazemilitia;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using DataManager = torrelio.ui.mazemilitia.DataManager;

public class MainMenuTests : Fresh
{
    /// <summary>
    /// Expression-bodied properties are evaluated on each access, so they always follow the
    /// instances created by the latest boot.
    /// </summary>
    MainMenuManager Menu => MainMenuManager.Instance;
    GameData Data => DataManager.Instance.Gamedata;

    /// <summary>Saves a gift not yet taken today on that day of the table, then starts again.</summary>
    void BootOnGiftDay(int day, int maxDays = 20, bool propack = false)
    {
        Host.Boot(dataPath);
        // The table size, day and pro-pack flag are set, and the last gift is dated yesterday so
        // that today's gift is due. The state is saved before the second boot reads it.
        Data.DbMaxDayCount = maxDays;
        Data.DayCount = day;
        Data.LastGiftDateTime = DateTime.Now.AddDays(-1);
        Data.playerProfile.hasPropackPurchased = propack;
        DataManager.Instance.SaveGameData(true);
        Host.Boot(dataPath);
    }

    [Fact]
    public void MenuShowsTheEquippedGunsAndOpensQueuedPopupsOneAfterAnother()
    {
        // The config file sets maxRemoter to 4. It is passed to Boot, and the assert below reads
        // it back as remoterApplicableUsageLimit.
        Directory.CreateDirectory(dataPath);
        File.WriteAllText(Path.Combine(dataPath, "config.json"), "{\"maxRemoter\": 4}");
        Host.Boot(dataPath, Path.Combine(dataPath, "config.json"));
        // The menu is switched off first so that the gun, quick-join and popup changes take effect
        // when it is switched on again below.
        Menu.gameObject.SetActive(false);
        Data.equipedPrimaryGunName = "AKM";
        NetworkManager.Instance.IsQuickJoin = true;
        Menu.EnableBackButton();
        // Two popups are queued. Re-enabling the menu opens only the first; dismissing it opens
        // the second and leaves the queue empty.
        Menu.popupSequencers.popups.AddRange(new[] { "RateUsPopup", "LevelupgradePopup" });

        Menu.gameObject.SetActive(true);
        Assert.Equal("AKM", Menu.primaryGunName.text);
        Assert.Equal("GunImage/AKM", Menu.PrimaryGun.sprite.name);
        Assert.Equal("GunImage/Glock19", Menu.SecondaryGun.sprite.name);
        Assert.Equal("BG/MainMenuBG", Menu.background.sprite.name);
        Assert.False(Menu.mainMenuHeading.Backbuttons.gameObject.activeSelf);
        Assert.False(NetworkManager.Instance.IsQuickJoin);
        Assert.Equal(4, Menu.remoterApplicableUsageLimit);
        Assert.True(Menu.rateUsPopup.gameObject.activeSelf);
        Assert.False(Menu.levelUpgradePopup.gameObject.activeSelf);

        Menu.rateUsPopup.OnNoButtonClicked();
        Assert.True(Menu.levelUpgradePopup.gameObject.activeSelf);
        Assert.Empty(Menu.popupSequencers.popups);
    }

    [Fact]
    public void DailyGiftGivesOneRewardPerCalendarDay()
    {
        Host.Boot(dataPath);
        var days = new List<int>();
        // On a fresh save the first Start reports no day and leaves DayCount at 1.
        Menu.dailyGiftController.Start(days.Add, 28, null);
        Assert.Empty(days);
        Assert.Equal(1, Data.DayCount);

        // With the last gift dated yesterday and DayCount at 19, Start reports day 19, sets
        // DayCount to 0 and stamps today's date.
        Data.LastGiftDateTime = DateTime.Now.AddDays(-1);
        Data.DayCount = 19;
        Menu.dailyGiftController.Start(days.Add, 28, null);
        Assert.Equal(new[] { 19 }, days);
        Assert.Equal(0, Data.DayCount);
        Assert.Equal(DateTime.Now.Date, Data.LastGiftDateTime.Date);
        Assert.True(Menu.dailyGiftController.transform.parent.gameObject.activeSelf);
    }

    /// <summary>
    /// Day 2 under two table sizes. A table of 20 gives cash and gold and leaves the grenades at 3;
    /// a table of 10 gives 5 grenades, so 3 + 5 = 8. In both cases DayCount moves on from 2 to 3.
    /// </summary>
    [Theory]
    [InlineData(20, "You received 500 Cash & 50 Gold.", 3)]
    [InlineData(10, "You received 5 Grenades.", 8)]
    public void TheSavedMaxDayCountPicksTheRewardTable(int maxDays, string message, int grenades)
    {
        BootOnGiftDay(2, maxDays);
        Assert.Equal(message, Menu.popupPanel1.textMessage.text);
        Assert.Equal(grenades, Menu.weaponUpgraderDictionary["FragGrenade"].ammo);
        Assert.Equal(3, Data.DayCount);
    }

    [Fact]
    public void FirstDayBonusGrantsCashAndGoldThenTheMk18AfterTheAnimations()
    {
        // On a new save the first-day bonus is showing after boot.
        Host.Boot(dataPath);
        int cash = Data.Cash, gold = Data.Gold;
        Assert.True(Menu.firstDayBonus.gameObject.activeSelf);

        // OK adds 400 cash and 40 gold at once. The MK18 appears only after one second of
        // animations, together with an active pro pack that ends about an hour from now.
        Menu.firstDayBonus.OnOkButtonClicked();
        Assert.Equal(cash + 400, Data.Cash);
        Assert.Equal(gold + 40, Data.Gold);
        Assert.False(Data.Unlockgun.Contains("MK18"));
        Engine.Run(1f);
        Assert.True(Data.Unlockgun.Contains("MK18"));
        Assert.Equal("MK18", Menu.primaryGunName.text);
        Assert.True(Data.playerProfile.hasProPackActivated);
        Assert.InRange(Data.LastPropackTime, DateTime.UtcNow.AddMinutes(59), DateTime.UtcNow.AddMinutes(60));
    }

    [Fact]
    public void GiftDayCashAndGoldAreKeptAfterQuittingThroughTheExitPopup()
    {
        // The day-2 gift on the 20-day table is 500 cash and 50 gold. Quitting through the exit
        // popup, then a one-second wait and a reboot, must still show both amounts.
        BootOnGiftDay(2);
        int cash = Data.Cash, gold = Data.Gold;
        Host.Step("PopupPanel1.OnNoButtonClicked");
        Host.Step("MainmenuHeading.OnExitButtonClicked");
        Host.Step("ExitPanelPopup.ClickOnYesButton");
        Host.Step("wait:1");
        Host.Boot(dataPath);
        Assert.Equal((cash + 500, gold + 50), (Data.Cash, Data.Gold));
    }

    [Fact]
    public void RentedGunDayLendsTheAkmForAnHourAndItsPopupEquipsIt()
    {
        // Day 1 rents the AKM. Its expiry is kept in PlayerPrefs as the string form of
        // DateTime.ToBinary, about 60 minutes from now.
        BootOnGiftDay(1);
        Assert.Equal("You got AKM on Rent for 1 Hour.", Menu.bannerEventPopup.textMessage.text);
        Assert.True(Data.RentgunsList.Contains("AKM"));
        DateTime expiry = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("RentExpiryAKM")));
        Assert.InRange(expiry, DateTime.UtcNow.AddMinutes(59), DateTime.UtcNow.AddMinutes(60));
        // A popup is queued so the test can check that equipping from the banner moves on to the
        // next popup.
        Menu.popupSequencers.popups.Add("RateUsPopup");

        Menu.bannerEventPopup.OnEquipButtonClicked();
        Assert.Equal("AKM", Data.equipedPrimaryGunName);
        Assert.True(Menu.rateUsPopup.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(true, "Congratulations, You received 5 Med-kits.", 10)]
    [InlineData(false, "Congratulations, You received Pro-Pack for 30 Minutes.", 5)]
    public void ProPackDayGivesBuyersMedKitsAndOthersHalfAnHourOfProPack(bool purchased, string message, int medKits)
    {
        // Day 3 gives buyers of the pro pack 5 med kits, taking 5 to 10, and gives everyone else
        // 30 minutes of pro pack. That pro pack is active only after the popup is dismissed.
        BootOnGiftDay(3, 20, purchased);
        Assert.Equal(message, Menu.popupPanel1.textMessage.text);
        Assert.Equal(medKits, Data.MedKit);

        Menu.popupPanel1.OnNoButtonClicked();
        Assert.Equal(!purchased, Data.playerProfile.hasProPackActivated);
        Assert.Equal(!purchased, Data.LastPropackTime > DateTime.UtcNow.AddMinutes(29));
    }

    [Fact]
    public void RentedGunIsLockedAgainOnceItsTimeHasPassed()
    {
        Host.Boot(dataPath);
        // The second argument is in minutes, as the " for 60 minutes." text shows below. So 0.02
        // minutes is 1.2 seconds of wall-clock time, and the 1300 ms sleep goes past it.
        Menu.GiftGuns("Saiga", 0.02f);
        Menu.EquipGunChange("Saiga");
        Engine.Frame();
        Assert.True(Data.Unlockgun.Contains("Saiga"));
        Assert.True(Data.RentgunsList.Contains("Saiga"));

        Thread.Sleep(1300);
        Engine.Frame();
        Assert.False(Data.Unlockgun.Contains("Saiga"));
        Assert.False(Data.RentgunsList.Contains("Saiga"));
        // Once the rental has expired, the primary gun falls back to P26 in both the text and the
        // image.
        Assert.Equal(("P26", "GunImage/P26"), (Menu.primaryGunName.text, Menu.PrimaryGun.sprite.name));
    }

    [Fact]
    public void GiftOfAnUnlockedGunRentsASpecialOneOrForCratesARentGun()
    {
        Host.Boot(dataPath);
        // P26 is already unlocked, so the gift rents one special gun instead. With the crate flag
        // it rents one gun from the rent list, and the crate popup text names 60 minutes.
        Menu.GiftGuns("P26", 60);
        Assert.Single(Data.RentgunsList.customList, DataManager.Instance.specialGunName.Contains);

        Menu.GiftGuns("P26", 60, true);
        string crateGun = Assert.Single(Data.RentgunsList.customList, DataManager.Instance.rentGunName.Contains);
        Assert.EndsWith(" for 60 minutes.", Menu.cratePanelScript.cratePopUp.GetComponentInChildren<UnityEngine.UI.Text>(true).text);

        // Locking the rented guns empties the rent list and removes the crate gun from the
        // unlocked guns.
        TimerConnection.Instance.LockItems(Data.RentgunsList.customList.ToList());
        Assert.Empty(Data.RentgunsList.customList);
        Assert.False(Data.Unlockgun.Contains(crateGun));

        // Once every special and rent gun is unlocked, neither form of the gift adds anything to
        // the rent list.
        DataManager.Instance.specialGunName.Concat(DataManager.Instance.rentGunName).ToList().ForEach(Data.Unlockgun.Add);
        Menu.GiftGuns("P26", 60);
        Menu.GiftGuns("P26", 60, true);
        Assert.Empty(Data.RentgunsList.customList);
    }

    [Fact]
    public void EquipGunChangeSetsTheGunOfItsCategoryAndSaves()
    {
        Host.Boot(dataPath);
        // Special357Magnum goes to the secondary slot and AKM to the primary; an unknown name
        // changes neither. The reboot shows both choices saved.
        Menu.EquipGunChange("Special357Magnum");
        Menu.EquipGunChange("AKM");
        Menu.EquipGunChange("NoSuchGun");
        Assert.Equal("GunImage/AKM", Menu.PrimaryGun.sprite.name);
        Assert.Equal("Special357Magnum", Menu.secondaryGunName.text);

        Host.Boot(dataPath);
        Assert.Equal("AKM", Data.equipedPrimaryGunName);
        Assert.Equal("Special357Magnum", Data.equipedSecondaryGunName);
    }

    [Fact]
    public void EquipmentOpensBehindTheLoadingScreenAndBackReturnsToTheMenu()
    {
        Host.Boot(dataPath);
        // Timeline: at 0.6 seconds the loading panel is up and the menu still shows. By 1.6
        // seconds the menu is hidden and the equipment panel shown, and by 2.2 seconds the loading
        // panel is gone.
        Menu.OnEquipmentSelectButtonPressed();
        Engine.Run(0.6f);
        Assert.True(StartScreenUIManager.Instance.loadingPanel.gameObject.activeSelf);
        Assert.True(Menu.gameObject.activeSelf);
        Engine.Run(1f);
        Assert.False(Menu.gameObject.activeSelf);
        Assert.True(Menu.equipmentPanel.gameObject.activeSelf);
        Engine.Run(0.6f);
        Assert.False(StartScreenUIManager.Instance.loadingPanel.gameObject.activeSelf);

        Menu.BackButtonPressed();
        Engine.Run(0.2f);
        Assert.True(Menu.gameObject.activeSelf);
        Assert.False(Menu.equipmentPanel.gameObject.activeSelf);
        Assert.True(Menu.mainMenuHeading.gameObject.activeSelf);
    }

    [Fact]
    public void CrateButtonScalesTheCrateInAndFeedbackOpensItsPage()
    {
        Host.Boot(dataPath);
        // The crate panel is still hidden at 0.1 seconds and is shown with its first child at full
        // scale by 0.4 seconds.
        Menu.OnCrateButtonPressed();
        Engine.Run(0.1f);
        Assert.False(Menu.cratePanelScript.gameObject.activeSelf);
        Engine.Run(0.3f);
        Assert.True(Menu.cratePanelScript.gameObject.activeSelf);
        Assert.Equal(Vector3.one, Menu.cratePanelScript.transform.GetChild(0).localScale);

        Menu.OnFeedbackButtonClicked();
        // Opening the feedback page appears in the screen dump as an OpenURL line.
        Assert.Contains("OpenURL https://forms.example/feedback", Host.Screen("feedback"));
    }

    [Fact]
    public void LanButtonLoadsTheLobbyAndOpensTheLanPanel()
    {
        Host.Boot(dataPath);
        // Two seconds cover the lobby scene load. By then the menu is hidden, the LAN panel is
        // open and the loading panel is gone.
        Menu.OnLANMultiplayerButtonPressed();
        Engine.Run(2f);
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        Assert.True(UIManager.Instance.lan_CreateJoinPanel.gameObject.activeSelf);
        Assert.True(Menu.isInLanMultiPlayer);
        Assert.False(Menu.gameObject.activeSelf);
        Assert.False(StartScreenUIManager.Instance.loadingPanel.gameObject.activeSelf);

        Host.Step("MainMenuManager.BackButtonPressed");
        Assert.False(UIManager.Instance.lan_CreateJoinPanel.gameObject.activeSelf);
        Assert.True(Menu.mainMenuHeading.gameObject.activeSelf);
    }

    [Fact]
    public void BackActionsRunAfterTheFadeAndAreClearedWhenAsked()
    {
        Host.Boot(dataPath);
        string ran = "";
        // The press with both flags runs a and then b only after the fade, and leaves nothing for
        // the next press. Adding d with true drops c, and d then runs on each of two later
        // presses, which gives "abdd".
        Menu.SetBackButtonPressEvent(() => ran += "a");
        Menu.SetBackButtonPressEvent(() => ran += "b");
        Menu.BackButtonPressed(true, true);
        Assert.Equal("", ran);
        Engine.Run(0.2f);
        Assert.Equal("ab", ran);
        Menu.BackButtonPressed(false);
        Assert.Equal("ab", ran);

        Menu.SetBackButtonPressEvent(() => ran += "c");
        Menu.SetBackButtonPressEvent(() => ran += "d", true);
        Menu.BackButtonPressed(false);
        Menu.BackButtonPressed(false);
        Assert.Equal("abdd", ran);
    }

    [Fact]
    public void ManageBackButtonHidesItForTwoSeconds()
    {
        Host.Boot(dataPath);
        GameObject back = Menu.mainMenuHeading.Backbuttons.gameObject;
        // The back button stays hidden at 1.9 seconds and is visible again by 2.1 seconds.
        Menu.ManageBackButton();
        Assert.False(back.activeSelf);
        Engine.Run(1.9f);
        Assert.False(back.activeSelf);
        Engine.Run(0.2f);
        Assert.True(back.activeSelf);
    }

    [Fact]
    public void ProPackIsGrantedOnlyWhenTheStoreReportsItPaid()
    {
        Host.Boot(dataPath);
        Menu.inAppPurchaseUiPanel.gameObject.SetActive(true);
        // Without Store.Paid set, the purchase grants nothing and the shop panel stays open. Once
        // it is set, the pro pack is bought and activated, and the panel closes.
        Menu.OnBuyPropackButtonClicked();
        Assert.False(Data.playerProfile.hasPropackPurchased);
        Assert.True(Menu.inAppPurchaseUiPanel.gameObject.activeSelf);

        Store.Paid = true;
        Menu.OnBuyPropackButtonClicked();
        Assert.True(Data.playerProfile.hasPropackPurchased);
        Assert.True(Data.playerProfile.hasProPackActivated);
        Assert.False(Menu.inAppPurchaseUiPanel.gameObject.activeSelf);
    }

    [Fact]
    public void TrahimamHidesTheMatchAndLobbyPanelsAndShowsTheMenu()
    {
        Host.Boot(dataPath);
        // Trahimam hides the match and LAN panels and, after 0.6 seconds, shows the menu and its
        // heading.
        Menu.DisableInUi();
        Menu.inGamePlayui.gameObject.SetActive(true);
        Menu.inGameRespawn.gameObject.SetActive(true);
        UIManager.Instance.lan_CreateJoinPanel.gameObject.SetActive(true);
        Menu.Trahimam();
        Engine.Run(0.6f);
        Assert.False(Menu.inGamePlayui.gameObject.activeSelf);
        Assert.False(Menu.inGameRespawn.gameObject.activeSelf);
        Assert.False(UIManager.Instance.lan_CreateJoinPanel.gameObject.activeSelf);
        Assert.True(Menu.gameObject.activeSelf);
        Assert.True(Menu.mainMenuHeading.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void MissionResultOpensTheScoreboardWithTheVictoryFlag(bool won, int victories)
    {
        Host.Boot(dataPath);
        // A win or a loss opens the scoreboard with the matching victory flag; only a win counts
        // toward bannerVictory.
        Menu.isWonMission(won);
        Engine.Run(0.6f);
        Assert.True(Menu.scoreboardPanel.gameObject.activeSelf);
        Assert.Equal(won, Menu.scoreboardPanel.rewardPanel.IsGameVictory);
        Assert.Equal(victories, BannerEvents.Instance.bannerVictory);
    }

    [Fact]
    public void GunTrialShowsTheMatchControlsAndReturnsToGunSelect()
    {
        Host.Boot(dataPath);
        // The trial loads the GunTrial scene with one player and the match controls. Ending it
        // returns to Mainmenu with no player, shows gun select behind the loading panel, and the
        // loading panel clears within 1.5 seconds.
        Host.Step("GunSelectScript.SetActive:true");
        Host.Step("TakeTrial.OnTakeTrialButtonClicked");
        Assert.Equal("GunTrial", SceneManager.GetActiveScene().name);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PlayerManager>());
        Assert.True(Menu.inGamePlayui.gameObject.activeSelf);
        Assert.False(Menu.gunSelectPanel.gameObject.activeSelf);

        Host.Step("TakeTrial.OnEndTrialButtonClicked");
        Assert.Equal("Mainmenu", SceneManager.GetActiveScene().name);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PlayerManager>());
        Assert.False(Menu.inGamePlayui.gameObject.activeSelf);
        Assert.True(Menu.gunSelectPanel.gameObject.activeSelf);
        Assert.Equal("BG/GunSelectBG", Menu.background.sprite.name);
        Assert.True(StartScreenUIManager.Instance.loadingPanel.gameObject.activeSelf);
        Engine.Run(1.5f);
        Assert.False(StartScreenUIManager.Instance.loadingPanel.gameObject.activeSelf);
    }

    [Fact]
    public void BorderSpriteAndBackgroundCameraWorkOnlyWhileEnabled()
    {
        Host.Boot(dataPath);
        // The border's sprite is cleared when its object is switched off. The camera's parent
        // turns only while the first main menu panel is active, so its angles stay fixed after
        // that panel is switched off.
        UIBorderSpriteLoad border = Engine.FindAll<UIBorderSpriteLoad>(true).Single();
        Assert.Equal("UI/seperator", border.image.sprite.name);
        border.gameObject.SetActive(false);
        Assert.Null(border.image.sprite);

        UIBackgroundCameraController camera = Engine.FindAll<UIBackgroundCameraController>(true).Single();
        Menu.mainmenuPanels[0].SetActive(true);
        Engine.Run(1f);
        Vector3 turned = camera.transform.parent.eulerAngles;
        Assert.NotEqual(Vector3.zero, turned);
        Menu.mainmenuPanels[0].SetActive(false);
        Engine.Run(1f);
        Assert.Equal(turned, camera.transform.parent.eulerAngles);
    }

    [Fact]
    public void TemporaryLoadingScreenCyclesFromSevenThroughEightToTwelve()
    {
        Host.Boot(dataPath);
        var seen = new List<int>();
        // Each number read is written back before the next read. The sequence runs 7 to 12 and
        // then wraps to 8, so 7 comes up only on the first call.
        for (int i = 0; i < 7; i++)
        {
            seen.Add(Menu.GetTempLoadingScreenNo());
            Menu.SetTempLoadingScreenNo(seen[i]);
        }
        Assert.Equal(new[] { 7, 8, 9, 10, 11, 12, 8 }, seen);
    }
}
