/*
 * Keeps a friends list as one JSON file in the app's persistent data folder: Save overwrites the
 * file and Load reads it back, which File.ReadAllText fails on when the file is absent.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// The Facebook friends saved by MyFB at login, kept as JSON under persistentDataPath.
    /// </summary>
    [Serializable]
    public class FBFriendsData
    {
        /// <summary>
        /// Empty rather than null by default, so a new object serializes as an empty array.
        /// </summary>
        public FBFriend[] Friends = new FBFriend[0];

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "FBFriendsData.json"); }
        }

        public static bool IsFileExists()
        {
            return File.Exists(FilePath);
        }

        public static FBFriendsData Load()
        {
            return JsonConvert.DeserializeObject<FBFriendsData>(File.ReadAllText(FilePath));
        }

        internal void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this));
        }
    }

    [Serializable]
    public class FBFriend
    {
        public string FId;
    }
}
