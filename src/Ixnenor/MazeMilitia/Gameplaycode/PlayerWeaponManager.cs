using System;
using System.Collections.Generic;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// The weapons the player carries and the one in hand.
    /// </summary>
    [Serializable]
    public class PlayerWeaponManager
    {
        public WeaponCommonProperties currentWeapon;
        public List<WeaponCommonProperties> weaponSet = new List<WeaponCommonProperties>();
    }
}
