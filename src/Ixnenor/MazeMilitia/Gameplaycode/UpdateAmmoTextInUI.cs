/*
 * Command that writes the local player's current ammo as current/total, for example 12/60, into
 * the gun status text when a GameManager exists.
 */
using torrelio.ui.mazemilitia;
using UnityEngine;
namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class UpdateAmmoTextInUI : ICommand
    {
        #region Interface Members
        public void Execute()
        {
            if (GameManager.Instance)
            {
                WeaponCommonProperties currentWeapon = GameManager.Instance.LocalPlayer.weaponManager.currentWeapon;
                MainMenuManager.Instance.inGamePlayui.gunStatus
                    .SetCurrentGunAmmoText(currentWeapon.CurrentAmmo + "/" + currentWeapon.TotalAmmo);
            }
        }
        #endregion
    }
}
