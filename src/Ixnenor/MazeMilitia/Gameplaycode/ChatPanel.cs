/*
 * Runs the in-room chat panel. It keeps one row per remote player in step with
 * PhotonNetwork.playerList and sends typed text either as a room broadcast or to the ticked
 * players. Incoming lines appear as pooled rows in a scrolling list and as a one-line log on
 * whichever in-game overlay is active. Handlers are attached to PhotonChatPeer's static events in
 * Start and removed in OnDestroy, so messages are still handled while the panel is inactive. All
 * rows come from and go back to the "inGame" pool, and chatingPlayers must be emptied whenever its
 * rows are despawned.
 */
using System.Collections.Generic;
using torrelio.ui.mazemilitia;
using MovementEffects;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class ChatPanel : MonoBehaviour
    {
        public GameObject commanMessagePrefab;
        public GameObject broadcastMessagePrefab;
        public GameObject myBroadcastMessagePrefab;
        public GameObject myMessagePrefab;
        public ChatingPlayer chatPlayerPrefab;
        public Transform playerListContainer;
        public Transform messageListContainer;
        public InputField messageInputField;
        public ScrollRect messageScrollRect;
        /// <summary>
        /// Rows currently in playerListContainer, one per remote player; FillPlayerList reconciles
        /// it and CloseChat empties it.
        /// </summary>
        public List<ChatingPlayer> chatingPlayers = new List<ChatingPlayer>();

        private CoroutineHandle _messageLogDisabler;
        /// <summary>
        /// Select-all state flipped by OnSelectAllButtonClicked; OnEnable sets it false right
        /// before calling that method, so opening the panel always selects everyone.
        /// </summary>
        private bool _isOnToggle;

        private void Start()
        {
            MethodRegistration();
        }

        private void OnDestroy()
        {
            // Static events keep a reference to this panel, so the handlers are removed before it
            // is destroyed.
            PhotonChatPeer.messageReceived -= ChatMessageReceived;
            PhotonChatPeer.broadcastMessageReceived -= BroadcastMessageReceived;
        }

        public void OnEnable()
        {
            this.InvokeAction(ScrollingAdjustment, 0.05f);
            // Order matters here: RefreshData inside FillPlayerList switches every toggle off, and
            // the select-all call after it switches them all back on.
            FillPlayerList();
            _isOnToggle = false;
            OnSelectAllButtonClicked();
        }

        private void BroadcastMessageReceived(PhotonPlayer sender, string message)
        {
            // The local player's own lines are skipped because SendMessageButtonClicked already
            // adds them with the "Me : " prefix.
            if (!sender.IsLocal)
            {
                string chatLine = sender.NickName + " : " + message;
                AddMessageToMessageLog(chatLine);
                // Broadcasts and direct messages use different row prefabs, so the two kinds look
                // different in the list.
                AddMessageToMessageBox(chatLine, broadcastMessagePrefab);
            }
        }

        private void ChatMessageReceived(PhotonPlayer sender, string message)
        {
            if (!sender.IsLocal)
            {
                string chatLine = sender.NickName + " : " + message;
                AddMessageToMessageLog(chatLine);
                AddMessageToMessageBox(chatLine, commanMessagePrefab);
            }
        }

        private void AddMessageToMessageLog(string message)
        {
            
            // Handle Ingame play UI
            if (MainMenuManager.Instance.inGamePlayui.gameObject.activeInHierarchy)
            {
                MainMenuManager.Instance.inGamePlayui.chatMessageLog.text = message;
                MainMenuManager.Instance.inGamePlayui.chatMessageLog.gameObject.SetActive(true);
            }

            // Handle Ingame Respawn UI
            if (MainMenuManager.Instance.inGameRespawn.gameObject.activeInHierarchy)
            {
                MainMenuManager.Instance.inGameRespawn.chatMessageLog.text = message;
                MainMenuManager.Instance.inGameRespawn.chatMessageLog.gameObject.SetActive(true);
            }

            // Stopping the running timer first means the log hides 3 seconds after the latest
            // message rather than the first.
            Timing.KillCoroutines(_messageLogDisabler);

            _messageLogDisabler = Timing.RunCoroutine(MessageLogDisabler());
        }

        private void AddMessageToMessageBox(string message, GameObject prefab)
        {
            Transform messageRow = PoolManager.Pools["inGame"].Spawn(prefab.transform);
            messageRow.SetParent(messageListContainer);
            messageRow.SetAsLastSibling();
            // SetParent keeps world scale by default, which can leave a non-unit local scale on a
            // pooled row, so it is reset to one.
            messageRow.localScale = Constants.vector3One;
            // The prefab's first child must carry the Text component.
            messageRow.GetChild(0).GetComponent<Text>().text = message;
            this.InvokeAction(ScrollingAdjustment, 0.05f);
        }

        private void ScrollingAdjustment()
        {
            // 0 is the bottom of the scroll range, where the newest row is placed.
            messageScrollRect.verticalNormalizedPosition = 0;
        }

        public void MethodRegistration()
        {
            PhotonChatPeer.messageReceived += ChatMessageReceived;
            PhotonChatPeer.broadcastMessageReceived += BroadcastMessageReceived;
        }

        private void FillPlayerList()
        {
            // Copied so that matched players can be struck off; whatever is left after the first
            // loop has no row yet.
            List<PhotonPlayer> photonPlayerList = new List<PhotonPlayer>(PhotonNetwork.playerList);
            List<ChatingPlayer> removalList = new List<ChatingPlayer>();
            
            
            for (int i = 0; i < chatingPlayers.Count; i++)
            {
                if (photonPlayerList.Contains(chatingPlayers[i].photonPlayer))
                {
                    chatingPlayers[i].RefreshData();
                    photonPlayerList.Remove(chatingPlayers[i].photonPlayer);
                }
                else
                {
                    // Rows whose player has left are despawned now but removed from chatingPlayers
                    // only after the loop, because removing inside it would shift indices and skip
                    // the next row.
                    ChatingPlayer removeChatter = chatingPlayers[i];
                    PoolManager.Pools["inGame"].Despawn(chatingPlayers[i].transform);
                    removalList.Add(removeChatter);
                }
            }
            
            for (int i = 0; i < removalList.Count; i++)
            {
                chatingPlayers.Remove(removalList[i]);
            }
            
            removalList.Clear();
            
            for (int i = 0; i < photonPlayerList.Count; i++)
            {
                // The local player never gets a row, so chatingPlayers holds only remote players,
                // and the broadcast check in SendMessageButtonClicked depends on that.
                if (!photonPlayerList[i].IsLocal)
                {
                    Transform playerRow = PoolManager.Pools["inGame"].Spawn(chatPlayerPrefab.transform);
                    playerRow.SetParent(playerListContainer);
                    playerRow.SetAsLastSibling();
                    playerRow.localScale = Constants.vector3One;

                    ChatingPlayer chater = playerRow.GetComponent<ChatingPlayer>();
                    chater.photonPlayer = photonPlayerList[i];
                    chater.RefreshData();
                    chatingPlayers.Add(chater);
                }
            }
        }

        public void CloseChat(bool compulsary = false)
        {
            // Outside a connected room this does nothing unless compulsary is true.
            if ((PhotonNetwork.connected && PhotonNetwork.inRoom) || compulsary)
            {
                Timing.RunCoroutine(ClearChat());
                Timing.RunCoroutine(ClearPlayerList());
                // ClearPlayerList despawns every child of the container, so the list is emptied
                // here straight away to match.
                chatingPlayers.Clear();
                gameObject.SetActive(false);
            }
        }

        private IEnumerator<float> ClearPlayerList()
        {
            // Despawning reparents a child, so the loop runs from the last child down.
            for (int i = playerListContainer.childCount - 1; i >= 0; i--)
            {
                Transform child = playerListContainer.GetChild(i);
                if (child != null)
                {
                    PoolManager.Pools["inGame"].Despawn(child.transform);
                }
            }

            yield return Timing.WaitForOneFrame;
            yield return Timing.WaitForOneFrame;
            yield return Timing.WaitForOneFrame;
        }

        private IEnumerator<float> ClearChat()
        {
            // Despawns one message row per frame, so a long log is cleared over several frames.
            for (int i = messageListContainer.childCount - 1; i >= 0; i--)
            {
                Transform child = messageListContainer.GetChild(i);
                if (child != null)
                {
                    PoolManager.Pools["inGame"].Despawn(child.transform);
                }
                yield return Timing.WaitForOneFrame;
            }
        }

        private IEnumerator<float> MessageLogDisabler()
        {
            // Both overlay logs are hidden, whether or not each one was shown.
            yield return Timing.WaitForSeconds(3);
            MainMenuManager.Instance.inGamePlayui.chatMessageLog.gameObject.SetActive(false);
            MainMenuManager.Instance.inGameRespawn.chatMessageLog.gameObject.SetActive(false);
        }

        public void SendMessageButtonClicked()
        {
            // The trimmed text is written back, so input made only of whitespace becomes empty and
            // nothing is sent.
            messageInputField.text = messageInputField.text.Trim();
            if (!string.IsNullOrEmpty(messageInputField.text))
            {
                List<PhotonPlayer> photonPlayerList = new List<PhotonPlayer>();
                for (int i = 0; i < chatingPlayers.Count; i++)
                {
                    if (!chatingPlayers[i].photonPlayer.IsLocal)
                    {
                        if (chatingPlayers[i].playerToggle.isOn)
                        {
                            photonPlayerList.Add(chatingPlayers[i].photonPlayer);
                        }
                    }
                }

                if (photonPlayerList.Count > 0)
                {
                    // If every row is ticked, the message goes out as a room broadcast. With 3
                    // rows, ticking all 3 broadcasts, while ticking 2 sends directly to those 2.
                    // With none ticked, nothing is sent and the text stays in the field.
                    if (photonPlayerList.Count == chatingPlayers.Count)
                    {
                        PhotonChatPeer.BroadcastMessageInRoom(messageInputField.text);
                        AddMessageToMessageBox("Me : " + messageInputField.text, myBroadcastMessagePrefab);
                    }
                    else
                    {
                        PhotonChatPeer.SendMessage(photonPlayerList, messageInputField.text);
                        AddMessageToMessageBox("Me : " + messageInputField.text, myMessagePrefab);
                    }

                    // The field is cleared only after a send.
                    messageInputField.text = string.Empty;
                }
            }
        }

        public void OnSelectAllButtonClicked()
        {
            // Each press flips the state: the first sets every toggle on, the next sets every one
            // off.
            if (!_isOnToggle)
            {
                _isOnToggle = true;

                for (int i = 0; i < chatingPlayers.Count; i++)
                {
                    chatingPlayers[i].playerToggle.isOn = true;
                }
            }
            else
            {
                _isOnToggle = false;

                for (int i = 0; i < chatingPlayers.Count; i++)
                {
                    chatingPlayers[i].playerToggle.isOn = false;
                }
            }
        }
    }
}
