using System;
using System.Collections.Generic;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Saved list of gun names. Each change is reported to the listeners as (key, comma-separated
    /// weapon ids), the form RefreshUserDatabase reads back from the cloud dataset.
    /// </summary>
    [Serializable]
    public class ObservableStringList
    {
        public List<string> customList = new List<string>();

        string key;
        Action<string, object> valueChanged;

        public int Count
        {
            get
            {
                return customList.Count;
            }
        }

        public string this[int index]
        {
            get
            {
                return customList[index];
            }
        }

        /// <summary>
        /// The key is the change key given to listeners (e.g. "uGn"); defaults are added only to an
        /// empty list, so a loaded save keeps its items.
        /// </summary>
        public void Initialize(List<string> defaults, string key)
        {
            Initialize(key);
            if (customList.Count == 0)
                customList.AddRange(defaults);
        }

        public void Initialize(string key)
        {
            this.key = key;
        }

        public bool Contains(string item)
        {
            return customList.Contains(item);
        }

        public void Add(string item)
        {
            Add(item, false);
        }

        /// <summary>
        /// An item already in the list is not added twice. silent adds without reporting, as the
        /// cloud merge does.
        /// </summary>
        public void Add(string item, bool silent)
        {
            if (customList.Contains(item))
                return;
            customList.Add(item);
            if (!silent)
                OnValueChanged();
        }

        public void Remove(string item)
        {
            if (customList.Remove(item))
                OnValueChanged();
        }

        public void Clear()
        {
            customList.Clear();
            OnValueChanged();
        }

        public void RegisterValueChangedListener(Action<string, object> listener)
        {
            valueChanged += listener;
        }

        public void DeRegisterValueChangedListener(Action<string, object> listener)
        {
            valueChanged -= listener;
        }

        /// <summary>
        /// The id the cloud dataset stores for an item, or null when it has none.
        /// </summary>
        protected virtual string GetId(string item)
        {
            WeaponUpgradeData weaponUpgradeData = WeaponUpgradeDataHolder.Instance.GetWeaponUpgradeDataOf(item);
            return weaponUpgradeData == null ? null : weaponUpgradeData.weaponId.ToString();
        }

        void OnValueChanged()
        {
            if (valueChanged == null)
                return;

            // Names without an id are left out, because the merge parses every entry as a byte.
            List<string> ids = new List<string>();
            for (int i = 0; i < customList.Count; i++)
            {
                string id = GetId(customList[i]);
                if (id != null)
                    ids.Add(id);
            }
            valueChanged(key, string.Join(",", ids));
        }
    }
}
