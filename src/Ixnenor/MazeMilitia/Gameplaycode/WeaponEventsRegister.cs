using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Base of the scripts that hook a weapon's events; sits on the weapon's object.
    /// </summary>
    public class WeaponEventsRegister : MonoBehaviour
    {
        public WeaponCommonProperties weaponCommonProperties;

        public virtual void Awake()
        {
            weaponCommonProperties = GetComponent<WeaponCommonProperties>();
        }
    }
}
