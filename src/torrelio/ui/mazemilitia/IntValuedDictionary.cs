using System;
using System.Collections.Generic;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Saved per-weapon values (upgrade level, ammo, kills) keyed by weapon name. Each add or change
    /// is reported to the listeners as (key + weaponId, value), the keys RefreshUserDatabase reads.
    /// </summary>
    [Serializable]
    public class IntValuedDictionary
    {
        [SerializeField]
        List<DictionaryAlternativeInt> dictionaryList = new List<DictionaryAlternativeInt>();

        string key;
        bool readsDefaultAmmo;
        Action<string, object> valueChanged;

        /// <summary>
        /// A weapon with no entry reads as 0, or as its defaultAmmo when the dictionary was
        /// initialized with readsDefaultAmmo (ammo counts). Setting adds a missing entry.
        /// </summary>
        public int this[string weaponName]
        {
            get
            {
                int index = IndexOf(weaponName);
                if (index >= 0)
                    return dictionaryList[index].value;
                return readsDefaultAmmo ? WeaponUpgradeDataHolder.Instance.GetWeaponUpgradeDataOf(weaponName).ammoParameters.defaultAmmo : 0;
            }
            set
            {
                int index = IndexOf(weaponName);
                if (index < 0)
                {
                    index = dictionaryList.Count;
                    dictionaryList.Add(new DictionaryAlternativeInt { key = weaponName });
                }
                dictionaryList[index].value = value;
                OnValueChanged(weaponName, value);
            }
        }

        public void Initialize(string key, bool readsDefaultAmmo)
        {
            this.key = key;
            this.readsDefaultAmmo = readsDefaultAmmo;
        }

        public bool Contains(string weaponName)
        {
            return IndexOf(weaponName) >= 0;
        }

        public void Add(string weaponName, int value)
        {
            this[weaponName] = value;
        }

        public void AddOrUpdate(string weaponName, int value)
        {
            this[weaponName] = value;
        }

        public void RegisterValueChangedListener(Action<string, object> listener)
        {
            valueChanged += listener;
        }

        public void DeRegisterValueChangedListener(Action<string, object> listener)
        {
            valueChanged -= listener;
        }

        int IndexOf(string weaponName)
        {
            return dictionaryList.IndexOf(new DictionaryAlternativeInt { key = weaponName });
        }

        void OnValueChanged(string weaponName, int value)
        {
            if (valueChanged == null)
                return;

            WeaponUpgradeData weaponUpgradeData = WeaponUpgradeDataHolder.Instance.GetWeaponUpgradeDataOf(weaponName);
            if (weaponUpgradeData != null)
                valueChanged(key + weaponUpgradeData.weaponId, value);
        }
    }
}
