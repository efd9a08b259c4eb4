/*
 * Drives the online flow against a simulated Photon server and Facebook sign-in. Tests boot the
 * host, may sign in and go online, then create, join, rejoin and leave rooms through
 * NetworkManager, while PhotonServer stands in for other players and their rooms. Engine.Run and
 * Engine.Frame let callbacks arrive before the checks on PlayerPrefs, room custom properties, UI
 * panels and screen dumps. Aliases keep apart the lobby and match GameManager types and the two
 * DataManager types.
 */
using System;
using System.Linq;
using System.Reflection;
using com.ixnenor.mazemilitia;
using ExitGames.Client.Photon;
using Facebook.Unity;
using Ixnenor.MazeMilitia.Gameplaycode;
using torrelio.ui.mazemilitia;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using GameManager = com.ixnenor.mazemilitia.GameManager;
using MatchData = Ixnenor.MazeMilitia.Gameplaycode.DataManager;
using MatchGameManager = torrelio.ui.mazemilitia.GameManager;
using SaveData = torrelio.ui.mazemilitia.DataManager;

public class OnlineTests : Fresh
{
    /// <summary>
    /// Both properties read the singleton each time they are used, so after a boot they return the
    /// current instance.
    /// </summary>
    NetworkManager Net => NetworkManager.Instance;
    MainMenuManager Menu => MainMenuManager.Instance;

    /// <summary>Boots, signs in to Facebook and presses the online button: connected, in the lobby.</summary>
    void GoOnline()
    {
        Host.Boot(dataPath);
        // Signing in to Facebook first means a single press of the multiplayer button connects to
        // the lobby; without it, the first press only signs in.
        MyFB.Instance.FbInit(true);
        Host.Step("MainMenuManager.OnMultiplayerButtonPressed");
    }

    /// <summary>Another player's room that the local player joins by name.</summary>
    PhotonPlayer JoinRoomOf(string nickName, Hashtable properties = null)
    {
        // The room name ends in the private death-match suffix and takes five players. The client
        // then joins by that name, and 0.1 s lets the join finish.
        PhotonPlayer owner = PhotonServer.CreateRoom(nickName + "Pr_1DeathMatch", new RoomOptions { MaxPlayers = 5, CustomRoomProperties = properties }, nickName);
        Net.JoinRoomBy(nickName + "Pr_1DeathMatch", null);
        Engine.Run(0.1f);
        return owner;
    }

    #region Quick play and the online menu

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void QuickPlayCreatesAPublicRoomThatTheNextQuickPlayerJoins(bool mazeFilter)
    {
        Host.Boot(dataPath);
        // Only with the maze filter on does the room carry a "maze" property.
        GameManager.Instance.isMazeFilterEnable = mazeFilter;
        Host.Step("MainMenuManager.OnQuickPlayButtonClicked");

        Room room = PhotonNetwork.room;
        Assert.Equal(7, StartScreenUIManager.Instance.loadingPanel.loadingSetNo);
        Assert.Equal(8, PlayerPrefs.GetInt("TempLoadingScreen"));
        Assert.Equal(SaveData.Instance.Gamedata.playerProfile.playerName, PhotonNetwork.player.NickName);
        // A public room is named from the device identifier, then digits, then "Pu_1DeathMatch".
        Assert.Matches("^" + SystemInfo.deviceUniqueIdentifier + @"\d+Pu_1DeathMatch$", room.Name);
        Assert.True(room.IsVisible);
        Assert.Equal(6, room.MaxPlayers);
        // The room holds six players. Its properties, in key order, are the game mode, a "true"
        // string, a round time of 300 s, 0 and two false flags.
        Assert.Equal(new object[] { "DeathMatch", "true", 300, 0, false, false }, new[] { "gm", "maxsp", "RT", "RP", "IGS", "MPR" }.Select(k => room.CustomProperties[k]));
        Assert.Equal(mazeFilter, room.CustomProperties.ContainsKey("maze"));
        Assert.Contains("\"MazeName\":\"WarehouseMaze\"", (string)room.CustomProperties["GSD"]);
        Assert.Equal("WarehouseMazeOnline", SceneManager.GetActiveScene().name);

        // A second player searching for a six-player death match joins this room, which brings the
        // count to 2.
        Assert.NotNull(PhotonServer.JoinRandom(new Hashtable { { "gm", "DeathMatch" } }, 6, "Bob"));
        Assert.Equal(2, room.PlayerCount);
    }

