using UnityEngine;

namespace com.clans.server
{
    /// <summary>
    /// The player's clan membership; exists only while a clan object is in the scene.
    /// </summary>
    public class ClanManager : MonoBehaviour
    {
        public static ClanManager Instance;

        /// <summary>
        /// The joined clan's id; null when the player is in no clan.
        /// </summary>
        public string MyClanId { get; set; }

        void Awake()
        {
            if (Instance == null)
                Instance = this;
        }

        /// <summary>
        /// Ends the player's search for a clan to quick join.
        /// </summary>
        public void StopQuickJoin(string uid)
        {
            DebugHelper.Log("Quick join stopped for " + uid);
        }
    }
}
