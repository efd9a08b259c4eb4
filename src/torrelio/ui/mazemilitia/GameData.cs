/*
 * Serializable player save made of counters, unlock lists, per-weapon dictionaries, a profile and
 * settings. Most counter setters raise propertyValueChanged with a display-side name, dataChanged
 * with the short key that DataManager also reads from the remote Dataset, or both.
 * RegisterDataValueChangedEvent hands one handler to dataChanged and to every observable
 * collection. DataManager runs Initialize after construction or load to seed the default unlocks
 * and give each collection its key prefix.
 */
using com.ixnenor.mazemilitia;
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixnenor.MazeMilitia.Gameplaycode;

namespace torrelio.ui.mazemilitia
{
    [Serializable]
    public class GameData
    {
        //player data

        [SerializeField]
        int _kills;
        [SerializeField]
        int deaths;
        [SerializeField]
        int _victories;
        [SerializeField]
        int _gold;

        [SerializeField]
        int _cash;

        [SerializeField]
        int _gamesPlayed;
        [SerializeField]
        int _dayCount;
        [SerializeField]
        int _medKit = 5;
        [SerializeField]
        int _dbMaxDayCount = 20;
        [SerializeField]
        int _freeGunUpgrade;					
        [SerializeField]
        int _experience;
        [SerializeField]
        int _level = 1;
        [SerializeField]
        DateTime _lastGiftDateTime;
        bool _isUserGetSignUpBonus = false;

        /// <summary>
        /// These three times have no setters, so changing them raises no event.
        /// </summary>
        public DateTime LastClaimCrateDateTime;
        public DateTime LastXpandCashBonusTime;		
        public DateTime LastPropackTime;



        public List<string> unlockedAchievementsName = new List<string>();
        public ObservableStringList Unlockgun = new ObservableStringList();
        public ObservableStringListForPlayer Unlockplayer = new ObservableStringListForPlayer();
        public ObservableStringList RentgunsList = new ObservableStringList();

        public IntValuedDictionary upgradeLevel = new IntValuedDictionary();
        public IntValuedDictionary ammoCount = new IntValuedDictionary();
        public IntValuedDictionary killCount = new IntValuedDictionary();

        public string equipedPrimaryGunName = "P26";
        public string equipedSecondaryGunName = "Glock19";
        public string equipedPlayerName = "StandardOutfit";

        public string preEquipedPrimaryGunName = "P26";					
        public string preEquipedSecondaryGunName = "Glock19";					
			
        /// <summary>
        /// A negative value is clamped before listeners are told. Setting -30 stores 0 and reports
        /// 0. Gold has no such clamp.
        /// </summary>
        public int Cash
        {
            get
            {
                return _cash;
            }
            set
            {
                _cash = value;
                if (_cash < 0)
                    _cash = 0;
                OnPropertyValueChanged("cash", _cash);
                OnDataChanged("cash", _cash);
            }
        }

        public int Gold
        {
            get
            {
                return _gold;
            }
            set
            {
                _gold = value;
                OnPropertyValueChanged("gold", _gold);
                OnDataChanged("gold", _gold);
            }
        }

        /// <summary>
        /// Raises only propertyValueChanged, so no dataChanged key is reported for kills.
        /// </summary>
        public int Kills
        {
            get
            {
                return _kills;
            }
            set
            {
                _kills = value;
                OnPropertyValueChanged("kill", _kills);
            }
        }

        /// <summary>
        /// The two events use different names here, "victory" and "win".
        /// </summary>
        public int Victories
        {
            get
            {
                return _victories;
            }
            set
            {
                _victories = value;
                OnPropertyValueChanged("victory", _victories);
                OnDataChanged("win", _victories);
            }
        }

        public int Deaths
        {
            get
            {
                return deaths;
            }
            set
            {
                deaths = value;
                OnPropertyValueChanged("deaths", deaths);
                OnDataChanged("dth", deaths);
            }
        }

        public int GamesPlayed
        {
            get
            {
                return _gamesPlayed;
            }
            set
            {
                _gamesPlayed = value;
                OnPropertyValueChanged("gameplay", _gamesPlayed);
                OnDataChanged("gp", _gamesPlayed);
            }
        }

        /// <summary>
        /// DayCount and the counters after it raise only dataChanged.
        /// </summary>
        public int DayCount
        {
            get
            {
                return _dayCount;
            }
            set
            {
                _dayCount = value;
                OnDataChanged("days", _dayCount);
            }
        }

        public int MedKit
        {
            get
            {
                return _medKit;
            }
            set
            {
                _medKit = value;
                OnDataChanged("med", _medKit);
            }
        }

        public int DbMaxDayCount
        {
            get
            {
                return _dbMaxDayCount;
            }
            set
            {
                _dbMaxDayCount = value;
                OnDataChanged("mDay", _dbMaxDayCount);
            }
        }

        public int FreeGunUpgrade
        {
            get
            {
                return _freeGunUpgrade;
            }
            set
            {
                _freeGunUpgrade = value;
                OnDataChanged("fUp", _freeGunUpgrade);
            }
        }

        public int Experience
        {
            get
            {
                return _experience;
            }
            set
            {
                _experience = value;
                OnDataChanged("xp", _experience);
            }
        }

