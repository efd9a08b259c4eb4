using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// The signed-in Facebook user, set by MyFB after login.
    /// </summary>
    public static class UserProfileInfo
    {
        public static string UID;
        public static string UserName;

        /// <summary>
        /// Shown in place of a profile picture that has not arrived.
        /// </summary>
        public static Texture GuestPicture
        {
            get { return Resources.Load<Texture>("GUI/GuestPicture"); }
        }
    }
}
