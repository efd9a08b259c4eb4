/*
 * Covers room chat, weapon replication and the LAN lobby. The chat tests quick-play into a new
 * room, add two players through PhotonServer, then check the sent events and the newest line of
 * the message list. The weapon test shows that the local player's actions leave as RPCs, while
 * RPCs arriving for a remote player's view change only that player's copy. The LAN tests open the
 * lobby scene and use its single host row to join, to hit a full host, and to see a silent host
 * dropped from the list.
 */
using System.Linq;
using com.ixnenor.mazemilitia;
using Ixnenor.MazeMilitia.Gameplaycode;
using Prototype.NetworkLobby;
using torrelio.ui.mazemilitia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using GameManager = com.ixnenor.mazemilitia.GameManager;
using MatchGameManager = torrelio.ui.mazemilitia.GameManager;

public class ChatAndLanTests : Fresh
{
    /// <summary>
    /// Read through the singleton on each access, so it follows the menu created by the latest
    /// boot.
    /// </summary>
    ChatPanel Chat => MainMenuManager.Instance.chatPanel;

    /// <summary>Quick play into a new room, then Eve and Bob join it; returns Eve.</summary>
    PhotonPlayer QuickPlayWithEveAndBob()
    {
        // The quick-play step creates the room whose name both joins use. The frame afterwards
        // lets the game react to the joins before the returned player is used.
        Host.Boot(dataPath);
        Host.Step("MainMenuManager.OnQuickPlayButtonClicked");
        PhotonPlayer eve = PhotonServer.Join(PhotonNetwork.room.Name, "Eve");
        PhotonServer.Join(PhotonNetwork.room.Name, "Bob");
        Engine.Frame();
        return eve;
    }

    string LastMessage()
    {
        // Takes the first child of the newest row in the message list, where the sender-prefixed
        // line is expected.
        return Chat.messageListContainer.GetChild(Chat.messageListContainer.childCount - 1).GetChild(0).GetComponent<Text>().text;
    }

    #region Room chat

    [Fact]
    public void ChatBroadcastsWithEveryoneTickedElseSendsToTheTickedOnes()
    {
        PhotonPlayer eve = QuickPlayWithEveAndBob();
        Chat.gameObject.SetActive(true);
        // After the panel opens, both joined players are listed in join order, and all of them
        // start ticked.
        Assert.Equal(new[] { "Eve", "Bob" }, Chat.chatingPlayers.Select(p => p.playerName.text));
        Assert.All(Chat.chatingPlayers, p => Assert.True(p.playerToggle.isOn));

        Chat.messageInputField.text = "  hi ";
        Chat.SendMessageButtonClicked();
        // The input is trimmed. With everyone ticked, the event goes out with code 2 and a null
        // target list; the three fields are compared as one tuple.
        Assert.Equal((2, "hi", null), (PhotonServer.SentEvents.Last().Code, PhotonServer.SentEvents.Last().Content, PhotonServer.SentEvents.Last().TargetActors));
        Assert.Equal("Me : hi", LastMessage());

        Chat.chatingPlayers[1].playerToggle.isOn = false;
        Chat.messageInputField.text = "yo";
        Chat.SendMessageButtonClicked();
        // With the second player unticked, the code becomes 1 and the targets hold only the
        // still-ticked player's ID.
        Assert.Equal(1, PhotonServer.SentEvents.Last().Code);
        Assert.Equal(new[] { eve.ID }, PhotonServer.SentEvents.Last().TargetActors);

        Chat.messageInputField.text = "   ";
        Chat.SendMessageButtonClicked();
        Chat.chatingPlayers[0].playerToggle.isOn = false;
        Chat.messageInputField.text = "anyone?";
        Chat.SendMessageButtonClicked();
        // Neither blank input nor a send with nobody ticked adds an event, so the count stays at
        // the two earlier sends. The unsent text stays in the field.
        Assert.Equal(2, PhotonServer.SentEvents.Count);
        Assert.Equal("anyone?", Chat.messageInputField.text);

        Chat.CloseChat();
        Assert.Empty(Chat.chatingPlayers);
        Assert.False(Chat.gameObject.activeSelf);
        // The list containers empty only after time passes, so 0.2 seconds run before their child
        // counts are checked.
        Engine.Run(0.2f);
        Assert.Equal((0, 0), (Chat.playerListContainer.childCount, Chat.messageListContainer.childCount));
    }

    [Fact]
    public void AMessageFromAnotherPlayerShowsInTheBoxAndForThreeSecondsInTheMatchLog()
    {
        PhotonPlayer eve = QuickPlayWithEveAndBob();
        Text log = MainMenuManager.Instance.inGamePlayui.chatMessageLog;

        // Code 2 is the broadcast code seen above. One frame is needed before the message reaches
        // the box and the match log.
        PhotonServer.RaiseEvent(eve, 2, "hello");
        Engine.Frame();
        Assert.Equal("Eve : hello", LastMessage());
        Assert.Equal("Eve : hello", log.text);
        Assert.True(log.gameObject.activeSelf);
        // Three seconds of simulated time are enough for the match log to hide again.
        Engine.Run(3f);
        Assert.False(log.gameObject.activeSelf);
    }

    #endregion

