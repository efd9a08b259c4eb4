using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    public class OnlineModeSelectPanel : MonoBehaviour
    {
        /// <summary>
        /// Mode of the rooms created and joined; it ends the room names.
        /// </summary>
        public string CurrentGamemode = "DeathMatch";
    }
}
