// Stand-in for the AWS SDK's Amazon.CognitoSync.SyncManager.Dataset (a Cognito Sync dataset), kept in AwsCloud.
using System.Collections.Generic;
using UnityEngine;

namespace Amazon.CognitoSync.SyncManager
{
    public class Dataset
    {
        public string Name { get; private set; }
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        /// <summary>
        /// How many times the game pushed this dataset to the cloud.
        /// </summary>
        public int SyncCount { get; private set; }

        public Dataset(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The value of the key, or null when the dataset has no such record.
        /// </summary>
        public string Get(string key)
        {
            string value;
            Values.TryGetValue(key, out value);
            return value;
        }

        public void Put(string key, string value)
        {
            Values[key] = value;
        }

        public void Synchronize()
        {
            SyncCount++;
            Engine.Record("Cognito push " + Name + " (" + Values.Count + " records)");
        }
    }
}
