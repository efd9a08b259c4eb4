using System.Collections.Generic;
using com.ixnenor.mazemilitia;
using UnityEngine;
using UnityEngine.UI;

namespace com.clans.UI
{
    public class MyClanWarPanel : MonoBehaviour
    {
        [SerializeField] private Text readyMembersText;
        private readonly List<string> readyMembers = new List<string>();

        /// <summary>
        /// A member answered the quick fetch for the war: counted once among the ready members.
        /// </summary>
        public void CheckForMemberWhenQuickFetchingPlayer(string uid)
        {
            if (!readyMembers.Contains(uid))
                readyMembers.Add(uid);
            readyMembersText.text = "Ready Members : " + readyMembers.Count;
        }

        /// <summary>
        /// Joins the war's Photon room.
        /// </summary>
        public void StartWarRoom(string roomName)
        {
            NetworkManager.Instance.JoinRoomBy(roomName, null);
        }
    }
}
