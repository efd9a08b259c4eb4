using System;
using System.Collections.Generic;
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

    [Serializable]
    public class PlayerId
    {
        public string PlayerName;
        public bool isLocal;

        public bool IsLocalPlayer()
        {
            return isLocal;
        }
    }

    /// <summary>
    /// The player's input; remoterFire is raised by the detonate button.
    /// </summary>
    [Serializable]
    public class InputTrigger
    {
        public bool autoShoot;
        public Action remoterFire;
    }

    /// <summary>
    /// The weapons the player carries and the one in hand.
    /// </summary>
    [Serializable]
    public class PlayerWeaponManager
    {
        public WeaponCommonProperties currentWeapon;
        public List<WeaponCommonProperties> weaponSet = new List<WeaponCommonProperties>();
    }

    [Serializable]
    public class PlayerMissionProgress
    {
        public int NoOfDeaths;
        public int NoOfKills;
    }
}
