/*
 * Runs the main menu as a scene singleton that other UI reaches through the static Instance. On
 * Awake it indexes the inspector-assigned weapon upgraders by GameObject name, starts one of two
 * daily-bonus schedules whose per-day callbacks grant rewards and queue follow-up popups, tidies
 * the saved unlocked-gun list and saves. Every OnEnable then resets network flags, back button,
 * background and equipped-gun images and starts the popup sequence. Button handlers usually hide
 * the menu inside a loading-screen or fader callback, open another panel, and register a
 * back-button delegate that calls EnableInUi to return. During matches it counts pulse pistol,
 * frag grenade and remote C4 use per round and in total against limits read from UpdateChecker,
 * with the weaponUpgrader list's first two entries holding grenade and C4 ammo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.clans.UI;
using com.ixnenor.mazemilitia;
using MovementEffects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Ixnenor.MazeMilitia.Gameplaycode;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Most fields are inspector references to other panels; the rest is back-button state,
    /// per-round throwable usage counters and the weapon-upgrader lookup, all shared with other
    /// scripts through Instance.
    /// </summary>
    public class MainMenuManager : MonoBehaviour
    {
        /// <summary>
        /// Signature of the weaponAmmoPurchased callback: it receives the weapon name and how many
        /// units were just added, defaulting to one.
        /// </summary>
        public delegate void WeaponAmmoPurchased(string weaponName, int count = 1);

        /// <summary>
        /// Assigned in Awake only while still null, so the first MainMenuManager to wake keeps the
        /// slot and a later one does not replace it.
        /// </summary>
        public static MainMenuManager Instance;
        [Header("Scripts")] public Equipments equipmentPanel;

        public GunSelectScript gunSelectPanel;
        public ProfileScript profilePanel;
        public MainMenuRecommendItem mainmenuRecommendItem;
        public DailyGiftController dailyGiftController;
        public MainmenuHeading mainMenuHeading;
        public ClanPanel clanPanel;
        public CrateScript cratePanelScript;
        public PopupPanel1 popupPanel1;
        public BannerEventPopup bannerEventPopup;
        public ExitPanelPopup exitPanelPopup;
        public LevelViewPopUP levelViewPopup;
        public InGameRespawn inGameRespawn;
        public InGamePlayUi inGamePlayui;
        public AchivementPopup achievementPopup;
        /// <summary>
        /// Raised at the end of OnWeaponAmmoPurchased, after the new ammo total has been saved;
        /// when null nobody is notified.
        /// </summary>
        public WeaponAmmoPurchased weaponAmmoPurchased;
        public RateUsPopup rateUsPopup;
        public ProPackTimer propackTimer;
        public XpandBonusTimer xpandBonusTimer;
        public InAppPurchaseUI inAppPurchaseUiPanel;
        public NewsFeedPanel newsFeedUiPanel;
        public LevelupgradePopup levelUpgradePopup;
        public InviteFriendGunSelect invitFriendGunSelect;
        public FirstDayBonus firstDayBonus;
        public PopupSequencer popupSequencers;
        public EnterNamePopup enternamePopup;
        public ScoreboardPanel scoreboardPanel;
        public ChatPanel chatPanel;
        /// <summary>
        /// Order matters: index 0 is read as the frag grenade upgrader and index 1 as the remote C4
        /// upgrader by the usage-limit and firing methods, so those methods need at least two
        /// entries. GameObject names must be unique because Awake adds them to a dictionary.
        /// </summary>
        public List<GunWeaponUpgrader> weaponUpgrader = new List<GunWeaponUpgrader>();
        /// <summary>
        /// Filled in Awake from weaponUpgrader, keyed by each upgrader's GameObject name, so
        /// OnWeaponAmmoPurchased only updates live ammo when the weapon name matches an object name
        /// exactly.
        /// </summary>
        public Dictionary<string, GunWeaponUpgrader> weaponUpgraderDictionary = new Dictionary<string, GunWeaponUpgrader>();
        /// <summary>
        /// Index 0 and index 1 are toggled against each other when moving between the menu and the
        /// LAN lobby or trial scene; index 1 is also where ResizeSpriteToScreen looks for the
        /// Camera.
        /// </summary>
        public GameObject[] mainmenuPanels;

     
        /// <summary>
        /// Set when OnMultiplayerButtonPressAction has to start a Photon connection itself, and
        /// cleared on every OnEnable.
        /// </summary>
        public bool checkPreOnlineStatus;
        /// <summary>
        /// True only after the LAN lobby scene callback from OnLANMultiplayerButtonPressed has run;
        /// OnEnable clears it again.
        /// </summary>
        public bool isInLanMultiPlayer;

        /// <summary>
        /// What the back button runs; SetBackButtonPressEvent either replaces it or chains onto it,
        /// and the BackButtonPressed overloads invoke it.
        /// </summary>
        public System.Action backButtonDelegate;
        /// <summary>
        /// Raised from OnEnable each time the menu becomes active, not only on the first load.
        /// </summary>
        public System.Action mainMenuLoaded;
        public GameObject backgroundPartical;
        public GameObject gunSelectPartical;
        public GameObject onlineScripts;
        public SpriteRenderer background;

        public Image PrimaryGun;
        public Image SecondaryGun;
        public Text primaryGunName;
        public Text secondaryGunName;

        public Button playWithFriendButton;
        public Button onlineMultiPlayerButton;
        public Image feedbackBtn;
        /// <summary>
        /// Played when daily bonuses or gun changes alter the matching value; the afterAnimation
        /// hooks on goldAnim and propackAnim are used to chain the first-day reward.
        /// </summary>
        public FlashAnimation cashAnim;
        public FlashAnimation goldAnim;
        public FlashAnimation propackAnim;
        public FlashAnimation xpAnim;
        public FlashAnimation primaryAnim;
        public FlashAnimation secondaryAnim;

        [HideInInspector] private Sprite giftGunSprite;
        private Atlas gunSpritesAtlas;

        /// <summary>
        /// Throwable limits work on two levels: UsageCount fields count uses in the current round
        /// and are zeroed by ResetApplicableUsageLimits, TotalUsageCount fields keep counting until
        /// ResetUsageLimits, and ApplicableUsageLimit fields hold what is left for this round. The
        /// grenade and remoter defaults here are overwritten by FetchRemoteValues on every
        /// OnEnable.
        /// </summary>
        [HideInInspector] public int remoterApplicableUsageLimit = 3;
        /// <summary>
        /// Set to true by every daily-bonus branch that grants Pro-Pack time.
        /// </summary>
        [HideInInspector] public bool dailybonusPropack;
        [HideInInspector] public int remoterUsageCount, remoterTotalUsageCount;
        [HideInInspector] public int fragGrenadeUsageCount, fragGrenadeTotalUsageCount;
        [HideInInspector] public int ppUsageCount, ppTotalUsageCount;
        [HideInInspector] public int remoterUsageLimit = 3;
        [HideInInspector] public int fragGrenadeApplicableUsageLimit = 5;
        [HideInInspector] public int fragGrenadeUsageLimit = 5;
        /// <summary>
        /// The pulse pistol limits are not touched by FetchRemoteValues, so they keep these
        /// defaults unless changed elsewhere.
        /// </summary>
        [HideInInspector] public int ppApplicableUsageLimit = 2;
        [HideInInspector] public int ppUsageLimit = 2;

        /// <summary>
        /// Handle of the running back-button delay, kept so ManageBackButton can kill the previous
        /// one before starting another.
        /// </summary>
        private MovementEffects.CoroutineHandle _backButtonManager;

        /// <summary>
        /// Runs once before OnEnable and Start, so weapon data, the daily bonus schedule and the
        /// saved-data cleanup are in place before the menu first shows.
        /// </summary>
        private void Awake()
        {
            if (Instance == null) Instance = this;
            // Clearing first keeps the lookup in step with the list; Dictionary.Add throws on a
            // repeated key, so two upgraders with the same GameObject name end the loop there with
            // an exception.
            weaponUpgraderDictionary.Clear();
            for (int i = 0; i < weaponUpgrader.Count; i++)
            {
                // LoadData runs before the upgrader is indexed, so anything reading the dictionary
                // sees loaded ammo values.
                weaponUpgrader[i].LoadData();
                weaponUpgraderDictionary.Add(weaponUpgrader[i].gameObject.name, weaponUpgrader[i]);
            }

            // When the saved maximum day count equals DataManager's maxDayDailyBonus the 20-day
            // schedule with cases 0 to 19 is used; any other value falls back to the 10-day
            // schedule.
            if (DataManager.Instance.Gamedata.DbMaxDayCount == DataManager.Instance.maxDayDailyBonus)
                DB20Days();
            else
                DB10Days();

            RemovedFlameThrowerGun();
            // Saves once after the schedule has started and the unlocked-gun cleanup has run, so
            // the cleanup is stored even if nothing else changes.
            DataManager.Instance.SaveGameData();
            // The rate-us counter grows by one per Awake only while the RateDone preference is at
            // most 4 and UpdateChecker has RateusOn set to 1; a missing preference reads as 0.
            if (PlayerPrefs.GetInt("RateDone", 0) <= 4 &&
                UpdateChecker.Instance.RateusOn == 1)
                DataManager.Instance.RateUsValue += 1;
        }

        private void Start()
        {
            // Subscribed here and removed in OnDestroy, so OnTrialSceneLoaded fires for as long as
            // this object exists, even while it is disabled.
            TakeTrial.Instance.trialSceneLoaded += OnTrialSceneLoaded;
            // Runs after OnEnable has assigned the main menu background through
            // BackgroundManager(0), so the sprite being measured is already set.
            ResizeSpriteToScreen();
        }


        /// <summary>
        /// Called on every activation, including returns from gameplay, so it rebuilds menu state
        /// from scratch: network flags, back button, background, equipped-gun images, remote limits
        /// and the popup queue.
        /// </summary>
        private void OnEnable()
        {
            // Caching the auto-set value by Photon for SendMonoMessageTargets
            QualitySettings.vSyncCount = 0;
            PhotonNetwork.SendMonoMessageTargets = null;
            mainMenuHeading.ManageNewsFeedButton();
            inGamePlayui.WaitingForOtherDisable();
            inGamePlayui.StopRoundTimeCountDown();
            // The LAN flag and, below, NetworkManager's quick-join and play flags are cleared so a
            // new session starts from plain menu state.
            isInLanMultiPlayer = false;
            // Case 0 loads the main menu background and releases the equipment and gun-select
            // backgrounds.
            BackgroundManager(0);
            background.gameObject.SetActive(true);
            
            EnableBackButton(false);
           
            mainMenuHeading.Exitbuttons.gameObject.SetActive(true);
         
            // clearAll replaces every chained handler with null, so no back action from an earlier
            // screen survives a return to the menu.
            SetBackButtonPressEvent(null, true);
            OnMainMenuLoaded();
            NetworkManager.Instance.IsQuickJoin = false;
            NetworkManager.Instance.IsPlay = false;
            checkPreOnlineStatus = false;
            // Reads grenade and remoter limits from UpdateChecker each time, resetting their
            // applicable limits to the full value.
            FetchRemoteValues();
            mainMenuHeading.InviteButtonCheck();
            xpandBonusTimer.RefreshXpBonusPanel();
            mainMenuHeading.CheckLevelUpgrader();
            // The Contains check keeps the achievement popup from being queued twice when the menu
            // is enabled again before the queue has run.
            if (DataManager.Instance.Gamedata.unlockedAchievementsName.Count > 0 &&
                !popupSequencers.popups.Contains("AchivementPopup"))
                popupSequencers.popups.Add("AchivementPopup");
            // When the daily gift panel is visible its reward callbacks call OpenPopupInSequence
            // themselves after OK, so the queue is only started here when that panel is hidden.
            if (!dailyGiftController.transform.parent.gameObject.activeInHierarchy)
            {
                popupSequencers.OpenPopupInSequence();
            }
            Analytics.LogScreenView("MainMenu");

            // Images are loaded again on each enable because OnDisable unloads both sprites.
            LoadSprite(PrimaryGun, "GunImage/" + DataManager.Instance.Gamedata.equipedPrimaryGunName);
            LoadSprite(SecondaryGun, "GunImage/" + DataManager.Instance.Gamedata.equipedSecondaryGunName);
            primaryGunName.text = "" + DataManager.Instance.Gamedata.equipedPrimaryGunName;
            secondaryGunName.text = "" + DataManager.Instance.Gamedata.equipedSecondaryGunName;
            feedbackBtn.gameObject.SetActive(false);
            // The feedback button appears only when the Feedback preference is exactly 2 and
            // rate-us is switched off; otherwise it stays hidden from the line above.
            if (PlayerPrefs.GetInt("Feedback", 0) == 2 && UpdateChecker.Instance.RateusOn == 0)
            {
                feedbackBtn.gameObject.SetActive(true);
            }
            inGamePlayui.optionMenuPanel.SetActive(false);
            // A Unity coroutine on this component, so deactivating the menu within the two seconds
            // stops it and the timers are not restarted.
            StartCoroutine(LateTimerStart());
        }
        
        /// <summary>
        /// Releases the two equipped-gun sprites; OnEnable loads them back.
        /// </summary>
        private void OnDisable()
        {
            mainMenuHeading.ManageNewsFeedButton();
            mainMenuHeading.InviteButtonCheck();
            UnloadResourceImages(new Image[] { PrimaryGun, SecondaryGun });
        }
        private void OnDestroy()
        {
            // Pairs with the subscription in Start so the trial loader does not keep calling into
            // a destroyed menu.
            TakeTrial.Instance.trialSceneLoaded -= OnTrialSceneLoaded;
        }

        /// <summary>
        /// Calls the Pro-Pack and XP bonus timers' OnEnable methods by hand after a two-second
        /// wait.
        /// </summary>
        IEnumerator LateTimerStart()
        {
            yield return new WaitForSeconds(2f);
            propackTimer.OnEnable();
            xpandBonusTimer.OnEnable();
        }



        /// <summary>
        /// Invokes mainMenuLoaded only when at least one listener is attached.
        /// </summary>
        private void OnMainMenuLoaded()
        {
            if (mainMenuLoaded != null) mainMenuLoaded();
        }

        #region Public Functions

        /// <summary>
        /// Reactivates the menu object, hides mainmenuPanels[0] and shows mainmenuPanels[1] with
        /// the background; this is where most back-button delegates set in this class lead.
        /// </summary>
        public void EnableInUi()
        {
            gameObject.SetActive(true);
            mainmenuPanels[0].SetActive(false);
            mainmenuPanels[1].SetActive(true);

            background.gameObject.SetActive(true);
            backgroundPartical.SetActive(true);
        }

        /// <summary>
        /// Turns the back button on and the exit buttons off on mainMenuHeading before deactivating
        /// this object.
        /// </summary>
        public void DisableInUi()
        {
            backgroundPartical.SetActive(false);
            EnableBackButton(true);
            mainMenuHeading.Exitbuttons.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The locals shadow the Text fields of the same names, which is why the label assignments
        /// go through this.
        /// </summary>
        public void SetDefualtValues()
        {
            string primaryGunName = DataManager.Instance.Gamedata.equipedPrimaryGunName;
            string secondaryGunName = DataManager.Instance.Gamedata.equipedSecondaryGunName;

            LoadSprite(PrimaryGun, "GunImage/" + primaryGunName);
            LoadSprite(SecondaryGun, "GunImage/" + secondaryGunName);

            this.primaryGunName.text = "" + primaryGunName;
            this.secondaryGunName.text = "" + secondaryGunName;
        }

        /// <summary>
        /// Exactly one of the two buttons is shown, chosen by MyFB's read-permission check; each
        /// button is null-checked on its own, so either may be left unassigned.
        /// </summary>
        public void ManageOnlineMultiplayerButton()
        {
            if (onlineMultiPlayerButton != null)
                onlineMultiPlayerButton.gameObject.SetActive(MyFB.Instance.HaveReadPermissions());
            if (playWithFriendButton != null)
                playWithFriendButton.gameObject.SetActive(!MyFB.Instance.HaveReadPermissions());
        }

        public void OnEquipmentSelectButtonPressed()
        {
            Analytics.LogDashboardScreenItemClick("EquipmentButton");
            // Panel switching runs in the loading screen's callback so the swap happens behind the
            // loading screen; the back delegate is replaced outright so Back returns straight to
            // EnableInUi.
            StartScreenUIManager.Instance.EnableLoadingScreen(true, null, 0.5f, 1f, () =>
            {
                DisableInUi();
                mainMenuHeading.gameObject.SetActive(false);
                SetBackButtonPressEvent(() => { EnableInUi(); }, true);
                equipmentPanel.EnableInUi();
            });
        }

        public void OnCrateButtonPressed()
        {
            Analytics.LogDashboardScreenItemClick("CrateButton");
            // Shrinks the crate panel's first child to zero in 0.1 s, then grows it back to full
            // size in 0.2 s, activating the crate panel when the second tween starts so it appears
            // while growing.
            LeanTween.scale(cratePanelScript.transform.GetChild(0).gameObject, Constants.vector3Zero, 0.1f)
                .setEase(LeanTweenType.easeInSine)
                .setOnComplete(() => { LeanTween.scale(cratePanelScript.transform.GetChild(0).gameObject, Constants.vector3One, 0.2f).setEase(LeanTweenType.easeOutSine).setOnStart(() => { cratePanelScript.gameObject.SetActive(true); }); });
        }

        public void OnLANMultiplayerButtonPressed()
        {
            // Goes ahead only when UpdateChecker reports no newer version; otherwise the press
            // does nothing here.
            if (!UpdateChecker.Instance.IsLatestVersionAvailable())
            {
                Analytics.LogDashboardScreenItemClick("LANButton");
                // The callback runs after the player prefab has loaded and the lobby scene load
                // has been requested, as LoadSceneAfterPlayerLoads orders it.
                LoadSceneForGamePlay("LobbyScene", () =>
                {
                    DisableInUi();
                    mainMenuHeading.gameObject.SetActive(false);
                    SetBackButtonPressEvent(() => { EnableInUi(); }, true);
                    // Plain assignment, so this replaces any earlier lobby callback; it swaps
                    // mainmenuPanels the other way round from EnableInUi and hides the background.
                    StartScreenUIManager.Instance.onLanLobbySceneLoaded = () =>
                    {
                        isInLanMultiPlayer = true;
                        UIManager.Instance.lan_CreateJoinPanel.EnableInUi();
                        mainmenuPanels[0].SetActive(true);
                        mainmenuPanels[1].SetActive(false);
                        background.gameObject.SetActive(false);
                        backgroundPartical.SetActive(false);
                    };
                });
            }
           
        }

        public void OnMultiplayerButtonPressed()
        {
            // Passes the default CloudRegionCode.none, so the saved region setting is used.
            OnMultiplayerButtonPressAction();
        }
        /// <summary>
        /// Checks run in order, newer version available and then network reachability, and each
        /// returns early; a regionCode of none means the saved setting.
        /// </summary>
        public void OnMultiplayerButtonPressAction(CloudRegionCode regionCode = CloudRegionCode.none)
        {
            if (UpdateChecker.Instance.IsLatestVersionAvailable())
                return;
            if (!InternetConnectionChecker.IsDeviceConnectedToNetwork())
            {
                StartGameUI.Instance.ShowInternetPopup(null, false, false,
                    "Make Sure You Are Connected To The Internet.");
                return;
            }

            // Both region labels are refreshed before any connection starts, so the panels show
            // the server that will be used.
            CheckRegionCodeInUI(regionCode, UIManager.Instance.online_CreateJoinPanel.regionCode);
            CheckRegionCodeInUI(regionCode, UIManager.Instance.online_JoinGamePanel.regionText);

            // Quick join goes ahead even without read permission; only the normal online path
            // needs MyFB's read permission.
            if (MyFB.Instance.HaveReadPermissions() || NetworkManager.Instance.IsQuickJoin)
            {
                Analytics.LogDashboardScreenItemClick("OnlineButton");


                // Quick join shows the loading screen numbered by GetTempLoadingScreenNo and then
                // advances the stored number. Example: a stored 7 shows screen 7 and stores 8.
                if (NetworkManager.Instance.IsQuickJoin)
                {
                    StartScreenUIManager.Instance.EnableLoadingScreen(true, null, 0.5f, 0.5f, null,
                        GetTempLoadingScreenNo());
                    SetTempLoadingScreenNo(GetTempLoadingScreenNo());
                }
                else
                {
                    StartScreenUIManager.Instance.EnableLoadingScreen(true, null, 0.5f, 0.5f);
                }

                // A connection is only started when Photon is not already connected;
                // checkPreOnlineStatus then marks that this call began it.
                if (!PhotonNetwork.connected)
                {

                    PhotonLauncher.Instance.Connect(regionCode);
                    checkPreOnlineStatus = true;
                }

                // Loads the player prefab after a short delay; CancelWith ties the coroutine to
                // this GameObject.
                Timing.RunCoroutine(LoadingOnlinePrefab().CancelWith(gameObject));
            }
            else if (!NetworkManager.Instance.IsQuickJoin)
            {
                // Without read permission and outside quick join, the loading screen's callback
                // runs MyFB's FbInit(true) instead of going online.
                StartScreenUIManager.Instance.EnableLoadingScreen(true, delegate() { MyFB.Instance.FbInit(true); }, 0.5f,
                    0.5f);
            }
        }

        public void CheckRegionCodeInUI(CloudRegionCode regionCode , Text _text)
        {
            // Reassigning regionCode only changes the local copy; the caller's value is untouched.
            regionCode = regionCode == CloudRegionCode.none ? DataManager.Instance.Gamedata.gameSettings.regionCode : regionCode;
            _text.text = "<color=white>SERVER </color> " + mainMenuHeading.settingsPanel.GetRegionName(regionCode);
            // Text turns green when the chosen region matches DataManager's automatic region and
            // red-orange otherwise; the components are divided by 255 because Color takes values
            // from 0 to 1.
            _text.color = regionCode == DataManager.Instance.GetAutomaticRegion() ? new Color(30f / 255f, 255f / 255f, 0f/ 255f ,255f / 255f) : new Color(255f / 255f, 58 / 255f, 0f / 255f, 255f / 255f);
        }

        public void OnQuickPlayButtonClicked()
        {
            if (InternetConnectionChecker.IsDeviceConnectedToNetwork())
            {
                Analytics.LogDashboardScreenItemClick("BattleButton");
                // The quick-join flag must be set before OnMultiplayerButtonPressed, which
                // branches on it for the loading screen and to skip the permission check.
                NetworkManager.Instance.IsQuickJoin = true;
                // Appended with +=, so the create/join panel's quick-play handler is added on top
                // of whatever QuickJoinButtonAction already holds.
                NetworkManager.Instance.QuickJoinButtonAction +=
                    UIManager.Instance.online_CreateJoinPanel.OnQuickPlayButtonClicked;
                OnMultiplayerButtonPressed();
            }
            else
            {
               
                StartGameUI.Instance.ShowInternetPopup(null, false, false, "Make Sure You Are Connected To The Internet.");
            }
        }

        /// <summary>
        /// Back is set to return to EnableInUi, and the create/join panel opens only for starts
        /// outside quick join.
        /// </summary>
        public void OnlineMultiplayerButtonFader()
        {
            SetBackButtonPressEvent(() => { EnableInUi(); }, true);
            if (!NetworkManager.Instance.IsQuickJoin)
            {
                UIManager.Instance.online_CreateJoinPanel.EnableInUi();
            }
        }

        public void OnBuyPropackButtonClicked()
        {
            Analytics.LogDashboardScreenItemClick("PropackBuyButton");
            IAPurchaser.Instance.BuyPropack();
        }

        public void OnFeedbackButtonClicked()
        {
            // Hands a fixed form address to the platform through Application.OpenURL; nothing in
            // the menu changes.
            Application.OpenURL("https://forms.example/feedback");
        }
        
        
        // Removes the flame thrower gun from the player's unlocked guns
        public void RemovedFlameThrowerGun()
        {
            // Equipped and previously equipped primary slots are moved to P26 before the gun is
            // removed, so neither slot is left naming a gun that is no longer unlocked. Awake
            // saves right after this runs.
            if (DataManager.Instance.Gamedata.Unlockgun.Contains("FlamerThrower"))
            {
                if (DataManager.Instance.Gamedata.equipedPrimaryGunName == "FlamerThrower")
                {
                    DataManager.Instance.Gamedata.equipedPrimaryGunName = "P26";
                }
                if (DataManager.Instance.Gamedata.preEquipedPrimaryGunName == "FlamerThrower")
                {
                    DataManager.Instance.Gamedata.preEquipedPrimaryGunName = "P26";
                }
                DataManager.Instance.Gamedata.Unlockgun.customList.Remove("FlamerThrower");
            }
        }

        /// <summary>
        /// Closes whichever of the gun-select and equipment panels is active, then shows the menu
        /// again.
        /// </summary>
        public void CongnitoResetGunSelectNEquipmentPanels()
        {
            if (gunSelectPanel.gameObject.activeInHierarchy)
                gunSelectPanel.DisableInUi();
            if (equipmentPanel.gameObject.activeInHierarchy)
                equipmentPanel.DisableInUi();
            EnableInUi();
        }

        #endregion

        #region Multiplayer Functions

        public void PlayerIsInGamePlayScene()
        {
            UIManager.Instance.lan_PlayerListPanel.DisableThisPanel();
        }

        public void isWonMission(bool isWinner)
        {
            // The scoreboard opens inside the fader callback, so it appears while the screen is
            // covered; only a win sets IsGameVictory and adds one to BannerEvents' victory count.
            ScreenFader.Instance.StartFadeInOut(0.5f, 0.5f, null, delegate
            {
                if (isWinner)
                {
                    DebugHelper.Log("----------------------Won Mission and Opening Victory panel--------------------");
                    scoreboardPanel.rewardPanel.IsGameVictory = true;
                    BannerEvents.Instance.bannerVictory++;
                    scoreboardPanel.gameObject.SetActive(true);
                }
                else
                {
                    DebugHelper.Log("-----------------------Lost Mission and Opening Victory panel---------------------");
                    scoreboardPanel.rewardPanel.IsGameVictory = false;
                    scoreboardPanel.gameObject.SetActive(true);
                }
            });
        }

        #endregion

        #region Panel Animation

        public void PanelScaleOne(GameObject PanelName)
        {
            // Scale is set to zero first so the tween always grows from nothing, even when the
            // panel was left at full size; the parent is activated when the tween starts.
            PanelName.transform.localScale = Constants.vector3Zero;
            LeanTween.scale(PanelName, Constants.vector3One, 0.2f).setEase(LeanTweenType.easeOutSine).setOnStart(() => { PanelName.transform.parent.gameObject.SetActive(true); });
        }

        #endregion

        #region Back Button Press

        public void ManageBackButton()
        {
      
            // Killing the previous handle first means repeated calls restart the two-second wait
            // rather than running several timers, so the back button reappears two seconds after
            // the last call.
            Timing.KillCoroutines(_backButtonManager); 
            _backButtonManager = Timing.RunCoroutine(EnableBackButtonAfterSeconds(2f));
           
        }

        /// <summary>
        /// Hides the back button at once, waits on the MEC timing clock, then shows it again.
        /// </summary>
        IEnumerator<float> EnableBackButtonAfterSeconds(float timeInSeconds)
        {
            EnableBackButton(false);
            yield return Timing.WaitForSeconds(timeInSeconds);
            EnableBackButton();
        }

        public void EnableBackButton(bool isEnable=true)
        {
            mainMenuHeading.Backbuttons.gameObject.SetActive(isEnable);
        }

        /// <summary>
        /// With clearAll the action replaces the delegate, and null empties it; otherwise it is
        /// chained with +=, and a multicast delegate runs its handlers in the order they were
        /// added. NewMedalImage ends up active either way.
        /// </summary>
        public void SetBackButtonPressEvent(System.Action action, bool clearAll = false)
        {
            mainMenuHeading.NewMedalImage.gameObject.SetActive(false);
            if (clearAll)
            {
                backButtonDelegate = action;
            }
            else
            {
                backButtonDelegate += action;
            }
            mainMenuHeading.NewMedalImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// useFader runs the back action inside a short fade; clearAll empties the delegate only
        /// after it has run, so anything a handler chains during the call is removed as well.
        /// </summary>
        public void BackButtonPressed(bool useFader=true,bool clearAll=false)
        {
            if (useFader)
            {
                ScreenFader.Instance.StartFadeInOut(0.1f, 0.5f, null,
                    () =>
                    {
                        if (backButtonDelegate != null)
                        {
                            backButtonDelegate();
                            if (clearAll)
                            {
                                ClearBackButtonDelegate();
                            }
                        }
                    }, null);
            }
            else
            {
                // Same as the faded branch, but the action runs at once.
                if (backButtonDelegate != null)
                {
                    backButtonDelegate();
                    if (clearAll)
                    {
                        ClearBackButtonDelegate();
                    }
                }
            }
        }
        private void ClearBackButtonDelegate()
        {
            backButtonDelegate = null;
        }
        /// <summary>
        /// A call written as BackButtonPressed() binds to this overload rather than the
        /// optional-parameter one, because C# prefers the candidate that needs no default
        /// arguments; it always fades and never clears the delegate.
        /// </summary>
        public void BackButtonPressed()
        {
            ScreenFader.Instance.StartFadeInOut(0.1f, 0.5f, null, () => { if (backButtonDelegate != null) backButtonDelegate(); }, null);
        }

        #endregion

        #region Background

        /// <summary>
        /// isEnable shows the menu side and hides the in-game UI, and false does the reverse.
        /// Background and particles change only with modifyBackground, and turning them off also
        /// drops the sprite.
        /// </summary>
        public void EnableMainUiObjects(bool isEnable, bool modifyOnlineScripts = true, bool modifyBackground = false, bool ignoreMovingMaze = false)
        {
            mainMenuHeading.gameObject.SetActive(isEnable);

            if (modifyBackground)
            {
                backgroundPartical.SetActive(isEnable);
                background.gameObject.SetActive(isEnable);
                if (!isEnable) background.sprite = null;
            }

            inGamePlayui.gameObject.SetActive(!isEnable);
            inGamePlayui.EnableFullGamePlayControls(!isEnable);

            // While the gun-select panel's trial screen flag is set, mainmenuPanels[1] is hidden
            // whatever isEnable is.
            if (gunSelectPanel.takeTrailScreenOn)
            {
                mainmenuPanels[1].SetActive(false);
            }

            // ignoreMovingMaze leaves mainmenuPanels[0] as it is, so the caller can set it itself.
            if (!ignoreMovingMaze) mainmenuPanels[0].SetActive(isEnable);

            // Returning to the menu closes the scoreboard and respawn panel so neither is left
            // over from a match.
            if (isEnable)
            {
                scoreboardPanel.gameObject.SetActive(false);
                inGamePlayui.respawningUiPanel.DisableInUi();
            }
        }

        /// <summary>
        /// Handler for TakeTrial's trialSceneLoaded: true switches to gameplay UI for the trial,
        /// false restores the gun-select screen.
        /// </summary>
        public void OnTrialSceneLoaded(bool loaded)
        {
            if (loaded)
            {
                inGamePlayui.gameObject.SetActive(true);
                gunSelectPanel.gameObject.SetActive(false);
                // EnableMainUiObjects(false) turns full gameplay controls on, and the next line
                // turns them off again, so the trial starts with the in-game UI visible but
                // without full controls.
                EnableMainUiObjects(false, true);
                inGamePlayui.EnableFullGamePlayControls(false);
            }
            else
            {
                inGamePlayui.gameObject.SetActive(false);
                MainMenuRecommendItem.Instance.RentSceneToGunSelect();
                gunSelectPanel.gameObject.SetActive(true);
                // Panel 1 is shown before EnableMainUiObjects, which hides it again if the
                // gun-select trial flag is still set; panel 0 is skipped there through
                // ignoreMovingMaze and hidden right after.
                mainmenuPanels[1].SetActive(true);
                EnableMainUiObjects(true, true, false, true);
                mainmenuPanels[0].SetActive(false);
                // The loading screen is removed half a second later.
                Timing.RunCoroutine(DisableLoadingPanel(.5f));
            }
        }
        #endregion

        #region PropackPurchase

        public void InAppItemPurchased()
        {
            // Unity's object truth test, so a destroyed or unassigned panel is skipped.
            if (inAppPurchaseUiPanel)
            {
                inAppPurchaseUiPanel.gameObject.SetActive(false);
            }
        }

        public void OnPropackPurchased()
        {
            // Closes the purchase panel before the Pro-Pack timer records the purchase.
            InAppItemPurchased();
            propackTimer.ProPackPurchased();
        }
        #endregion

        #region timers

        /// <summary>
        /// MEC coroutine: waits the given seconds, then fades the loading screen out.
        /// </summary>
        public IEnumerator<float> DisableLoadingPanel(float seconds)
        {
            yield return Timing.WaitForSeconds(seconds);
            StartScreenUIManager.Instance.EnableLoadingScreen(false, null, 0.5f, 0.5f);
        }

        #endregion

        #region EquipmentChanage

        /// <summary>
        /// The weapon's category picks the slot, primary or secondary, each with its flash
        /// animation. A gun in neither category changes no slot, but the images are still reloaded
        /// and the data saved.
        /// </summary>
        public void EquipGunChange(string gunName)
        {
            if (WeaponUpgradeDataHolder.Instance.GetCategoryOfWeapon(gunName) == WeaponCategory.Primary)//PRIMARY
            {
                primaryAnim.StartAnimation();
                DataManager.Instance.Gamedata.equipedPrimaryGunName = gunName;

            }
            else if (WeaponUpgradeDataHolder.Instance.GetCategoryOfWeapon(gunName) == WeaponCategory.Secondary)//SECONDERY
            {
                secondaryAnim.StartAnimation();
                DataManager.Instance.Gamedata.equipedSecondaryGunName = gunName;
            }


            // Current sprites are unloaded before SetDefualtValues loads the new ones, so the old
            // gun images are released.
            UnloadResourceImages(new Image[] { PrimaryGun, SecondaryGun });
            SetDefualtValues();

            DataManager.Instance.SaveGameData();
        }

        #endregion

        #region background

        /// <summary>
        /// Each case clears the renderer, removes the other two backgrounds from SpriteManager and
        /// loads the chosen one, so only one of the three stays loaded. Numbers other than 0, 1 and
        /// 2 change nothing.
        /// </summary>
        public void BackgroundManager(int number)
        {
            switch (number)
            {
                case 0:
                    background.sprite = null;
                    SpriteManager.Instance.RemoveSprite("BG/GunSelectBG");
                    SpriteManager.Instance.RemoveSprite("BG/EquipmentsBG");
                    background.sprite = SpriteManager.Instance.LoadSpriteAtPath("BG/MainMenuBG");
                    break;
                case 1:
                    background.sprite = null;
                    SpriteManager.Instance.RemoveSprite("BG/GunSelectBG");
                    SpriteManager.Instance.RemoveSprite("BG/MainMenuBG");
                    background.sprite = SpriteManager.Instance.LoadSpriteAtPath("BG/EquipmentsBG");
                    break;
                case 2:
                    background.sprite = null;
                    SpriteManager.Instance.RemoveSprite("BG/EquipmentsBG");
                    SpriteManager.Instance.RemoveSprite("BG/MainMenuBG");
                    background.sprite = SpriteManager.Instance.LoadSpriteAtPath("BG/GunSelectBG");
                    break;
            }
        }
        #endregion

        #region other functions

        /// <summary>
        /// Rounds levelNo / 8 up, with a minimum of 1. Examples: levels 0 to 8 give Medal1, 9 gives
        /// Medal2 (9 / 8 is 1 and the remainder 1 adds one), 16 gives Medal2 and 17 gives Medal3.
        /// </summary>
        public string GetMedalAtlasName(int levelNo)
        {
            string stringMedal = "Medal";
            int medalNo = levelNo / 8;
            if (medalNo == 0)
            {
                stringMedal += "1";
            }
            else
            {
                if (levelNo % 8 > 0)
                    medalNo = medalNo + 1;
                stringMedal += medalNo.ToString();
            }
            return stringMedal;
        }



        public void LoadSprite(Image img, string path)
        {
            SpriteManager.Instance.AssignSpriteFromPath(img, path);
        }

        /// <summary>
        /// Null images are skipped; otherwise SpriteManager releases the image's sprite.
        /// </summary>
        public void UnloadResourceImage(Image image)
        {
            if (image != null)
                SpriteManager.Instance.UnloadImageSprite(image);
        }

        /// <summary>
        /// Same as UnloadResourceImage for each entry; null entries are skipped, but the array
        /// itself must not be null.
        /// </summary>
        public void UnloadResourceImages(Image[] images)
        {
            for (int i = 0; i < images.Length; i++)
            {
                if (images[i] != null)
                {
                    SpriteManager.Instance.UnloadImageSprite(images[i]);
                }
            }
        }

        /// <summary>
        /// Stretches the background to fill the orthographic camera on mainmenuPanels[1]; width and
        /// height are scaled separately, so the sprite's aspect ratio is not kept.
        /// </summary>
        private void ResizeSpriteToScreen()
        {
            if (background == null)
                return;

            // Scale goes back to one first, so when mainmenuPanels[1] has no Camera the background
            // stays at its natural size.
            background.transform.localScale = Constants.vector3One;

            var width = background.sprite.bounds.size.x;
            var height = background.sprite.bounds.size.y;

            var camera = mainmenuPanels[1].GetComponent<Camera>();
            if (camera != null)
            {
                // Example: orthographicSize 5 gives a view 10 units high; on a 1920 by 1080 screen
                // it is 10 / 1080 * 1920, about 17.78, wide, so a 20 by 10 sprite gets scale
                // (0.889, 1, 0).
                var worldScreenHeight = camera.orthographicSize * 2f;
                var worldScreenWidth = worldScreenHeight/Screen.height*Screen.width;            
                var widthScale = worldScreenWidth / width;
                var heightScale = worldScreenHeight / height;
                background.transform.localScale = new Vector3(widthScale, heightScale, 0);
            }

        }

        /// <summary>
        /// Reads the next loading screen number, defaulting to 7 when unset; any stored value above
        /// 12 is read as 8.
        /// </summary>
        public int GetTempLoadingScreenNo()
        {
            int val = PlayerPrefs.GetInt("TempLoadingScreen", 7);
            if (val > 12)
                val = 8;
            return val;
        }

        /// <summary>
        /// Stores the number after _No, wrapping to 8 after 12. Example: 7 stores 8 and 12 stores
        /// 8, since 13 wraps, so after the first call the numbers cycle through 8 to 12.
        /// </summary>
        public void SetTempLoadingScreenNo(int _No)
        {
            _No = _No + 1;
            if (_No > 12)
                _No = 8;
            PlayerPrefs.SetInt("TempLoadingScreen", _No);
        }

        public void TutorialCompleted()
        {
            // Subscribes MainSceneLoaded to SceneManager.sceneLoaded; the handler stays subscribed
            // through other scene loads and removes itself only when the Mainmenu scene loads.
            SceneManager.sceneLoaded += MainSceneLoaded;
        }

        private void MainSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // Only the Mainmenu scene hides the loading screen and unsubscribes; any other scene
            // is ignored and the handler keeps waiting.
            if (scene.name == "Mainmenu")
            {
                StartScreenUIManager.Instance.DisableLodingScreen(1f);
                SceneManager.sceneLoaded -= MainSceneLoaded;
            }
        }

        #region TRáHIMAM

        /// <summary>
        /// Closes gameplay, gun-select, equipment, settings, scoreboard and every online and LAN
        /// lobby panel, then reopens the menu and its heading.
        /// </summary>
        public void TrahimamProcess()
        {
            mainMenuHeading.gameObject.SetActive(false);
            inGameRespawn.gameObject.SetActive(false);
            inGamePlayui.gameObject.SetActive(false);
            gunSelectPanel.DisableInUi();
            equipmentPanel.DisableInUi();
            gunSelectPanel.gameObject.SetActive(false);
            equipmentPanel.gameObject.SetActive(false);
            UIManager.Instance.online_CreateJoinPanel.gameObject.SetActive(false);
            UIManager.Instance.online_JoinGamePanel.gameObject.SetActive(false);
            UIManager.Instance.online_ModeSelectPanel.gameObject.SetActive(false);
            UIManager.Instance.online_GameDataSetPanel.gameObject.SetActive(false);
            UIManager.Instance.online_InviteFriendListPanel.gameObject.SetActive(false);
            UIManager.Instance.online_playerListPanel.gameObject.SetActive(false);
            UIManager.Instance.online_JoinPopupPanel.gameObject.SetActive(false);
            UIManager.Instance.online_TeamSelectionPanel.gameObject.SetActive(false);
            UIManager.Instance.lan_CreateJoinPanel.gameObject.SetActive(false);
            UIManager.Instance.lan_JoinGamePanel.gameObject.SetActive(false);
            UIManager.Instance.lan_ModeSelectPanel.gameObject.SetActive(false);
            UIManager.Instance.lan_GameDataSetPanel.gameObject.SetActive(false);
            // The two player-list panels are closed through their own methods rather than
            // SetActive.
            UIManager.Instance.lan_PlayerListPanel.DisableThisPanel();
            UIManager.Instance.online_playerListPanel.ForGameEndProcess();
            scoreboardPanel.gameObject.SetActive(false);
            mainMenuHeading.settingsPanel.gameObject.SetActive(false);
            EnableInUi();
            mainMenuHeading.gameObject.SetActive(true);
        }

        public void Trahimam()
        {
            // Runs TrahimamProcess inside a fader callback so the panels change while the screen
            // is covered.
            ScreenFader.Instance.StartFadeInOut(0.5f, 1f, null, delegate { TrahimamProcess(); });
        }

        #endregion

        #region WEAPON FUNCTION FOR UPGRADE POPUP

        /// <summary>
        /// Live ammo is raised only when an upgrader with that GameObject name exists; the saved
        /// count always is. A weapon with no saved entry starts from its default ammo plus count,
        /// e.g. default 3 and count 10 gives 13. The data is saved before listeners are notified.
        /// </summary>
        public void OnWeaponAmmoPurchased(string weaponName, int count = 1)
        {
            if (weaponUpgraderDictionary.ContainsKey(weaponName))
            {
                weaponUpgraderDictionary[weaponName].ammo += count;
            }
            if (DataManager.Instance.Gamedata.ammoCount.Contains(weaponName))
                DataManager.Instance.Gamedata.ammoCount[weaponName] += count;
            else
                DataManager.Instance.Gamedata.ammoCount.Add(weaponName,
                    WeaponUpgradeDataHolder.Instance.GetWeaponUpgradeDataOf(weaponName).ammoParameters.defaultAmmo +
                    count);
            DataManager.Instance.SaveGameData();
            if (weaponAmmoPurchased != null)
                weaponAmmoPurchased(weaponName, count);
        }

        /// <summary>
        /// Both limits and their applicable limits are set to UpdateChecker's MaxGrenade and
        /// MaxRemoter, discarding whatever a round had reduced them to.
        /// </summary>
        public void FetchRemoteValues()
        {
            fragGrenadeUsageLimit = UpdateChecker.Instance.MaxGrenade;
            fragGrenadeApplicableUsageLimit = fragGrenadeUsageLimit;

            remoterUsageLimit = UpdateChecker.Instance.MaxRemoter;
            remoterApplicableUsageLimit = remoterUsageLimit;

            DebugHelper.Log("REmote values changed : " + fragGrenadeUsageLimit);
        }

        /// <summary>
        /// Computes what is left for the next round as the total limit minus total uses, capped by
        /// current ammo. Example: grenade limit 5, 2 used in total and 1 grenade owned gives 3,
        /// then the ammo cap makes it 1. Only the per-round counts are zeroed; totals carry over.
        /// </summary>
        public void ResetApplicableUsageLimits()
        {
            // The pulse pistol is not capped by ammo here.
            ppApplicableUsageLimit = ppUsageLimit - ppTotalUsageCount;
            fragGrenadeApplicableUsageLimit = fragGrenadeUsageLimit - fragGrenadeTotalUsageCount;
            if (fragGrenadeApplicableUsageLimit > weaponUpgrader[0].ammo)
                fragGrenadeApplicableUsageLimit = weaponUpgrader[0].ammo;
            remoterApplicableUsageLimit = remoterUsageLimit - remoterTotalUsageCount;
            if (remoterApplicableUsageLimit > weaponUpgrader[1].ammo)
                remoterApplicableUsageLimit = weaponUpgrader[1].ammo;

            ppUsageCount = 0;
            fragGrenadeUsageCount = 0;
            remoterUsageCount = 0;
        }

        /// <summary>
        /// Zeroes per-round and total counts, then recomputes, so each applicable limit becomes the
        /// full limit capped by ammo.
        /// </summary>
        public void ResetUsageLimits()
        {
            ppUsageCount = 0;
            fragGrenadeUsageCount = 0;
            remoterUsageCount = 0;
            ppTotalUsageCount = 0;
            fragGrenadeTotalUsageCount = 0;
            remoterTotalUsageCount = 0;
            ResetApplicableUsageLimits();
        }

        /// <summary>
        /// Called once per use of a throwable or the pulse pistol; names that match no case only
        /// trigger the save at the end.
        /// </summary>
        public void OnNonLauncherWeaponFired(string weaponName)
        {
            switch (weaponName)
            {
                case "PulsePistol":
                    // The pulse pistol has no ammo check; each shot counts and the label shows the
                    // total limit minus total shots.
                    ppUsageCount++;
                    ppTotalUsageCount++;
                    inGamePlayui.pulsepistolText.text = (ppUsageLimit - ppTotalUsageCount).ToString();

                    // Once this round's shots reach the applicable limit, the label's parent is
                    // hidden and the in-game explosive counter and gun status are updated.
                    if (ppUsageCount >= ppApplicableUsageLimit)
                    {
                        inGamePlayui.pulsepistolText.transform.parent.gameObject.SetActive(false);
                        inGamePlayui.AmmoExplosiveCounter += 1;
                        inGamePlayui.gunStatus.GunStatusClicked();
                    }
                    break;
                case "FragGrenade":
                    Analytics.LogInGameItemClick("Grenade");
                    // With no grenade left nothing changes apart from the analytics log and the
                    // save.
                    if (weaponUpgrader[0].ammo > 0)
                    {
                        weaponUpgrader[0].ammo = weaponUpgrader[0].ammo - 1;
                        fragGrenadeUsageCount++;
                        fragGrenadeTotalUsageCount++;
                        // Expects the saved ammoCount to already hold an entry for FragGrenade.
                        DataManager.Instance.Gamedata.ammoCount[weaponName] -= 1;
                        // The label shows the smaller of remaining total allowance and ammo.
                        // Example: limit 5 with 2 thrown in total leaves 3, so 7 grenades show 3
                        // and 2 grenades show 2.
                        if (weaponUpgrader[0].ammo >= fragGrenadeUsageLimit - fragGrenadeTotalUsageCount)
                        {
                            inGamePlayui.fragGranadeText.text = (fragGrenadeUsageLimit - fragGrenadeTotalUsageCount).ToString();
                        }
                        else
                            inGamePlayui.fragGranadeText.text = weaponUpgrader[0].ammo.ToString();

                        // Hidden when out of grenades or when this round's throws reach the
                        // applicable limit.
                        if (weaponUpgrader[0].ammo <= 0 || fragGrenadeUsageCount >= fragGrenadeApplicableUsageLimit)
                            inGamePlayui.fragGranadeText.transform.parent.gameObject.SetActive(false);

                    }
                    break;
                case "RemoteC4":
                    Analytics.LogInGameItemClick("Remoter");
                    if (weaponUpgrader[1].ammo > 0)
                    {
                        weaponUpgrader[1].ammo = weaponUpgrader[1].ammo - 1;
                        remoterUsageCount++;
                        remoterTotalUsageCount++;
                        DataManager.Instance.Gamedata.ammoCount[weaponName] -= 1;
                        // Same counting and label rule as the grenade, using weaponUpgrader[1];
                        // hiding is left to HideRemoter.
                        if (weaponUpgrader[1].ammo >= remoterUsageLimit - remoterTotalUsageCount)
                            inGamePlayui.remoterText.text = (remoterUsageLimit - remoterTotalUsageCount).ToString();
                        else
                            inGamePlayui.remoterText.text = weaponUpgrader[1].ammo.ToString();
                    }
                    break;
            }

            // Saves after every call, including names that match no case.
            DataManager.Instance.SaveGameData();
        }

        /// <summary>
        /// Hides the remoter control and adds one to the explosive counter when remote C4 ammo is
        /// gone or this round's uses reach the applicable limit; each qualifying call adds one
        /// again.
        /// </summary>
        public void HideRemoter()
        {
            if (weaponUpgrader[1].ammo <= 0 || remoterUsageCount >= remoterApplicableUsageLimit)
            {
                inGamePlayui.AmmoExplosiveCounter += 1;
                inGamePlayui.remoterText.transform.parent.gameObject.SetActive(false);
            }
        }

        #endregion

        #region Daily Bonus

        /// <summary>
        /// Hands dailyGiftController a callback that grants the reward for the day index it passes,
        /// here days 0 to 19; other indices grant nothing but still hide the panel and save. Cash,
        /// gold and boosts are mostly granted inside the popup's OK callback, while med-kits, ammo,
        /// free upgrades and rented guns are granted before the popup opens.
        /// </summary>
        private void DB20Days()
        {
            dailyGiftController.Start(delegate(int day)
            {
                switch (day)
                {
                    // Day 0 uses the first-day panel: OK adds 400 cash and 40 gold, and the rest
                    // chains off the gold animation's afterAnimation, so MK18 is unlocked and
                    // equipped only after that animation ends.
                    case 0:
                        firstDayBonus.gameObject.SetActive(true);

                        firstDayBonus.okButtonClick = delegate
                        {
                            cashAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Cash += 400;
                            goldAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Gold += 40;
                            goldAnim.afterAnimation = delegate
                            {
                                // With Pro-Pack already bought MK18 follows straight away;
                                // otherwise the Pro-Pack animation plays first, 60 is added to the
                                // Pro-Pack timer, and MK18 is handled in that animation's
                                // afterAnimation.
                                if (DataManager.Instance.Gamedata.playerProfile.hasPropackPurchased)
                                {
                                    primaryAnim.StartAnimation();
                                    if (!DataManager.Instance.Gamedata.Unlockgun.Contains("MK18"))
                                    {
                                        DataManager.Instance.Gamedata.Unlockgun.Add("MK18");
                                    }
                                    DataManager.Instance.SaveGameData();
                                    EquipGunChange("MK18");
                                    popupSequencers.OpenPopupInSequence();
                                }
                                else
                                {
                                    // afterAnimation is set before StartAnimation so the callback
                                    // is in place when the animation runs.
                                    propackAnim.afterAnimation = delegate
                                    {
                                        primaryAnim.StartAnimation();
                                        if (!DataManager.Instance.Gamedata.Unlockgun.Contains("MK18"))
                                        {
                                            DataManager.Instance.Gamedata.Unlockgun.Add("MK18");
                                        }
                                        EquipGunChange("MK18");
                                        DataManager.Instance.SaveGameData();
                                        popupSequencers.OpenPopupInSequence();
                                    };
                                    propackAnim.StartAnimation();
                                    dailybonusPropack = true;
                                    propackTimer.PropackTimeADD(60);
                                }
                               
                            };
                        };
                        break;
                    // Rents AKM for 60 minutes through GiftGuns; the popup's equip callback
                    // continues the popup queue.
                    case 1:
                        bannerEventPopup.methodAfterEquip = delegate { popupSequencers.OpenPopupInSequence(); };
                        bannerEventPopup.SetPopupForPayBuyEquipButton("You got AKM on Rent for 1 Hour.", "AKM", true, true,
                            true, false, false, "GunImage/");
                        GiftGuns("AKM", 1 * 60, false);
                        bannerEventPopup.OpenPopup();
                        break;
                    // Cash and gold are added on OK, and instead of continuing the queue the news
                    // feed's third-day bonus is invoked 0.3 s later.
                    case 2:
                        popupPanel1.SetAtlasPopupValue("You received 500 Cash & 50 Gold.", "Popup/CashGold", true,
                            true, false, true, "OK");
                        popupPanel1.methodAfterOk = delegate
                        {
                            cashAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Cash += 500;
                            goldAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Gold += 50;
                            MonoBehaviourExtension.InvokeAction(this, newsFeedUiPanel.ThirdDayDailyBonus, 0.3f);
                        };
                        popupPanel1.OpenPopup();
                        break;
                    case 3:
                        // Pro-Pack owners get 5 med-kits at once; others get 30 added to the
                        // Pro-Pack timer when they press OK.
                        if (DataManager.Instance.Gamedata.playerProfile.hasPropackPurchased)
                        {
                            popupPanel1.methodAfterOk = delegate { popupSequencers.OpenPopupInSequence(); };
                            popupPanel1.SetAtlasPopupValue("Congratulations, You received 5 Med-kits.", "Popup/MedKit",
                                true,
                                true, false, true, "Collect");
                            DataManager.Instance.Gamedata.MedKit += 5;
                            popupPanel1.OpenPopup();
                        }
                        else
                        {
                            popupPanel1.SetAtlasPopupValue("Congratulations, You received Pro-Pack for 30 Minutes.",
                                "Popup/Propack", true,
                                true, false, true, "Activate Now");
                            popupPanel1.methodAfterOk = delegate
                            {
                                propackAnim.StartAnimation();
                                dailybonusPropack = true;
                                propackTimer.PropackTimeADD(30);
                                popupSequencers.OpenPopupInSequence();
                            };
                            popupPanel1.OpenPopup();
                        }

                        break;
                    // One free upgrade is added before the popup opens; OK calls the news feed's
                    // fifth-day bonus after 0.3 s instead of the popup queue.
                    case 4:
                        popupPanel1.methodAfterOk = delegate
                        {
                            MonoBehaviourExtension.InvokeAction(this, newsFeedUiPanel.FifthDayDailyBonus, 0.3f);
                        };
                        popupPanel1.SetAtlasPopupValue("Congratulations, You received a FREE weapon upgrade.",
                            "Popup/GunUpgrade", true, true, false, true,
                            "Upgrade Now");
                        DataManager.Instance.Gamedata.FreeGunUpgrade += 1;
                        popupPanel1.OpenPopup();
                        break;
                    case 5:
                        popupPanel1.methodAfterOk = delegate { popupSequencers.OpenPopupInSequence(); };
                        popupPanel1.SetAtlasPopupValue("You received 10 Grenades.", "Popup/Grenade", true, true,
                            false, true, "Collect");
                        // Goes through OnWeaponAmmoPurchased so live ammo, saved ammo and
                        // listeners all see the 10 grenades.
                        OnWeaponAmmoPurchased("FragGrenade", 10);
                        popupPanel1.OpenPopup();
                        break;
                    case 6:
                        // Asks for an item recommended for the next level; an empty or null answer
                        // falls back to the special gun list.
                        string gunName = MainMenuRecommendItem.Instance.SetRecommendedItem(
                                             DataManager.Instance.Gamedata.Level + 1, null, true);
                        if (string.IsNullOrEmpty(gunName))
                            gunName = DataManager.Instance.specialGunName[UnityEngine.Random.Range(0, 2)];
                        bannerEventPopup.methodAfterEquip = delegate { popupSequencers.OpenPopupInSequence(); };
                        bannerEventPopup.SetPopupForPayBuyEquipButton("You got " + gunName + " on Rent for 1 Hour.",
                            gunName, true, true, true, false, false,
                            "GunImage/");
                        GiftGuns(gunName, 1 * 60, false);
                        // The recommend item is hidden while the popup opens and reactivated right
                        // after, which runs Unity's OnDisable and OnEnable on its components.
                        mainmenuRecommendItem.gameObject.SetActive(false);

                        bannerEventPopup.OpenPopup();
                        mainmenuRecommendItem.gameObject.SetActive(true);
                        break;
                    case 7:
                        popupPanel1.methodAfterOk = delegate
                        {
                            xpAnim.StartAnimation();
                            // OK starts the XP bonus with 2 * 60, which is 120, and true as its
                            // second argument.
                            xpandBonusTimer.ActiveXPBonus(2 * 60, true);
                            popupSequencers.OpenPopupInSequence();
                        };
                        popupPanel1.SetAtlasPopupValue(
                            "Congratulations, You got 150% EXP Boost for 2 Hour.", "Popup/Exp",
                            true, true, false, true, "Activate Now");
                        popupPanel1.OpenPopup();
                        break;
                    case 8:
                        popupPanel1.methodAfterOk = delegate
                        {
                            cashAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Cash += 750;
                            goldAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Gold += 75;
                            popupSequencers.OpenPopupInSequence();
                        };
                        popupPanel1.SetAtlasPopupValue("You received 750 Cash & 75 Gold.", "Popup/CashGold",
                            true, true, false, true, "OK");
                        popupPanel1.OpenPopup();
                        break;
                    case 9:
                        popupPanel1.methodAfterOk = delegate { popupSequencers.OpenPopupInSequence(); };
                        popupPanel1.SetAtlasPopupValue("You received 5 Med-kits & 5 Remoter.", "Popup/MedkitRemoter",
                            true, true, false, true, "Collect");
                        // Remote C4 goes through OnWeaponAmmoPurchased; med-kits are added
                        // directly.
                        OnWeaponAmmoPurchased("RemoteC4", 5);
                        DataManager.Instance.Gamedata.MedKit += 5;
                        popupPanel1.OpenPopup();
                        break;
                    case 10:
                        string gunName2 = MainMenuRecommendItem.Instance.SetRecommendedItem(
                                              DataManager.Instance.Gamedata.Level + 1, null, true);
                        if (string.IsNullOrEmpty(gunName2))
                            gunName2 = DataManager.Instance.specialGunName[UnityEngine.Random.Range(0, 2)];
                        bannerEventPopup.methodAfterEquip = delegate { popupSequencers.OpenPopupInSequence(); };
                        bannerEventPopup.SetPopupForPayBuyEquipButton("You got " + gunName2 + " on Rent for 1 Hour.",
                            gunName2, true, true, true, false, false,
                            "GunImage/");
                        GiftGuns(gunName2, 1 * 60, false);
                        mainmenuRecommendItem.gameObject.SetActive(false);
                        bannerEventPopup.OpenPopup();
                        mainmenuRecommendItem.gameObject.SetActive(true);
                        break;
                    case 11:
                        popupPanel1.SetAtlasPopupValue("You received 1000 Cash & 100 Gold.", "Popup/CashGold",
                            true, true, false, true, "OK");
                        popupPanel1.methodAfterOk = delegate
                        {
                            cashAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Cash += 1000;
                            goldAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Gold += 100;
                            popupSequencers.OpenPopupInSequence();
                        };
                        popupPanel1.OpenPopup();
                        break;
                    case 12:
                        // Pro-Pack owners get 5 remote C4 at once; others get 30 added to the
                        // Pro-Pack timer on OK.
                        if (DataManager.Instance.Gamedata.playerProfile.hasPropackPurchased)
                        {
                            popupPanel1.methodAfterOk = delegate { popupSequencers.OpenPopupInSequence(); };
                            popupPanel1.SetAtlasPopupValue("Congratulations, You received 5 Remoter.", "Popup/Remoter",
                                true,
                                true, false, true,
                                "Collect");
                            OnWeaponAmmoPurchased("RemoteC4", 5);
                            popupPanel1.OpenPopup();
                        }
                        else
                        {
                            popupPanel1.SetAtlasPopupValue("Congratulations, You received Pro-Pack for 30 Minutes.",
                                "Popup/Propack", true,
                                true, false, true, "Activate Now");
                            popupPanel1.methodAfterOk = delegate
                            {
                                propackAnim.StartAnimation();
                                dailybonusPropack = true;
                                propackTimer.PropackTimeADD(30);
                                popupSequencers.OpenPopupInSequence();
                            };
                            popupPanel1.OpenPopup();
                        }

                        break;
                    case 13:
                        popupPanel1.methodAfterOk = delegate { popupSequencers.OpenPopupInSequence(); };
                        popupPanel1.SetAtlasPopupValue("Congratulations, You received 2 FREE weapon upgrade.",
                            "Popup/GunUpgrade", true, true, false,
                            true, "Upgrade Now");
                        DataManager.Instance.Gamedata.FreeGunUpgrade += 2;
                        popupPanel1.OpenPopup();
                        break;
                    case 14:
                        bannerEventPopup.methodAfterEquip = delegate { popupSequencers.OpenPopupInSequence(); };
                        bannerEventPopup.SetPopupForPayBuyEquipButton(
                            "You got Special Twin Barrel on Rent for 1 Day.", "SpecialTwinBarrel", true,
                            true,
                            true, false, false,
                            "GunImage/");
                        // 1 * 60 * 24 is 1440 minutes, one day of rental.
                        GiftGuns("SpecialTwinBarrel", 1 * 60 * 24, false);
                        bannerEventPopup.OpenPopup();
                        break;
                    case 15:
                        popupPanel1.SetAtlasPopupValue("Congratulations, You got 200% EXP Boost for 1 Day.",
                            "Popup/Exp", true, true, false, true, "Activate Now");
                        popupPanel1.methodAfterOk = delegate
                        {
                            xpAnim.StartAnimation();
                            // Unlike day 7, the XP bonus is started with false as its second
                            // argument.
                            xpandBonusTimer.ActiveXPBonus(1 * 60 * 24, false);
                            popupSequencers.OpenPopupInSequence();
                        };
                        popupPanel1.OpenPopup();
                        break;
                    case 16:
                        popupPanel1.SetAtlasPopupValue("You received 1500 Cash & 150 Gold.", "Popup/CashGold",
                            true, true, false, true,
                            "OK");
                        popupPanel1.methodAfterOk = delegate
                        {
                            cashAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Cash += 1500;
                            goldAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Gold += 150;
                            popupSequencers.OpenPopupInSequence();
                        };
                        popupPanel1.OpenPopup();
                        break;
                    case 17:
                        popupPanel1.methodAfterOk = delegate { popupSequencers.OpenPopupInSequence(); };
                        popupPanel1.SetAtlasPopupValue("You received 5 Med-kits, 5 Remoter & 5 Grenades.",
                            "Popup/RemoterGrenadeMedkit", true, true, false, true, "Collect");
                        // Two separate OnWeaponAmmoPurchased calls, each saving and notifying
                        // listeners.
                        OnWeaponAmmoPurchased("RemoteC4", 5);
                        OnWeaponAmmoPurchased("FragGrenade", 5);
                        DataManager.Instance.Gamedata.MedKit += 5;
                        popupPanel1.OpenPopup();
                        break;
                    case 18:
                        // Pro-Pack owners get a 60-minute rental of SpecialTsKIBS00SVU; others get
                        // 60 * 3, which is 180, added to the Pro-Pack timer on OK.
                        if (DataManager.Instance.Gamedata.playerProfile.hasPropackPurchased)
                        {
                            bannerEventPopup.methodAfterEquip = delegate { popupSequencers.OpenPopupInSequence(); };
                            bannerEventPopup.SetPopupForPayBuyEquipButton(
                                "You got Special TsKIB S00 SVU on Rent for 1 hour.", "SpecialTsKIBS00SVU", true,
                                true,
                                true, false, false, "GunImage/");
                            GiftGuns("SpecialTsKIBS00SVU", 1 * 60, false);
                            bannerEventPopup.OpenPopup();
                        }
                        else
                        {
                            popupPanel1.SetAtlasPopupValue("Congratulations, You received Pro-Pack for 3 Hours.",
                                "Popup/Propack", true,
                                true, false, true, "Activate Now");
                            popupPanel1.methodAfterOk = delegate
                            {
                                propackAnim.StartAnimation();
                                dailybonusPropack = true;
                                propackTimer.PropackTimeADD(60 * 3);
                                popupSequencers.OpenPopupInSequence();
                            };
                            popupPanel1.OpenPopup();
                        }

                        break;
                    case 19:
                        string gunName3 = MainMenuRecommendItem.Instance.SetRecommendedItem(
                                              DataManager.Instance.Gamedata.Level + 1, null, true);
                        if (string.IsNullOrEmpty(gunName3))
                            gunName3 = DataManager.Instance.specialGunName[UnityEngine.Random.Range(0, 2)];
                        bannerEventPopup.methodAfterEquip = delegate { popupSequencers.OpenPopupInSequence(); };
                        bannerEventPopup.SetPopupForPayBuyEquipButton("You got " + gunName3 + " on Rent for 1 Hour.",
                            gunName3, true, true, true, false, false,
                            "GunImage/");
                        // 1 * 60 * 3 is 180 minutes of rental.
                        GiftGuns(gunName3, 1 * 60 * 3, false);
                        mainmenuRecommendItem.gameObject.SetActive(false);
                        bannerEventPopup.OpenPopup();
                        mainmenuRecommendItem.gameObject.SetActive(true);
                        break;
                }

                // Runs after whichever case matched: the gift panel's parent is hidden and the
                // data saved.
                dailyGiftController.gameObject.transform.parent.gameObject.SetActive(false);
                DataManager.Instance.SaveGameData();
            }, 28, null);
        }


        /// <summary>
        /// Same pattern as DB20Days with a ten-day table, days 0 to 9, and every popup opened with
        /// OpenPopup(true). The panel hide and save follow the Start call instead of running inside
        /// the day callback.
        /// </summary>
        private void DB10Days()
        {
            dailyGiftController.Start(delegate(int day)
            {
                switch (day)
                {
                    case 0:

                        popupPanel1.methodAfterOk = delegate { popupSequencers.OpenPopupInSequence(); };
                        popupPanel1.SetAtlasPopupValue("You received 10 Med-kits.", "Popup/MedKit", true, true,
                            false, true, "Collect");
                        // Ten med-kits are added before the popup opens; OK only continues the
                        // queue.
                        DataManager.Instance.Gamedata.MedKit += 10;
                        popupPanel1.OpenPopup(true);
                        break;
                    case 1:
                        popupPanel1.SetAtlasPopupValue("You received 200 Cash & 20 Gold.", "Popup/CashGold", true,
                            true, false, true, "OK");
                        popupPanel1.methodAfterOk = delegate
                        {
                            cashAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Cash += 200;
                            goldAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Gold += 20;

                            popupSequencers.OpenPopupInSequence();
                        };
                        popupPanel1.OpenPopup(true);
                        break;
                    case 2:
                        popupPanel1.methodAfterOk = delegate { popupSequencers.OpenPopupInSequence(); };
                        popupPanel1.SetAtlasPopupValue("You received 5 Grenades.", "Popup/Grenade", true, true,
                            false, true, "Collect");
                        OnWeaponAmmoPurchased("FragGrenade", 5);
                        popupPanel1.OpenPopup(true);
                        break;
                    case 3:
                        bannerEventPopup.methodAfterEquip = delegate { popupSequencers.OpenPopupInSequence(); };
                        bannerEventPopup.SetPopupForPayBuyEquipButton("You got SpecialTwinBarrel on Rent for 1 Hour.",
                            "SpecialTwinBarrel", true, true, true,
                            false, false, "GunImage/");
                        // GiftGuns gets 1 * 60 * 24, which is 1440 minutes.
                        GiftGuns("SpecialTwinBarrel", 1 * 60 * 24, false);
                        bannerEventPopup.OpenPopup(true);
                        break;
                    case 4:
                        popupPanel1.SetAtlasPopupValue("You received 400 Cash & 40 Gold.", "Popup/CashGold", true,
                            true, false, true, "OK");
                        popupPanel1.methodAfterOk = delegate
                        {
                            cashAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Cash += 400;
                            goldAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Gold += 40;
                            popupSequencers.OpenPopupInSequence();
                        };
                        popupPanel1.OpenPopup(true);
                        break;
                    case 5:
                        popupPanel1.methodAfterOk = delegate { popupSequencers.OpenPopupInSequence(); };
                        popupPanel1.SetAtlasPopupValue("You received 5 Remoter.", "Popup/Remoter", true, true, false,
                            true, "Collect");
                        OnWeaponAmmoPurchased("RemoteC4", 10);
                        popupPanel1.OpenPopup(true);
                        break;
                    case 6:
                        popupPanel1.SetAtlasPopupValue("Congratulations, You got 150% EXP Boost for 1 day.",
                            "Popup/Exp", true, true, false, true, "Activate Now");
                        popupPanel1.methodAfterOk = delegate
                        {
                            xpAnim.StartAnimation();
                            xpandBonusTimer.ActiveXPBonus(1 * 60 * 24, true);
                            popupSequencers.OpenPopupInSequence();
                        };
                        popupPanel1.OpenPopup(true);
                        break;
                    case 7:
                        popupPanel1.SetAtlasPopupValue("You received 500 Cash & 50 Gold.", "Popup/CashGold", true,
                            true, false, true, "OK");
                        popupPanel1.methodAfterOk = delegate
                        {
                            cashAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Cash += 500;
                            goldAnim.StartAnimation();
                            DataManager.Instance.Gamedata.Gold += 50;
                            popupSequencers.OpenPopupInSequence();
                        };
                        popupPanel1.OpenPopup(true);
                        break;
                    case 8:
                        // Pro-Pack owners get 10 med-kits at once; others get 60 * 4, which is
                        // 240, added to the Pro-Pack timer on OK.
                        if (DataManager.Instance.Gamedata.playerProfile.hasPropackPurchased)
                        {
                            popupPanel1.methodAfterOk = delegate { popupSequencers.OpenPopupInSequence(); };
                            popupPanel1.SetAtlasPopupValue("Congratulations, You received 10 Med-Kits.",
                                "Popup/MedKit", true,
                                true, false, true,
                                "Collect");
                            DataManager.Instance.Gamedata.MedKit += 10;
                            popupPanel1.OpenPopup(true);
                        }
                        else
                        {
                            popupPanel1.SetAtlasPopupValue("Congratulations, You received Pro-Pack for 30 Minutes.",
                                "Popup/Propack", true,
                                true, false, true, "Activate Now");
                            popupPanel1.methodAfterOk = delegate
                            {
                                propackAnim.StartAnimation();
                                dailybonusPropack = true;
                                propackTimer.PropackTimeADD(60 * 4);
                                popupSequencers.OpenPopupInSequence();
                            };
                            popupPanel1.OpenPopup(true);
                        }

                        break;
                    case 9:
                        popupPanel1.methodAfterOk = delegate { popupSequencers.OpenPopupInSequence(); };
                        popupPanel1.SetAtlasPopupValue("Congratulations, You received a FREE weapon upgrade.",
                            "Popup/GunUpgrade", true, true, false,
                            true, "Upgrade Now");
                        DataManager.Instance.Gamedata.FreeGunUpgrade += 1;
                        popupPanel1.OpenPopup(true);
                        break;
                }

            }, 28, null);
            dailyGiftController.gameObject.transform.parent.gameObject.SetActive(false);
            DataManager.Instance.SaveGameData();
        }

        #endregion

        #region CRATE FUNCTION

        /// <summary>
        /// time is in minutes, and the rental expires that many minutes after the current UTC time.
        /// A gun that is already unlocked is swapped for a random rent gun (crate gifts) or special
        /// gun (other gifts), and the call repeats with the same time while one of those is still
        /// locked.
        /// </summary>
        public void GiftGuns(string gunName, float time, bool crateGiftGun = false)
        {
            // A gun not yet unlocked is added to both the unlocked and rent lists, and
            // TimerConnection gets its expiry; for example time 60 sets the expiry one hour after
            // UtcNow.
            if (!DataManager.Instance.Gamedata.Unlockgun.Contains(gunName))
            {
                DataManager.Instance.Gamedata.Unlockgun.Add(gunName);
                DataManager.Instance.Gamedata.RentgunsList.Add(gunName);
                // Crate gifts also fill the crate popup with the gun's display name, the minutes
                // and its sprite, e.g. "<name> for 60 minutes.".
                if (crateGiftGun)
                {
                    cratePanelScript.cratePopUp.SetSpriteMessage(
                        cratePanelScript.cratePopUp.FindGiftGunsName(gunName) + " for " + time +
                        " minutes.",
                        cratePanelScript.cratePopUp.FindGiftGunsSprite(gunName));
                }
          
                TimerConnection.Instance.UnlockItem(gunName, System.DateTime.UtcNow.AddMinutes(time));
            } else if (crateGiftGun && DataManager.Instance.rentGunName.Exists(gun => !DataManager.Instance.Gamedata.Unlockgun.Contains(gun)))
            {
                // The Exists check guarantees at least one locked candidate before picking; a
                // random pick may still land on an unlocked gun, and that call then picks again
                // the same way.
                GiftGuns(
                    DataManager.Instance.rentGunName[UnityEngine.Random.Range(0, DataManager.Instance.rentGunName.Count)], time,
                    true);
            }
            else if (!crateGiftGun && DataManager.Instance.specialGunName.Exists(gun => !DataManager.Instance.Gamedata.Unlockgun.Contains(gun)))
            {
                // Non-crate gifts pick from the special gun list with the same retry rule; when
                // every candidate is already unlocked nothing is granted.
                GiftGuns(
                    DataManager.Instance.specialGunName[UnityEngine.Random.Range(0, DataManager.Instance.specialGunName.Count)],
                    time);
            }
        }

        #endregion
        #endregion
        #region SCENE LOADING FOR GAMEPLAY

        /// <summary>
        /// Shows the loading screen with 0.1 s fades and, from its callback, waits for the player
        /// prefab before loading the scene and running actionAfterSceneLoad.
        /// </summary>
        public void LoadSceneForGamePlay(string sceneName, System.Action actionAfterSceneLoad = null)
        {
            StartScreenUIManager.Instance.EnableLoadingScreen(true, null, 0.1f, 0.1f, () =>
            {
                Timing.RunCoroutine(LoadSceneAfterPlayerLoads(sceneName, actionAfterSceneLoad));
            });
        }

        /// <summary>
        /// Requests the player prefab after 1.2 s and then polls playerPrefabLoaded, yielding twice
        /// per check; it loads no scene.
        /// </summary>
        private IEnumerator<float> LoadingOnlinePrefab()
        {
            yield return Timing.WaitForSeconds(1.2f);
                PrefabManager.Instance.LoadPlayerPrefab();
                while (!PrefabManager.Instance.playerPrefabLoaded)
                {
                    yield return 0f;
                    yield return 0f;
                }
        }
        /// <summary>
        /// Same prefab wait without the delay; the scene load is requested only once the prefab
        /// flag is true.
        /// </summary>
        private IEnumerator<float> LoadSceneAfterPlayerLoads(string sceneName, System.Action actionAfterSceneLoad = null)
        {
                PrefabManager.Instance.LoadPlayerPrefab();
                while (!PrefabManager.Instance.playerPrefabLoaded)
                {
                    yield return 0f;
                    yield return 0f;
                }
              Utility.LoadScene(sceneName);
              // actionAfterSceneLoad runs right after Utility.LoadScene returns, and may be null.
              actionAfterSceneLoad?.Invoke();
        }
        #endregion
    }
}
