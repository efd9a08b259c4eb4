/*
 * One entry in the LAN host list, showing a host's name, joined and available counts, money value
 * and mode. Joining points the lobby client at ipAddress, sets the game mode and makes the back
 * button stop the client. While enabled, a coroutine removes the entry once a refresh period
 * passes without isSignalGetting being set again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using com.ixnenor.mazemilitia;
using Prototype.NetworkLobby;
using System;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class HostData : MonoBehaviour
    {
        #region UnityMembers/GameModeRelatedMembers
        [HideInInspector]
        public string ipAddress;
        public Text hostName;
        public Text joinedText;
        public Text availableText;
        public Text moneyValue;
        public Text modeName;


        public GameMode gameMode;
        #endregion

        #region Other members
        public bool isSignalGetting=true;
        #endregion

        #region UnityCallbackMethods
        public void OnJoinButtonClicked()
        {
            // Looks the host up in broadcastResults by ipAddress, so that key must be present; a
            // full host is only logged.
            if (UIManager.Instance.lan_JoinGamePanel.broadcastResults[ipAddress].AvailablePlayerCount > 0)
            {
                LobbyManager.s_Singleton.networkAddress = ipAddress;
                LobbyManager.s_Singleton.StartClientRequested();


                UIManager.Instance.lan_JoinGamePanel.EnablePlayerList();
                GameModeManager.Instance.SetGameMode(gameMode);
                torrelio.ui.mazemilitia.MainMenuManager.Instance.SetBackButtonPressEvent(() => LobbyManager.s_Singleton.StopClientRequest(), false);
            }
            else
            {
                DebugHelper.Log("The server you are \n trying to connect \n is already full");
            }
        }

        public void OnJoinedValueChanged(int value)
        {
            joinedText.text = "Joined : " + value;
        }

        public void OnAvailableValueChanged(int value)
        {
            availableText.text = "Available : " + value;
        }

        /// <summary>
        /// After one initial wait, every period checks the flag and then clears it. With a rate of
        /// 2 seconds, checks fall at 4, 6 and 8 seconds, so a host last heard at 4.5 seconds is
        /// removed at 8.
        /// </summary>
        IEnumerator CheckIfSignalGetting()
        {
            var wait = new WaitForSeconds(com.ixnenor.mazemilitia.UIManager.Instance.lan_PlayerListPanel.hostListRefreshRate);
            yield return wait;
            while (true)
            {
                yield return wait;
                if (!isSignalGetting)
                {
                    com.ixnenor.mazemilitia.UIManager.Instance.lan_JoinGamePanel.RemoveFromHostList(ipAddress);
                }
                isSignalGetting = false;
            }
        }
        #endregion	

        #region OtherUnityMethods
        /// <summary>
        /// Started and stopped by name, so each enable begins the wait again.
        /// </summary>
        void OnEnable()
        {
            StartCoroutine("CheckIfSignalGetting");
        }
        void OnDisable()
        {
            StopCoroutine("CheckIfSignalGetting");
        }	
		#endregion
    }
}
