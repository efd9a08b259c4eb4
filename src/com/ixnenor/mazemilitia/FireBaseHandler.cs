/*
 * Receives Firebase Cloud Messaging traffic for the game. After checking or fixing Firebase
 * dependencies it hooks the message and token events, subscribes once to the android topic and
 * starts a remote data fetch. Each data message is walked entry by entry: values land in instance
 * fields, and when a required pair of keys is filled the matching action runs and the fields are
 * cleared. Actions reach game invites, clan membership and war panels, online-status replies
 * through SendToDB, and currency grants that are saved once the message is done.
 */
using Facebook.Unity;
using Firebase.Extensions;
using Firebase.Messaging;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Newtonsoft.Json;
using com.clans.UI;
using com.clans.support;
using com.clans.server;



namespace com.ixnenor.mazemilitia
{
    public class FireBaseHandler : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake only; later instances leave it pointing at the first.
        /// </summary>
        public static FireBaseHandler Instance;
        
        public string Token
        {
            get { return m_Token; }
            set { m_Token = value; }
        }

        private string m_Token;

        /// <summary>
        /// Starts as UnavailableOther and is overwritten once Start checks the dependencies and
        /// again after a fix attempt.
        /// </summary>
        Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
        private string androidtopic = "android", iostopic = "ios";

        /// <summary>
        /// Partial values collected from message entries. They are not reset between messages, so a
        /// value left unpaired can match a key from a later message.
        /// </summary>
        private string _requestType, _clanId, _uId, _roomName, _clanTimer,_kickme;

        private string usertoken, handshakeValue, isopen,photonRoomName, playersCount, mapName , uid, handshakenumber;

        private string roomname,username,playmode,data, region,gold,cash,newversion;

        void Awake()
        {
            if (Instance == null)
                Instance = this;
        }

        /// <summary>
        /// Static so that it outlives scene reloads and extra instances. It is set only at the end
        /// of InitializeFirebase, so a failed dependency fix lets a later Start try again.
        /// </summary>
        static bool _isStartedOnce = false;

        IEnumerator Start()
        {
            // Yields twice to the end of a frame before touching Firebase, so initialization
            // happens after the first frames have rendered.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            if (!_isStartedOnce)
            {
                //Check that all of the necessary dependencies for FB are present on this device
                dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                if (dependencyStatus != Firebase.DependencyStatus.Available)
                {
                    // ContinueWithOnMainThread runs the re-check and InitializeFirebase back on
                    // Unity's main thread, where PlayerPrefs and other Unity APIs may be called.
                    Firebase.FirebaseApp.FixDependenciesAsync().ContinueWithOnMainThread(task =>
                    {
                        dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                        if (dependencyStatus == Firebase.DependencyStatus.Available)
                        {
                            InitializeFirebase();
                        }
                        else
                        {
                            DebugHelper.LogError(
                              "Could not resolve all Firebase dependencies: " + dependencyStatus);
                        }
                    });
                }
                else
                {
                    InitializeFirebase();
                }
            }
        }

        // Handle initialization of the necessary firebase modules:
        void InitializeFirebase()
        {
            // Handlers are attached here, and this runs only while _isStartedOnce is false, so
            // they are hooked once per process rather than once per instance.
            FirebaseMessaging.MessageReceived += OnMessageReceived;
            FirebaseMessaging.TokenReceived += OnTokenReceived;

            // The fireBaseTopic flag in PlayerPrefs makes the android topic subscription happen
            // once per install, not on every launch.
            if (PlayerPrefs.GetInt("fireBaseTopic", 0) == 0)
            {
                PlayerPrefs.SetInt("fireBaseTopic", 1);
                Firebase.Messaging.FirebaseMessaging.Subscribe(androidtopic);
            }

            Ixnenor.MazeMilitia.Gameplaycode.UpdateChecker.Instance.GetRemoteData();

            _isStartedOnce = true;
        }

        bool _isDataChanged = false;
        // Display the message in the debug console.
        public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // Reset for each message so that only a currency grant from this message triggers the
            // save below.
            _isDataChanged = false;
            