    [Theory]
    [InlineData(false, "Make Sure You Are Connected To The Internet.")]
    [InlineData(true, "Please Update to version 1.0")]
    public void QuickPlayOfflineOrOutdatedOnlyShowsThePopup(bool outdated, string message)
    {
        Host.Boot(dataPath);
        if (outdated)
        {
            Application.version = "0.9";
        }
        else
        {
            Application.internetReachability = NetworkReachability.NotReachable;
        }

        Host.Step("MainMenuManager.OnQuickPlayButtonClicked");
        // Neither failure starts a connection: the peer stays in its created state and only the
        // popup shows.
        Assert.Equal(ClientState.PeerCreated, PhotonNetwork.connectionStateDetailed);
        Assert.True(StartGameUI.Instance.noInternetPopup.gameObject.activeSelf);
        Assert.Equal(message, StartGameUI.Instance.noInternetPopup.popUptext.text);
    }

    [Fact]
    public void OnlineButtonSignsInFirstThenConnectsAndShowsTheRegion()
    {
        Host.Boot(dataPath);
        // The automatic region is read before connecting so the test can compare it with the
        // region Photon is asked to use.
        CloudRegionCode automatic = SaveData.Instance.GetAutomaticRegion();
        Host.Step("MainMenuManager.OnMultiplayerButtonPressed");
        // The first press only signs in to Facebook, and the second connects to the lobby.
        Assert.True(FB.IsLoggedIn);
        Assert.False(PhotonNetwork.connected);

        Host.Step("MainMenuManager.OnMultiplayerButtonPressed");
        Assert.True(PhotonNetwork.insideLobby);
        Assert.Contains("Photon: connecting to region " + automatic, Host.Screen("online"));
        Assert.True(UIManager.Instance.online_CreateJoinPanel.gameObject.activeSelf);
        UnityEngine.UI.Text label = UIManager.Instance.online_CreateJoinPanel.regionCode;
        // For the automatic region the label shows SERVER and the region name, with green at full.
        Assert.Equal("<color=white>SERVER </color> " + Menu.mainMenuHeading.settingsPanel.GetRegionName(automatic), label.text);
        Assert.Equal(1f, label.color.g);

        // Choosing any region other than the automatic one drops green to 58/255, while red stays
        // at 1.
        Menu.OnMultiplayerButtonPressAction(automatic == CloudRegionCode.eu ? CloudRegionCode.us : CloudRegionCode.eu);
        Assert.Equal((1f, 58f / 255f), (label.color.r, label.color.g));
    }

    #endregion

    #region Rooms

