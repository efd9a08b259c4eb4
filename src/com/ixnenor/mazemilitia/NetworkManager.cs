/*
 * Drives the client's Photon multiplayer flow through one shared instance: creating, joining and
 * leaving rooms, reacting to Photon callbacks, and switching menu panels and scenes to match. Room
 * creation packs the game mode, round time, flags, an optional maze and serialized game start data
 * into custom room properties. On joining a room, SaveRoomProperty reads the maze and game start
 * data back and raises gameStartDataReceived. IsQuickJoin and IsPlay decide which panels open
 * after a lobby or room join, and isExitedFromOnline separates a requested disconnect from a lost
 * connection. Button actions queued for the lobby and the room-left callback each run once and are
 * then cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using Facebook.Unity;
using torrelio.ui.mazemilitia;
using MovementEffects;
using Ixnenor.MazeMilitia.Gameplaycode;

namespace com.ixnenor.mazemilitia
{
    //Network Manager
    public class NetworkManager : Photon.PunBehaviour
    {
        //RoomDetals
        private string roomname;

        /// <summary>
        /// Name of the room this client last tried to create; the create methods build it, and a
        /// failed creation clears it before retrying.
        /// </summary>
        public string Roomname
        {
            get { return roomname; }
            set { roomname = value; }
        }

        /// <summary>
        /// Player cap for private rooms and for public rooms outside quick join, and the expected
        /// size in JoinRandomRoom when IsQuickJoin is false; quick join uses UpdateChecker's
        /// QuickPlayMaxPlayers instead.
        /// </summary>
        [Tooltip("The maximum number of players per room. When a room is full, it can't be joined by new players, and so new room will be created")]
        public byte MaxPlayersPerRoom = 5;
        public int totalReadyPlayers=0;

        //Instacne
        public static NetworkManager Instance;
        //Actions
        public System.Action JoinedButtonAction;
        /// <summary>
        /// Callers queue these before the lobby is entered; OnJoinedLobby invokes each non-null
        /// action once and then clears it.
        /// </summary>
        public System.Action QuickJoinButtonAction;

        //Bools
        [HideInInspector]
        public bool IsQuickJoin = false;

        /// <summary>
        /// Reset to false each time a room is joined.
        /// </summary>
        [HideInInspector]
        public bool gameIsGoingToStartAlreadyCalled = false;
        /// <summary>
        /// Set by DisconnectPhoton so the next OnDisconnectedFromPhoton skips the
        /// server-disconnected popup; that callback then sets it back to false.
        /// </summary>
        [HideInInspector]
        public bool isExitedFromOnline = false;

        /// <summary>
        /// Together with IsQuickJoin, chooses the panel flow in OnJoinedLobby, OnJoinedRoom and
        /// OnPhotonRandomJoinFailed.
        /// </summary>
        [HideInInspector]
        public bool IsPlay = false;

        /// <summary>
        /// Raised with the serialized game start string read from the room's GSD property;
        /// NetworkManagerEventRegister attaches DataManager.OnGameStartDataReceived here.
        /// </summary>
        public System.Action<string> gameStartDataReceived;
        /// <summary>
        /// The first NetworkManager to wake becomes Instance; later ones leave it unchanged and are
        /// not destroyed here.
        /// </summary>
        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        #region RoomproperetyChange
        /// <summary>
        /// Forwards only when a subscriber is attached, because invoking a null delegate would
        /// throw.
        /// </summary>
        void OnGameStartDataReceived(string gameStartData)
        {
            if (gameStartDataReceived != null)
            {
                gameStartDataReceived(gameStartData);
            }
        }
        #endregion

        #region Connections, Join and Quit


        public override void OnConnectedToPhoton()
        {
        }

        /// <summary>
        /// MEC coroutine that checks once per frame until the player prefab is loaded, then closes
        /// the loading screen unless a quick join or play flow is running.
        /// </summary>
        IEnumerator<float> WaitTillPrefabLoads()
        {
            for (;;)
            {
                if (PrefabManager.Instance.playerPrefabLoaded)
                {
                    break;
                }
                yield return 0f;
            }
            if(!IsQuickJoin && !IsPlay)
            {
                DebugHelper.Log("Quick join pan nathi ane join pan nathi etle loading screen bandh karu chu");
                StartScreenUIManager.Instance.EnableLoadingScreen(false, null, 1f, 1f, null, -1, string.Empty);
            }
        }
        /// <summary>
        /// Facebook friend ids passed to Photon's FindFriends; rebuilt on every friends status
        /// request.
        /// </summary>
        string[] _photonFbUserid;

        /// <summary>
        /// Runs the callback given to LeaveRoom, then clears it so it fires once; GameManager and
        /// PhotonPlayerInstantiation are told only when their instances exist.
        /// </summary>
        public override void OnLeftRoom()
        {
            DebugHelper.Log("Left Room SuccessFully");

            OnRoomLeft();
            _roomLeftCallback = null;
            if (GameManager.Instance)
            {
                GameManager.Instance.LeftRoom();
            }
            if (PhotonPlayerInstantiation.Instance)
            {
                PhotonPlayerInstantiation.Instance.LeftRoom();
            }
            
        }

        /// <summary>
        /// Requests the Photon online status of the Facebook friends
        /// </summary>
        public void SendFriendsStatusRequestToPhoton()
        {
            // A request is sent only when logged in to Facebook and a saved friends file exists.
            FBFriendsData _fbFriend = null;


            if (FB.IsLoggedIn)
            {
                if (FBFriendsData.IsFileExists())
                {
                    _fbFriend = FBFriendsData.Load();
                    _photonFbUserid = new string[_fbFriend.Friends.Length];
                    // Copies each friend's FId in order, e.g. three saved friends give a
                    // three-element id array.
                    for (int i = 0; i < _fbFriend.Friends.Length; i++)
                    {
                        _photonFbUserid[i] = _fbFriend.Friends[i].FId;
                    }
                    FriendListsFind(_photonFbUserid);
                }
            }
        }

        /// <summary>
        /// To find the Photon online status of friends
        /// </summary>
        /// <param name="_photonFriendsId"> Friends Id for searching on photon</param>
        public void FriendListsFind(string[] _photonFriendsId)
        {
            // A null array is ignored; Photon delivers the friend status results asynchronously.
            if (_photonFriendsId != null)
            {
                PhotonNetwork.FindFriends(_photonFriendsId);
            }
        }


        /// <summary>
        /// Clears the name and retries with the same room type; the retry builds a fresh name from
        /// the current time, and a room type other than Private or Public gets no retry.
        /// </summary>
        public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
        {
            Roomname = null;

            if(GameManager.Instance.roomtype == RoomType.Private)
            {
                CreatePrivateRoom();
            }else if(GameManager.Instance.roomtype == RoomType.Public)
            {
                CreatePublicRoom();
            }
        }

        public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
            DebugHelper.Log("Join Room Failed");
            // Logs each entry of the code-and-message array.
            for (int i = 0; i < codeAndMsg.Length; i++)
            {
                DebugHelper.Log(codeAndMsg[i]);
            }
            // Drops the saved private room name so RejoinRoom will not try it again.
            if (PlayerPrefs.HasKey("PrivateRoomname"))
            {
                PlayerPrefs.DeleteKey("PrivateRoomname");
            }

            // Photon passes the error code first and the message second, so index 1 is the text.
            // Only the exact message "Game full" shows the popup and disconnects. DisconnectPhoton
            // sets isExitedFromOnline, so the later disconnect callback does not stack its own
            // popup on top.
            if (!string.IsNullOrEmpty(codeAndMsg[1].ToString()) && codeAndMsg[1].ToString() == "Game full")
            {
                MainMenuManager.Instance.popupPanel1.SetAtlasPopupValue("Room Full...", null, true, false, false, false, "OK");
                MainMenuManager.Instance.popupPanel1.OpenPopup();
                DisconnectPhoton();
            }
        }

        public override void OnCreatedRoom()
        {
        }

        /// <summary>
        /// Runs each time the lobby is entered: requests friend status, pushes the saved player
        /// name to Photon and resets the main menu to its online panel.
        /// </summary>
        public override void OnJoinedLobby()
        {
            SendFriendsStatusRequestToPhoton();
            SetPlayerName(torrelio.ui.mazemilitia.DataManager.Instance.Gamedata.playerProfile.playerName);
            // The fader runs only while the scoreboard is not showing.
            if (!MainMenuManager.Instance.scoreboardPanel.gameObject.activeInHierarchy)
            {
                MainMenuManager.Instance.OnlineMultiplayerButtonFader();
            }

            MainMenuManager.Instance.DisableInUi();
            // Outside quick join and play, the create/join panel opens, and the loading screen
            // closes once the player prefab has loaded.
            if (!IsQuickJoin && !IsPlay)
            {
                Timing.RunCoroutine(WaitTillPrefabLoads());
                UIManager.Instance.online_CreateJoinPanel.EnableInUi();
            }

            UIManager.Instance.online_CreateJoinPanel.createButton.interactable = true;
            MainMenuManager.Instance.mainmenuPanels[0].SetActive(true);
            MainMenuManager.Instance.mainmenuPanels[1].SetActive(false);
            MainMenuManager.Instance.background.gameObject.SetActive(false);
            MainMenuManager.Instance.backgroundPartical.SetActive(false);

            // Each queued action runs once and is cleared, so a later return to the lobby does not
            // repeat it; the joined action runs before the quick join action.
            if (JoinedButtonAction != null)
            {
                JoinedButtonAction();
                JoinedButtonAction = null;
            }

            if (QuickJoinButtonAction != null)
            {
                QuickJoinButtonAction();
                QuickJoinButtonAction = null;
            }
        }

        public override void OnLeftLobby()
        {
        }

        /// <summary>
        /// Closes every online panel and the loading screen so the menu is usable after a failed
        /// connection.
        /// </summary>
        public override void OnFailedToConnectToPhoton(DisconnectCause cause)
        {
            DebugHelper.Log("Failed Connection to Master Server : " + cause);
            UIManager.Instance.online_CreateJoinPanel.DisableInUi();
            UIManager.Instance.online_GameDataSetPanel.gameObject.SetActive(false);
            UIManager.Instance.online_InviteFriendListPanel.gameObject.SetActive(false);
            UIManager.Instance.online_playerListPanel.gameObject.SetActive(false);
            UIManager.Instance.online_JoinPopupPanel.gameObject.SetActive(false);
            UIManager.Instance.online_TeamSelectionPanel.gameObject.SetActive(false);
            StartGameUI.Instance.EnableLoadingScreen(false, null, 0.5f, 0.5f);
        }

        public override void OnDisconnectedFromPhoton()
        {
            MainMenuManager.Instance.chatPanel.CloseChat(true);
            // Handlers are attached before the main menu load starts, so the sceneLoaded event
            // from that load is caught; each handler detaches itself after one call.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
            UnityEngine.SceneManagement.SceneManager.sceneUnloaded += OnSceneUnloaded;
            StartScreenUIManager.Instance.EnableLoadingScreen(true, null, 0.1f, 2f, null, -1, string.Empty);

            // The coroutine unloads the online maze scene if it is active, then loads Mainmenu;
            // OnSceneLoaded then closes the loading screen after a delay.
            StartCoroutine(UnloadMazeAndLoadMainMenu());
            MainMenuManager.Instance.Trahimam();

            // Clears the invite flag set by JoinInvitedRoom.
            isInvited = false;

            // The lost-connection popup shows only when the disconnect was not requested through
            // DisconnectPhoton.
            if (!isExitedFromOnline)
            {
                MainMenuManager.Instance.popupPanel1.SetAtlasPopupValue("Server disconnected. It requires high speed internet connection.", null, true, false, false, false, "OK");
                MainMenuManager.Instance.popupPanel1.OpenPopup(false, true);
            }

            isExitedFromOnline = false;
            if (MainMenuManager.Instance)
            {
                MainMenuManager.Instance.inGamePlayui.OnDisconnected();
            }
        }

        /// <summary>
        /// The online maze scene is named after the maze plus "Online", e.g. a Mazename of AbcMaze
        /// is unloaded as AbcMazeOnline; only the active scene is compared.
        /// </summary>
        IEnumerator UnloadMazeAndLoadMainMenu()
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == GameManager.Instance.Mazename + "Online")
            {
                yield return UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(GameManager.Instance.Mazename + "Online");
            }
            Utility.LoadScene("Mainmenu", false);
            yield return null;
        }

        /// <summary>
        /// Loads Mainmenu and attaches OnSceneLoaded, which detaches itself and closes the loading
        /// screen a second after the load.
        /// </summary>
        public void LoadMainMeunScene()
        {
            Utility.LoadScene("Mainmenu", false);
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
        }

        /// <summary>
        /// We do some remaining work after the mainmenu scene is loaded when Disconnceted callback is called
        /// </summary>
        IEnumerator WaitForSceneLoaded()
        {
            // Waits one second, then closes the loading panel only if it is still showing.
            yield return new WaitForSeconds(1f);
            if(StartScreenUIManager.Instance.loadingPanel.gameObject.activeInHierarchy)
            {
                StartScreenUIManager.Instance.EnableLoadingScreen(false, null, 0f, 0f, null, -1, string.Empty);
            }
        }

        void OnSceneLoaded(UnityEngine.SceneManagement.Scene s, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            // Unsubscribes first so the handler runs for a single scene load.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
            StartCoroutine(WaitForSceneLoaded());
        }

        void OnSceneUnloaded(UnityEngine.SceneManagement.Scene s)
        {
            // One-shot, like OnSceneLoaded: it only detaches itself.
            UnityEngine.SceneManagement.SceneManager.sceneUnloaded -= OnSceneUnloaded;
        }

        /// <summary>
        /// Reads room properties first so the maze name and game start data are in place before any
        /// panel opens, then hides the lobby panels and disables room creation.
        /// </summary>
        public override void OnJoinedRoom()
        {
            MainMenuManager.Instance.chatPanel.CloseChat(false);
            DebugHelper.Log("Joined room");
            gameIsGoingToStartAlreadyCalled = false;
            SaveRoomProperty();
            UIManager.Instance.online_ModeSelectPanel.gameObject.SetActive(false);
            UIManager.Instance.online_CreateJoinPanel.DisableInUi();
            UIManager.Instance.online_GameDataSetPanel.gameObject.SetActive(false);
            UIManager.Instance.online_InviteFriendListPanel.gameObject.SetActive(false);
            UIManager.Instance.online_JoinPopupPanel.gameObject.SetActive(false);
            UIManager.Instance.online_TeamSelectionPanel.gameObject.SetActive(false);
            MainMenuManager.Instance.inGamePlayui.gameObject.SetActive(false);
            UIManager.Instance.online_CreateJoinPanel.createButton.interactable = false;


            // Quick join goes straight to the start process and a play join opens the player list.
            // Otherwise, room size and room type decide between the invite list and the player
            // list.
            if (IsQuickJoin == false)
            {
                if (!IsPlay)
                {
                    DebugHelper.Log("Jo tame join na karyu hoy ane quickjoin ma pan na hoy to");
                    // E.g. with MinPlayerTostartGame 2 and one player present, the creator of a
                    // private room sees the invite list, while any other joiner waits in the
                    // player list.
                    if (GetNumberofPlayerInRoom() < UIManager.Instance.online_playerListPanel.MinPlayerTostartGame)
                    {
                        if (GameManager.Instance.roomtype == RoomType.Private)
                        {
                            DebugHelper.Log("Jo me private room create kareli hoy to mane invite friend nu list batavo");
                            if (PhotonNetwork.isMasterClient)
                            {
                                // Only the master client of a private room gets the invite panel,
                                // which is opened from the fader's callback.
                                ScreenFader.Instance.StartFadeInOut(0.1f, .5f, null, () =>
                                {
                                    UIManager.Instance.online_InviteFriendListPanel.gameObject.SetActive(true);
                                });
                            }
                            else
                            {
                                DebugHelper.Log("Bhai mane invite karelo che bhaibadhe mane jagya apo list ma ane wait karva do");
                                UIManager.Instance.online_playerListPanel.OnEnableInUI();

                                if (PhotonNetwork.player.IsLocal)
                                {
                                    DebugHelper.Log("Setting not ready from OnJoined room in else  <<<<<<<<--------------");
                                    SetCustomPlayerProperties(PhotonNetwork.player);

                                }
                            }
                        }
                        else
                        {
                            DebugHelper.Log("Room private nathi pan pura players pan nathi avya");
                            UIManager.Instance.online_playerListPanel.OnEnableInUI();

                            if (PhotonNetwork.player.IsLocal)
                            {
                                DebugHelper.Log("Setting not ready from OnJoined room in else  <<<<<<<<--------------");
                                SetCustomPlayerProperties(PhotonNetwork.player);
                            }
                        }

                        // Sends the uid property in every branch with too few players, including
                        // for the private room master, which got no earlier call.
                        if (PhotonNetwork.player.IsLocal)
                        {
                            SetCustomPlayerProperties(PhotonNetwork.player);
                        }
                    }
                    else
                    {
                        DebugHelper.Log("public create kareli room ma no of players min players karta vadhare che");
                        UIManager.Instance.online_playerListPanel.OnEnableInUI();
                        if (PhotonNetwork.player.IsLocal)
                        {
                            SetCustomPlayerProperties(PhotonNetwork.player);
                        }
                    }
                }
                else
                {
                    DebugHelper.Log("me to join karelu che");
                    UIManager.Instance.online_playerListPanel.OnEnableInUI();
                    SetCustomPlayerProperties(PhotonNetwork.player);
                }
            }
            else
            {
                // Quick join publishes the uid and hands off to the player list panel's start
                // process without opening it.
                DebugHelper.Log("I am In Quick Join");
                SetCustomPlayerProperties(PhotonNetwork.player);
                UIManager.Instance.online_playerListPanel.ForGameStartProcess();
            }
        }

        /// <summary>
        /// When no matching room exists, quick join and play first pick a random maze; a public
        /// room is then created in every case.
        /// </summary>
        public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            if (IsQuickJoin || IsPlay)
            {
                SetRandomMazeWhileQuickJoin();
            }
            CreatePublicRoom();
        }

        #endregion

        #region Others

        public override void OnConnectedToMaster()
        {
        }

        public override void OnReceivedRoomListUpdate()
        {
        }

        public override void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
        {
        }

        public override void OnCustomAuthenticationFailed(string debugMessage)
        {
        }

        public override void OnCustomAuthenticationResponse(Dictionary<string, object> data)
        {
        }

        /// <summary>
        /// Does nothing outside a room. A maze key sets GameManager's maze, and a GSD key is
        /// forwarded through gameStartDataReceived.
        /// </summary>
        public void SaveRoomProperty()
        {
            if (PhotonNetwork.inRoom)
            {
                Room _room = PhotonNetwork.room;
                
                if (_room.CustomProperties.ContainsKey("maze"))
                {
                    GameManager.Instance.Mazename = _room.CustomProperties["maze"].ToString();
                }
                if (_room.CustomProperties.ContainsKey("GSD"))
                {
                    OnGameStartDataReceived(_room.CustomProperties["GSD"].ToString());
                }
            }
        }

        /// <summary>
        /// Builds the starting custom properties for a new room. gm holds the game mode and RT
        /// holds RoundTime times 60 (a RoundTime of 5 becomes 300). RP is 0, IGS and MPR are false,
        /// maze is added only when the maze filter is on, and GSD holds the serialized game start
        /// data.
        /// </summary>
        ExitGames.Client.Photon.Hashtable SetRoomProperty()
        {
            ExitGames.Client.Photon.Hashtable _RoomProp = new ExitGames.Client.Photon.Hashtable()
            {
                {"gm", UIManager.Instance.online_ModeSelectPanel.CurrentGamemode 
                },
                {
                    "maxsp","true"
                }
            };

            // Quick join overwrites the stored round time with the remote quick play value before
            // serializing, so both RT and GSD carry it.
            if(IsQuickJoin)
            {
                Ixnenor.MazeMilitia.Gameplaycode.DataManager.Instance.gameStartData.RoundTime = UpdateChecker.Instance.QuickPlayRoundTime;
            }

            DebugHelper.Log("Setting Round time from NetworkManager when setting property : " + Ixnenor.MazeMilitia.Gameplaycode.DataManager.Instance.gameStartData.RoundTime);

            _RoomProp.Add("RT", Ixnenor.MazeMilitia.Gameplaycode.DataManager.Instance.gameStartData.RoundTime* 60);
            _RoomProp.Add("RP", 0);
            _RoomProp.Add("IGS", false);
            _RoomProp.Add("MPR", false);


            if (GameManager.Instance.isMazeFilterEnable)
            {
                _RoomProp.Add("maze", GameManager.Instance.Mazename);
            }

            _RoomProp.Add("GSD", Ixnenor.MazeMilitia.Gameplaycode.DataManager.Instance.gameStartData.SerializeGameStartData());

            return _RoomProp;
        }


        /// <summary>
        /// By default, a random entry of the comma-separated QuickPlayMapSequence is parsed as an
        /// int and matched against each enum value's integer, e.g. a sequence "2,4" gives the name
        /// of value 2 or 4. With no match, or when considerRemoteSequence is false, a random enum
        /// value's name is returned.
        /// </summary>
        string GetRandomMazeName(bool considerRemoteSequence = true)
        {
            var mazetypes = System.Enum.GetValues(GameManager.Instance.mazeType.GetType());
            
            if (considerRemoteSequence)
            {
                string mapIndex = UpdateChecker.Instance.QuickPlayMapSequence;
                string[] maps = mapIndex.Split(',');
                if (maps.Length > 0)
                {
                    mapIndex = maps[Random.Range(0, maps.Length)];
                }
                // A non-numeric entry makes Convert.ToInt32 throw, so the sequence must hold only
                // integers.
                var selectedMapIndex = System.Convert.ToInt32(mapIndex);
                for (int i = 0; i < mazetypes.Length; ++i)
                {
                    if (selectedMapIndex == (int)mazetypes.GetValue(i))
                    {
                        return mazetypes.GetValue(i).ToString();
                    }
                }
                return mazetypes.GetValue(Random.Range(0, mazetypes.Length)).ToString();
            }
            else
            {
                return mazetypes.GetValue(Random.Range(0, mazetypes.Length)).ToString();
            }
        }

        /// <summary>
        /// Turns the enum name into a maze name by lowercasing it, capitalizing the first letter
        /// and appending Maze, e.g. ABC becomes AbcMaze.
        /// </summary>
        void SetRandomMazeWhileQuickJoin()
        {
            string _randomMaze = GetRandomMazeName();
            if (!string.IsNullOrEmpty(_randomMaze))
            {
                string _mazeName = string.Empty;
                char[] _mazeChar = _randomMaze.ToLower().ToCharArray();
                _mazeChar[0] = char.ToUpper(_mazeChar[0]);
                _mazeName = new string(_mazeChar) + "Maze";
                GameManager.Instance.Mazename = _mazeName;
                DebugHelper.Log("maze Choosen for Game play is : " + _mazeName);
                // Changes only a joined room that already has GSD. After a failed random join
                // there is no room yet, so the maze reaches the new room through SetRoomProperty
                // when the maze filter is on.
                SetRoomProperties();
            }
        }

        #endregion

        #region Quick _PLAY
        /// <summary>
        /// Asks Photon for a random room whose gm matches the current mode. The create methods list
        /// gm in CustomRoomPropertiesForLobby, which lets lobby matchmaking filter on it. The
        /// expected size is the quick play maximum in quick join and MaxPlayersPerRoom otherwise.
        /// </summary>
        public void JoinRandomRoom()
        {
            ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties = new ExitGames.Client.Photon.Hashtable();
            DebugHelper.Log("Current Game Mode to join : " + UIManager.Instance.online_ModeSelectPanel.CurrentGamemode);
            expectedCustomRoomProperties.Add("gm", UIManager.Instance.online_ModeSelectPanel.CurrentGamemode);
            PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, (IsQuickJoin == true) ?
                (byte)UpdateChecker.Instance.QuickPlayMaxPlayers:
                MaxPlayersPerRoom);
        }
        #endregion

        #region  JoinCreateLeaveDisconnect
        /// <summary>
        /// Set by LeaveRoom; run and cleared by OnLeftRoom.
        /// </summary>
        System.Action _roomLeftCallback;

        void OnRoomLeft()
        {
            if(_roomLeftCallback != null)
            {
                _roomLeftCallback();
            }
        }

        public void JoinAnotherRoom()
        {
            MonoBehaviourExtension.InvokeAction(this, () =>
            {
                LeaveRoom();
            }, 2);
        }

        /// <summary>
        /// Acts only after the room has been left. Behind the loading screen it unloads the active
        /// scene and resets the scoreboard and player list. It then switches to quick join and
        /// waits for the lobby before a random join.
        /// </summary>
        public void OtherRoomJoinProcess()
        {
            if (!PhotonNetwork.inRoom)
            {
                StartScreenUIManager.Instance.EnableLoadingScreen(true, null, 0.5f, 0.5f, () =>
                {
                    UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                    DebugHelper.Log("Game End process from Join othe room Process");
                    MainMenuManager.Instance.scoreboardPanel.gameObject.SetActive(false);
                    UIManager.Instance.online_playerListPanel.ForGameEndProcess();
                    IsQuickJoin = true;
                    Timing.RunCoroutine(JoinRoomOnLobbyJoined());
                });
            }
        }

        /// <summary>
        /// Checks insideLobby, yielding twice between checks, and joins a random room once the
        /// client is back in the lobby.
        /// </summary>
        IEnumerator<float> JoinRoomOnLobbyJoined()
        {
            for (; ; )
            {
                if (PhotonNetwork.insideLobby)
                {
                    break;
                }
                yield return 0f;
                yield return 0f;
            }
            JoinRandomRoom();
        }

        /// <summary>
        /// Stores the callback before leaving so OnLeftRoom can run it; a later call replaces a
        /// callback that has not run yet.
        /// </summary>
        public void LeaveRoom(System.Action roomLeftCallback = null)
        {
            _roomLeftCallback = roomLeftCallback;
            PhotonNetwork.LeaveRoom();
        }

        /// <summary>
        /// Marks the disconnect as requested even when not connected, so the next disconnect
        /// callback skips the lost-connection popup.
        /// </summary>
        public void DisconnectPhoton()
        {
            isExitedFromOnline = true;
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.Disconnect();
            }
        }

        /// <summary>
        /// Recovers the mode from names built by the create methods, which end with the game mode.
        /// Checks run in order and the first match wins, e.g. a name ending Pu_1SurvivalMatch gives
        /// SurvivalMatch, and TeamdeathMatch maps to DeathMatch. An empty or unmatched name gives
        /// an empty string.
        /// </summary>
        public string GetGameModeFromRoomName(string roomName)
        {
            string _roomMode = string.Empty;
            if (!string.IsNullOrEmpty(roomName))
            {
                if (roomName.Contains("DeathMatch"))
                {
                    _roomMode = "DeathMatch";
                }
                else if (roomName.Contains("SurvivalMatch"))
                {
                    _roomMode = "SurvivalMatch";
                }
                else if (roomName.Contains("TeamdeathMatch"))
                {
                    _roomMode = "DeathMatch";
                }
                else if (roomName.Contains("HardcoreMode"))
                {
                    _roomMode = "HardcoreMode";
                }
                else if (roomName.Contains("FlagMode"))
                {
                    _roomMode = "FlagMode";
                }
                else if (roomName.Contains("SurvivalBySlotmode"))
                {
                    _roomMode = "SurvivalBySlotmode";
                }
                else if (roomName.Contains("BombMode"))
                {
                    _roomMode = "BombMode";
                }
            }
            return _roomMode;
        }

        /// <summary>
        /// Acts only when connected and in the lobby. It creates a hidden room that can be joined
        /// only by name, and saves that name in PlayerPrefs for RejoinRoom.
        /// </summary>
        public void CreatePrivateRoom()
        {
            if (PhotonNetwork.connected && PhotonNetwork.insideLobby)
            {
                RoomOptions roomOptions = new RoomOptions();
                roomOptions.MaxPlayers = MaxPlayersPerRoom;
                roomOptions.IsVisible = false;
                // With zero TTLs, Photon drops the room as soon as it is empty and removes a
                // player as soon as they leave.
                roomOptions.EmptyRoomTtl = 0;
                roomOptions.PlayerTtl = 0;
                roomOptions.CustomRoomPropertiesForLobby = new string[] { "gm" };
                roomOptions.CustomRoomProperties = SetRoomProperty();

                var now = System.DateTime.Now;
                // Concatenates the device id, hour, minute, second and millisecond without
                // separators, then Pr_1 and the mode, e.g. at 9:05:07.042 in DeathMatch the tail
                // is 95742Pr_1DeathMatch.
                Roomname = SystemInfo.deviceUniqueIdentifier + now.Hour + now.Minute + now.Second + now.Millisecond + "Pr_" + 1 + UIManager.Instance.online_ModeSelectPanel.CurrentGamemode;
                DebugHelper.Log("Created room :" + Roomname);

                PhotonNetwork.CreateRoom(Roomname, roomOptions, TypedLobby.Default);
                PlayerPrefs.SetString("PrivateRoomname", Roomname);
            }
        }

        /// <summary>
        /// Same as CreatePrivateRoom, but the room is visible and open so random joins can find it,
        /// and quick join caps it at the remote quick play size.
        /// </summary>
        public void CreatePublicRoom()
        {
            if (PhotonNetwork.connected && PhotonNetwork.insideLobby)
            {
                RoomOptions roomOptions = new RoomOptions();
                if (IsQuickJoin)
                {
                    roomOptions.MaxPlayers = (byte)UpdateChecker.Instance.QuickPlayMaxPlayers;
                }
                else
                {
                    roomOptions.MaxPlayers = MaxPlayersPerRoom;
                }
                roomOptions.IsVisible = true;
                roomOptions.IsOpen = true;
                roomOptions.EmptyRoomTtl = 0;
                roomOptions.PlayerTtl = 0;
                roomOptions.CustomRoomPropertiesForLobby = new string[] { "gm" };
                roomOptions.CustomRoomProperties = SetRoomProperty();
                var now = System.DateTime.Now;
                // Pu_ marks public names the way Pr_ marks private ones.
                Roomname = SystemInfo.deviceUniqueIdentifier + now.Hour + now.Minute + now.Second + now.Millisecond + "Pu_" + 1 + UIManager.Instance.online_ModeSelectPanel.CurrentGamemode;

                DebugHelper.Log("Created room :" + Roomname);
                PhotonNetwork.CreateRoom(Roomname, roomOptions, TypedLobby.Default);
            }
        }

        /// <summary>
        /// Set when joining an invited room; cleared on disconnect.
        /// </summary>
        private bool isInvited;
        /// <summary>
        /// Called from invited friend panel
        /// </summary>
        public void JoinInvitedRoom(string roomName)
        {
            UIManager.Instance.online_JoinPopupPanel.gameObject.SetActive(false);
            // Leaving the current room is requested before the join is sent.
            if (PhotonNetwork.inRoom)
            {
                LeaveRoom();
            }
            if (PhotonNetwork.connected)
            {
                isInvited = true;
                PhotonNetwork.JoinRoom(roomName);
            }
        }

        /// <summary>
        /// Tries the private room name saved by CreatePrivateRoom. If Photon refuses the rejoin
        /// request, the saved name is deleted; if it accepts, a plain join for the same name
        /// follows.
        /// </summary>
        void RejoinRoom()
        {
            if (PlayerPrefs.HasKey("PrivateRoomname"))
            {
                if (PhotonNetwork.ReJoinRoom(PlayerPrefs.GetString("PrivateRoomname")))
                {
                    PhotonNetwork.JoinRoom(PlayerPrefs.GetString("PrivateRoomname"));
                    DebugHelper.Log("RejoinCalled");
                }
                else
                {
                    PlayerPrefs.DeleteKey("PrivateRoomname");
                }
            }
        }

        /// <summary>
        /// Acts only in a room that already has GSD. It writes freshly serialized game start data
        /// into the room's property table and sends it through SetCustomProperties, which Photon
        /// shares with the other players.
        /// </summary>
        public void SetRoomProperties()
        {
            if (PhotonNetwork.connected && PhotonNetwork.inRoom && PhotonNetwork.room.CustomProperties.ContainsKey("GSD"))
            {
                var roomProperties = PhotonNetwork.room.CustomProperties;
                if (roomProperties.ContainsKey("GSD"))
                {
                    DebugHelper.Log("GameData set from room properties change...");
                    roomProperties["GSD"] = Ixnenor.MazeMilitia.Gameplaycode.DataManager.Instance.gameStartData.SerializeGameStartData();
                    PhotonNetwork.room.SetCustomProperties(roomProperties);
                }
            }
        }

        /// <summary>
        /// Publishes UserProfileInfo.UID as this player's uid property.
        /// </summary>
        void SetCustomPlayerProperties(PhotonPlayer player, string status = null)
        {
            player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable()
            {
                {
                    "uid", UserProfileInfo.UID
                }
            });
        }
        #endregion


        /// <summary>
        /// Returns the first listed player flagged as master client, or null when none is.
        /// </summary>
        PhotonPlayer GetMasterPlayerInRoom()
        {
            PhotonPlayer[] p = GetPlayerList();
            for (int i = 0; i < p.Length; i++)
            {
                if (p[i].IsMasterClient)
                {
                    return p[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Starts a random join only when connected and inside the lobby.
        /// </summary>
        public void QuickPlay()
        {
            if (PhotonNetwork.connected && PhotonNetwork.insideLobby)
            {
                JoinRandomRoom();
            }
        }

        /// <summary>
        /// Runs only on the master client. It converts the remaining time to whole seconds (1h 2m
        /// 5s gives 3725) and publishes it. In quick join, the room is hidden once fewer seconds
        /// remain than HideRoomBeforeSeconds and shown again above that; an exactly equal value
        /// leaves visibility unchanged.
        /// </summary>
        public void UpdateRoundTime(System.TimeSpan remainingTime)
        {
            if (PhotonNetwork.connected && PhotonNetwork.isMasterClient && PhotonNetwork.inRoom)
            {
                int _remainingTime = remainingTime.Hours * 3600 + remainingTime.Minutes * 60 + remainingTime.Seconds;
                PhotonPropertiesHelper.SetRoundTimeProperty(_remainingTime);
                if (IsQuickJoin)
                {
                    if (_remainingTime < UpdateChecker.Instance.HideRoomBeforeSeconds && PhotonNetwork.room.IsVisible)
                    {
                        PhotonNetwork.room.IsVisible = false;
                    }
                    else if (_remainingTime > UpdateChecker.Instance.HideRoomBeforeSeconds && !PhotonNetwork.room.IsVisible)
                    {
                        PhotonNetwork.room.IsVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Notifies PhotonPlayerInstantiation when present. If this client became master while the
        /// player list panel is open, that panel's BecameNewMasterClient is also called.
        /// </summary>
        public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
            base.OnMasterClientSwitched(newMasterClient);
            if(PhotonPlayerInstantiation.Instance!=null)
            {
                PhotonPlayerInstantiation.Instance.MasterClientBadlayo();
            }
            if (PhotonNetwork.connected && PhotonNetwork.inRoom && PhotonNetwork.isMasterClient && UIManager.Instance.online_playerListPanel.gameObject.activeInHierarchy)
            {
                UIManager.Instance.online_playerListPanel.BecameNewMasterClient();
            }
            DebugHelper.LogError("New Master client is : " + newMasterClient.NickName);
        }

        /// <summary>
        /// Asks Photon to make the local player the master client.
        /// </summary>
        public void MakeMeMasterClient()
        {
            PhotonNetwork.SetMasterClient(PhotonNetwork.player);
        }

        public RoomInfo[] GetRoomList()
        {
            return PhotonNetwork.GetRoomList();
        }

        /// <summary>
        /// A null or empty name sets the global player name to a single space and leaves NickName
        /// as it was.
        /// </summary>
        public void SetPlayerName(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                PhotonNetwork.playerName = value;
                PhotonNetwork.player.NickName = value;
            }
            else
            {
                PhotonNetwork.playerName = " ";
            }
        }

        public PhotonPlayer[] GetPlayerList()
        {
            return PhotonNetwork.playerList;
        }

        /// <summary>
        /// Counts every player in the current room, the local one included.
        /// </summary>
        public int GetNumberofPlayerInRoom()
        {
            return PhotonNetwork.playerList.Length;
        }

        /// <summary>
        /// Stored by JoinRoomBy.
        /// </summary>
        private System.Action actionOnRoomfull;

        /// <summary>
        /// Joins the room by name and keeps the action for a full room
        /// </summary>
        public void JoinRoomBy(string roomname, System.Action action)
        {
            if (!string.IsNullOrEmpty(roomname))
            {
                PhotonNetwork.JoinRoom(roomname);
            }
            // A null action leaves any earlier stored action in place; an empty name skips the
            // join but still stores the action.
            if (action != null)
            {
                actionOnRoomfull = action;
            }
        }
    }

}
