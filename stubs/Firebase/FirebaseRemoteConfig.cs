// Stand-in for Firebase Remote Config: fetches from a local JSON file named by FetchFile.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public enum FetchFailureReason
    {
        Error,
        Throttled
    }

    public class FirebaseRemoteConfig
    {
        /// <summary>
        /// Stand-in setting: the JSON file (an object of key and value) a fetch reads; null or a
        /// missing file makes the fetch fail.
        /// </summary>
        public static string FetchFile;

        private static Dictionary<string, string> defaults, active, fetched;

        static FirebaseRemoteConfig()
        {
            Engine.Resetting += Clear;
            Clear();
        }

        public static ConfigInfo Info { get; private set; }

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            foreach (KeyValuePair<string, object> pair in defaults)
            {
                FirebaseRemoteConfig.defaults[pair.Key] = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The activated value, else the default, else an empty value.
        /// </summary>
        public static ConfigValue GetValue(string key)
        {
            string value;
            if (!active.TryGetValue(key, out value) && !defaults.TryGetValue(key, out value))
            {
                value = string.Empty;
            }
            return new ConfigValue(value);
        }

        /// <summary>
        /// Completes at once; Info tells whether the file was read.
        /// </summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            if (FetchFile != null && File.Exists(FetchFile))
            {
                fetched = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FetchFile));
                Info = new ConfigInfo(DateTime.Now, LastFetchStatus.Success, FetchFailureReason.Error);
            }
            else
            {
                Info = new ConfigInfo(Info.FetchTime, LastFetchStatus.Failure, FetchFailureReason.Error);
            }
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            if (fetched == null || fetched.Count == 0)
            {
                return false;
            }
            active = fetched;
            fetched = null;
            return true;
        }

        private static void Clear()
        {
            FetchFile = null;
            defaults = new Dictionary<string, string>();
            active = new Dictionary<string, string>();
            fetched = null;
            Info = new ConfigInfo(default(DateTime), LastFetchStatus.Pending, FetchFailureReason.Error);
        }
    }

    public class ConfigInfo
    {
        internal ConfigInfo(DateTime fetchTime, LastFetchStatus status, FetchFailureReason reason)
        {
            FetchTime = fetchTime;
            LastFetchStatus = status;
            LastFetchFailureReason = reason;
        }

        public DateTime FetchTime { get; private set; }

        public DateTime ThrottledEndTime { get; private set; }

        public LastFetchStatus LastFetchStatus { get; private set; }

        public FetchFailureReason LastFetchFailureReason { get; private set; }
    }

    public struct ConfigValue
    {
        internal ConfigValue(string value)
        {
            StringValue = value;
        }

        public string StringValue { get; private set; }

        /// <summary>
        /// Throws when the value is not a whole number.
        /// </summary>
        public long LongValue
        {
            get { return long.Parse(StringValue, CultureInfo.InvariantCulture); }
        }
    }
}
