// Stand-in for the game's AWS backend (Cognito identity and sync, the DynamoDB table, the Lambda function): the
// Cognito cloud is a folder of JSON files that devices share, the table and the Lambda are in-process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amazon.CognitoSync.SyncManager;
using Newtonsoft.Json;
using UnityEngine;

namespace Amazon
{
    /// <summary>
    /// The cloud account. The Cognito cloud lives in <see cref="Folder"/>: logins.json links Facebook
    /// ids to identity ids, and each identity keeps its datasets there. A device keeps its identity in
    /// PlayerPrefs (its own unauthenticated one until a login takes another) and its local datasets
    /// in its save folder. Table rows and Lambda invocations are recorded. Cleared on Engine.Resetting.
    /// </summary>
    public static class AwsCloud
    {
        const string IdentityKey = "CognitoIdentityId";

        static string folder;
        static readonly Dictionary<string, Dataset> datasets = new Dictionary<string, Dataset>();

        public static event Action<string> IdentityChanged;

        public static readonly List<KeyValuePair<string, Dictionary<string, string>>> TableItems = new List<KeyValuePair<string, Dictionary<string, string>>>();
        public static readonly List<KeyValuePair<string, string>> LambdaCalls = new List<KeyValuePair<string, string>>();

        static AwsCloud()
        {
            Engine.Resetting += Reset;
        }

        static void Reset()
        {
            IdentityChanged = null;
            datasets.Clear();
            TableItems.Clear();
            LambdaCalls.Clear();
        }

        /// <summary>
        /// The cloud's folder (a setting); null means "cloud" beside the save folder.
        /// </summary>
        public static string Folder
        {
            get { return folder ?? Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar)), "cloud"); }
            set { folder = value; }
        }

        static string IdentityId
        {
            get
            {
                if (!PlayerPrefs.HasKey(IdentityKey))
                    PlayerPrefs.SetString(IdentityKey, Guid.NewGuid().ToString());
                return PlayerPrefs.GetString(IdentityKey);
            }
        }

        /// <summary>
        /// Signs this device in with that Facebook user. The first time the user is linked to this
        /// device's identity; a user linked to another identity makes this device take that one and
        /// raises <see cref="IdentityChanged"/>.
        /// </summary>
        public static void LogInWithFacebook(string facebookId)
        {
            string path = Path.Combine(Folder, "logins.json");
            Dictionary<string, string> logins = Read<Dictionary<string, string>>(path);
            string identityId;
            if (!logins.TryGetValue(facebookId, out identityId))
            {
                logins[facebookId] = identityId = IdentityId;
                Write(path, logins);
            }
            Engine.Record("Cognito login " + facebookId + ": identity " + identityId);
            if (identityId != IdentityId)
            {
                PlayerPrefs.SetString(IdentityKey, identityId);
                IdentityChanged?.Invoke(identityId);
            }
        }

        /// <summary>
        /// This device's local copy of the dataset of that name for its identity.
        /// </summary>
        public static Dataset OpenDataset(string name)
        {
            string path = Path.Combine(Application.persistentDataPath, "CognitoSync", IdentityId, name + ".json");
            Dataset dataset;
            if (!datasets.TryGetValue(path, out dataset))
                datasets[path] = dataset = new Dataset(name, path, Path.Combine(Folder, IdentityId, name + ".json"));
            return dataset;
        }

        internal static T Read<T>(string path) where T : new()
        {
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
        }

        internal static void Write(string path, object value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(value, Formatting.Indented));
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
    }
}
