using System;
using System.Collections.Generic;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Rented guns: keeps each rental's expiry in PlayerPrefs and locks the gun again once
    /// DateTime.UtcNow has passed it. The rented guns are checked every frame, so a rental also
    /// ends after a restart.
    /// </summary>
    public class TimerConnection : MonoBehaviour
    {
        public static TimerConnection Instance;

        const string rentExpiryKey = "RentExpiry";

        void Awake()
        {
            Instance = this;
        }

        void Update()
        {
            List<string> rentedGuns = DataManager.Instance.Gamedata.RentgunsList.customList;
            for (int i = rentedGuns.Count - 1; i >= 0; i--)
            {
                // A rented gun without a recorded expiry counts as expired.
                string expiry = PlayerPrefs.GetString(rentExpiryKey + rentedGuns[i], string.Empty);
                if (expiry == string.Empty || DateTime.UtcNow >= DateTime.FromBinary(long.Parse(expiry)))
                    LockItem(rentedGuns[i]);
            }
        }

        /// <summary>
        /// Records the rental of an item the caller has already unlocked and put in the rented
        /// list, and schedules the rent-expired notification.
        /// </summary>
        public void UnlockItem(string item, DateTime expiry)
        {
            PlayerPrefs.SetString(rentExpiryKey + item, expiry.ToBinary().ToString());
            LNBase.ScheduleWeaponRentNotification(expiry - DateTime.UtcNow, item);
        }

        /// <summary>
        /// Locks every item at once, whatever its expiry.
        /// </summary>
        public void LockItems(List<string> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                LockItem(items[i]);
            }
        }

        /// <summary>
        /// Takes the gun out of the unlocked and rented lists, puts the default guns back where it
        /// was equipped, forgets its expiry, saves and shows the equipped guns on the menu.
        /// </summary>
        void LockItem(string item)
        {
            GameData gamedata = DataManager.Instance.Gamedata;
            gamedata.Unlockgun.Remove(item);
            gamedata.RentgunsList.Remove(item);
            if (gamedata.equipedPrimaryGunName == item)
                gamedata.equipedPrimaryGunName = "P26";
            if (gamedata.preEquipedPrimaryGunName == item)
                gamedata.preEquipedPrimaryGunName = "P26";
            if (gamedata.equipedSecondaryGunName == item)
                gamedata.equipedSecondaryGunName = "Glock19";
            if (gamedata.preEquipedSecondaryGunName == item)
                gamedata.preEquipedSecondaryGunName = "Glock19";
            PlayerPrefs.DeleteKey(rentExpiryKey + item);
            DataManager.Instance.SaveGameData();
            if (MainMenuManager.Instance)
            {
                MainMenuManager.Instance.SetDefualtValues();
            }
        }
    }
}
