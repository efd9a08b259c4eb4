using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// State every weapon has: its id, kind, upgrade level, ammo and usage limit per round.
    /// </summary>
    public class WeaponCommonProperties : MonoBehaviour
    {
        public byte weaponId;
        public WeaponType weaponType;
        public byte upgradeLevel;
        public int magazineSize;
        public int usageLimit;

        /// <summary>
        /// Rounds in the magazine.
        /// </summary>
        public int CurrentAmmo { get; set; }

        /// <summary>
        /// Rounds left outside the magazine.
        /// </summary>
        public int TotalAmmo { get; set; }

        /// <summary>
        /// Uses one round, if any is in the magazine.
        /// </summary>
        public void Fire()
        {
            if (CurrentAmmo > 0)
            {
                CurrentAmmo--;
            }
        }

        /// <summary>
        /// Fills the magazine from the rounds left.
        /// </summary>
        public void Reload()
        {
            int rounds = Mathf.Min(magazineSize - CurrentAmmo, TotalAmmo);
            CurrentAmmo += rounds;
            TotalAmmo -= rounds;
        }
    }
}
