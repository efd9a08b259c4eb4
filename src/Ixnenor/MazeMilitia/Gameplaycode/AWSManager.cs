using System;
using System.Collections.Generic;
using System.Globalization;
using Amazon;
using Amazon.CognitoSync.SyncManager;
using Newtonsoft.Json;
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// The AWS backend: the Cognito identity and the player's synced dataset, the FCM token table
    /// and the Lambda that sends play requests.
    /// </summary>
    public class AWSManager : MonoBehaviour
    {
        public static AWSManager Instance;

        public Action<string> newUserLoggedIn;
        public Action<Dataset> newUserDataSynced;

        private const string PlayerDataset = "PlayerInfo";
        private const string FcmTokenTable = "FcmTokens";
        private const string FcmRequestFunction = "FCMRequest";

        /// <summary>
        /// True while the cloud's data is being applied, so it is not put back into the dataset.
        /// </summary>
        private bool applyingCloudData;

        void Awake()
        {
            if (Instance == null)
                Instance = this;
        }

        void Start()
        {
            AwsCloud.IdentityChanged += OnIdentityChanged;
            torrelio.ui.mazemilitia.DataManager.Instance.Gamedata.RegisterDataValueChangedEvent(OnDataChanged);
        }

        void OnDestroy()
        {
            AwsCloud.IdentityChanged -= OnIdentityChanged;
        }

        void OnIdentityChanged(string identityId)
        {
            ApplyCloudData(() => newUserLoggedIn?.Invoke(identityId));
        }

        void ApplyCloudData(Action raise)
        {
            applyingCloudData = true;
            raise();
            applyingCloudData = false;
        }

        /// <summary>
        /// Puts each changed save value into the player's dataset under its key.
        /// </summary>
        void OnDataChanged(string key, object value)
        {
            if (!applyingCloudData)
                AwsCloud.OpenDataset(PlayerDataset).Put(key, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Signs in to the cloud identity of the Facebook user, synchronizes the player's dataset and
        /// hands it on as the user's data.
        /// </summary>
        public void LogInWithFacebook(string facebookId)
        {
            AwsCloud.LogInWithFacebook(facebookId);
            Dataset dataset = AwsCloud.OpenDataset(PlayerDataset);
            dataset.Synchronize();
            ApplyCloudData(() => newUserDataSynced?.Invoke(dataset));
        }

        public void PutFcmToDynamoDb(string uid, string fcmToken, Action onDone)
        {
            AwsCloud.PutItem(FcmTokenTable, new Dictionary<string, string> { { "uid", uid }, { "token", fcmToken } });
            onDone();
        }

        /// <summary>
        /// The Lambda pushes the invitation (roomregion, username, title, message) to each player.
        /// </summary>
        public void FCMRequestViaLambda(string playerList, string userName, string roomAndRegion, string title, string message)
        {
            var payload = new
            {
                players = playerList,
                username = userName,
                roomregion = roomAndRegion,
                title = title,
                message = message
            };
            AwsCloud.Invoke(FcmRequestFunction, JsonConvert.SerializeObject(payload));
        }

        /// <summary>
        /// Pushes the player's dataset to the cloud.
        /// </summary>
        public void SyncOnVideoAd()
        {
            AwsCloud.OpenDataset(PlayerDataset).Synchronize();
        }
    }
}
