// Stand-in for the game's AWS backend (Cognito identity and sync, the DynamoDB table, the Lambda function): in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using Amazon.CognitoSync.SyncManager;
using UnityEngine;

namespace Amazon
{
    /// <summary>
    /// The cloud account: the signed-in Cognito identity with its datasets, the rows put into
    /// tables and the Lambda invocations. <see cref="LogIn"/> and <see cref="Sync"/> are the
    /// stand-in calls a test or the host makes. Cleared on Engine.Resetting.
    /// </summary>
    public static class AwsCloud
    {
        public static string IdentityId;
        public static event Action<string> IdentityChanged;
        public static event Action<Dataset> DatasetSynced;

        public static readonly Dictionary<string, Dataset> Datasets = new Dictionary<string, Dataset>();
        public static readonly List<KeyValuePair<string, Dictionary<string, string>>> TableItems = new List<KeyValuePair<string, Dictionary<string, string>>>();
        public static readonly List<KeyValuePair<string, string>> LambdaCalls = new List<KeyValuePair<string, string>>();

        static AwsCloud()
        {
            Engine.Resetting += Reset;
            Reset();
        }

        static void Reset()
        {
            IdentityId = "unauthenticated";
            IdentityChanged = null;
            DatasetSynced = null;
            Datasets.Clear();
            TableItems.Clear();
            LambdaCalls.Clear();
        }

        /// <summary>
        /// The dataset of that name for the signed-in identity, created empty the first time.
        /// </summary>
        public static Dataset OpenDataset(string name)
        {
            string key = IdentityId + "/" + name;
            Dataset dataset;
            if (!Datasets.TryGetValue(key, out dataset))
            {
                dataset = new Dataset(name);
                Datasets[key] = dataset;
            }
            return dataset;
        }

        public static void PutItem(string table, Dictionary<string, string> item)
        {
            TableItems.Add(new KeyValuePair<string, Dictionary<string, string>>(table, item));
            Engine.Record("DynamoDB " + table + " put " + string.Join("&", item.Select(field => field.Key + "=" + field.Value)));
        }

        public static void Invoke(string function, string payload)
        {
            LambdaCalls.Add(new KeyValuePair<string, string>(function, payload));
            Engine.Record("Lambda " + function + " " + payload);
        }

        /// <summary>
        /// Stand-in call: another user signs in on this device; raises <see cref="IdentityChanged"/>.
        /// </summary>
        public static void LogIn(string identityId)
        {
            IdentityId = identityId;
            Engine.Record("Cognito login " + identityId);
            IdentityChanged?.Invoke(identityId);
        }

        /// <summary>
        /// Stand-in call: the dataset of the signed-in identity takes the given values (as if
        /// another device had synced them) and <see cref="DatasetSynced"/> is raised with it.
        /// </summary>
        public static Dataset Sync(string datasetName, IDictionary<string, string> values = null)
        {
            Dataset dataset = OpenDataset(datasetName);
            if (values != null)
                foreach (KeyValuePair<string, string> pair in values)
                    dataset.Values[pair.Key] = pair.Value;
            Engine.Record("Cognito sync " + IdentityId + "/" + datasetName);
            DatasetSynced?.Invoke(dataset);
            return dataset;
        }
    }
}
