// Stand-in for Firebase Cloud Messaging (pushes come from the host or a test, not from a server).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Messaging
{
    public class FirebaseMessaging
    {
        private static string token;

        static FirebaseMessaging()
        {
            Engine.Resetting += () =>
            {
                MessageReceived = null;
                token = null;
            };
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// A handler gets this device's generated token as soon as it is attached.
        /// </summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                token = token ?? "fcm-" + Guid.NewGuid().ToString("N");
                value(null, new TokenReceivedEventArgs(token));
            }
            remove
            {
            }
        }

        public static void Subscribe(string topic)
        {
            Engine.Record("FCM subscribe " + topic);
        }

        /// <summary>
        /// Stand-in: delivers a push with this data to the MessageReceived handlers.
        /// </summary>
        public static void Deliver(IDictionary<string, string> data)
        {
            if (MessageReceived != null)
            {
                MessageReceived(null, new MessageReceivedEventArgs(new FirebaseMessage(data)));
            }
        }
    }

    public class FirebaseMessage
    {
        internal FirebaseMessage(IDictionary<string, string> data)
        {
            Data = data;
        }

        public IDictionary<string, string> Data { get; private set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        internal MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; private set; }
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        internal TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }
    }
}
