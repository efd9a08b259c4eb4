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
        /// Takes the saved ammo count (the weapon's default ammo when none is saved).
        /// </summary>
        public void LoadData()
        {
            ammo = DataManager.Instance.Gamedata.ammoCount[gameObject.name];
        }
    }
}
