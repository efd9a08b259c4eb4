using System;
using Ixnenor.MazeMilitia.Gameplaycode;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// One weapon: its name, the id the cloud dataset stores, its slot and its ammo parameters.
    /// </summary>
    [Serializable]
    public class WeaponUpgradeData
    {
        public string name;
        public byte weaponId;
        public WeaponCategory weaponCategory;
        public AmmoParameters ammoParameters = new AmmoParameters();
    }
}
