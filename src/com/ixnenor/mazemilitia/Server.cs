using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Holds the web backend's base URL that SendToDB posts to.
    /// </summary>
    public class Server : MonoBehaviour
    {
        public static Server Instance;

        public string serverURL;

        void Awake()
        {
            if (Instance == null)
                Instance = this;
        }
    }
}
