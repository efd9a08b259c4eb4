/*
 * Drives the main-menu popups through their public handlers and checks the visible result: which
 * buttons and panels are active, callback strings, saved PlayerPrefs counters and the text
 * captured by Host.Screen. Every test boots a fresh host on dataPath first, then advances time
 * with Engine.Run so that open, close and fade animations finish before it asserts. The
 * exit-reminder tests wrap the boot in AtLocalHour, so the popup's default day and hour slot are
 * computed against a chosen local clock.
 */
using System;
using System.IO;
using System.Linq;
using com.ixnenor.mazemilitia;
using Ixnenor.MazeMilitia.Gameplaycode;
using torrelio.ui.mazemilitia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using DataManager = torrelio.ui.mazemilitia.DataManager;

public class PopupTests : Fresh
{
    MainMenuManager Menu => MainMenuManager.Instance;
    GameData Data => DataManager.Instance.Gamedata;

    static bool Shown(Component c) => c.gameObject.activeSelf;

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PopupLayoutsSwapAndEachCallbackRunsOnce(bool banner)
    {
        Host.Boot(dataPath);
        // Held as dynamic so the same steps run against both popup types, which expose the same
        // member names without a shared static type here.
        dynamic popup = banner ? (object)Menu.bannerEventPopup : Menu.popupPanel1;
        Button ok = popup.okButton, yes = popup.yesButton, close = popup.closeButton;
        Button equip = popup.equipButton, pay = popup.payButton, buy = popup.buyButton;
        popup.SetAtlasPopupValue("Hi", null, true, true, false, false, "Collect");
        Assert.Equal("Collect", ok.GetComponentInChildren<Text>(true).text);
        Assert.True(Shown(ok) && !Shown(yes) && !Shown(close));
        popup.SetAtlasPopupValue("Sure?", null, false, true, true);
        Assert.Equal("No", ok.GetComponentInChildren<Text>(true).text);
        // With the yes and ok buttons both shown, the fourth flag decides which one sits at x 0
        // and which at x 125; false swaps them back below.
        Assert.Equal((0f, 125f), (yes.transform.localPosition.x, ok.transform.localPosition.x));
        popup.SetAtlasPopupValue("Sure?", null, false, true, false);
        Assert.Equal((125f, 0f), (yes.transform.localPosition.x, ok.transform.localPosition.x));
        // The pay-buy-equip layout hides ok and yes entirely and shows only the buttons whose
        // flags are set, plus close.
        popup.SetPopupForPayBuyEquipButton("Rent?", null, true, false, true, true, false);
        Assert.True(!Shown(ok) && !Shown(yes) && Shown(equip) && Shown(pay) && !Shown(buy) && Shown(close));

        string ran = "";
        popup.methodAfterYes = (Action)(() => ran += "y");
        popup.methodAfterOk = (Action)(() => ran += "o");
        popup.OpenPopup();
        Engine.Run(0.3f);
        popup.OnYesButtonClicked();
        popup.OnYesButtonClicked();
        popup.RegisterPayButton((Action)(() => ran += "p"));
        popup.OpenPopup(false, false);
        popup.OnPayButtonClicked();
        popup.OnPayButtonClicked();
        // "yop" after two yes clicks and two pay clicks shows that a repeated click adds nothing
        // once a callback has run.
        Assert.Equal("yop", ran);
        Assert.False(Shown((Component)popup));

        popup.methodAfterClose = (Action)(() => ran += "c");
        popup.methodAfterOk = (Action)(() => ran += "o");
        popup.OpenPopup(false, false);
        popup.OnCloseButtonClicked();
        popup.OpenPopup(false, false);
        popup.OnNoButtonClicked();
        // Close runs its own callback, but the reassigned ok callback does not fire on the no
        // click, so only "c" is added.
        Assert.Equal("yopc", ran);

        // A pay callback registered before the popup is closed must be dropped; only "P",
        // registered after the close, appears in the final string.
        popup.RegisterPayButton((Action)(() => ran += "stale"));
        popup.OpenPopup(false, false);
        popup.OnCloseButtonClicked();
        popup.RegisterPayButton((Action)(() => ran += "P"));
        popup.OpenPopup(false, false);
        popup.OnPayButtonClicked();
        Assert.Equal("yopcP", ran);
    }

    [Theory]
    [InlineData(1, "OpenURL mailto:")]
    [InlineData(2, "OpenURL https://play.google.com/store/apps/details?id=")]
    public void RateNowMailsForLowRatingsAndOpensTheStoreOtherwise(int star, string url)
    {
        Host.Boot(dataPath);
        RateUsPopup rate = Menu.rateUsPopup;
        rate.gameObject.SetActive(true);
        // Activating the popup once already counts as one open.
        Assert.Equal(1, PlayerPrefs.GetInt("RateDone"));
        // Ten more opens without a rating stop short of the rated mark.
        for (int i = 0; i < 10; i++)
        {
            rate.gameObject.SetActive(false);
            rate.gameObject.SetActive(true);
        }
        Assert.Equal(9, PlayerPrefs.GetInt("RateDone"));
        rate.ClickOnStart(star);
        // The star index is zero-based here: ClickOnStart(1) lights two images.
        Assert.Equal(star + 1, rate.starImages.Count(Shown));
        Host.Screen("stars");

        // A 1-star rating opens a mailto link and 2 stars opens the store page; either way the
        // counter settles at 10 and a later reopen leaves it unchanged.
        rate.RateNowButton();
        Assert.Contains(url, Host.Screen("rated"));
        Assert.Equal(10, PlayerPrefs.GetInt("RateDone"));
        Assert.False(Shown(rate));
        rate.gameObject.SetActive(true);
        Assert.Equal(10, PlayerPrefs.GetInt("RateDone"));
    }

