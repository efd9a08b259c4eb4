// Stand-in for the AWS SDK's Amazon.CognitoSync.SyncManager.Dataset (a Cognito Sync dataset): a JSON file in
// the device's save folder, synchronized with its copy in the AwsCloud folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Amazon.CognitoSync.SyncManager
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Dataset
    {
        [JsonProperty]
        readonly Dictionary<string, string> records = new Dictionary<string, string>();

        /// <summary>
        /// The keys put on this device since the last sync.
        /// </summary>
        [JsonProperty]
        readonly HashSet<string> changed = new HashSet<string>();

        readonly string localPath;
        readonly string cloudPath;

        public string Name { get; private set; }

        /// <summary>
        /// How many times the game synchronized this dataset.
        /// </summary>
        public int SyncCount { get; private set; }

        internal Dataset(string name, string localPath, string cloudPath)
        {
            Name = name;
            this.localPath = localPath;
            this.cloudPath = cloudPath;
            if (File.Exists(localPath))
                JsonConvert.PopulateObject(File.ReadAllText(localPath), this);
        }

        /// <summary>
        /// The value of the key, or null when the dataset has no such record.
        /// </summary>
        public string Get(string key)
        {
            string value;
            records.TryGetValue(key, out value);
            return value;
        }

        public void Put(string key, string value)
        {
            records[key] = value;
            changed.Add(key);
            AwsCloud.Write(localPath, this);
        }

        /// <summary>
        /// Pushes the records changed here since the last sync, takes the cloud's others, saves
        /// both copies.
        /// </summary>
        public void Synchronize()
        {
            Dictionary<string, string> cloud = AwsCloud.Read<Dictionary<string, string>>(cloudPath);
            List<string> taken = cloud.Keys.Where(key => !changed.Contains(key)).ToList();
            foreach (string key in changed)
                cloud[key] = records[key];
            foreach (string key in taken)
                records[key] = cloud[key];
            Engine.Record("Cognito sync " + Name + ": pushed " + Records(changed) + "; took " + Records(taken));
            changed.Clear();
            AwsCloud.Write(cloudPath, cloud);
            AwsCloud.Write(localPath, this);
            SyncCount++;
        }

        string Records(IEnumerable<string> keys)
        {
            return keys.Any() ? string.Join("&", keys.Select(key => key + "=" + records[key])) : "nothing";
        }
    }
}
