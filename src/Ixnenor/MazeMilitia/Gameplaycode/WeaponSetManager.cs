using System.Collections.Generic;
using torrelio.ui.mazemilitia;
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Changes the weapon in the local player's hand within the set it carries, and adds weapons
    /// bought during the match to that set.
    /// </summary>
    public class WeaponSetManager : MonoBehaviour
    {
        public static WeaponSetManager Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The bought weapon is one of the local player's weapon objects, named after it; it joins
        /// the set and is taken in hand.
        /// </summary>
        public void WeaponPurchasedInGame(string weaponName)
        {
            PlayerManager player = GameManager.Instance.LocalPlayer;
            foreach (WeaponCommonProperties weapon in player.GetComponentsInChildren<WeaponCommonProperties>(true))
            {
                if (weapon.name == weaponName && !player.weaponManager.weaponSet.Contains(weapon))
                {
                    player.weaponManager.weaponSet.Add(weapon);
                }
            }
            WeaponChangeRequest(weaponName);
        }

        /// <summary>
        /// A weapon the set does not hold changes nothing.
        /// </summary>
        public void WeaponChangeRequest(string weaponName)
        {
            List<WeaponCommonProperties> weaponSet = GameManager.Instance.LocalPlayer.weaponManager.weaponSet;
            WeaponCommonProperties weapon = weaponSet.Find(carried => carried.name == weaponName);
            if (weapon != null)
            {
                TakeInHand(weapon);
            }
        }

        /// <summary>
        /// Takes the next weapon of the set in hand; after the last comes the first.
        /// </summary>
        public void SwitchWeaponFromWeaponSet()
        {
            PlayerWeaponManager weaponManager = GameManager.Instance.LocalPlayer.weaponManager;
            int next = (weaponManager.weaponSet.IndexOf(weaponManager.currentWeapon) + 1) % weaponManager.weaponSet.Count;
            TakeInHand(weaponManager.weaponSet[next]);
        }

        void TakeInHand(WeaponCommonProperties weapon)
        {
            GameManager.Instance.LocalPlayer.weaponManager.currentWeapon = weapon;
            MainMenuManager.Instance.inGamePlayui.gunStatus.SetGunImages(weapon.name, null);
        }
    }
}
