/*
 * Relays one player's weapon events (fire, reload, grenade, remoter fire, weapon change, pickup,
 * ammo counts) across the Photon network. Each Send method runs only on the client that owns this
 * object's PhotonView and broadcasts a named RPC to all clients. The matching PunRPC handler then
 * forwards the event to the shared Mediator, but only on the other clients. Mediator must be
 * assigned before any RPC reaches a non-owning copy.
 */
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class WeaponManagerPhoton : Photon.PunBehaviour, IWeaponManagerParticipant, IPlayerParticipant
    {
        public Transform myTransform;

        /// <summary>
        /// PUN calls RPC methods by name, so each of these strings has to match a PunRPC method
        /// below exactly, including its parameter list.
        /// </summary>
        private string grenadeThrowMethod = "OnThrowGrenade";
        private string remoterFireMethod = "OnRemoterFire";
        private string pickupWeaponMethod = "ReceiveYouPickedUpWeaponOf";
        private string weaponChangeMethod = "OnWeaponChangedListener";
        
        private string weaponFireMethod = "OnWeaponFire";
        private string weaponReloadMethod = "OnWeaponReload";

        private string weaponAmmoCountReceiveMethod = "ReceiveWeaponAmmoCount";

        public WeaponManagerMediator Mediator
        {
            get;
            set;
        }

        public bool IsAI { get; set; }

        public bool IsLocalPlayer()
        {
            // True only on the client that owns this networked object; this single check gates
            // every send and every receive below.
            return photonView.isMine;
        }

        [PunRPC]
        public void ReceiveWeaponAmmoCount(byte weaponId, int currentAmmo, int totalAmmo)
        {
            // PhotonTargets.All also delivers the RPC back to the sender, so the owner drops its
            // own echo here and only other clients forward the ammo counts.
            if(IsLocalPlayer())
                return;

            Mediator.ReceiveWeaponAmmoCount(weaponId, currentAmmo, totalAmmo);
        }

        [PunRPC]
        public void OnThrowGrenade()
        {
            if (IsLocalPlayer())
                return;
            
            Mediator.OnThrowGrenade();
        }

        [PunRPC]
        public void OnRemoterFire()
        {
            if (IsLocalPlayer())
                return;

            Mediator.OnRemoterFire();
        }

        [PunRPC]
        public void OnWeaponChangedListener(byte weaponId, byte upgradeLevel)
        {
            if(IsLocalPlayer())
                return;

            Mediator.OnWeaponChangedListener(weaponId, upgradeLevel);
        }

        [PunRPC]
        public void OnWeaponFire()
        {
            if (IsLocalPlayer())
                return;

            Mediator.OnWeaponFire();
        }

        [PunRPC]
        public void OnWeaponReload()
        {
            if (IsLocalPlayer())
                return;

            Mediator.OnWeaponReload();
        }

        [PunRPC]
        public void ReceiveYouPickedUpWeaponOf(int playerId)
        {
            if (IsLocalPlayer())
                return;

            Mediator.ReceiveYouPickedUpWeaponOf(playerId);
        }

        public void SendThrowGrenadeEvent()
        {
            // Non-owning copies never broadcast, so each event starts from exactly one client, the
            // owner.
            if (IsLocalPlayer())
                photonView.RPC(grenadeThrowMethod, PhotonTargets.All);
        }

        public void SendRemoterFireEvent()
        {
            if (IsLocalPlayer())
                photonView.RPC(remoterFireMethod, PhotonTargets.All);
        }

        public bool IsServer()
        {
            // This reports the client's master-client status and does not depend on this object's
            // ownership.
            return PhotonNetwork.isMasterClient;
        }

        public void SendYouPickedUpWeaponOf(int playerId)
        {
            if (IsLocalPlayer())
                photonView.RPC(pickupWeaponMethod, PhotonTargets.All, playerId);
        }

        public void SendWeaponChangedEvent(byte weaponId, byte upgradeLevel)
        {
            if (IsLocalPlayer())
                photonView.RPC(weaponChangeMethod, PhotonTargets.All, weaponId, upgradeLevel);
        }

        public void SendWeaponFireEvent()
        {
            if (IsLocalPlayer())
                photonView.RPC(weaponFireMethod, PhotonTargets.All);
        }

        public void SendWeaponReloadEvent()
        {
            if (IsLocalPlayer())
                photonView.RPC(weaponReloadMethod, PhotonTargets.All);
        }

        /// <summary>
        /// Example: weaponId 2, currentAmmo 12, totalAmmo 60 reach every other client's Mediator as
        /// those same three values.
        /// </summary>
        public void SendWeaponAmmoCount(byte weaponId, int currentAmmo, int totalAmmo)
        {
            if (IsLocalPlayer())
                photonView.RPC(weaponAmmoCountReceiveMethod, PhotonTargets.All, weaponId, currentAmmo, totalAmmo);
        }

        #region Unity Methods

        void Awake()
        {
            // The transform is cached once at Awake, before any other code reads myTransform.
            myTransform = transform;
        }

        #endregion
    }
}
