using System;
using System.Collections.Generic;
using torrelio.ui.mazemilitia;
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

        /// <summary>
        /// The player's parts hand the weapon actions relayed from its owner to this player.
        /// </summary>
        void Awake()
        {
            foreach (IWeaponManagerParticipant participant in GetComponents<IWeaponManagerParticipant>())
            {
                participant.Mediator = new WeaponManagerMediator(this);
            }
        }

        /// <summary>
        /// Photon made this player for its owner: it carries the guns named in the instantiation
        /// data, the first in hand (shown on the HUD for the local player), and the match lists it
        /// under the owner's id.
        /// </summary>
        void OnPhotonInstantiate(PhotonMessageInfo info)
        {
            playerId.PlayerName = info.sender.NickName;
            playerId.isLocal = info.sender.IsLocal;
            foreach (object gun in info.photonView.instantiationData)
            {
                weaponManager.weaponSet.Add(transform.Find((string)gun).GetComponent<WeaponCommonProperties>());
            }
            weaponManager.currentWeapon = weaponManager.weaponSet[0];
            GameManager.Instance.playerList[info.sender.ID] = this;
            if (playerId.isLocal)
            {
                GameManager.Instance.LocalPlayer = this;
                MainMenuManager.Instance.inGamePlayui.gunStatus.SetGunImages(weaponManager.currentWeapon.name, null);
            }
        }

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
