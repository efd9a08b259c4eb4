/*
 * Sends data messages straight to the Firebase Cloud Messaging legacy HTTP endpoint, and sets a
 * process-wide TLS certificate check. Start installs the validation callback on
 * ServicePointManager, which then applies to every WebRequest in the app, not only these. The
 * three send methods build the same JSON body, carrying this user's UID and a handshake number to
 * one device token, and differ only in header formatting and log text. Each request is
 * synchronous, so the caller's thread blocks until the response has been read.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    public class FireBaseWebHouk : MonoBehaviour
    {
        public static FireBaseWebHouk Instance;

        /// <summary>
        /// Public serialized value placed in the Authorization header of every send; it must be set
        /// before any send runs.
        /// </summary>
        public string serverKey;
        public string senderId;
        
        void Awake()
        {
            if (Instance == null)
                Instance = this;
        }

        void Start()
        {
            // Assigns rather than adds, so it replaces any callback previously set on
            // ServicePointManager.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
        }

        public bool MyRemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain,SslPolicyErrors sslPolicyErrors)
        {
            // Starts as accepted; only the two checks below can reject the certificate.
            bool isOk = true;
            // A missing certificate or a host name mismatch is never accepted.
            if ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNotAvailable | SslPolicyErrors.RemoteCertificateNameMismatch)) != SslPolicyErrors.None)
            {
                isOk = false;
            }
            // If there are errors in the certificate chain, look at each error to determine the cause.
            else if (sslPolicyErrors != SslPolicyErrors.None)
            {
                // For each chain status other than RevocationStatusUnknown, the chain is rebuilt
                // with online revocation checking over the whole chain and a one-minute URL
                // retrieval timeout. A failed rebuild rejects the certificate, while a chain whose
                // only status is RevocationStatusUnknown is accepted.
                for (int i = 0; i < chain.ChainStatus.Length; i++)
                {
                    if (chain.ChainStatus[i].Status != X509ChainStatusFlags.RevocationStatusUnknown)
                    {
                        chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                        chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                        chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                        chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                        // Build takes an X509Certificate2, hence the cast, and uses the policy
                        // just set.
                        bool chainIsValid = chain.Build((X509Certificate2)certificate);
                        if (!chainIsValid)
                        {
                            isOk = false;
                        }
                    }
                }
            }
            DebugHelper.Log(isOk);
            return isOk;
        }

        public void SendOnlineStatus(string token, string handshakenumber)
        {
            DebugHelper.Log("Send online Status Call....");
            // Method and content type are set before the request stream is opened, because an
            // HttpWebRequest cannot change them after that.
            WebRequest tRequest = WebRequest.Create("https://fcm.googleapis.com/fcm/send");
            tRequest.Method = "post";
            tRequest.ContentType = "application/json";

            // Serializes to {"to":token,"data":{"myid":UID,"handshakenumber":value}}, with the
            // anonymous type's property names becoming the JSON keys.
            var payload = new
            {
                to=token,
                data = new 
                {
                    myid = UserProfileInfo.UID,
                    handshakenumber= handshakenumber
                }
            };

            string postbody = JsonConvert.SerializeObject(payload);

            Byte[] byteArray = Encoding.UTF8.GetBytes(postbody);
            // The string overload of Headers.Add parses "name: value", which gives the
            // Authorization and Sender headers.
            tRequest.Headers.Add(string.Format("Authorization: key={0}", serverKey));
            tRequest.Headers.Add(string.Format("Sender: id={0}", senderId));
            // ContentLength is the UTF-8 byte count, not the string length, so text outside ASCII
            // is sized correctly.
            tRequest.ContentLength = byteArray.Length;
            tRequest.ContentType = "application/json";

            // GetResponse is called inside the request-stream block. Both calls block the calling
            // thread, and an HTTP error status makes GetResponse throw a WebException.
            using (Stream dataStream = tRequest.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);

                using (WebResponse tResponse = tRequest.GetResponse())
                {
                    using (Stream dataStreamResponse = tResponse.GetResponseStream())
                    {
                        using (StreamReader tReader = new StreamReader(dataStreamResponse))
                        {
                            String sResponseFromServer = tReader.ReadToEnd();
                            DebugHelper.Log("Firebase SetOnlineStatus WebRequest Responce with {0}: " + sResponseFromServer);
                        }
                    }
                }
            }
        }

        public void Status(string token, string handshakenumber)
        {
            DebugHelper.Log("Send online Status Call....");
            WebRequest tRequest = WebRequest.Create("https://fcm.googleapis.com/fcm/send");
            tRequest.Method = "post";

            tRequest.ContentType = "application/json";

            var payload = new
            {
                to = token,
                data = new
                {
                    myid = UserProfileInfo.UID,
                    handshakenumber = handshakenumber
                }
            };

            string postbody = JsonConvert.SerializeObject(payload);

            Byte[] byteArray = Encoding.UTF8.GetBytes(postbody);
            // Same request as SendOnlineStatus, except the header strings leave out the space
            // after the colon.
            tRequest.Headers.Add(string.Format("Authorization:key={0}", serverKey));
            tRequest.Headers.Add(string.Format("Sender:id={0}", senderId));
            tRequest.ContentLength = byteArray.Length;
            tRequest.ContentType = "application/json";

            using (Stream dataStream = tRequest.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);

                using (WebResponse tResponse = tRequest.GetResponse())
                {
                    using (Stream dataStreamResponse = tResponse.GetResponseStream())
                    {
                        using (StreamReader tReader = new StreamReader(dataStreamResponse))
                        {
                            String sResponseFromServer = tReader.ReadToEnd();
                            DebugHelper.Log("Firebase SetOnlineStatus WebRequest Responce without Space: " + sResponseFromServer);
                        }
                    }
                }
            }
        }

        public void sendStatus(string token, string handshakenumber)
        {
            DebugHelper.Log("Send online Status Call....");
            WebRequest tRequest = WebRequest.Create("https://fcm.googleapis.com/fcm/send");
            tRequest.Method = "post";

            tRequest.ContentType = "application/json";

            var payload = new
            {
                to = token,
                data = new
                {
                    myid = UserProfileInfo.UID,
                    handshakenumber = handshakenumber
                }
            };

            string postbody = JsonConvert.SerializeObject(payload);

            Byte[] byteArray = Encoding.UTF8.GetBytes(postbody);
            // Concatenation produces the same header text that SendOnlineStatus builds with
            // string.Format.
            tRequest.Headers.Add("Authorization: key=" + serverKey);
            tRequest.Headers.Add("Sender: id=" + senderId);
            tRequest.ContentLength = byteArray.Length;
            tRequest.ContentType = "application/json";

            using (Stream dataStream = tRequest.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);

                using (WebResponse tResponse = tRequest.GetResponse())
                {
                    using (Stream dataStreamResponse = tResponse.GetResponseStream())
                    {
                        using (StreamReader tReader = new StreamReader(dataStreamResponse))
                        {
                            String sResponseFromServer = tReader.ReadToEnd();
                            DebugHelper.Log("Firebase sendStatus WebRequest Responce with {+}: " + sResponseFromServer);
                        }
                    }
                }
            }
        }
    }
}
