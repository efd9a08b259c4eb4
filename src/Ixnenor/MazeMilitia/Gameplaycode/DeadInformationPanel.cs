/*
 * Lists deaths as rows spawned from the inGame pool under containerTransform, and despawns all of
 * them whenever the panel is disabled.
 */
using UnityEngine;
using PathologicalGames;

namespace Ixnenor.MazeMilitia.Gameplaycode
{

    public class DeadInformationPanel : MonoBehaviour
    {
        #region UnityMembers
        public DeadInformation deadInformationPrefab;
        public Transform containerTransform;
        #endregion

        /// <summary>
        /// Adds a row only while the panel is active, weaponUsed is non-empty and a sprite exists
        /// for that weapon. Each player string is split on whitespace and only its first word is
        /// shown, so "Player 7" shows as "Player".
        /// </summary>
        public void AddDeadEntry(string deadPlayer, string shooterPlayer, string weaponUsed)
        {
            if (gameObject.activeInHierarchy && !string.IsNullOrEmpty(weaponUsed))
            {
                DebugHelper.Log("Adding Death Entry", this.GetType().Name);
                string[] shooterPlayerInfo = shooterPlayer.Split();
                string[] deadPlayerInfo = deadPlayer.Split();

                Sprite image = torrelio.ui.mazemilitia.MainMenuManager.Instance.inGamePlayui.gunStatus.
                    GetGunWhiteImage(weaponUsed);


                if (image != null)
                {
                    Transform deadInfo = PoolManager.Pools["inGame"].Spawn(deadInformationPrefab.transform);
                    DeadInformation entry = deadInfo.GetComponent<DeadInformation>();

                    entry.shooterPlayerNameText.text = shooterPlayerInfo[0];
                    entry.victimPlayerNameText.text = deadPlayerInfo[0];
                    entry.gunUsedByShooteImage.sprite = image;

                    // Reparenting after the spawn places the row last in the container, and the
                    // local scale is set back to one after the move.
                    deadInfo.SetParent(containerTransform);
                    deadInfo.SetAsLastSibling();
                    deadInfo.localScale = Constants.vector3One;
                }
            }
        }

        void ClearList()
        {
            for (int i = containerTransform.childCount - 1; i >= 0; i--)
            {
                // Each despawned row leaves this container, so the last row goes first.
                PoolManager.Pools["inGame"].Despawn(containerTransform.GetChild(i));
            }
        }

        void OnDisable()
        {
            ClearList();
        }
    }
}
