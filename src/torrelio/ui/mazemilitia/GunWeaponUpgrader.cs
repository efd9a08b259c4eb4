using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Owned ammo of the explosive named like this GameObject (FragGrenade, RemoteC4).
    /// </summary>
    public class GunWeaponUpgrader : MonoBehaviour
    {
        public int ammo;

        /// <summary>
        /// Takes the saved ammo count, or the weapon's default ammo when none is saved.
        /// </summary>
        public void LoadData()
        {
            IntValuedDictionary ammoCount = DataManager.Instance.Gamedata.ammoCount;
            string weaponName = gameObject.name;
            ammo = ammoCount.Contains(weaponName)
                ? ammoCount[weaponName]
                : WeaponUpgradeDataHolder.Instance.GetWeaponUpgradeDataOf(weaponName).ammoParameters.defaultAmmo;
        }
    }
}
