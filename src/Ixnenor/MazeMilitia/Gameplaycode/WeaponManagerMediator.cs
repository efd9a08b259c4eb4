using System;
using node;
using torrelio.ui.mazemilitia;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Applies the weapon actions relayed from another client to that player's copy here. The
    /// player's weapon objects are found among its children by id or kind.
    /// </summary>
    public class WeaponManagerMediator
    {
        PlayerManager _player;

        public WeaponManagerMediator(PlayerManager player)
        {
            _player = player;
        }

        public void ReceiveWeaponAmmoCount(byte weaponId, int currentAmmo, int totalAmmo)
        {
            WeaponCommonProperties weapon = FindWeapon(w => w.weaponId == weaponId);
            weapon.CurrentAmmo = currentAmmo;
            weapon.TotalAmmo = totalAmmo;
        }

        public void OnThrowGrenade()
        {
            FindWeapon(w => w.weaponType == WeaponType.Grenade).Fire();
        }

        /// <summary>
        /// Detonates the player's remote bombs.
        /// </summary>
        public void OnRemoterFire()
        {
            _player.GetComponentInChildren<remoter>().fire();
        }

        /// <summary>
        /// The weapon with that id, at that upgrade level, is taken in hand.
        /// </summary>
        public void OnWeaponChangedListener(byte weaponId, byte upgradeLevel)
        {
            WeaponCommonProperties weapon = FindWeapon(w => w.weaponId == weaponId);
            weapon.upgradeLevel = upgradeLevel;
            _player.weaponManager.currentWeapon = weapon;
        }

        public void OnWeaponFire()
        {
            _player.weaponManager.currentWeapon.Fire();
        }

        public void OnWeaponReload()
        {
            _player.weaponManager.currentWeapon.Reload();
        }

        /// <summary>
        /// The player picked up the weapon the player with that id held, and now holds it.
        /// </summary>
        public void ReceiveYouPickedUpWeaponOf(int playerId)
        {
            WeaponCommonProperties pickedUp = GameManager.Instance.playerList[playerId].weaponManager.currentWeapon;
            OnWeaponChangedListener(pickedUp.weaponId, pickedUp.upgradeLevel);
        }

        WeaponCommonProperties FindWeapon(Predicate<WeaponCommonProperties> match)
        {
            foreach (WeaponCommonProperties weapon in _player.GetComponentsInChildren<WeaponCommonProperties>(true))
            {
                if (match(weapon))
                {
                    return weapon;
                }
            }
            return null;
        }
    }
}