    [Fact]
    public void MenuStartsCountTowardRateUsOnlyWithTheSwitchOn()
    {
        string config = Path.Combine(dataPath, "config.json");
        Directory.CreateDirectory(dataPath);
        File.WriteAllText(config, "{\"rateusOn\": 1, \"rateAfter\": 2}");
        Host.Boot(dataPath);
        // Without the config file the start counter stays at 0. With rateusOn 1 and rateAfter 2,
        // the first configured boot counts to 1 without showing the popup, and the second reaches
        // 2, shows it and resets to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("RateUs"));
        Host.Boot(dataPath, config);
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        Assert.False(Shown(Menu.rateUsPopup));

        Host.Boot(dataPath, config);
        Assert.Equal(0, PlayerPrefs.GetInt("RateUs"));
        Assert.True(Shown(Menu.rateUsPopup));
    }

    [Fact]
    public void LevelUpPopupGrantsItsRewardWhenTheGunAnimationStarts()
    {
        Host.Boot(dataPath);
        int cash = Data.Cash, gold = Data.Gold;
        Data.Level = 3;
        Menu.gameObject.SetActive(false);
        Menu.gameObject.SetActive(true);
        // Raising Level and reactivating the menu is enough to open the level-up popup and record
        // the level in OldLevel.
        Assert.True(Shown(Menu.levelUpgradePopup));
        Assert.Equal(3, PlayerPrefs.GetInt("OldLevel"));
        // No reward is paid in the first 2 seconds; it arrives by 3 seconds, together with the
        // level-up sound.
        Engine.Run(2f);
        Assert.Equal(cash, Data.Cash);

        Engine.Run(1f);
        Assert.Contains("> Sound Audio/Level Up", Host.Screen("level up"));
        Assert.Equal("Level 3", Menu.levelUpgradePopup.newLevelText.text);
        Assert.Equal(cash + 200 + 300, Data.Cash);
        Assert.Equal(gold + 10 + 15, Data.Gold);

        Menu.levelUpgradePopup.OnCloseButtonClick();
        Engine.Run(0.3f);
        cash = Data.Cash;
        Data.Level = 4;
        Menu.gameObject.SetActive(false);
        Menu.gameObject.SetActive(true);
        // Closing right after opening still pays the bonus for that level once the 3 seconds have
        // run, and the popup ends hidden.
        Menu.levelUpgradePopup.OnCloseButtonClick();
        Engine.Run(3f);
        Assert.False(Shown(Menu.levelUpgradePopup));
        Assert.Equal(cash + Menu.levelUpgradePopup.BonusCaseValue[3], Data.Cash);
    }

    [Fact]
    public void NoInternetRetryClosesOnlyWhenConnectedThenRunsItsActionOrHidesLoading()
    {
        Host.Boot(dataPath);
        NoInternetPopup popup = StartGameUI.Instance.noInternetPopup;
        int retried = 0;
        StartGameUI.Instance.ShowInternetPopup(() => retried++, false, false, "Offline");
        Application.internetReachability = NetworkReachability.NotReachable;
        // Retry while unreachable keeps the popup open and does not call the action; only a
        // reachable network closes it and runs the action once.
        popup.OnRetryButtonClick();
        Assert.True(Shown(popup));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        popup.OnRetryButtonClick();
        Assert.False(Shown(popup));
        Assert.Equal(1, retried);

        GameObject loading = StartScreenUIManager.Instance.loadingPanel.gameObject;
        loading.SetActive(true);
        // With a null action, a successful retry hides the loading panel instead, between 2 and 3
        // seconds later, and the earlier action is not run again.
        StartGameUI.Instance.ShowInternetPopup(null, false, false, "Offline");
        popup.OnRetryButtonClick();
        Engine.Run(2f);
        Assert.True(loading.activeSelf);
        Engine.Run(1f);
        Assert.False(loading.activeSelf);
        Assert.Equal(1, retried);
    }

