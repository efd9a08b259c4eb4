/*
 * Owns the player's GameData. It loads the data lazily from encrypted ES2 storage, builds defaults
 * when nothing loads, and saves it back under one key. The first Awake sets Instance and
 * subscribes to AWSManager events. A new login deletes the saved data and resets it. A remote sync
 * (SetUserData) rebuilds GameData and copies values from the Dataset while keeping device-local
 * flags. Non-forced saves are skipped while GameManager.Instance exists, and quitting forces a
 * save. Most public fields are tuning values for levels, prices, rewards and timers that other
 * code reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Amazon.CognitoSync.SyncManager;
using UnityEngine;
using UnityEngine.UI;
using com.ixnenor.mazemilitia;
using Ixnenor.MazeMilitia.Gameplaycode;

namespace torrelio.ui.mazemilitia
{
public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first Awake. A later instance neither replaces it nor subscribes to events.
    /// </summary>
    public static DataManager Instance;

    [Space]
    [Header("Level DepartMent")]
    public List<int> LevelUpValues = new List<int> { 80, 225, 487, 787, 1125, 1500, 1912, 2362, 2850, 3375, 3937, 4522, 5130, 5760, 6412, 7087, 7777, 8482, 9202, 9937, 10687, 11452, 12232, 13057, 13957, 15082, 16282, 17557, 18907, 20332, 21832, 23407, 25057, 26782, 28582, 30457, 32407, 34432, 36532, 38707, 40957, 43282, 45682, 48157, 50707, 53332, 56032, 58807, 61657, 64582, 67582 };

    [Space]
    [Header("Time-Price")]
    public float rentCrateTimeInMinute = 10;
    public int rentCratePrice = 200;

    [Space]
    [Header("Pro-Pack")]
    public int propackActivationMinutes = 10;
    public float proPackGasGunDamagePercentage = 20.0f;

    [Space]
    [Header("Explosive & Med-Kit")]
    public int medKitHealthValue = 75;
    public int medkitPrice = 10;
    public bool medKitUsageLimitApplied = true;
    public int medKitUsageLimit = 1;
    public float remoterOutlinePerspecSize = 1f;
    public float remoterOutlineOrhoSize = 1f;

    [Header("ScoreBoard")]
    [Space]
    public int roundXp = 5;
    public int victoryXp = 8;
    public int roundCash = 25;
    public int victoryCash = 50;
    public int victoryGold = 10;
    public int roundGold = 5;

    [Space]
    [Header("DailyBonus")]
    public int maxDayDailyBonus = 20;
    public int minDayDailyBonus = 10;

    [Header("Gun-Select")]
    [Space]
    public List<string> specialGunName = new List<string>() { "Special357Magnum", "SpecialTsKIBS00SVU", "SpecialTwinBarrel" };
    public List<string> rentGunName = new List<string> { "Saiga", "KrissVector", "Remington", "M4Carbine", "CQ16" };
    public int maxLevelNoForBuyAllGun = 21;
    public float damageAbsolute = 750f;
    public float fireRateAbsolute = 150f;
    public int watchVideoToSkipMinute = 10;
    public float rentGunTimeInMinutes = 10;

    [Header("All Events")]
    [Space]
    public float healthIncreaseFactor = 2f;
    public int bannerVictoryLimit = 5;
    public int survivorHelathValue = 10;
    public int longShotDistance = 60;
    
    [Space]
    [Header("UI")]
    public int totalMaps = 11;
    public List<int> notAllowedMapInSurvival = new List<int> { 6, 7, 8, 9, 10, 11 };
    public int continousRoundsInQuickPlay = 2;
    public int timeToWaitAfterRoundLimitReached = 16;
    public int timeToWaitScoreToBonusLimitReached = 5;
    public int timeToWaitBeforeRespawning = 16;
    public int watchVideoCash = 20;
    public int watchVideoGold = 5;
    public float minPlayersToJoinInLan = 2;

    public string accessToken = string.Empty;

    [SerializeField]
    GameData gamedata;

    /// <summary>
    /// ES2 key under which the whole GameData object is saved, checked and deleted.
    /// </summary>
    string gameDataString = "gamedata";

    private int rateUsValue;
    /// <summary>
    /// The getter reads PlayerPrefs on every call. When a set value reaches
    /// UpdateChecker.RateAfter, the setter queues "RateUsPopup" once and stores 0 instead. For
    /// example, with RateAfter 3, setting 3 queues the popup and stores 0, while setting 2 stores
    /// 2.
    /// </summary>
    public int RateUsValue
    {
        get
        {
            rateUsValue = PlayerPrefs.GetInt("RateUs", 0);
            return rateUsValue;
        }
        set
        {
            rateUsValue = value;
            if (rateUsValue >= UpdateChecker.Instance.RateAfter)
            {
                if (!MainMenuManager.Instance.popupSequencers.popups.Contains("RateUsPopup"))
                    MainMenuManager.Instance.popupSequencers.popups.Add("RateUsPopup");

                rateUsValue = 0;
            }
            PlayerPrefs.SetInt("RateUs", rateUsValue);
        }
    }
    public string ePassword;

    private ES2Settings _es2Settings;
    /// <summary>
    /// Built on first use with encryption on and the current ePassword. A later change to ePassword
    /// does not reach the cached settings.
    /// </summary>
    public ES2Settings es2Settings
    {
        get
        {
            if (_es2Settings == null)
            {
                _es2Settings = new ES2Settings();
                _es2Settings.encrypt = true;
                _es2Settings.encryptionPassword = ePassword;
            }

            return _es2Settings;
        }
    }

    /// <summary>
    /// The first access tries a load. Loaded data is initialized with initName false, so a saved
    /// player name is kept. If nothing loads, a fresh GameData gets a random name and a region
    /// chosen from the time zone.
    /// </summary>
    public GameData Gamedata
    {
        get
        {
            if (gamedata == null)
            {
                LoadGameData();
                if (gamedata != null)
                    gamedata.Initialize(false);
            }
            if (gamedata == null)
            {
                gamedata = new GameData();
    				
                gamedata.Initialize();
                SelectAutomaticCloudRegion();
            }
            
            return gamedata;
        }
    }

    public int sassonKill,sassonVictory = 0;
    public bool syncingData;


    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Discards any inspector-serialized instance, so the Gamedata getter loads from
            // storage instead.
            gamedata = null;

            RegisterMethods();
        }
    }

    void OnDestroy()
    {
        DeregisterMethods();
    }

    void OnApplicationQuit()
    {
        // Forced, so the save happens even while GameManager.Instance exists.
        SaveGameData(true);
    }

    void RegisterMethods()
    {
        AWSManager.Instance.newUserLoggedIn += NewUserLoggedIn;
        AWSManager.Instance.newUserDataSynced += SetUserData;
    }

    void DeregisterMethods()
    {
        // AWSManager can already be destroyed during teardown, and Unity's object check then reads
        // false.
        if (AWSManager.Instance)
        {
            AWSManager.Instance.newUserLoggedIn -= NewUserLoggedIn;
            AWSManager.Instance.newUserDataSynced -= SetUserData;
        }

    }

    public void SaveGameData(bool compulsary = false)
    {
        SaveDataProcess(compulsary);	
    }

    void SaveDataProcess(bool compulsary)
    {
        // Nothing is saved until ES2 is initialised, which LoadGameData and IsGameDataSaved do on
        // demand.
        if (ES2.initialised)
        {
            if (GameManager.Instance == null || compulsary)
            {
                // Goes through the Gamedata getter, so saving with no data in memory first loads
                // or creates it.
                ES2.Save(Gamedata, gameDataString ,es2Settings);
            }

        }

    }


    /// <summary>
    /// Any load exception yields default(T), for example 0 for an int or null for a reference type.
    /// </summary>
    public T LoadData<T>(string propertyName)
    {
        T value = default(T);
        try
        {
            value = ES2.Load<T>(propertyName,es2Settings);
        }
        catch
        {

        }

        return value; 
    }

    public void SaveData<T>(T value, string propertyName)
    {
        ES2.Save<T>(value, propertyName,es2Settings);
    }

    public void LoadGameData()
    {
        if (!ES2.initialised)
            ES2.Init();
        // A missing or unreadable save leaves gamedata unchanged, which is null after Awake, so
        // the getter then builds defaults.
        if (ES2.Exists(gameDataString))
        {
            try
            {
                gamedata = ES2.Load<GameData>(gameDataString,es2Settings);
            }
            catch
            {
            }
        }
    }

    public void SelectAutomaticCloudRegion()
    {
        Gamedata.gameSettings.regionCode = GetAutomaticRegion();
    }

    /// <summary>
    /// Uses only the whole-hour part of the local UTC offset. UTC-5 gives us, UTC+1 gives eu, and
    /// UTC+5:30 has Hours 5, so it gives asia. UTC-0:30 has Hours 0, so it gives eu.
    /// </summary>
    public CloudRegionCode GetAutomaticRegion()
    {
        CloudRegionCode cloudRegion;
        int utcOffsetHours = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
        if (utcOffsetHours < 0)
            cloudRegion = CloudRegionCode.us;
        else if (utcOffsetHours < 4 && utcOffsetHours >= 0)
            cloudRegion = CloudRegionCode.eu;
        else
            cloudRegion = CloudRegionCode.asia;

        return cloudRegion;
    }

    /// <summary>
    /// Unrecognized strings keep the initial asia.
    /// </summary>
    public void SetCloudRegion(string selectedRegion)
    {
        CloudRegionCode cloudCode = CloudRegionCode.asia;
        switch (selectedRegion)
        {
            case "ASIA":
                cloudCode = CloudRegionCode.asia;
                break;
            case "EUROPE":
                cloudCode = CloudRegionCode.eu;
                break;
            case "USA":
                cloudCode = CloudRegionCode.us;
                break;
        }
        Gamedata.gameSettings.regionCode = cloudCode;
    }


    public bool IsGameDataSaved()
    {
        if (!ES2.initialised)
            ES2.Init();
        return ES2.Exists(gameDataString);
    }

    public void NewUserLoggedIn(string uid)
    {
        ClearGameData();
    }

    public void ClearGameData()
    {
        ES2.Delete(gameDataString);
        ResetGameData ();
    }

    /// <summary>
    /// Replaces GameData with fresh defaults but keeps achievementData and moves both callbacks
    /// onto the new object before the swap. Cash and Gold are set after the swap, so listeners see
    /// the starting amounts from UpdateChecker. Reading Gamedata at the start can itself load or
    /// create data.
    /// </summary>
    void ResetGameData(bool initName = true)
    {
        StringValuedDictionary achievementInfo = Gamedata.achievementData;

        GameData newGameData = new GameData();
        newGameData.Initialize(initName);

        newGameData.propertyValueChanged = Gamedata.propertyValueChanged;
        // Also registers the handler with each collection of the new object, not only its
        // dataChanged.
        newGameData.RegisterDataValueChangedEvent(Gamedata.dataChanged);
        gamedata = newGameData;

        Gamedata.achievementData = achievementInfo;
        Gamedata.Cash = UpdateChecker.Instance.InitCash;
        Gamedata.Gold = UpdateChecker.Instance.InitGold;
        SelectAutomaticCloudRegion();
    }

    public void FetchRemoteValues()
    {
        medKitUsageLimit = UpdateChecker.Instance.MaxMedKit;
    }

    public void SaveGameDataToServer()
    {
    }

    /// <summary>
    /// Removes every rented gun from the unlocked list, then empties the rented list.
    /// </summary>
    void ParseGameData()
    {
        for (int i = 0; i < Gamedata.RentgunsList.Count; i++)
        {
            Gamedata.Unlockgun.Remove(Gamedata.RentgunsList[i]);
        }
        Gamedata.RentgunsList.Clear();
    }

    public void UpdateKills(int kills)
    {
        // Flags a remote-driven change while Kills is updated and saved.
        syncingData = true;

        DebugHelper.Log("Retrieved Kills: " + kills);

        Gamedata.Kills = kills;

        SaveGameData(false);

        syncingData = false;
    }

    /// <summary>
    /// Purchase and boost flags, and a running boost's end, are device-local. They are saved before
    /// the reset and put back after it, because the reset would otherwise wipe them.
    /// </summary>
    public void SetUserData(Dataset playerInfo)
    {
        DebugHelper.Log("Remote Data retrieved");

        bool hasPropackPurchased = Gamedata.playerProfile.hasPropackPurchased;
        bool hasProPackActivated = Gamedata.playerProfile.hasProPackActivated;
        bool hasXp150BoostActivated = Gamedata.playerProfile.hasXp150BoostActivated;
        bool hasXp200BoostActivated = Gamedata.playerProfile.hasXp200BoostActivated;
        DateTime lastXpandCashBonusTime = Gamedata.LastXpandCashBonusTime;

        // Queued popups are dropped before the data is replaced.
        MainMenuManager.Instance.popupSequencers.popups.Clear();

        // Rented guns from the old data are passed to LockItems before the reset clears them. The
        // call after the refresh does the same for guns from the Dataset.
        TimerConnection.Instance.LockItems(new List<string>(Gamedata.RentgunsList.customList));
        StartGameUI.Instance.playerUnlockTimer.LockItem("MilitiaCommando");

        // With initName false, the name is still randomized, because a new profile's name is
        // empty.
        ResetGameData(false);

        MyFB.Instance.SaveCurrentDisplayName();
        MyFB.Instance.GetMyScoreFromFbLeaderboard();

        // Local flags are restored after the reset and before the Dataset copy, which reads none
        // of them.
        Gamedata.playerProfile.hasPropackPurchased = hasPropackPurchased;
        Gamedata.playerProfile.hasProPackActivated = hasProPackActivated;
        Gamedata.playerProfile.hasXp150BoostActivated = hasXp150BoostActivated;
        Gamedata.playerProfile.hasXp200BoostActivated = hasXp200BoostActivated;
        Gamedata.LastXpandCashBonusTime = lastXpandCashBonusTime;

        RefreshUserDatabase(playerInfo);

        TimerConnection.Instance.LockItems(new List<string>(Gamedata.RentgunsList.customList));
        StartGameUI.Instance.playerUnlockTimer.LockItem("MilitiaCommando");

    }

    /// <summary>
    /// Each key is applied only when its value is non-empty; otherwise the reset value stays. The
    /// setters fire dataChanged, so the listeners moved by ResetGameData see each copied value.
    /// Malformed numbers throw from Parse.
    /// </summary>
    public void RefreshUserDatabase(Dataset playerInfo)
    {
        if (playerInfo != null)
        {
            syncingData = true;

            if (!string.IsNullOrEmpty(playerInfo.Get("cash")))
                Gamedata.Cash = int.Parse(playerInfo.Get("cash"));
            if (!string.IsNullOrEmpty(playerInfo.Get("gold")))
                Gamedata.Gold = int.Parse(playerInfo.Get("gold"));
            if (!string.IsNullOrEmpty(playerInfo.Get("win")))
                Gamedata.Victories = int.Parse(playerInfo.Get("win"));
            if (!string.IsNullOrEmpty(playerInfo.Get("dth")))
                Gamedata.Deaths = int.Parse(playerInfo.Get("dth"));
            if (!string.IsNullOrEmpty(playerInfo.Get("gp")))
                Gamedata.GamesPlayed = int.Parse(playerInfo.Get("gp"));


            if (!string.IsNullOrEmpty(playerInfo.Get("days")))
                Gamedata.DayCount = int.Parse(playerInfo.Get("days"));
            if (!string.IsNullOrEmpty(playerInfo.Get("med")))
                Gamedata.MedKit = int.Parse(playerInfo.Get("med"));
            if (!string.IsNullOrEmpty(playerInfo.Get("mDay")))					
                Gamedata.DbMaxDayCount = int.Parse(playerInfo.Get("mDay"));
            if (!string.IsNullOrEmpty(playerInfo.Get("fUp")))					
                Gamedata.FreeGunUpgrade = int.Parse(playerInfo.Get("fUp"));

            if (!string.IsNullOrEmpty(playerInfo.Get("xp")))
                Gamedata.Experience = int.Parse(playerInfo.Get("xp"));

            if (!string.IsNullOrEmpty(playerInfo.Get("sb")))
                Gamedata.IsUserGetSignUpBonus = bool.Parse(playerInfo.Get("sb"));

            if (!string.IsNullOrEmpty(playerInfo.Get("lvl")))
                Gamedata.Level = int.Parse(playerInfo.Get("lvl"));
            if (!string.IsNullOrEmpty(playerInfo.Get("lgdt")))
                Gamedata.LastGiftDateTime = DateTime.FromBinary(Convert.ToInt64(playerInfo.Get("lgdt")));

            if (!string.IsNullOrEmpty(playerInfo.Get("uGn")))
            {
                DebugHelper.Log("Unlocked GunList COunt : " + Gamedata.Unlockgun.Count);
                string unlockedGunListString = playerInfo.Get("uGn");
                // A comma-separated list of byte weapon ids, each turned into a weapon name. The
                // id "11" is skipped.
                string[] gunIds = unlockedGunListString.Split(',');
                for (int i = 0; i < gunIds.Length; i++)
                {
                    if (gunIds[i] == "11")
                    {
                        continue;
                    }
                    Gamedata.Unlockgun.Add(WeaponUpgradeDataHolder.Instance.GetWeaponUpgradeDataOf(byte.Parse(gunIds[i])).name, true);
                }
                DebugHelper.Log("Unlocked GunList COunt : " + Gamedata.Unlockgun.Count);
            }
            if (!string.IsNullOrEmpty(playerInfo.Get("uPl")))
            {
                string unlockedPlayerListString = playerInfo.Get("uPl");
                string[] playerIds = unlockedPlayerListString.Split(',');
                for (int i = 0; i < playerIds.Length; i++)
                {
                    Gamedata.Unlockplayer.Add(PlayerUpgradeDataHolder.Instance.GetPlayerUpgradeDataOf(byte.Parse(playerIds[i])).name, true);
                }
            }
            if (!string.IsNullOrEmpty(playerInfo.Get("rGn")))
            {
                string rentedGunListString = playerInfo.Get("rGn");
                string[] rentedGunIds = rentedGunListString.Split(',');
                for (int i = 0; i < rentedGunIds.Length; i++)
                {
                    Gamedata.RentgunsList.Add(WeaponUpgradeDataHolder.Instance.GetWeaponUpgradeDataOf(byte.Parse(rentedGunIds[i])).name, true);
                }
            }

            // Per-weapon keys join the prefixes "ul", "ac" and "kc" with the weapon id, the same
            // prefixes that GameData.Initialize gives these dictionaries.
            for (int i = 0; i < WeaponUpgradeDataHolder.Instance.weaponUpgradeDataList.Count; i++)
            {
                WeaponUpgradeData weaponUpgradeData = WeaponUpgradeDataHolder.Instance.weaponUpgradeDataList[i];
                string storedValue = playerInfo.Get("ul" + weaponUpgradeData.weaponId);
                if (!string.IsNullOrEmpty(storedValue))
                    Gamedata.upgradeLevel.AddOrUpdate(weaponUpgradeData.name, int.Parse(storedValue));

                storedValue = playerInfo.Get("ac" + weaponUpgradeData.weaponId);
                if (!string.IsNullOrEmpty(storedValue))
                    Gamedata.ammoCount.AddOrUpdate(weaponUpgradeData.name, int.Parse(storedValue));

                storedValue = playerInfo.Get("kc" + weaponUpgradeData.weaponId);
                if (!string.IsNullOrEmpty(storedValue))
                    Gamedata.killCount.AddOrUpdate(weaponUpgradeData.name, int.Parse(storedValue));
            }

            syncingData = false;
        }

        // Runs even when playerInfo is null, guarded only by the MainMenuManager check.
        if (MainMenuManager.Instance != null)
            MainMenuManager.Instance.RemovedFlameThrowerGun();

        // Not forced, so it is skipped while GameManager.Instance exists.
        SaveGameData(false);
    }
}
}
