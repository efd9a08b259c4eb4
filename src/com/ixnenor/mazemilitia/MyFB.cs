using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Ixnenor.MazeMilitia.Gameplaycode;
using torrelio.ui.mazemilitia;
using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Facebook login and the Graph queries the game makes: the player's profile, the friends
    /// file, picture queries and the friends' scores.
    /// </summary>
    public class MyFB : MonoBehaviour
    {
        public static MyFB Instance;

        /// <summary>
        /// One row of the friends leaderboard.
        /// </summary>
        public class UserScoreInfo
        {
            public string id;
            public string userName;
            public int score;
        }

        private static readonly List<string> readPermissions = new List<string> { "public_profile", "user_friends" };
        private static readonly List<string> publishPermissions = new List<string> { "publish_actions" };

        void Awake()
        {
            if (Instance == null)
                Instance = this;
        }

        #region Login

        /// <summary>
        /// Initialises the SDK and, when login is true, logs in with read permission. After the
        /// login the main UI opens, as it does without Facebook.
        /// </summary>
        public void FbInit(bool login)
        {
            FB.Init(() =>
            {
                if (login)
                    FB.LogInWithReadPermissions(readPermissions, OnReadLogin);
            });
        }

        void OnReadLogin(ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                PlayerPrefs.SetString("isFBLogin", "success");
                FB.API("me?fields=id,name", HttpMethod.GET, OnProfileLoaded);
                FB.API("me/friends", HttpMethod.GET, OnFriendsLoaded);
            }
            else
            {
                DebugHelper.Log("Facebook login failed: " + result.Error);
            }

            StartGameUI.Instance.EnableMainUI();
            if (PlayerPrefs.GetInt("Tutorial", 0) == 1)
                StartScreenUIManager.Instance.EnableLoadingScreen(false);
            MainMenuManager.Instance.ManageOnlineMultiplayerButton();
        }

        void OnProfileLoaded(IGraphResult result)
        {
            if (result.Error != null)
            {
                DebugHelper.LogError(result.Error);
                return;
            }
            UserProfileInfo.UID = (string)result.ResultDictionary["id"];
            UserProfileInfo.UserName = (string)result.ResultDictionary["name"];
            AWSManager.Instance.LogInWithFacebook(UserProfileInfo.UID);
            SendToDB.Instance.SendUserDataToServer();
        }

        void OnFriendsLoaded(IGraphResult result)
        {
            if (result.Error != null)
            {
                DebugHelper.LogError(result.Error);
                return;
            }
            FBFriendsData friends = new FBFriendsData();
            friends.Friends = DataList(result).Select(friend => new FBFriend { FId = (string)friend["id"] }).ToArray();
            friends.Save();
        }

        public bool HaveReadPermissions()
        {
            return HavePermissions(readPermissions);
        }

        public bool HavePublishPermission()
        {
            return HavePermissions(publishPermissions);
        }

        bool HavePermissions(List<string> permissions)
        {
            return FB.IsLoggedIn && permissions.All(AccessToken.CurrentAccessToken.Permissions.Contains);
        }

        /// <summary>
        /// Asks for publish permission; the callback runs whatever the answer.
        /// </summary>
        public void LoginWithPublishPermission(Action callback)
        {
            FB.LogInWithPublishPermissions(publishPermissions, result => callback());
        }

        public bool IsMyId(string id)
        {
            return id == UserProfileInfo.UID;
        }

        #endregion

        #region Graph queries

        /// <summary>
        /// The Graph query that answers with the picture URL ({"data":{"url":...}}).
        /// </summary>
        public string GetPictureQuery(string uid, int? width = null, int? height = null)
        {
            string query = uid + "/picture?type=square";
            if (width != null)
                query += "&width=" + width;
            if (height != null)
                query += "&height=" + height;
            return query + "&redirect=false";
        }

        /// <summary>
        /// The scores of the player and the friends, highest first; an empty list on an error.
        /// </summary>
        public void GetSocialLeaderboard(Action<List<UserScoreInfo>> callback)
        {
            FB.API("app/scores?fields=score,user", HttpMethod.GET, result =>
            {
                List<UserScoreInfo> scores = new List<UserScoreInfo>();
                if (result.Error == null)
                    scores = DataList(result).Select(ToScoreInfo).OrderByDescending(info => info.score).ToList();
                callback(scores);
            });
        }

        /// <summary>
        /// After a cloud sync, the save takes the Facebook name as the player's name.
        /// </summary>
        public void SaveCurrentDisplayName()
        {
            if (FB.IsLoggedIn && !string.IsNullOrEmpty(UserProfileInfo.UserName))
                torrelio.ui.mazemilitia.DataManager.Instance.Gamedata.playerProfile.playerName = UserProfileInfo.UserName;
        }

        /// <summary>
        /// The player's kills are kept as the Facebook score; this reads it back into the save.
        /// </summary>
        public void GetMyScoreFromFbLeaderboard()
        {
            FB.API("me/scores", HttpMethod.GET, result =>
            {
                if (result.Error == null && DataList(result).Count > 0)
                    torrelio.ui.mazemilitia.DataManager.Instance.UpdateKills(ToScoreInfo(DataList(result)[0]).score);
            });
        }

        static List<IDictionary<string, object>> DataList(IGraphResult result)
        {
            return ((IEnumerable<object>)result.ResultDictionary["data"]).Cast<IDictionary<string, object>>().ToList();
        }

        static UserScoreInfo ToScoreInfo(IDictionary<string, object> entry)
        {
            IDictionary<string, object> user = (IDictionary<string, object>)entry["user"];
            return new UserScoreInfo { id = (string)user["id"], userName = (string)user["name"], score = Convert.ToInt32(entry["score"]) };
        }

        #endregion
    }
}