    [Fact]
    public void InAppPopupShowsAndroidTextsAndItsLoginButtonLogsIntoFacebook()
    {
        Host.Boot(dataPath);
        InAppPopup inApp = Engine.FindAll<InAppPopup>(true).Single();
        inApp.gameObject.SetActive(true);
        // On this platform the Android details text and buttons show and the iOS ones stay hidden.
        Assert.True(Shown(inApp.androidDetailsText) && inApp.androidButtons.activeSelf);
        Assert.False(Shown(inApp.iosDetailsText) || inApp.iosButtons.activeSelf);

        inApp.OnLoginFbToBuyButtonClick();
        Engine.Run(1f);
        Assert.True(MyFB.Instance.HaveReadPermissions());
        Assert.False(Shown(inApp));
    }

    [Fact]
    public void UpdatePopupOpensTheStoreOrQuits()
    {
        Host.Boot(dataPath);
        UpdateCheckerPopUp update = Engine.FindAll<UpdateCheckerPopUp>(true).Single();
        update.OnUpdateButtonClicked();
        update.OnExitButtonClicked();
        // Both handlers are called back to back; the expected screen text has the store URL opened
        // first, then the quit.
        Assert.Contains("> OpenURL " + update.playStoreURL + "\n  > Quit", Host.Screen("update"));
    }

    [Fact]
    public void InstructionPanelHoldsItsBorderWhileShownAndDisconnectGoesBack()
    {
        Host.Boot(dataPath);
        InstructionPanel instruction = Engine.FindAll<InstructionPanel>(true).Single();
        instruction.EnableUI();
        Engine.Run(0.3f);
        Assert.True(Shown(instruction));
        // The border sprite is set only while the panel is shown and is cleared to null once it
        // hides.
        Assert.Equal("boxstock", instruction.borderImage.sprite.name);
        instruction.OkButtonClicked();
        Engine.Run(0.3f);
        Assert.False(Shown(instruction));
        Assert.Null(instruction.borderImage.sprite);

        DisconnectPanel disconnect = Engine.FindAll<DisconnectPanel>(true).Single();
        int back = 0;
        // The back action registered on the menu must run exactly once when the disconnect button
        // is followed by a back press.
        Menu.SetBackButtonPressEvent(() => back++, true);
        disconnect.EnableUI();
        disconnect.OnDisconnectButtonClicked();
        Menu.BackButtonPressed(false);
        Assert.Equal(1, back);
        Assert.False(Shown(disconnect));
    }

    /// <summary>Runs the test with the local clock at that hour (TZ set to a fixed offset).</summary>
    static void AtLocalHour(int hour, Action test)
    {
        // Finds a whole-hour UTC offset from -10 to +13 that makes local time equal hour. Adding
        // 34 keeps the operand of % positive. For hour 15 at 03 UTC: (15-3+34)%24-10 = 12. IANA
        // Etc names invert the sign, so +12 becomes "Etc/GMT-12".
        int offset = (hour - DateTime.UtcNow.Hour + 34) % 24 - 10;
        Environment.SetEnvironmentVariable("TZ", offset >= 0 ? "Etc/GMT-" + offset : "Etc/GMT+" + -offset);
        // TimeZoneInfo caches the local zone, so the cache is cleared after TZ changes and again
        // after it is restored.
        TimeZoneInfo.ClearCachedData();
        try
        {
            test();
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", null);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Theory]
    [InlineData(5, 0, 8, "04:00:00")]
    [InlineData(15, 0, 20, "06:00:00")]
    [InlineData(22, 1, 8, "11:00:00")]
    public void ExitYesRemindsAtTheDefaultSlotThenQuits(int hour, int day, int slot, string delay)
    {
        // Cases: at 05:00 and 15:00 the default is today with a delay of 4 and 6 hours; at 22:00
        // it moves to the next day with an 11-hour delay.
        AtLocalHour(hour, () =>
        {
            Host.Boot(dataPath);
            ExitPanelPopup exit = Menu.exitPanelPopup;
            Menu.mainMenuHeading.OnExitButtonClicked();
            Engine.Run(0.3f);
            Assert.Equal(BannerEvents.Instance.ExitScreenBanner(), exit.conformationText.text);
            Assert.Equal((day, slot), (exit.dayDropDown.value, exit.hourDropDown.value));
            Host.Screen("exit");

            exit.ClickOnYesButton();
            Assert.False(Shown(exit));
            Assert.Contains(" in " + delay + ": Get Ready for Battle", Host.Screen("yes"));
            // After a little over one second of fading, the application quits.
            Engine.Run(1.1f);
            Assert.Contains("> Quit", Host.Screen("faded"));
        });
    }

    [Fact]
    public void ExitHourAlreadyPastSnapsBackToTheDefaultSlot()
    {
        AtLocalHour(15, () =>
        {
            Host.Boot(dataPath);
            ExitPanelPopup exit = Menu.exitPanelPopup;
            exit.OpenPopup();
            Engine.Run(0.3f);
            // At 15:00, hour index 17 is accepted; index 10 has already passed today and snaps
            // back to the default slot 20.
            exit.hourDropDown.value = 17;
            exit.OnClickHourDropDown();
            Assert.Equal(17, exit.hourDropDown.value);
            exit.hourDropDown.value = 10;
            exit.OnClickHourDropDown();
            Assert.Equal(20, exit.hourDropDown.value);
        });
    }
}
