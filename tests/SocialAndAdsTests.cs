/*
 * Tests Facebook login, profile picture loading, the friends leaderboard, and rewarded and
 * interstitial ads with the double-reward popups. Each test boots a fresh host and shapes
 * responses through the FacebookGraph, HZIncentivizedAd and HZInterstitialAd stubs. It then checks
 * saved prefs, UI state and AwsCloud syncs.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using com.ixnenor.mazemilitia;
using Facebook.Unity;
using Heyzap;
using Ixnenor.MazeMilitia.Gameplaycode;
using Amazon;
using torrelio.ui.mazemilitia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using DataManager = torrelio.ui.mazemilitia.DataManager;

public class SocialAndAdsTests : Fresh
{
    /// <summary>
    /// Both entry points run the same login, so the same results are asserted for each.
    /// </summary>
    [Theory]
    [InlineData("ProfileScript.FBConnectButtonPressed")]
    [InlineData("MainMenuManager.OnMultiplayerButtonPressAction")]
    public void FacebookLoginSavesTheUserAndFriendsAndShowsTheOnlineButton(string step)
    {
        Host.Boot(dataPath);
        // The friend is added before login, so the saved friends file contains it.
        FacebookGraph.AddFriend("200", "Bo Friend", 30);
        MainMenuManager menu = MainMenuManager.Instance;
        // Before login, the online button is hidden and no read permission is granted.
        menu.ManageOnlineMultiplayerButton();
        Assert.False(menu.onlineMultiPlayerButton.gameObject.activeSelf);
        Assert.False(MyFB.Instance.HaveReadPermissions());

        Host.Step(step);
        Host.Step("wait:1");
        Assert.Equal("success", PlayerPrefs.GetString("isFBLogin"));
        Assert.Equal("100001", UserProfileInfo.UID);
        Assert.Equal("Stand-in User", UserProfileInfo.UserName);
        Assert.Equal("200", Assert.Single(FBFriendsData.Load().Friends).FId);
        Assert.True(MyFB.Instance.HaveReadPermissions());
        Assert.True(menu.onlineMultiPlayerButton.gameObject.activeSelf);
        // After login the online button is shown and the play-with-friend button stays hidden.
        Assert.False(menu.playWithFriendButton.gameObject.activeSelf);
    }

    [Fact]
    public void ProfilePicturesArriveThroughTheGraphOrNullWithoutUrlOrLogin()
    {
        Host.Boot(dataPath);
        Host.Step("MyFB.FbInit:true");
        string url = Server.Instance.serverURL + "pictures/200.png";
        // Friend 200 has a picture URL under the server and friend 300 has none.
        FacebookGraph.AddFriend("200", "Bo", 0, url);
        FacebookGraph.AddFriend("300", "Cy");
        var got = new Texture[6];
        FBProfilePicture.GetProfilePicture("200", t => got[0] = t);
        FBProfilePicture.GetProfilePictureBySize("200", t => got[1] = t, 64, 32);
        FBProfilePicture.GetProfilePictureByGraphUrl("200/picture?redirect=false", t => got[2] = t);
        FBProfilePicture.GetProfilePictureByWebUrl(url, t => got[3] = t);
        // Both slots are prefilled with a texture, so a null afterwards proves the callback ran
        // with null rather than never running.
        got[4] = got[5] = new Texture2D();
        FBProfilePicture.GetProfilePicture("300", t => got[4] = t);
        Engine.Run(0.1f);
        // All four lookup routes for friend 200 yield a texture named after its URL.
        Assert.All(got.Take(4), t => Assert.Equal(url, t.name));
        Assert.Null(got[4]);
        // The sized request is logged as a square-type graph path with width 64 and height 32.
        Assert.Contains("Log: 200/picture?type=square&width=64&height=32&redirect=false", Host.Screen("pictures"));

        // Setting the static token to null through reflection simulates a logged-out player.
        typeof(AccessToken).GetProperty("CurrentAccessToken").SetValue(null, null);
        FBProfilePicture.GetProfilePictureByWebUrl(url, t => got[5] = t);
        // Without a token, the web-URL lookup returns null at once, without any simulated time
        // passing.
        Assert.Null(got[5]);
    }

    /// <summary>
    /// Name, kills and rank texts of one leaderboard row, in that order.
    /// </summary>
    static string[] Row(FBLeaderboardPlayer row)
    {
        return new[] { row.playerNameText.text, row.killsText.text, row.rankText.text };
    }

    [Fact]
    public void FriendsLeaderboardRanksTopFourCommonRowsAndTheOwnRow()
    {
        // The temp file is named after the test's data folder so parallel tests do not collide.
        // Six friends, ids 201 to 206, score 10 to 60.
        string friends = Path.Combine(Path.GetTempPath(), Path.GetFileName(dataPath) + "-friends.json");
        File.WriteAllText(friends, "[" + string.Join(",", Enumerable.Range(1, 6).Select(i => "{\"id\":\"20" + i + "\",\"name\":\"Friend" + i + "\",\"score\":" + 10 * i + "}")) + "]");
        Host.Boot(dataPath, null, null, friends);
        // Boot has already read the file, so it can be removed.
        File.Delete(friends);
        string url = Server.Instance.serverURL + "pictures/206.png";
        FacebookGraph.Users["206"].pictureUrl = url;
        Host.Step("MyFB.FbInit:true");
        FacebookGraph.Me.score = 25;
        // Passing true also finds inactive objects, since the board is inside a hidden panel.
        FBLeaderboard board = Engine.FindAll<FBLeaderboard>(true)[0];

        // Opening the profile panel builds the board in descending score order: 60, 50, 40 and 30
        // fill the top four, and 20 and 10 go to the common rows.
        MainMenuManager.Instance.profilePanel.gameObject.SetActive(true);
        FBLeaderboardPlayer[] top = board.topFourContent.GetComponentsInChildren<FBLeaderboardPlayer>();
        Assert.Equal(new[] { "Friend6", "Kills - 60", "Rank - 1" }, Row(top[0]));
        Assert.Equal(new[] { "Friend3", "Kills - 30", "Rank - 4" }, Row(top[3]));
        Assert.Equal("GUI/LeaderBoard/Rank4", top[3].GetComponent<Image>().sprite.name);
        Assert.Equal("GUI/LeaderBoard/Medal1", top[0].transform.GetChild(1).GetComponent<Image>().sprite.name);
        Assert.Equal("GUI/GuestPicture", top[0].profilePic.texture.name);
        Assert.Equal(new[] { "Friend2", "Friend1" }, board.commonContent.GetComponentsInChildren<FBLeaderboardPlayer>().Select(r => r.playerNameText.text));
        // The own score of 25 has four friends above it (60, 50, 40, 30), so the player ranks 5.
        Assert.Equal(new[] { "Stand-in User", "Kills - 25", "Rank - 5" }, Row(board.yourRank));
        // Pictures load asynchronously. Only friend 206 has a URL, so the other rows keep the
        // guest picture.
        Engine.Run(0.1f);
        Assert.Equal(url, top[0].profilePic.texture.name);
        Assert.Equal("GUI/GuestPicture", top[1].profilePic.texture.name);

        Assert.True(board.permissionSeekerButton.gameObject.activeSelf);
        board.OnJoinLeaderboardButtonPressed();
        Assert.False(board.permissionSeekerButton.gameObject.activeSelf);

        // The private field is captured so the test can check that re-enabling the board destroys
        // it.
        var atlas = (Object)typeof(FBLeaderboard).GetField("leaderBoard", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(board);
        board.gameObject.SetActive(false);
        board.gameObject.SetActive(true);
        Engine.Frame();
        Assert.True(atlas == null);
        // After the toggle the board is rebuilt with 4 and 2 rows, not added on top of the old
        // ones.
        Assert.Equal(4, board.topFourContent.childCount);
        Assert.Equal(2, board.commonContent.childCount);
    }

    [Fact]
    public void RewardedVideoRewardsOnceAndSyncsEveryFifthView()
    {
        Host.Boot(dataPath);
        Assert.True(HeyzapAdManager.Instance.IsRewardVideoAvailable() && HeyzapAdManager.Instance.IsInterstitialAvailable());
        int done = 0, none = 0, opened = 0, closed = 0;
        // These count every open and close, including the incomplete view later.
        HeyzapAdManager.adOpened = () => opened++;
        HeyzapAdManager.adClosed = () => closed++;
        Host.Step("MainMenuManager.EquipGunChange:IWIX95");
        for (int i = 1; i <= 5; i++)
        {
            HeyzapAdManager.Instance.ViewRewardBasedVideo(() => done++, () => none++);
            // The counter rises 1 to 4 and resets to 0 on the fifth view, which triggers one
            // PlayerInfo sync.
            Assert.Equal(i == 5 ? 0 : i, PlayerPrefs.GetInt("rewardVideo"));
        }
        Assert.Equal(5, done);
        Assert.Equal(0, none);
        Assert.Equal(1, AwsCloud.OpenDataset("PlayerInfo").SyncCount);
        Assert.Equal("IWIX95", DataManager.Instance.Gamedata.equipedPrimaryGunName);
        string screen = Host.Screen("videos");
        // Audio is paused before it is resumed and is not left paused afterwards.
        Assert.True(screen.IndexOf("> Audio paused") >= 0 && screen.IndexOf("> Audio paused") < screen.IndexOf("> Audio resumed"));
        Assert.False(AudioListener.pause);
        Assert.True(HeyzapAdManager.Instance.IsRewardVideoAvailable());

        // An incomplete view calls the incomplete callback instead of the reward, yet still counts
        // as opened and closed.
        HZIncentivizedAd.CompleteResult = false;
        int incomplete = 0;
        HeyzapAdManager.incompleteRewardVideoClosed = () => incomplete++;
        HeyzapAdManager.Instance.ViewRewardBasedVideo(() => done++, () => none++);
        Assert.Equal(1, incomplete);
        Assert.Equal(5, done);
        Assert.Equal(6, opened);
        Assert.Equal(6, closed);
    }

    [Fact]
    public void WithoutVideoAnInterstitialRewardsAndWithoutAnyAdNoneRuns()
    {
        Host.Boot(dataPath);
        // With no video fill an interstitial is shown instead, and it still grants the reward.
        HZIncentivizedAd.NoFill = true;
        int done = 0, none = 0;
        HeyzapAdManager.Instance.ViewRewardBasedVideo(() => done++, () => none++);
        Assert.Equal(1, done);
        Assert.Contains("> Ad shown: HZInterstitialAd", Host.Screen("interstitial"));

        // With neither ad filled only the none callback runs and nothing is shown.
        HZInterstitialAd.NoFill = true;
        HeyzapAdManager.Instance.ViewRewardBasedVideo(() => done++, () => none++);
        Assert.Equal(1, done);
        Assert.Equal(1, none);
        Assert.DoesNotContain("Ad shown", Host.Screen("no ad"));
    }

    [Fact]
    public void DoubleClaimsPayAgainAfterAVideoAndNothingWithoutAnAd()
    {
        Host.Boot(dataPath);
        GameData data = DataManager.Instance.Gamedata;
        MainMenuManager menu = MainMenuManager.Instance;
        int gold = data.Gold, cash = data.Cash;
        // The 30 gift is doubled to 60.
        PlayerPrefs.SetInt("AchivementGift", 30);
        data.unlockedAchievementsName.Add("FirstBlood");
        menu.achievementPopup.gameObject.SetActive(true);
        Host.Step("AchivementPopup.On2xClaimButtonClick");
        Assert.Equal(gold + 60, data.Gold);
        Assert.Equal("<size=12>x</size>  60", menu.achievementPopup.goldValue.text);
        Assert.False(menu.achievementPopup.twoXBonusBtn.gameObject.activeSelf);

        PlayerPrefs.SetInt("NewLevel", 2);
        // Cash 200 doubles to 400 and gold 10 doubles to 20, making gold 60 + 20 = 80 in total.
        menu.levelUpgradePopup.totalCash = 200;
        menu.levelUpgradePopup.totalGold = 10;
        menu.levelUpgradePopup.gameObject.SetActive(true);
        Host.Step("wait:3");
        Host.Step("LevelupgradePopup.OnX2BonusButtonClicked");
        Assert.Equal(cash + 400, data.Cash);
        Assert.Equal(gold + 80, data.Gold);
        Assert.Equal("<size=12>x</size> 400", menu.levelUpgradePopup.CaseValueText.text);
        Assert.Equal("<size=12>x</size> 20", menu.levelUpgradePopup.GoldValueText.text);

        // With no ad of either kind, both claims show the unavailable message and change no
        // amounts.
        HZIncentivizedAd.NoFill = true;
        HZInterstitialAd.NoFill = true;
        foreach (string step in new[] { "LevelupgradePopup.OnX2BonusButtonClicked", "AchivementPopup.On2xClaimButtonClick" })
        {
            // The popup is reset each loop so that each step's message is checked on its own.
            menu.popupPanel1.gameObject.SetActive(false);
            menu.popupPanel1.textMessage.text = "";
            Host.Step(step);
            Assert.True(menu.popupPanel1.gameObject.activeSelf);
            Assert.Equal("Video inventory not available, Please try later.", menu.popupPanel1.textMessage.text);
        }
        Assert.Equal(cash + 400, data.Cash);
        Assert.Equal(gold + 80, data.Gold);
    }
}
