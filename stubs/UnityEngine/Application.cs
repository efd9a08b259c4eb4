// Stand-in for Unity's UnityEngine.Application (the engine cannot run here): the device values
// are settings, OpenURL and Quit are recorded.
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "maze-data");

        /// <summary>Where saves go (a setting; created on use).</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static string version { get; set; } = "1.0";

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool isEditor => false;

        public static void OpenURL(string url)
        {
            Engine.Record("OpenURL " + url);
        }

        /// <summary>Records the quit and sends OnApplicationQuit; the host decides whether to stop.</summary>
        public static void Quit()
        {
            Engine.Record("Quit");
            Engine.Broadcast("OnApplicationQuit");
        }

        internal static void Clear()
        {
            version = "1.0";
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
