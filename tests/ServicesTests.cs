/*
 * Integration tests that boot the game host on a fresh data path and drive its push messaging,
 * remote config, backend requests, local notifications and startup scenes. Each test calls
 * Host.Boot, feeds input through Host.Step, FirebaseMessaging.Deliver or direct calls, and
 * advances simulated time with Engine.Run or Engine.Frame. It then reads the recorded effects from
 * WebBackend.Requests, AwsCloud, NotificationManager.Scheduled and Engine.Recorded. The static
 * helpers lock those shared lists while querying them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Assets.SimpleAndroidNotifications;
using com.clans.server;
using com.clans.support;
using com.clans.UI;
using com.ixnenor.mazemilitia;
using Firebase.Messaging;
using Firebase.RemoteConfig;
using Ixnenor.MazeMilitia.Gameplaycode;
using Amazon;
using torrelio.ui.mazemilitia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using DataManager = torrelio.ui.mazemilitia.DataManager;
using Object = UnityEngine.Object;

public class ServicesTests : Fresh
{
    /// <summary>
    /// Expected value of the "ah" form field on every backend request made for the logged-in uid
    /// 100001.
    /// </summary>
    const string UidHash = "e2a6a1ace352668000aed191a817d143"; // MD5 of "100001"

    /// <summary>
    /// Filters recorded requests by exact path and materializes the result with ToArray inside the
    /// lock, so the caller's array is not affected by requests recorded later.
    /// </summary>
    static WebBackend.Request[] RequestsTo(string path)
    {
        lock (WebBackend.Requests)
            return WebBackend.Requests.Where(r => r.Path == path).ToArray();
    }

    /// <summary>
    /// Reads a private instance field by reflection. GetField only finds fields declared on the
    /// runtime type, not private ones inherited from a base, and a wrong name makes GetField return
    /// null, so GetValue throws NullReferenceException.
    /// </summary>
    static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    [Fact]
    public void FirebaseStartsOncePerProcessAndTheTokenIsPutOnceAfterLogin()
    {
        // Collects all screen output from boot so the subscribe line can be searched afterwards.
        var screens = new StringBuilder();
        Host.Boot(dataPath, null, s => screens.Append(s));
        Assert.Contains("FCM subscribe android", screens.ToString());
        string token = SendToDB.Instance.fcmToken;
        Assert.StartsWith("fcm-", token);
        Assert.True(UpdateChecker.Instance.remoteValueInitiliazed);

        // A second handler is added after boot, and 0.2 seconds of running must produce no
        // exception on screen.
        new GameObject("Another").AddComponent<FireBaseHandler>();
        Engine.Run(0.2f);
        Assert.DoesNotContain("Exception", Host.Screen("second handler"));

        // Before the Facebook init step, sending user data writes no token row.
        SendToDB.Instance.SendUserDataToServer();
        Assert.Empty(AwsCloud.TableItems);
        // The step alone makes the token row appear, without another SendUserDataToServer call,
        // keyed by table name with uid and token.
        Host.Step("MyFB.FbInit:true");
        var item = Assert.Single(AwsCloud.TableItems);
        Assert.Equal("FcmTokens", item.Key);
        Assert.Equal("100001", item.Value["uid"]);
        Assert.Equal(token, item.Value["token"]);
        Assert.Equal(token, PlayerPrefs.GetString("fcmToken"));
        // A repeated send after the row exists adds nothing, so the token is written once.
        SendToDB.Instance.SendUserDataToServer();
        Assert.Single(AwsCloud.TableItems);

        screens.Clear();
        // A second boot in the same process must not subscribe again.
        Host.Boot(dataPath, null, s => screens.Append(s));
        Assert.DoesNotContain("FCM subscribe", screens.ToString());
    }

    [Fact]
    public void InvitationPushShowsThePopupAndYesJoinsTheRoom()
    {
        Host.Boot(dataPath);
        Host.Step("MyFB.FbInit:true");
        // The room must exist before the push so that answering yes has something to join.
        PhotonServer.CreateRoom("abcPr_1DeathMatch", new RoomOptions { MaxPlayers = 4 }, "Bo");
        // roomregion carries the room name and region joined by a comma, and username is the
        // inviter shown in the popup text.
        FirebaseMessaging.Deliver(new Dictionary<string, string> { { "roomregion", "abcPr_1DeathMatch,eu" }, { "username", "Bo" } });
        Engine.Run(0.5f);
        PopupPanel1 popup = MainMenuManager.Instance.popupPanel1;
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Bo invites you to play DeathMatch. Join now?", popup.textMessage.text);

        popup.OnYesButtonClicked();
        // Three simulated seconds leave time to connect and join before checking the room.
        Engine.Run(3f);
        Assert.True(PhotonNetwork.inRoom);
        Assert.Equal("abcPr_1DeathMatch", PhotonNetwork.room.Name);
    }

    [Fact]
    public void ClanPushesActOnlyWithAClanManager()
    {
        Host.Boot(dataPath);
        ClanPanel clan = UIManager.Instance.clanPanel;
        // The quick-join label is private, so it is read through Field.
        var quickJoin = (Text)Field(clan.joinClanPanel, "quickJoinButtonText");
        ClanManager manager = ClanManager.Instance;
        clan.gameObject.SetActive(true);
        // A join push sets the clan id and switches the panel from the join view to the my-clan
        // view.
        FirebaseMessaging.Deliver(new Dictionary<string, string> { { "clanid", "c7" }, { "req", "join" } });
        Assert.Equal("c7", manager.MyClanId);
        Assert.Equal("Quick Join", quickJoin.text);
        Assert.True(((GameObject)Field(clan.headerButtonPanel, "myClanButton")).activeSelf);
        Assert.False(((GameObject)Field(clan.headerButtonPanel, "joinClanButton")).activeSelf);
        Assert.True(((GameObject)Field(clan, "myClanPanel")).activeSelf);
        Assert.False(clan.joinClanPanel.gameObject.activeSelf);

        // A fetch push updates the ready-member count on the war panel, here to 1.
        FirebaseMessaging.Deliver(new Dictionary<string, string> { { "uid", "u1" }, { "req", "fetch" } });
        Assert.Equal("Ready Members : 1", ((Text)Field(clan.myClanWarPanel, "readyMembersText")).text);
        FirebaseMessaging.Deliver(new Dictionary<string, string> { { "roomname", "war1" }, { "req", "war" } });
        Assert.Equal("war1", PlayerPrefs.GetString("ClanRoomname"));
        // The clan time is sent in round-trip "o" format 90 minutes ahead. Since some time passes
        // before the frame, the remaining time is just under 90 minutes, for example 89m59s, which
        // shows as "01:29:59".
        FirebaseMessaging.Deliver(new Dictionary<string, string> { { "clantime", System.DateTime.UtcNow.AddMinutes(90).ToString("o") }, { "req", "time" } });
        Engine.Frame();
        Assert.StartsWith("01:29:", ((Text)Field(ClanTimer.Instance, "timerText")).text);
        // A kick push clears the clan id and returns the panel to the join view.
        FirebaseMessaging.Deliver(new Dictionary<string, string> { { "kickme", "1" }, { "req", "kick" } });
        Assert.Null(manager.MyClanId);
        Assert.True(clan.joinClanPanel.gameObject.activeSelf);
        Assert.False(((GameObject)Field(clan, "myClanPanel")).activeSelf);

        // Object.Destroy takes effect at the end of the frame, so Engine.Frame runs before the
        // next push.
        Object.Destroy(manager.gameObject);
        Engine.Frame();
        // With the manager gone, a join push changes nothing and the join panel stays visible.
        FirebaseMessaging.Deliver(new Dictionary<string, string> { { "clanid", "c8" }, { "req", "join" } });
        Assert.True(clan.joinClanPanel.gameObject.activeSelf);
    }

    [Fact]
    public void StatusAndCurrencyPushesAnswerAndAddToTheSave()
    {
        Host.Boot(dataPath);
        GameData data = DataManager.Instance.Gamedata;
        int gold = data.Gold, cash = data.Cash;
        // Amounts add up across messages: gold 5 + 1 = 6 and cash 7 + 10 + 0 = 17. The third
        // message carries both keys, and both are applied.
        FirebaseMessaging.Deliver(new Dictionary<string, string> { { "gold", "5" } });
        FirebaseMessaging.Deliver(new Dictionary<string, string> { { "cash", "7" } });
        FirebaseMessaging.Deliver(new Dictionary<string, string> { { "cash", "10" }, { "gold", "1" } });
        // A status request push is answered with exactly one POST that echoes the token and
        // handshake and reports isopen as false.
        FirebaseMessaging.Deliver(new Dictionary<string, string> { { "usertoken", "tok9" }, { "handshake", "42" } });
        Assert.Equal(gold + 6, data.Gold);
        Assert.Equal(cash + 17, data.Cash);
        var answer = Assert.Single(RequestsTo("/userstatusresponse.php"));
        Assert.Equal("tok9", answer.Form["token"]);
        Assert.Equal("42", answer.Form["handshake"]);
        Assert.Equal("false", answer.Form["isopen"]);

        // Rebooting reloads the save, proving the added currency was persisted and not only held
        // in memory.
        Host.Boot(dataPath);
        Assert.Equal(gold + 6, DataManager.Instance.Gamedata.Gold);
        Assert.Equal(cash + 17, DataManager.Instance.Gamedata.Cash);
    }

    /// <summary>
    /// Writes the JSON to remote.json under dataPath, creating the directory if needed and
    /// overwriting any earlier file. It returns the path for Host.Boot or
    /// FirebaseRemoteConfig.FetchFile.
    /// </summary>
    static string RemoteConfig(string dataPath, string json)
    {
        Directory.CreateDirectory(dataPath);
        string file = Path.Combine(dataPath, "remote.json");
        File.WriteAllText(file, json);
        return file;
    }

    /// <summary>
    /// True if any recorded engine log line contains the text. The list is read under its lock.
    /// </summary>
    static bool Logged(string text)
    {
        lock (Engine.Recorded)
            return Engine.Recorded.Any(line => line.Contains(text));
    }

    [Theory]
    [InlineData(null, 100, "Fetch failed for unknown reason")]
    [InlineData("{\"initCash\":\"250\"}", 250, "Remote data loaded and ready")]
    [InlineData("{\"initCash\":\"lots\"}", 0, "Remote data loaded and ready")]
    public void RemoteConfigGivesTheFetchedValueTheDefaultOrTheFallback(string json, int initCash, string log)
    {
        // A null json boots with no fetch file, so the fetch fails and InitCash keeps its default
        // of 100. "250" parses to 250, while "lots" loads successfully but cannot be parsed and
        // falls back to 0.
        Host.Boot(dataPath, json == null ? null : RemoteConfig(dataPath, json));
        // The fetch finishes asynchronously, so the log line and the value are polled for up to
        // two seconds.
        Assert.True(SpinWait.SpinUntil(() => Logged(log) && UpdateChecker.Instance.InitCash == initCash, 2000));

        bool fetched = false;
        UpdateChecker.Instance.remoteValuesFetched = () => fetched = true;
        UpdateChecker.Instance.FetchData();
        // The callback fires only when a fetch file exists. Without one, SpinUntil just waits 200
        // ms and is expected to time out and return false.
        Assert.Equal(json != null, SpinWait.SpinUntil(() => fetched, json == null ? 200 : 2000));
    }

    [Fact]
    public void NewerVersionShowsTheUpdatePopupAndStops()
    {
        Host.Boot(dataPath);
        string seen = null;
        UpdateChecker.Instance.remoteValuesFetched = () => seen = UpdateChecker.Instance.UpdatedVersion;
        // Setting the fetch file after boot makes the next FetchData read the newer version.
        FirebaseRemoteConfig.FetchFile = RemoteConfig(dataPath, "{\"version_update\":\"2.0\"}");
        UpdateChecker.Instance.FetchData();
        Assert.True(SpinWait.SpinUntil(() => seen != null, 2000));
        Assert.Equal("2.0", seen);
        // A comma-decimal culture and a three-part version read the same.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // fr-FR uses a comma as its decimal separator.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
        // Both flags are reset so the effects of the check below can be observed.
        PrefabManager.Instance.playerPrefabLoaded = false;
        StartGameUI.Instance.noInternetPopup.gameObject.SetActive(false);

        // With a newer version available, the check shows the popup and leaves prefab loading not
        // started.
        UpdateChecker.Instance.CheckForUpdatedVersion();
        Engine.Run(0.2f);
        Assert.True(StartGameUI.Instance.noInternetPopup.gameObject.activeSelf);
        Assert.Contains("Enjoy The New Version 2", Host.Screen("update"));
        Assert.False(PrefabManager.Instance.playerPrefabLoaded);
        Assert.True(UpdateChecker.Instance.IsLatestVersionAvailable());
        Assert.Contains("Please Update to version 2", Host.Screen("check"));
        // With the app at 2.0.1, the fetched 2.0 is not newer, so no update is reported.
        Application.version = "2.0.1";
        Assert.False(UpdateChecker.Instance.IsLatestVersionAvailable());
        // Restores the culture for later tests in the process.
        System.Globalization.CultureInfo.CurrentCulture = culture;
    }

    [Fact]
    public void VersionCheckStartsFacebookAfterALoginAndHidesLoadingOnceTutorialIsDone()
    {
        Host.Boot(dataPath);
        // The first boot loads prefabs, keeps the loading panel shown and finds no newer version.
        Assert.True(PrefabManager.Instance.playerPrefabLoaded);
        Assert.True(StartScreenUIManager.Instance.loadingPanel.gameObject.activeSelf);
        Assert.False(UpdateChecker.Instance.IsLatestVersionAvailable());
        // These prefs make the next boot look like a returning, logged-in player who has finished
        // the tutorial.
        PlayerPrefs.SetString("isFBLogin", "success");
        PlayerPrefs.SetInt("Tutorial", 1);

        Host.Boot(dataPath);
        // On the second boot, the version check starts the Facebook login for uid 100001 and hides
        // the loading panel.
        Assert.Contains("Facebook login 100001", Host.Screen("second start"));
        Assert.False(StartScreenUIManager.Instance.loadingPanel.gameObject.activeSelf);
    }

    [Fact]
    public void BackendRequestsCarryTheAuthenticationAndDeleteRetriesOnFail()
    {
        Host.Boot(dataPath);
        Host.Step("MyFB.FbInit:true");
        SendToDB db = SendToDB.Instance;
        // The queued player ids are sent comma-joined in one FCMRequest lambda call, and the list
        // is emptied afterwards.
        db.GCMplayerList.AddRange(new[] { "a1", "b2" });
        NetworkManager.Instance.Roomname = "roomPu_1DeathMatch";
        db.OnPlayerRequest();
        var call = Assert.Single(AwsCloud.LambdaCalls);
        Assert.Equal("FCMRequest", call.Key);
        Assert.Contains("\"players\":\"a1,b2\"", call.Value);
        // roomregion is the room name, a comma, then the region code from the saved game settings.
        Assert.Contains("\"roomregion\":\"roomPu_1DeathMatch," + DataManager.Instance.Gamedata.gameSettings.regionCode + "\"", call.Value);
        Assert.Empty(db.GCMplayerList);

        // Makes the next backend request fail, so the delete has to retry.
        WebBackend.FailNext = 1;
        db.DeleteRequest();
        Engine.Run(0.2f);
        // Only the first attempt is made within 0.2 seconds.
        Assert.Single(RequestsTo("/delete.php"));
        // After ten more seconds exactly one retry has been sent, two in total. The retry carries
        // the uid, its hash, the token and a numeric rnd.
        Engine.Run(10f);
        var deletes = RequestsTo("/delete.php");
        Assert.Equal(2, deletes.Length);
        Assert.Equal(UidHash, deletes[1].Form["ah"]);
        Assert.Equal("100001", deletes[1].Form["uu"]);
        Assert.Equal(db.fcmToken, deletes[1].Form["token"]);
        Assert.Matches("^[0-9]+$", deletes[1].Form["rnd"]);

        db.OnlinePlayerList.AddRange(new[] { "a1", "b2" });
        // The status request sends the online list comma-joined as all_uid and then clears the
        // list.
        db.UserStatusRequest("3");
        var request = Assert.Single(RequestsTo("/userstatusrequest.php"));
        Assert.Equal("a1,b2", request.Form["all_uid"]);
        Assert.Equal(UidHash, request.Form["ah"]);
        Assert.Empty(db.OnlinePlayerList);

        // Connecting and creating a room lets the response report room "war1" with one player.
        PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, "1.0");
        Engine.Run(0.1f);
        PhotonNetwork.CreateRoom("war1", new RoomOptions { MaxPlayers = 4 }, TypedLobby.Default);
        Engine.Run(0.1f);
        // The map name is sent as mapid.
        com.ixnenor.mazemilitia.GameManager.Instance.Mazename = "Warehouse";
        db.UserStatusResponse("tok", "4", "true");
        var response = Assert.Single(RequestsTo("/userstatusresponse.php"));
        Assert.Equal("war1", response.Form["room"]);
        Assert.Equal("1", response.Form["players"]);
        Assert.Equal("Warehouse", response.Form["mapid"]);
        Assert.Equal(UidHash, response.Form["ah"]);
    }

    [Fact]
    public void OnlineStatusPushesPostToTheFcmEndpointWithKeyAndSender()
    {
        Host.Boot(dataPath);
        UserProfileInfo.UID = "100001";
        // All three method names send the same shape of message. For i = 0, for example, the body
        // targets "t1" with handshakenumber "1".
        FireBaseWebHouk.Instance.SendOnlineStatus("t1", "1");
        FireBaseWebHouk.Instance.Status("t2", "2");
        FireBaseWebHouk.Instance.sendStatus("t3", "3");
        var posts = RequestsTo(WebBackend.FcmPath);
        Assert.Equal(3, posts.Length);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("POST", posts[i].Method);
            Assert.Equal("{\"to\":\"t" + (i + 1) + "\",\"data\":{\"myid\":\"100001\",\"handshakenumber\":\"" + (i + 1) + "\"}}", posts[i].Body);
            // Authorization is "key=" plus the configured server key, and Sender is "id=" plus the
            // sender id.
            Assert.Equal("key=host-server-key", posts[i].Headers["Authorization"]);
            Assert.Equal("id=host-sender-id", posts[i].Headers["Sender"]);
        }
    }

    /// <summary>
    /// Ids of all scheduled local notifications in ascending order, so comparisons do not depend on
    /// scheduling order.
    /// </summary>
    static int[] Ids()
    {
        return NotificationManager.Scheduled.Select(n => n.id).OrderBy(id => id).ToArray();
    }

    [Fact]
    public void LocalNotificationsAreScheduledAndCancelled()
    {
        Host.Boot(dataPath);
        // Except drops id 8 if present and removes duplicates, so the boot schedule may or may not
        // include 8.
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 12 }, Ids().Except(new[] { 8 }));
        NotificationManager.ScheduledNotification week = NotificationManager.Scheduled.Single(n => n.id == 5);
        // Id 5 is due 240 hours (ten days) from boot, and the lower bound leaves room for elapsed
        // test time.
        Assert.InRange((week.time - System.DateTime.Now).TotalHours, 239.9, 240);

        NotificationManager.CancelAll();
        // Five calls schedule six notifications, because the clan timer call schedules two. Id 10
        // is the one due after 25 minutes.
        LNBase.SetRemindMeForPlayNotification(System.TimeSpan.FromHours(3));
        LNBase.ScheduleWeaponUpdgradeNotification(System.TimeSpan.FromHours(1), "AKM");
        LNBase.ScheduleWeaponRentNotification(System.TimeSpan.FromHours(2), "MK18");
        LNBase.ScheduleCrateUnlockNotification(System.TimeSpan.FromHours(4));
        LNBase.ScheduleClanTimerNotification(System.TimeSpan.FromMinutes(15), System.TimeSpan.FromMinutes(25));
        Assert.Equal(new[] { 1, 7, 9, 10, 11, 13 }, Ids());
        Assert.Equal("AKM Upgraded", NotificationManager.Scheduled.Single(n => n.id == 1).title);
        Assert.Equal("MK18's Rent Period Expired", NotificationManager.Scheduled.Single(n => n.id == 11).title);
        Assert.InRange((NotificationManager.Scheduled.Single(n => n.id == 10).time - System.DateTime.Now).TotalMinutes, 24.9, 25);

        // Cancelling RemindMe removes only id 13.
        LNBase.CancelNotification(TypedNotification.RemindMe);
        Assert.Equal(new[] { 1, 7, 9, 10, 11 }, Ids());
        AndroidLocalNotification.CancelAllNotifications();
        Assert.Empty(NotificationManager.Scheduled);

        // The clicks are checked after a frame. Clan timer and crate unlock together schedule ids
        // 7, 9 and 10.
        GUILayout.Click("Clan Timer");
        GUILayout.Click("Crate Unlock");
        Engine.Frame();
        Assert.Equal(new[] { 7, 9, 10 }, Ids());
        GUILayout.Click("Cancel all");
        Engine.Frame();
        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void LogoPlaysTheMovieThenTheLoadingSetLeadsToTheMainMenu()
    {
        // Scenes must be registered before LoadScene can find "Logo".
        Host.RegisterScenes();
        SceneManager.LoadScene("Logo");
        // At 0.9 seconds the movie has played and the OBB has been fetched, but the loading panel
        // is still hidden.
        Engine.Run(0.9f);
        LoadingPanel loading = StartScreenUIManager.Instance.loadingPanel;
        GameObject internetTime = Object.FindObjectsOfType<LogoVideoPlayer>()[0].internetTime;
        Assert.False(loading.gameObject.activeSelf);
        string logo = Host.Screen("logo");
        Assert.Contains("> Movie ixnenorlogoreveal.mp4 (Hidden controls)", logo);
        Assert.Contains("> OBB fetched", logo);
        // By 1.1 seconds the loading panel shows. Its chosen set, in the range 1 to 6, is saved to
        // prefs.
        Engine.Run(0.2f);
        Assert.True(loading.gameObject.activeSelf);
        Assert.Equal(loading.loadingSetNo, PlayerPrefs.GetInt("loadingIndexOnFirstScreen"));
        Assert.InRange(loading.loadingSetNo, 1, 6);
        Assert.False(internetTime.activeSelf);
        // The internet-time object appears by 1.6 seconds, and the main menu is active by 3.6
        // seconds.
        Engine.Run(0.5f);
        Assert.True(internetTime.activeSelf);
        Engine.Run(2f);
        Assert.Equal("Mainmenu", SceneManager.GetActiveScene().name);

        GUIManager kept = GUIManager.Instance;
        // A second GUIManager is destroyed after a frame, and the first stays as the instance.
        // "copy == null" uses Unity's overloaded equality, which is true for destroyed objects.
        GUIManager copy = new GameObject("GUIManager").AddComponent<GUIManager>();
        Engine.Frame();
        Assert.True(copy == null);
        Assert.True(kept != null);
        Assert.Same(kept, GUIManager.Instance);
    }
}