            if (e.Message.Data.Count > 0)
            {
                // Every pair check below runs after each entry. An action fires as soon as both
                // keys of its pair have been seen, in whatever order the dictionary yields them.
                foreach (KeyValuePair<string, string> entry in e.Message.Data)
                {
                    DebugHelper.Log("  " + entry.Key + ": " + entry.Value);

                    if (entry.Key == "roomregion")
                    {
                        // The value is read as "room,region": for "Arena01,eu" the room is
                        // "Arena01", the region is "eu", and playmode is derived from the room
                        // name. SendToDB.OnPlayerRequest builds its invite argument the same way.
                        data = entry.Value;
                        if (!string.IsNullOrEmpty(data))
                        {
                            string[] value = data.Split(',');
                            roomname = value[0];
                            playmode = NetworkManager.Instance.GetGameModeFromRoomName(roomname);
                            region = value[1];

                            
                            DebugHelper.Log("Retrieved region in FCM Request : " + region);
                        }
                    }
                    
                    if(entry.Key == "username")
                    {
                        username = entry.Value;
                    }
                    
                    // All four values must be present. After the invite goes to FBAppRequestReader
                    // they are cleared so the next invite starts empty.
                    if (!string.IsNullOrEmpty(roomname) && !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(playmode) && !string.IsNullOrEmpty(region))
                    {
                        FBAppRequestReader.Instance.ReadFCMRequest(roomname, username, playmode, region);

                        roomname = null;
                        username = null;
                        region = null;
                        playmode = null;
                    }

                    if (entry.Key == "req")
                    {
                        _requestType = entry.Value;
                    }

                    if (entry.Key == "clanid")
                    {
                        _clanId = entry.Value;
                    }

                    // The req value is shared by the five clan checks. Whichever check finds its
                    // second key first consumes it by nulling _requestType, so one req value
                    // triggers one clan action. While ClanManager.Instance is null the values
                    // simply stay stored.
                    if (!string.IsNullOrEmpty(_requestType) && !string.IsNullOrEmpty(_clanId) && ClanManager.Instance != null)
                    {
                        // A join stores the clan id, stops quick join for this user, refreshes the
                        // header's clan check and switches the clan panel to its second view.
                        ClanManager.Instance.MyClanId = _clanId;
                        ClanManager.Instance.StopQuickJoin(UserProfileInfo.UID);
                        UIManager.Instance.clanPanel.headerButtonPanel.CheckForClanJoin();
                        UIManager.Instance.clanPanel.ChangeClanPanels(false, true, false, false);
                        UIManager.Instance.clanPanel.joinClanPanel.SetQuickJoinButtonText("Quick Join");

                        _clanId = null;
                        _requestType = null;
                        DebugHelper.Log("Quick Join Success From Notification");
                    }

                    if (entry.Key == "uid")
                    {
                        _uId = entry.Value;
                    }

                    // The uid key also fills the separate uid field further down, and both are
                    // cleared here.
                    if (!string.IsNullOrEmpty(_requestType) && !string.IsNullOrEmpty(_uId) && ClanManager.Instance != null)
                    {
                        UIManager.Instance.clanPanel.myClanWarPanel.CheckForMemberWhenQuickFetchingPlayer(_uId);

                        _uId = null;
                        uid = null;
                        _requestType = null;
                        DebugHelper.Log("Quick Fetch Success From Notification");
                    }

                    if (entry.Key == "roomname")
                    {
                        _roomName = entry.Value;
                    }

                    if (!string.IsNullOrEmpty(_requestType) && !string.IsNullOrEmpty(_roomName) && ClanManager.Instance != null)
                    {
                        UIManager.Instance.clanPanel.myClanWarPanel.StartWarRoom(_roomName);
                        // The room name is also saved under ClanRoomname in PlayerPrefs.
                        PlayerPrefs.SetString("ClanRoomname",_roomName);
                        
                        _roomName = null;
                        _requestType = null;

                        DebugHelper.Log("Start War Success From Notification");
                    }

                    if (entry.Key == "clantime")
                    {
                        _clanTimer = entry.Value;
                    }

                    if (!string.IsNullOrEmpty(_requestType) && !string.IsNullOrEmpty(_clanTimer) && ClanManager.Instance != null)
                    {
                        // clantime is passed through as a universal-time string for ClanTimer to
                        // set its countdown from.
                        ClanTimer.Instance.SetClanTimerFromUniversalTime(_clanTimer);

                        _requestType = null;
                        _clanTimer = null;

                        DebugHelper.Log("Clan Timer Success From Notification");
                    }

                    if(entry.Key == "kickme")
                    {
                        _kickme = entry.Value;
                    }

                    if (!string.IsNullOrEmpty(_requestType) && !string.IsNullOrEmpty(_kickme) && ClanManager.Instance != null)
                    {
                        // Being kicked clears MyClanId, refreshes the header's clan check and
                        // switches the clan panel to its first view.
                        ClanManager.Instance.MyClanId = null;
                        UIManager.Instance.clanPanel.headerButtonPanel.CheckForClanJoin();
                        UIManager.Instance.clanPanel.ChangeClanPanels(true, false, false, false);

                        _requestType = null;
                        _kickme = null;

                        DebugHelper.Log("Kick Me Success From Notification");
                    }




                    if (entry.Key == "usertoken")
                    {
                        usertoken = entry.Value;
                    }

                    if (entry.Key == "handshake")
                    {
                        handshakeValue = entry.Value;
                    }

                    // A usertoken plus handshake pair answers an online-status query: SendToDB
                    // posts a status response with isopen fixed to "false", then both values are
                    // cleared.
                    if (!string.IsNullOrEmpty(usertoken) && !string.IsNullOrEmpty(handshakeValue))
                    {
                        DebugHelper.Log("Online Status Request Sent to: " + usertoken + " with handshake: " + handshakeValue);

                        SendToDB.Instance.UserStatusResponse(usertoken, handshakeValue, "false");

                        usertoken = null;
                        handshakeValue = null;
                    }

                    if (entry.Key == "uid")
                    {
                        uid = entry.Value;
                    }

                    if(entry.Key == "handshakenumber")
                    {
                        handshakenumber = entry.Value;
                    }

                    if (entry.Key == "isopen")
                    {
                        isopen = entry.Value;
                    }

                    if (entry.Key == "room")
                    {
                        photonRoomName = entry.Value;
                    }

                    if (entry.Key == "players")
                    {
                        playersCount = entry.Value;
                    }

                    if (entry.Key == "mapid")
                    {
                        mapName = entry.Value;
                    }

                    ///CURRENCY

                    if (entry.Key == "gold")
                    {
                        gold = entry.Value;
                    }

                    if (entry.Key == "cash")
                    {
                        cash = entry.Value;
                    }

                    // Because these checks run after each entry, a currency value is applied in
                    // the same pass in which its key is read. For example, gold "100" arriving
                    // with no pending cash adds 100 through SetGameGoldCurrency and clears gold.
                    if (!string.IsNullOrEmpty(gold)) //Only Gold
                    {
                        if (string.IsNullOrEmpty(cash))
                        {
                            _isDataChanged = true;
                            GameManager.SetGameGoldCurrency(gold);
                            gold = null;
                        }
                    }

                    if (string.IsNullOrEmpty(gold))
                    {
                        if (!string.IsNullOrEmpty(cash)) //Only Cash
                        {
                            _isDataChanged = true;
                            GameManager.SetGameCashCurrency(cash);
                            cash = null;
                        }
                    }

                    if (!string.IsNullOrEmpty(gold))
                    {
                        if (!string.IsNullOrEmpty(cash)) //Both Gold&Cash
                        {
                            _isDataChanged = true;
                            GameManager.SetGameCurrency(gold,cash);
                            gold = null;
                            cash = null;
                        }
                    }


                }

                // Saves once after all entries have been handled, rather than after each grant.
                if(_isDataChanged)
                    torrelio.ui.mazemilitia.DataManager.Instance.SaveGameData(true);
            }
        }

        public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
        {
            DebugHelper.Log("Received Registration Token: " + token.Token);
            // SendToDB.fcmToken is what SendUserDataToServer later uploads; nothing is uploaded at
            // this point.
            Token = token.Token;
            SendToDB.Instance.fcmToken = token.Token;
        }
    }
}
