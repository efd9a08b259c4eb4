using System;
using System.Collections.Generic;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Room chat over Photon events: a broadcast to the whole room or a message to chosen players.
    /// </summary>
    public static class PhotonChatPeer
    {
        private const byte MessageEventCode = 1;
        private const byte BroadcastEventCode = 2;

        public static Action<PhotonPlayer, string> messageReceived;
        public static Action<PhotonPlayer, string> broadcastMessageReceived;

        static PhotonChatPeer()
        {
            PhotonNetwork.OnEventCall += OnEventReceived;
        }

        public static void BroadcastMessageInRoom(string message)
        {
            PhotonNetwork.RaiseEvent(BroadcastEventCode, message, true, new RaiseEventOptions());
        }

        public static void SendMessage(List<PhotonPlayer> players, string message)
        {
            RaiseEventOptions options = new RaiseEventOptions();
            options.TargetActors = players.ConvertAll(player => player.ID).ToArray();
            PhotonNetwork.RaiseEvent(MessageEventCode, message, true, options);
        }

        /// <summary>
        /// Raises the action of the event's kind with the sender.
        /// </summary>
        private static void OnEventReceived(byte eventCode, object content, int senderId)
        {
            Action<PhotonPlayer, string> received = eventCode == BroadcastEventCode ? broadcastMessageReceived
                : eventCode == MessageEventCode ? messageReceived : null;
            if (received != null)
            {
                received(PhotonPlayer.Find(senderId), (string)content);
            }
        }
    }
}
