using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    public static class InternetConnectionChecker
    {
        /// <summary>
        /// True while the device has a carrier or local network.
        /// </summary>
        public static bool IsDeviceConnectedToNetwork()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
