// Stand-in for the Facebook SDK's Facebook.Unity.FB (the sign-in service cannot be reached here): one stand-in user.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    /// <summary>
    /// Init, login and Graph calls answer at once, from <see cref="FacebookGraph"/>.
    /// </summary>
    public static class FB
    {
        static FB()
        {
            Engine.Resetting += () =>
            {
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        /// <summary>
        /// The stand-in user accepts every permission asked for; a second login keeps the earlier ones.
        /// </summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            HashSet<string> granted = new HashSet<string>(permissions);
            if (IsLoggedIn)
                granted.UnionWith(AccessToken.CurrentAccessToken.Permissions);
            AccessToken.CurrentAccessToken = new AccessToken(granted);
            Engine.Record("Facebook login " + FacebookGraph.MeId + " [" + string.Join(",", granted) + "]");
            callback?.Invoke(new GraphResult(new Dictionary<string, object> { { "user_id", FacebookGraph.MeId } }, null));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            string error;
            Dictionary<string, object> answer = FacebookGraph.Answer(query, out error);
            callback?.Invoke(new GraphResult(answer, error));
        }

        /// <summary>
        /// Sends an app request to the given users; the stand-in keeps it in <see cref="FacebookGraph.AppRequests"/>.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to)
        {
            string line = string.Join(",", to) + ": " + message;
            FacebookGraph.AppRequests.Add(line);
            Engine.Record("Facebook app request " + line);
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public IEnumerable<string> Permissions { get; private set; }

        internal AccessToken(IEnumerable<string> permissions)
        {
            Permissions = permissions;
        }
    }
}
