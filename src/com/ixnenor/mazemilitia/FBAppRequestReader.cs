using System;
using torrelio.ui.mazemilitia;
using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Shows a friend's play invitation that arrived by push, and joins the room on Yes.
    /// </summary>
    public class FBAppRequestReader : MonoBehaviour
    {
        public static FBAppRequestReader Instance;

        void Awake()
        {
            if (Instance == null)
                Instance = this;
        }

        public void ReadFCMRequest(string roomName, string userName, string playMode, string region)
        {
            PopupPanel1 popup = MainMenuManager.Instance.popupPanel1;
            popup.SetAtlasPopupValue(userName + " invites you to play " + playMode + ". Join now?", null, false, false);
            popup.methodAfterYes = () => JoinInvitedRoom(roomName, region);
            popup.OpenPopup();
        }

        /// <summary>
        /// Joins at once when connected to Photon; otherwise connects to the room's region and
        /// joins once the lobby is reached.
        /// </summary>
        void JoinInvitedRoom(string roomName, string region)
        {
            if (PhotonNetwork.connected)
            {
                NetworkManager.Instance.JoinInvitedRoom(roomName);
            }
            else
            {
                NetworkManager.Instance.JoinedButtonAction = () => NetworkManager.Instance.JoinInvitedRoom(roomName);
                MainMenuManager.Instance.OnMultiplayerButtonPressAction((CloudRegionCode)Enum.Parse(typeof(CloudRegionCode), region));
            }
        }
    }
}
