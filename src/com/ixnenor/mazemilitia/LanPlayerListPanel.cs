using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    public class LanPlayerListPanel : MonoBehaviour
    {
        /// <summary>
        /// Seconds between two checks that a listed host still broadcasts.
        /// </summary>
        public float hostListRefreshRate = 3f;

        public void DisableThisPanel()
        {
            gameObject.SetActive(false);
        }
    }
}
