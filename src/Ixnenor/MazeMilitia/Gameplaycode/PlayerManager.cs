using System;
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// One player of the match: who it is, its input, its weapons and its score.
    /// </summary>
    public class PlayerManager : MonoBehaviour
    {
        public PlayerId playerId = new PlayerId();
        public InputTrigger inputTrigger = new InputTrigger();
        public PlayerWeaponManager weaponManager = new PlayerWeaponManager();
        public PlayerMissionProgress playerMissionProgress = new PlayerMissionProgress();

        public Action playerDied;
        public Action playerRespawned;

        public void SwitchOnAutoShoot(bool on)
        {
            inputTrigger.autoShoot = on;
        }

        public bool IsLocalPlayer()
        {
            return playerId.IsLocalPlayer();
        }
    }
}