    [Fact]
    public void PrivateRoomIsHiddenStoredAndShowsTheMasterTheInviteList()
    {
        GoOnline();
        Host.Step("NetworkManager.CreatePrivateRoom");

        Room room = PhotonNetwork.room;
        Assert.False(room.IsVisible);
        Assert.EndsWith("Pr_1DeathMatch", room.Name);
        // The private room's name is kept under PrivateRoomname, which RejoinRoom and failed joins
        // read later.
        Assert.Equal(room.Name, PlayerPrefs.GetString("PrivateRoomname"));
        Assert.True(UIManager.Instance.online_InviteFriendListPanel.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(false, "Pr_1DeathMatch")]
    [InlineData(true, "Pu_1DeathMatch")]
    public void RoomTakenMeanwhileIsCreatedAgainUnderAFreshNameOfItsType(bool quickPlay, string nameEnd)
    {
        if (quickPlay)
        {
            Host.Boot(dataPath);
            Menu.OnQuickPlayButtonClicked();
        }
        else
        {
            GoOnline();
            Net.CreatePrivateRoom();
        }
        // The test waits up to 200 frames for the client to pick a room name.
        for (int i = 0; i < 200 && Net.Roomname == null; i++)
            Engine.Frame();
        string taken = Net.Roomname;
        // Another player takes that name first. Within 0.5 s the client creates a room under a new
        // name with the same suffix and visibility.
        PhotonServer.CreateRoom(taken, new RoomOptions(), "Eve");
        Engine.Run(0.5f);

        Assert.NotEqual(taken, PhotonNetwork.room.Name);
        Assert.EndsWith(nameEnd, PhotonNetwork.room.Name);
        Assert.Equal(quickPlay, PhotonNetwork.room.IsVisible);
    }

    [Fact]
    public void InvitedPlayerLeavesItsRoomAndSeesThePlayerListWithItsUid()
    {
        GoOnline();
        Host.Step("NetworkManager.CreatePrivateRoom");
        PhotonServer.CreateRoom("EvePr_1DeathMatch", new RoomOptions { MaxPlayers = 5, IsVisible = false }, "Eve");

        // Joining the invite leaves the local private room, so only one room remains. The uid
        // property is set, and since this player is not master, the master controls stay hidden.
        Host.Step("NetworkManager.JoinInvitedRoom:EvePr_1DeathMatch");
        Assert.Equal("EvePr_1DeathMatch", PhotonNetwork.room.Name);
        Assert.Single(PhotonServer.Rooms);
        Assert.Equal(UserProfileInfo.UID, PhotonNetwork.player.CustomProperties["uid"]);
        Assert.True(UIManager.Instance.online_playerListPanel.gameObject.activeSelf);
        Assert.False(UIManager.Instance.online_playerListPanel.transform.Find("masterControls").gameObject.activeSelf);
    }

    [Fact]
    public void FullRoomShowsRoomFullAndDisconnectsAMissingOneForgetsThePrivateRoom()
    {
        GoOnline();
        PlayerPrefs.SetString("PrivateRoomname", "Gone");
        // Joining a room that does not exist removes the stored private room name and leaves the
        // client in the lobby.
        Net.JoinRoomBy("Gone", null);
        Engine.Run(0.1f);
        Assert.False(PlayerPrefs.HasKey("PrivateRoomname"));
        Assert.True(PhotonNetwork.insideLobby);

        // The one-player room is already full. After 3 s the client is disconnected and shows
        // "Room Full...".
        PhotonServer.CreateRoom("Full", new RoomOptions { MaxPlayers = 1 }, "Eve");
        Net.JoinRoomBy("Full", null);
        Engine.Run(3f);
        Assert.False(PhotonNetwork.connected);
        Assert.True(Menu.popupPanel1.gameObject.activeSelf);
        Assert.Equal("Room Full...", Menu.popupPanel1.textMessage.text);
    }

    [Fact]
    public void RejoinRoomRejoinsTheStoredPrivateRoomOrForgetsIt()
    {
        GoOnline();
        // RejoinRoom is not public, so it is called through reflection.
        MethodInfo rejoin = typeof(NetworkManager).GetMethod("RejoinRoom", BindingFlags.Instance | BindingFlags.NonPublic);
        PhotonServer.CreateRoom("Mine", new RoomOptions { IsVisible = false }, "Eve");
        PlayerPrefs.SetString("PrivateRoomname", "Mine");
        rejoin.Invoke(Net, null);
        Engine.Run(0.1f);
        Assert.Equal("Mine", PhotonNetwork.room.Name);

        Net.DisconnectPhoton();
        Engine.Run(0.1f);
        // After a disconnect, RejoinRoom drops the stored name instead of joining.
        rejoin.Invoke(Net, null);
        Assert.False(PlayerPrefs.HasKey("PrivateRoomname"));
    }

    [Fact]
    public void JoiningReadsTheRoomsMazeAndStartDataAndSetRoomPropertiesRewritesIt()
    {
        GoOnline();
        string start = new GameStartData { MazeName = "WarehouseMaze", RoundTime = 7 }.SerializeGameStartData();
        // Joining reads the maze property into the lobby GameManager and the serialized start data
        // into the match DataManager.
        JoinRoomOf("Eve", new Hashtable { { "maze", "WarehouseMaze" }, { "GSD", start } });
        Assert.Equal("WarehouseMaze", GameManager.Instance.Mazename);
        Assert.Equal(7, MatchData.Instance.gameStartData.RoundTime);

        MatchData.Instance.gameStartData.RoundTime = 9;
        // SetRoomProperties serializes the current start data back into the GSD property.
        Net.SetRoomProperties();
        Assert.Contains("\"RoundTime\":9", (string)PhotonNetwork.room.CustomProperties["GSD"]);
    }

    [Fact]
    public void MasterWritesTheRoundTimeAndHidesAQuickRoomNearItsEnd()
    {
        Host.Boot(dataPath);
        Host.Step("MainMenuManager.OnQuickPlayButtonClicked");
        Room room = PhotonNetwork.room;

        // With 20 s left the quick room is hidden. 1 h 2 min 5 s = 3725 s makes it visible again.
        Net.UpdateRoundTime(TimeSpan.FromSeconds(20));
        Assert.Equal(20, room.CustomProperties["RT"]);
        Assert.False(room.IsVisible);
        Net.UpdateRoundTime(new TimeSpan(1, 2, 5));
        Assert.Equal(3725, room.CustomProperties["RT"]);
        Assert.True(room.IsVisible);

        // Once another player is master, updates are ignored and RT stays 3725.
        PhotonNetwork.SetMasterClient(PhotonServer.Join(room.Name, "Bob"));
        Engine.Frame();
        Net.UpdateRoundTime(TimeSpan.FromSeconds(10));
        Assert.Equal(3725, room.CustomProperties["RT"]);
    }

    #endregion

    #region Leaving, master and names

    [Fact]
    public void LeaveRoomRunsItsCallbackAndTellsBothGameManagers()
    {
        Host.Boot(dataPath);
        Host.Step("MainMenuManager.OnQuickPlayButtonClicked");
        GameManager.Instance.roomtype = RoomType.Public;
        PlayerManager player = MatchGameManager.Instance.LocalPlayer;
        int calls = 0;

        // Leaving runs the callback once, sets the lobby roomtype back to Private and destroys the
        // local PlayerManager, which Unity's == reports as null.
        Net.LeaveRoom(() => calls++);
        Engine.Run(0.1f);
        Assert.False(PhotonNetwork.inRoom);
        Assert.Equal(1, calls);
        Assert.Equal(RoomType.Private, GameManager.Instance.roomtype);
        Assert.True(player == null);
    }

    [Fact]
    public void JoinAnotherRoomLeavesAfterTwoSecondsThenOtherRoomJoinProcessQuickJoins()
    {
        Host.Boot(dataPath);
        Host.Step("MainMenuManager.OnQuickPlayButtonClicked");
        PhotonServer.CreateRoom("Next", new RoomOptions { MaxPlayers = 6, CustomRoomProperties = new Hashtable { { "gm", "DeathMatch" } }, CustomRoomPropertiesForLobby = new[] { "gm" } }, "Eve");

        // After JoinAnotherRoom the client is still in the room at 1.5 s and in the lobby by 3.5
        // s.
        Net.OtherRoomJoinProcess();
        Net.JoinAnotherRoom();
        Engine.Run(1.5f);
        Assert.True(PhotonNetwork.inRoom);
        Engine.Run(2f);
        Assert.True(PhotonNetwork.insideLobby);

        // Called again from the lobby, OtherRoomJoinProcess joins the other death-match room
        // within 2 s.
        Net.OtherRoomJoinProcess();
        Engine.Run(2f);
        Assert.Equal("Next", PhotonNetwork.room.Name);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DisconnectClosesChatAndReturnsToTheMainMenuWithAPopupOnlyWhenUnexpected(bool byUser)
    {
        Host.Boot(dataPath);
        Host.Step("MainMenuManager.OnQuickPlayButtonClicked");
        // Chat is opened so the test can check that the disconnect closes it.
        Menu.chatPanel.gameObject.SetActive(true);
        Assert.True(StartScreenUIManager.Instance.loadingPanel.gameObject.activeSelf);

        if (byUser)
        {
            Net.DisconnectPhoton();
        }
        else
        {
            PhotonServer.Online = false;
        }
        Engine.Run(4f);
        Assert.False(PhotonNetwork.connected);
        Assert.False(Menu.chatPanel.gameObject.activeSelf);
        Assert.Equal("Mainmenu", SceneManager.GetActiveScene().name);
        Assert.False(StartScreenUIManager.Instance.loadingPanel.gameObject.activeSelf);
        // Only the unexpected drop shows the "Server disconnected." popup. A disconnect by the
        // user returns to the main menu without it.
        Assert.Equal(!byUser, Menu.popupPanel1.gameObject.activeSelf && Menu.popupPanel1.textMessage.text.StartsWith("Server disconnected."));
    }

    [Fact]
    public void WhenTheMasterLeavesTheNextPlayerGetsTheMasterControls()
    {
        GoOnline();
        PhotonPlayer eve = JoinRoomOf("Eve");
        PhotonPlayer bob = PhotonServer.Join(PhotonNetwork.room.Name, "Bob");
        GameObject controls = UIManager.Instance.online_playerListPanel.transform.Find("masterControls").gameObject;
        Assert.False(controls.activeSelf);

        // When the master leaves, the local player becomes master and gets the master controls.
        // MakeMeMasterClient later takes master back from another player.
        PhotonServer.Leave(eve);
        Engine.Frame();
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.True(controls.activeSelf);

        PhotonNetwork.SetMasterClient(bob);
        Engine.Frame();
        Assert.False(PhotonNetwork.isMasterClient);
        Net.MakeMeMasterClient();
        Engine.Frame();
        Assert.True(PhotonNetwork.isMasterClient);
    }

    [Fact]
    public void LobbyAsksForTheSavedFacebookFriendsOnlyWhenSignedIn()
    {
        Host.Boot(dataPath);
        // The saved friend's id 200 is sent to Photon when the lobby is reached while signed in.
        FacebookGraph.AddFriend("200", "Ann", 10);
        MyFB.Instance.FbInit(true);
        Host.Step("MainMenuManager.OnMultiplayerButtonPressed");
        Assert.Contains("Photon: find friends 200", Host.Screen("lobby"));

        // Clearing the current access token through reflection signs out, after which no friend
        // request is sent.
        typeof(AccessToken).GetProperty("CurrentAccessToken").SetValue(null, null);
        Net.SendFriendsStatusRequestToPhoton();
        Engine.Frame();
        Assert.DoesNotContain("find friends", Host.Screen("signed out"));
    }

    [Fact]
    public void PlayerNameRoomListAndStatus()
    {
        GoOnline();
        Net.SetPlayerName("Ada");
        Assert.Equal("Ada", PhotonNetwork.player.NickName);
        // An empty name is stored as a single space.
        Net.SetPlayerName("");
        Assert.Equal(" ", PhotonNetwork.playerName);

        PhotonServer.CreateRoom("Open", new RoomOptions(), "Eve");
        PhotonServer.CreateRoom("Hidden", new RoomOptions { IsVisible = false }, "Bob");
        // Hidden rooms are left out of the room list.
        Assert.Equal(new[] { "Open" }, Net.GetRoomList().Select(r => r.Name));
        Assert.Contains("online_CreateJoinPanel/Status: Status:JoinedLobby", Host.Screen("lobby"));
    }

    [Theory]
    [InlineData("abcPu_1DeathMatch", "DeathMatch")]
    [InlineData("abcPr_1TeamdeathMatch", "DeathMatch")]
    [InlineData("abcPu_1SurvivalMatch", "SurvivalMatch")]
    [InlineData("abcPu_1BombMode", "BombMode")]
    [InlineData("abc", "")]
    [InlineData(null, "")]
    public void GameModeComesFromTheRoomNamesEnd(string roomName, string mode)
    {
        Host.Boot(dataPath);
        // A TeamdeathMatch ending still maps to DeathMatch. A name without a known ending, or
        // null, gives the empty string.
        Assert.Equal(mode, Net.GetGameModeFromRoomName(roomName));
    }

    #endregion
}
