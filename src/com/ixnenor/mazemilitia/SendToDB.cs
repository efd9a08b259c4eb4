/*
 * Talks to the game's backend for push-related data: uploading this device's FCM token, sending
 * play invites, removing the token, and asking for or answering online status. Token upload and
 * invites go through AWSManager. The delete and status calls post WWW forms to
 * Server.Instance.serverURL plus the matching path field, each with fields from
 * AddAuthenticationData. Player ids are gathered into the public lists from outside and consumed
 * here, and each list is cleared once its request is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.ixnenor.mazemilitia;

namespace com.ixnenor.mazemilitia
{
    public class SendToDB : MonoBehaviour
    {
        public static SendToDB Instance;
        /// <summary>
        /// Path suffixes appended to Server.Instance.serverURL for each request.
        /// </summary>
        public string UserDataURL, PlayRequestURL, DeleteRequestURL, UserStatusRequestURL, UserStatusResponseURL;

        /// <summary>
        /// Ids collected for the next OnPlayerRequest, which empties the list.
        /// </summary>
        public List<string> GCMplayerList = new List<string>();
        public List<string> FBplayerList = new List<string>();
        public List<string> OnlinePlayerList = new List<string>();

        
        [HideInInspector]
        public string fcmToken;

        void Awake()
        {
            if (Instance == null)
                Instance = this;
        }

        public void SendUserDataToServer()
        {
            bool isSendUserToken = true;

            // The PlayerPrefs copy is written only after the server confirms. An unchanged token
            // is therefore not sent again, while a failed upload is retried on the next call.
            if (PlayerPrefs.HasKey("fcmToken") && PlayerPrefs.GetString("fcmToken") == fcmToken)
            {
                DebugHelper.Log("FCM Token Save Denied because it is already saved in disk");
                isSendUserToken = false;
            }

            if (isSendUserToken && !string.IsNullOrEmpty(UserProfileInfo.UID) && !string.IsNullOrEmpty(fcmToken))
            {
                Ixnenor.MazeMilitia.Gameplaycode.AWSManager.Instance.PutFcmToDynamoDb(UserProfileInfo.UID, fcmToken, () =>
                {
                    DebugHelper.Log("fcm data inserted to Server");
                    PlayerPrefs.SetString("fcmToken", fcmToken);
                });
            }
        }

        public void OnPlayerRequest()
        {
            // Joins the ids with commas and no trailing comma, so ["a","b","c"] becomes "a,b,c".
            // An empty list leaves null, which skips the send below.
            string playerList = null;
            for (int i = 0; i < GCMplayerList.Count; i++)
            {
                if (i < GCMplayerList.Count - 1)
                {
                    playerList = playerList + GCMplayerList[i] + ",";
                }
                if (i == GCMplayerList.Count - 1)
                {
                    playerList = playerList + GCMplayerList[i];
                }
            }


            ///CHANGE for DB Server to FCM Server
            if (!string.IsNullOrEmpty(playerList) && !string.IsNullOrEmpty(NetworkManager.Instance.Roomname))
            {
                // The third argument is "room,region", the format FireBaseHandler splits under the
                // roomregion key on the receiving device.
                Ixnenor.MazeMilitia.Gameplaycode.AWSManager.Instance.FCMRequestViaLambda(playerList, UserProfileInfo.UserName, NetworkManager.Instance.Roomname + "," + torrelio.ui.mazemilitia.DataManager.Instance.Gamedata.gameSettings.regionCode.ToString(),
                    UserProfileInfo.UserName + " " + Ixnenor.MazeMilitia.Gameplaycode.UpdateChecker.Instance.PlayRequestText, Ixnenor.MazeMilitia.Gameplaycode.UpdateChecker.Instance.PlayChallengeText);
            }

            // The list is cleared whether or not a request was sent.
            GCMplayerList.Clear();
            playerList = null;
        }

        public void DeleteRequest()
        {
            // Nothing is sent unless there are both a UID and a token.
            if (!string.IsNullOrEmpty(UserProfileInfo.UID) && !string.IsNullOrEmpty(fcmToken))
            {
                WWWForm form = new WWWForm();
                AddAuthenticationData(form);
                form.AddField("uid", UserProfileInfo.UID);
                form.AddField("token", fcmToken);

                WWW www = new WWW(Server.Instance.serverURL + DeleteRequestURL, form);
                StartCoroutine(DeleteWaitForRequest(www));

            }
        }

        public void UserStatusRequest(string handshakenumber)
        {
            WWWForm form = new WWWForm();
        
            AddAuthenticationData(form);
            form.AddField("me_uid", UserProfileInfo.UID);
            form.AddField("me_token", fcmToken);
            form.AddField("handshake", handshakenumber.ToString());
            string playerList = string.Empty;
            // Builds all_uid the same way as OnPlayerRequest but starts from an empty string, so
            // an empty list sends an empty field.
            for (int i = 0; i < OnlinePlayerList.Count; i++)
            {
                if (i < OnlinePlayerList.Count - 1)
                {
                    playerList = playerList + OnlinePlayerList[i] + ",";
                }
                if (i == OnlinePlayerList.Count - 1)
                {
                    playerList = playerList + OnlinePlayerList[i];
                }
            }

            form.AddField("all_uid", playerList);

            WWW www = new WWW(Server.Instance.serverURL + UserStatusRequestURL, form);

            // The joined ids are already in the form, so clearing the list here does not alter
            // this request.
            OnlinePlayerList.Clear();
            StartCoroutine(UserWaitforStatusRequest(www));

        }

        public void UserStatusResponse(string token,string handshake, string isopen)
        {
            WWWForm form = new WWWForm();
            
            AddAuthenticationData(form);

            if (!string.IsNullOrEmpty(UserProfileInfo.UID))
            {
                form.AddField("me_uid", UserProfileInfo.UID);
            }

            if (!string.IsNullOrEmpty(token))
            {
                form.AddField("token", token); ///Added here for Server side saveing
            }

            if (!string.IsNullOrEmpty(handshake))
            {
                form.AddField("handshake", handshake);
            }

            // Room name, player count and map id are added only when connected and inside a room.
            if (PhotonNetwork.connected)
            {
                if (PhotonNetwork.inRoom)
                {
                    form.AddField("room", PhotonNetwork.room.Name);
                    form.AddField("players", PhotonNetwork.playerList.Length);
                    form.AddField("mapid", GameManager.Instance.Mazename);
                    DebugHelper.Log("PhotonNetwork Ack Send Url : " + Server.Instance.serverURL + UserStatusResponseURL + 
                        "players Count : " + PhotonNetwork.playerList.Length);
                }
            }
            else
            {
                DebugHelper.Log("Normal Ack Send...");
            }

            // isopen is always sent; FireBaseHandler passes "false".
            form.AddField("isopen", isopen);


            WWW www = new WWW(Server.Instance.serverURL + UserStatusResponseURL, form);
            StartCoroutine(UserWaitForStatusResponse(www));
        }

        /// <summary>
        /// The status coroutines only wait for the request to finish; neither the response nor its
        /// error is examined.
        /// </summary>
        IEnumerator UserWaitForStatusResponse(WWW www)
        {
            yield return www;
        }

        IEnumerator UserWaitforStatusRequest(WWW www)
        {
            yield return www;
        }

        IEnumerator WaitForRequest(WWW www)
        {
            yield return www;

            // check for errors
            if (www.error == null)
            {
                DebugHelper.Log("WWW player request!:---> " + www.text);

                if (www.text.Contains("fail") || www.text.Contains("null"))
                {
                    DebugHelper.Log("Fail || Null Called from player request...");
                    string[] players = www.text.Split(',');
                    for (int i = 0; i < players.Length; i++)
                    {
                        players[i] = players[i].Trim();
                        if (players[i] != "fail" && players[i] != "null" && players[i] != "success")
                        {
                            DebugHelper.Log("Player Id to send Facebook Request : " + players[i]);
                            FBplayerList.Add(players[i]);
                        }
                    }
                    FBRequest.RequestFriend();
                }
            }
        }

        IEnumerator PutWaitForRequest(WWW www)
        {
            yield return www;
            // check for errors
            DebugHelper.Log("Send Data Request Response:" + www.text);
            if (string.IsNullOrEmpty(www.error))
            {
                if (www.text == "success")
                {
                    PlayerPrefs.SetString("token", fcmToken);
                }
            }
        }

        IEnumerator DeleteWaitForRequest(WWW www)
        {
            yield return www;

            // check for errors
            if (www.error == null)
            {
                // After a network error or a "fail" body, waits 10 seconds and calls DeleteRequest
                // again, which posts a fresh form and starts a new wait. This repeats until UID or
                // token is empty or a reply other than "fail" arrives.
                if (www.text == "fail")
                {
                    yield return new WaitForSeconds(10f);
                    DeleteRequest();
                }
            }
            else
            {
                yield return new WaitForSeconds(10f);
                DeleteRequest();
            }
        }

        private void AddAuthenticationData(WWWForm form)
        {
            // Fields are added only when a UID exists, so a request made before sign-in carries no
            // authentication fields.
            if (!string.IsNullOrEmpty(UserProfileInfo.UID))
            {
                form.AddField("ah", Cryptography.GenerateMD5(UserProfileInfo.UID));
                form.AddField("uu", UserProfileInfo.UID);
                form.AddField("rnd", Cryptography.number);
            }
        }
    }
}
