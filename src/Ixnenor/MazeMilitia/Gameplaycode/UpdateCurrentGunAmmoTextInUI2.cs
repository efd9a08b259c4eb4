/*
 * Command used by GunStatusShower to refresh the ammo text. It formats the local player's current
 * ammo as current/total and passes the result to SetCurrentGunAmmoText, reusing one StringBuilder
 * across calls.
 */
using torrelio.ui.mazemilitia;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class UpdateCurrentGunAmmoTextInUI2 : ICommand
    {
        StringBuilder _stringBuilder=new StringBuilder();
        #region Interface Members
        public void Execute()
        {
            // Nothing is updated without a GameManager, a local player and a current weapon.
            if (GameManager.Instance != null && GameManager.Instance.LocalPlayer != null)
            {
                WeaponCommonProperties currentWeapon = GameManager.Instance.LocalPlayer.weaponManager.currentWeapon;
                if (currentWeapon)
                  {

                    _stringBuilder.Remove(0, _stringBuilder.Length);//Resetting string builder


                    // A NoWeapon type leaves the builder empty, so the text is cleared; otherwise
                    // 8 and 30 give 8/30.
                    if (currentWeapon.weaponType != WeaponType.NoWeapon)
                    {
                        _stringBuilder.Append(currentWeapon.CurrentAmmo);
                        _stringBuilder.Append("/");
                        _stringBuilder.Append(currentWeapon.TotalAmmo);

                    }
                    else
                    {
                        _stringBuilder.Append(string.Empty);
                    }



                    MainMenuManager.Instance.inGamePlayui.gunStatus
                        .SetCurrentGunAmmoText(_stringBuilder.ToString());
                }
            }
        }
        #endregion
    }
}