        public bool IsUserGetSignUpBonus
        {
            get
            {
                return _isUserGetSignUpBonus;
            }

            set
            {
                _isUserGetSignUpBonus = value;
                OnDataChanged("sb", _isUserGetSignUpBonus);
            }
        }

        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
                OnDataChanged("lvl", _level);
            }
        }

        public DateTime LastGiftDateTime
        {
            get
            {
                return _lastGiftDateTime;
            }

            set
            {
                _lastGiftDateTime = value;
                // Sent as ToBinary text, which DataManager reads back with FromBinary.
                OnDataChanged("lgdt", _lastGiftDateTime.ToBinary().ToString());
            }
        }

        /// <summary>
        /// Starts with two entries, "Achievements" and "Properties", each with an empty value.
        /// </summary>
        public StringValuedDictionary achievementData = new StringValuedDictionary(new List<DictionaryAlternativeString> { new DictionaryAlternativeString { key = "Achievements", value = string.Empty }, new DictionaryAlternativeString { key = "Properties", value = string.Empty } });
        public PlayerProfileData playerProfile = new PlayerProfileData();
        public GameSettings gameSettings = new GameSettings();

        /// <summary>
        /// Receives display-side names such as "kill" or "P26Kill".
        /// </summary>
        public Action<string, object> propertyValueChanged;
        /// <summary>
        /// Receives the short storage keys, and reaches the collections only through
        /// RegisterDataValueChangedEvent.
        /// </summary>
        public Action<string, object> dataChanged;
        private void OnPropertyValueChanged(string propertyName, object value)
        {
            if (propertyValueChanged != null)
            {
                propertyValueChanged(propertyName, value);
            }
        }
        private void OnDataChanged(string propertyName, object value)
        {
            if (dataChanged != null)
            {
                dataChanged(propertyName, value);
            }
        }

        /// <summary>
        /// The collections get action itself, so that deregistering the same handler removes it
        /// there too.
        /// </summary>
        public void RegisterDataValueChangedEvent(Action<string, object> action)
        {
            // The collections get the handler itself, so DeRegisterDataValueChangedEvent can
            // remove it from all of them.
            dataChanged += action;
            Unlockgun.RegisterValueChangedListener(action);
            RentgunsList.RegisterValueChangedListener(action);
            Unlockplayer.RegisterValueChangedListener(action);
            upgradeLevel.RegisterValueChangedListener(action);
            ammoCount.RegisterValueChangedListener(action);
            killCount.RegisterValueChangedListener(action);
        }

        public void DeRegisterDataValueChangedEvent(Action<string, object> action)
        {
            dataChanged -= action;
            Unlockgun.DeRegisterValueChangedListener(action);
            RentgunsList.DeRegisterValueChangedListener(action);
            Unlockplayer.DeRegisterValueChangedListener(action);
            upgradeLevel.DeRegisterValueChangedListener(action);
            ammoCount.DeRegisterValueChangedListener(action);
            killCount.DeRegisterValueChangedListener(action);
        }

        /// <summary>
        /// Seeds default unlocked guns and outfits and gives each collection its key prefix. The
        /// prefixes match the keys DataManager reads from the Dataset. The name becomes "Player"
        /// plus a number from 1000 to 9998, since Next excludes its upper bound. With initName
        /// false, an existing non-empty name is kept.
        /// </summary>
        public void Initialize(bool initName = true)
        {
            Unlockgun.Initialize(new List<string> {"P26","IWIX95","Glock19"}, "uGn");
            RentgunsList.Initialize("rGn");
            Unlockplayer.Initialize(new List<string> { "MilitiaPrivate", "StandardOutfit" }, "uPl");
            upgradeLevel.Initialize("ul", false);
            ammoCount.Initialize("ac", true);
            killCount.Initialize("kc", false);

            if (initName || string.IsNullOrEmpty(playerProfile.playerName))
                playerProfile.playerName = "Player" + new System.Random().Next(1000, 9999);
        }

        /// <summary>
        /// Adds to an existing count or creates one, then reports the total under the weapon name
        /// plus "Kill". For example, P26 at 3 plus 2 becomes 5 and reports "P26Kill" with 5.
        /// </summary>
        public void AddKillCount(string weaponName, int value)
        {
            if (killCount.Contains(weaponName))
            {
                killCount[weaponName] += value;
            }
            else
            {
                killCount.Add(weaponName, value);
            }

            OnPropertyValueChanged(weaponName + "Kill", killCount[weaponName]);
        }

        public int GetKillCount(string weaponName)
        {
            return killCount[weaponName];
        }
    }

    /// <summary>
    /// DataManager.SetUserData keeps four of these flags across a reset. haveFreeCrate and
    /// playerName are not kept.
    /// </summary>
    [Serializable]
    public class PlayerProfileData
    {
        public string playerName = string.Empty;
        public bool hasProPackActivated = false;
        public bool haveFreeCrate = true;
        public bool hasPropackPurchased = false;
        public bool hasXp150BoostActivated = false;
        public bool hasXp200BoostActivated = false;
    }

    [Serializable]
    public class GameSettings
    {
        public float mouseSensitivity = 4f;
        public bool selfDamage = false;
        public bool leftHandControls = false;
        public float musicVolume = 8f;
        /// <summary>
        /// Set from the time zone when DataManager creates or resets data.
        /// </summary>
        public CloudRegionCode regionCode;
        public bool sfxOn = true;
        public bool autoFire = true;
    }
}
