using Facebook.Unity;
using Ixnenor.MazeMilitia.Gameplaycode;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Facebook app requests, for friends that cannot be reached through FCM.
    /// </summary>
    public static class FBRequest
    {
        /// <summary>
        /// Sends the play challenge to every player in SendToDB.FBplayerList and empties it.
        /// </summary>
        public static void RequestFriend()
        {
            if (SendToDB.Instance.FBplayerList.Count > 0)
            {
                FB.AppRequest(UpdateChecker.Instance.PlayChallengeText, SendToDB.Instance.FBplayerList);
                SendToDB.Instance.FBplayerList.Clear();
            }
        }
    }
}
