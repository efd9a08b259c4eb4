/*
 * Keeps the game's weapon table as a serialized list on one component, reached through a static
 * instance set in Awake. Each entry pairs a name with the byte id used in cloud lists, a slot
 * category and optional ammo pricing. Lookups by id or by name scan the list and return the first
 * match or null. ObservableStringList turns names into ids through the name lookup. The category
 * lookup falls back to Explosive for unknown names.
 */
using System.Collections.Generic;
using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Every weapon of the game, found by id or by name.
    /// </summary>
    public class WeaponUpgradeDataHolder : MonoBehaviour
    {
        /// <summary>
        /// Replaced by each Awake, so the holder that woke last is the one in use.
        /// </summary>
        public static WeaponUpgradeDataHolder Instance;

        /// <summary>
        /// Ids run from 0 to 16 in list order, so each id equals its index, but the lookups search
        /// rather than index. Only FragGrenade and RemoteC4 set ammo parameters; the other entries
        /// keep a default AmmoParameters. Inspector values replace these defaults once the
        /// component is serialized.
        /// </summary>
        public List<WeaponUpgradeData> weaponUpgradeDataList = new List<WeaponUpgradeData>
        {
            new WeaponUpgradeData { name = "P26", weaponId = 0, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "IWIX95", weaponId = 1, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "Glock19", weaponId = 2, weaponCategory = WeaponCategory.Secondary },
            new WeaponUpgradeData { name = "MK18", weaponId = 3, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "AKM", weaponId = 4, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "Saiga", weaponId = 5, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "KrissVector", weaponId = 6, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "Remington", weaponId = 7, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "M4Carbine", weaponId = 8, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "CQ16", weaponId = 9, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "Special357Magnum", weaponId = 10, weaponCategory = WeaponCategory.Secondary },
            new WeaponUpgradeData { name = "FlamerThrower", weaponId = 11, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "SpecialTsKIBS00SVU", weaponId = 12, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "SpecialTwinBarrel", weaponId = 13, weaponCategory = WeaponCategory.Primary },
            new WeaponUpgradeData { name = "FragGrenade", weaponId = 14, weaponCategory = WeaponCategory.Explosive,
                ammoParameters = new AmmoParameters { ammoPrice = 50, ammoToPurchase = 1, defaultAmmo = 3 } },
            new WeaponUpgradeData { name = "RemoteC4", weaponId = 15, weaponCategory = WeaponCategory.Explosive,
                ammoParameters = new AmmoParameters { ammoPrice = 75, ammoToPurchase = 1, defaultAmmo = 2 } },
            new WeaponUpgradeData { name = "PulsePistol", weaponId = 16, weaponCategory = WeaponCategory.Explosive },
        };

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public WeaponUpgradeData GetWeaponUpgradeDataOf(byte weaponId)
        {
            // This is a linear Find: with 17 entries, an id of 20 checks them all and returns
            // null.
            return weaponUpgradeDataList.Find(data => data.weaponId == weaponId);
        }

        /// <summary>
        /// Null for an unknown name.
        /// </summary>
        public WeaponUpgradeData GetWeaponUpgradeDataOf(string weaponName)
        {
            // The match is exact and case-sensitive, so "akm" does not find AKM.
            return weaponUpgradeDataList.Find(data => data.name == weaponName);
        }

        /// <summary>
        /// An unknown weapon is neither Primary nor Secondary, so equipping it changes no slot.
        /// </summary>
        public WeaponCategory GetCategoryOfWeapon(string weaponName)
        {
            WeaponUpgradeData data = GetWeaponUpgradeDataOf(weaponName);
            // For example, "P26" gives Primary, while a misspelled name gives Explosive.
            return data == null ? WeaponCategory.Explosive : data.weaponCategory;
        }
    }
}
