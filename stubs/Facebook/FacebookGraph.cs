// Stand-in for Facebook's Graph API server: a small local graph that the host or a test fills.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Users (id, name, picture URL, score) and the friends of the stand-in user <see cref="MeId"/>.
    /// Answers "me" / "&lt;id&gt;" (id, name), "me/friends", "me/scores", "app/scores" and
    /// "&lt;id&gt;/picture?...", like the Graph API's JSON; other queries, or any query while
    /// logged out, give an error. Cleared on Engine.Resetting.
    /// </summary>
    public static class FacebookGraph
    {
        public class User
        {
            public string id;
            public string name;
            public string pictureUrl;
            public int score;
        }

        public static readonly Dictionary<string, User> Users = new Dictionary<string, User>();
        public static readonly List<string> Friends = new List<string>();
        public static readonly List<string> AppRequests = new List<string>();
        public static string MeId;

        static FacebookGraph()
        {
            Engine.Resetting += Reset;
            Reset();
        }

        /// <summary>
        /// The stand-in user who logs in.
        /// </summary>
        public static User Me
        {
            get { return Users[MeId]; }
        }

        public static User AddUser(string id, string name, int score = 0, string pictureUrl = null)
        {
            User user = new User { id = id, name = name, score = score, pictureUrl = pictureUrl };
            Users[id] = user;
            return user;
        }

        public static User AddFriend(string id, string name, int score = 0, string pictureUrl = null)
        {
            Friends.Add(id);
            return AddUser(id, name, score, pictureUrl);
        }

        /// <summary>
        /// Adds the friends listed in a JSON file: [{"id", "name", "score", "pictureUrl"}, ...]; no
        /// file adds none.
        /// </summary>
        public static void AddFriends(string jsonFile)
        {
            if (jsonFile != null)
            {
                foreach (User friend in JsonConvert.DeserializeObject<List<User>>(File.ReadAllText(jsonFile)))
                    AddFriend(friend.id, friend.name, friend.score, friend.pictureUrl);
            }
        }

        static void Reset()
        {
            Users.Clear();
            Friends.Clear();
            AppRequests.Clear();
            MeId = "100001";
            AddUser(MeId, "Stand-in User");
        }

        internal static Dictionary<string, object> Answer(string query, out string error)
        {
            error = null;
            string[] path = query.TrimStart('/').Split('?')[0].Split('/');
            string id = path[0] == "me" ? MeId : path[0];
            User user;
            if (!FB.IsLoggedIn)
                error = "OAuthException: an active access token is required";
            else if (path.Length == 2 && path[0] == "app" && path[1] == "scores")
            {
                List<object> scores = new List<object> { ScoreOf(Me) };
                foreach (string friend in Friends)
                    scores.Add(ScoreOf(Users[friend]));
                return Data(scores);
            }
            else if (!Users.TryGetValue(id, out user))
                error = "GraphMethodException: unknown object " + path[0];
            else if (path.Length == 1)
                return Person(user);
            else if (path.Length == 2 && path[1] == "friends")
                return Data(Friends.ConvertAll(friend => (object)Person(Users[friend])));
            else if (path.Length == 2 && path[1] == "scores")
                return Data(new List<object> { ScoreOf(user) });
            else if (path.Length == 2 && path[1] == "picture")
            {
                Dictionary<string, object> picture = new Dictionary<string, object>();
                if (user.pictureUrl != null)
                    picture["url"] = user.pictureUrl;
                return Data(picture);
            }
            if (error == null)
                error = "GraphMethodException: unsupported query " + query;
            return null;
        }

        static Dictionary<string, object> Data(object data)
        {
            return new Dictionary<string, object> { { "data", data } };
        }

        static Dictionary<string, object> Person(User user)
        {
            return new Dictionary<string, object> { { "id", user.id }, { "name", user.name } };
        }

        static Dictionary<string, object> ScoreOf(User user)
        {
            return new Dictionary<string, object> { { "score", (long)user.score }, { "user", Person(user) } };
        }
    }
}