    [Fact]
    public void WeaponActionsLeaveOnlyFromTheOwnerAndApplyToOtherPlayersCopies()
    {
        PhotonPlayer eve = QuickPlayWithEveAndBob();
        PlayerManager local = MatchGameManager.Instance.LocalPlayer;
        // Firing locally sends exactly one OnWeaponFire RPC, and the ammo read back afterwards is
        // 30.
        local.GetComponent<WeaponManagerPhoton>().SendWeaponFireEvent();
        Assert.Equal("OnWeaponFire", PhotonServer.SentRpcs.Single().Method);
        Assert.Equal(30, local.weaponManager.currentWeapon.CurrentAmmo);

        PlayerManager remote = MatchGameManager.Instance.playerList[eve.ID];
        Assert.Equal(("Eve", false, "P26"), (remote.playerId.PlayerName, remote.IsLocalPlayer(), remote.weaponManager.currentWeapon.name));
        remote.GetComponent<WeaponManagerPhoton>().SendWeaponReloadEvent();
        // A reload requested on another player's copy must send nothing, so the RPC list still
        // holds only the fire call.
        Assert.Single(PhotonServer.SentRpcs);

        GameObject copy = remote.gameObject;
        int view = copy.GetComponent<PhotonView>().viewID;
        // These RPCs come from the remote player for its copy's view. A weapon change and an ammo
        // report of 10 and 50 are followed by a fire, which takes the 10 down to 9, and a grenade
        // throw, which leaves that copy's grenade at 0.
        PhotonServer.SendRpc(eve, view, "OnWeaponChangedListener", (byte)4, (byte)2);
        PhotonServer.SendRpc(eve, view, "ReceiveWeaponAmmoCount", (byte)4, 10, 50);
        PhotonServer.SendRpc(eve, view, "OnWeaponFire");
        PhotonServer.SendRpc(eve, view, "OnThrowGrenade");
        Engine.Frame();
        WeaponCommonProperties akm = remote.weaponManager.currentWeapon;
        Assert.Equal(("AKM", 2, 9, 50), (akm.name, (int)akm.upgradeLevel, akm.CurrentAmmo, akm.TotalAmmo));
        Assert.Equal(0, copy.transform.Find("FragGrenade").GetComponent<WeaponCommonProperties>().CurrentAmmo);

        // The reload refills the magazine from the reserve: 9 plus 21 gives 30, and 50 minus 21
        // leaves 29. The pickup RPC, sent with the local player's ID, puts the copy back on P26,
        // and the remote fire is logged as a detonation.
        PhotonServer.SendRpc(eve, view, "OnWeaponReload");
        PhotonServer.SendRpc(eve, view, "ReceiveYouPickedUpWeaponOf", PhotonNetwork.player.ID);
        PhotonServer.SendRpc(eve, view, "OnRemoterFire");
        Engine.Frame();
        Assert.Equal((30, 29), (akm.CurrentAmmo, akm.TotalAmmo));
        Assert.Equal("P26", remote.weaponManager.currentWeapon.name);
        Assert.Contains("Remote bombs detonated", Host.Screen("relayed"));
    }

    #region LAN

    /// <summary>The LAN button, then the lobby scene's host row.</summary>
    HostData OpenLanLobby()
    {
        // Three seconds of simulated time cover loading the lobby scene.
        Host.Boot(dataPath);
        Host.Step("MainMenuManager.OnLANMultiplayerButtonPressed");
        Engine.Run(3f);
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        Assert.True(UIManager.Instance.lan_CreateJoinPanel.gameObject.activeSelf);
        // The join panel is switched on by hand before the HostData row is looked up. Single
        // requires exactly one row.
        UIManager.Instance.lan_JoinGamePanel.gameObject.SetActive(true);
        return Object.FindObjectsOfType<HostData>().Single();
    }

    [Fact]
    public void LanHostWithFreeSlotsJoinsAndBackStopsTheClient()
    {
        HostData host = OpenLanLobby();
        // The row's game mode is expected in GameManager once the join succeeds.
        host.gameMode = GameMode.BombMode;
        host.OnJoinButtonClicked();

        Assert.True(LobbyManager.s_Singleton.isClientStarted);
        Assert.Equal(host.ipAddress, LobbyManager.s_Singleton.networkAddress);
        Assert.True(UIManager.Instance.lan_PlayerListPanel.gameObject.activeSelf);
        Assert.Equal(GameMode.BombMode, GameManager.Instance.gametype);
        // The back step has to stop the client that the join started.
        Host.Step("MainMenuManager.BackButtonPressed");
        Assert.False(LobbyManager.s_Singleton.isClientStarted);
    }

    [Fact]
    public void FullLanHostOnlyLogsAndASilentOneLeavesTheList()
    {
        HostData host = OpenLanLobby();
        // Setting the row's available player count to 0 marks the host full, so the join only logs
        // and starts no client.
        UIManager.Instance.lan_JoinGamePanel.broadcastResults[host.ipAddress].AvailablePlayerCount = 0;
        host.OnJoinButtonClicked();
        Assert.False(LobbyManager.s_Singleton.isClientStarted);
        Assert.Contains("already full", Host.Screen("full"));

        // After five seconds the row's signal flag is set. The row still exists three seconds
        // later and is gone two seconds after that, and the results dictionary is then empty. The
        // null checks use Unity's object equality, which treats a destroyed object as null.
        Engine.Run(5f);
        host.isSignalGetting = true;
        Engine.Run(3f);
        Assert.True(host != null);
        Engine.Run(2f);
        Assert.True(host == null);
        Assert.Empty(UIManager.Instance.lan_JoinGamePanel.broadcastResults);
    }

    #endregion
}
