/*
 * Runs the in-match respawn screen. It shows a top bar with cash, gold, level and player name,
 * lists of unlocked primary and secondary guns that can be bought with mission credits, medkit and
 * explosive purchases paid in cash, a scoreboard sorted by kill count, and the killer and weapon
 * of the last death. OnEnable fills these views, loads gun images over several frames and
 * subscribes to game-data changes so that cash and gold animate. OnDisable reverses each of those
 * steps and saves game data only if a cash purchase was made. Buying a gun takes two steps:
 * clicking a gun stores a pending action, and only the equip button runs it and spends the
 * credits.
 */
using System;
using System.Collections.Generic;
using MovementEffects;
using PathologicalGames;
using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;
using UnityEngine.UI;

namespace torrelio.ui.mazemilitia
{
    public class InGameRespawn : MonoBehaviour
    {
        #region public reference variables
        [Header("Texts")]
        public Text missionCreditValueText;
        public Text playerName;
        public Text levelNo;
        public Text cashText;
        public Text goldText;
        public Text popupGunName;
        public Text currencyValue;
        public Text minusAnimationText;
        public Text[] explosiveValuesText;
        public Text killerName;
        public Text victimName;
        public Text chatMessageLog;

        [Header("Buttons")]
        public Button primaryWeapons;
        public Button secondaryWeapons;
        public Button propackButton;
        public Button chatButton;

        [Header("Images")]
        public Image levelShield;
        public Image equipedImage;
        public Image killedByWeapon;
        public Slider levelSlider;

        [Header("Game Objects")]
        public GameObject buyPopup;
        public ScrollRect primaryWeaponObject;
        public ScrollRect secondaryWeaponObject;
        /// <summary>
        /// For InGame In-store purchase this will get call after the purchase is completed.
        /// </summary>
        public Action inGameGunPurchased;
        /// <summary>
        /// Pending gun purchase. GunBuyCommanMethod sets it, OnEquipButtonClicked runs it once and
        /// clears it, and cancel or disable discards it without spending anything.
        /// </summary>
        public Action methodAfterEquip;
        public ProPackTimer propacktimer;

        [Header("References")] public DeadInformationPanel deadInformationPanelRespawn;
        public ScoreboardPlayer scoreboardPlayerPrefab;
        public RectTransform containerTransform;
        #endregion

        #region private reference variables
        /// <summary>
        /// Names of the guns currently equipped from this screen. PrimaryWeaponByDefault seeds them
        /// from Gamedata, and a confirmed purchase replaces the one for its category.
        /// </summary>
        private string lastPrimaryGun;
        private string lastSecondaryGun;
        private string getGunName;
        /// <summary>
        /// Category of the most recently clicked gun. It is overwritten on every click, so the
        /// pending purchase keeps its own copy.
        /// </summary>
        private WeaponCategory catagory;
        private Atlas medalSpritesAtlas;
        /// <summary>
        /// Set by any cash purchase on this screen so that OnDisable saves game data once, not
        /// after every buy.
        /// </summary>
        private bool _isDataChanged;
        private List<PlayerManager> sortedPlayerList = new List<PlayerManager>();
        #endregion

        #region Override Method
        private void OnEnable()
        {
            EnableChatButton();
            chatMessageLog.gameObject.SetActive(false);
            _isDataChanged = false;
            InGameEvents.Instance.ResetAllValues();
            primaryWeaponObject.gameObject.SetActive(false);
            secondaryWeaponObject.gameObject.SetActive(false);
            // Gun images load in a coroutine while the rest of the setup continues. Both lists
            // stay hidden until PrimaryWeaponByDefault reveals the primary one.
            Timing.RunCoroutine(LoadGunImages());
            // The scoreboard is filled half a second later, not immediately.
            this.InvokeAction(FillContainer, .5f);
            TopbarValuesSet();
            ExplosiveValueSet();
            // Subscribed after the top bar is set, so later cash or gold changes animate from the
            // values just written.
            DataManager.Instance.Gamedata.propertyValueChanged += ValueChanged;
        }

        private void OnDisable()
        {
            // Unsubscribed first, so the save and clean-up below cannot trigger the cash and gold
            // tweens.
            DataManager.Instance.Gamedata.propertyValueChanged -= ValueChanged;
            if (_isDataChanged) {
                DataManager.Instance.SaveGameData(true);
            }
            // Hides the buy popup and drops any unconfirmed purchase, so no credits are spent for
            // a choice left open when the screen closed.
            OnCancelButtonClicked();
            Timing.RunCoroutine(UnloadGunImages());
            MainMenuManager.Instance.popupPanel1.OnNoButtonClicked();
            MainMenuManager.Instance.bannerEventPopup.OnNoButtonClicked();
            // Scoreboard rows are pooled, so they go back to the "inGame" pool and are not
            // destroyed; the last row goes first, as each despawned row leaves the container.
            for (var i = containerTransform.childCount - 1; i >= 0; i--) {
                PoolManager.Pools["inGame"].Despawn(containerTransform.GetChild(i));
            }
            // Releases the weapon sprite that DeadEntry loaded.
            MainMenuManager.Instance.UnloadResourceImage(killedByWeapon);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Minuses the mission coin animation.
        /// </summary>
        private void MinusMissonCoinAnimation(string value)
        {
            // Works on a clone, so the template text is never changed. The clone is placed under
            // the template's parent and is activated only when the tween starts.
            GameObject temp = Instantiate(minusAnimationText.gameObject, minusAnimationText.transform.parent.transform);
            temp.GetComponent<Text>().text = "-" + value;
            // Over one second the clone moves to local y -125 while its alpha fades to 0. It is
            // then destroyed, so each purchase leaves no object behind.
            LeanTween.moveLocalY(temp, -125, 1f).setOnStart(delegate
            {
                temp.SetActive(true);
                LeanTween.alpha(temp.GetComponent<RectTransform>(), 0, 1);
            }).setOnComplete(delegate
            {
                Destroy(temp);
            });
        }
        /// <summary>
        /// Sets the top bar values.
        /// </summary>
        private void TopbarValuesSet()
        {
            cashText.text = "" + DataManager.Instance.Gamedata.Cash;
            goldText.text = "" + DataManager.Instance.Gamedata.Gold;
            // The bar's maximum is the experience needed at the current level, taken from
            // LevelUpValues indexed by level.
            levelSlider.maxValue = DataManager.Instance.LevelUpValues[DataManager.Instance.Gamedata.Level];
            levelSlider.value = DataManager.Instance.Gamedata.Experience;
            // The medal atlas is chosen by level, and the sprite inside it is named by the level
            // number.
            medalSpritesAtlas = AtlasManager.Instance.LoadAtlasAtPath("GUI/Medal/" + MainMenuManager.Instance.GetMedalAtlasName(DataManager.Instance.Gamedata.Level));
            medalSpritesAtlas.AssignSprite(levelShield, "" + DataManager.Instance.Gamedata.Level);
            levelNo.text = "Level  " + DataManager.Instance.Gamedata.Level;
            SetTextInUI(DataManager.Instance.Gamedata.playerProfile.playerName);
        }
        /// <summary>
        /// Sets the text in UI.
        /// </summary>
        /// <param name="name">Name.</param>
        private void SetTextInUI(string name)
        {
            // Splitting with a null separator splits on whitespace. Only the first word is shown,
            // uppercased, so "alpha bravo" becomes "ALPHA".
            var splitName = name.Split((char[])null);
            playerName.text = splitName[0].ToUpper();
        }
        /// <summary>
        /// Eqiped the image set.
        /// </summary>
        /// <param name="button">Button.</param>
        private void EquipedImageSet(Button button)
        {
            // There is one equipped marker. Reparenting it to a button moves it off whichever
            // button held it before, and it sits 10 units above that button's centre.
            equipedImage.transform.SetParent(button.transform);
            equipedImage.transform.localPosition = new Vector3(0, 10, 0);
            equipedImage.transform.localScale = Vector3.one;
            equipedImage.gameObject.SetActive(true);
        }
        /// <summary>
        /// Sets the frist eqiped image.
        /// </summary>
        /// <param name="scrlRect">Scrl rect.</param>
        /// <param name="name">Name.</param>
        private void SetFristEquipedImage(ScrollRect scrlRect, string name)
        {
            // Matches children by GameObject name. If none matches, the marker stays where it was;
            // if several match, the last one keeps it.
            for (var i = 0; i < scrlRect.content.childCount; i++) {
                if (scrlRect.content.GetChild(i).gameObject.name == name) {
                    EquipedImageSet(scrlRect.content.GetChild(i).GetComponent<Button>());
                }
            }
        }
        /// <summary>
        /// Post amount changing.
        /// </summary>
        /// <param name="cash">Cash.</param>
        private void ChangeCashText(string cash)
        {
            AudioManager.Instance.PlaySFX("Gold & Cash");

            // Counts from the number currently displayed to the new value over one second, cast to
            // int on each update. For example, "100" going to 250 shows 100, …, 250. The displayed
            // text must therefore parse as an integer.
            LeanTween.value(cashText.gameObject, Convert.ToInt32(cashText.text), float.Parse(cash), 1f).setOnUpdate(delegate(float val) {
                cashText.text = ((int)val).ToString();
            });

        }

        private void ChangeGoldText(string gold)
        {
            AudioManager.Instance.PlaySFX("Gold & Cash");

            LeanTween.value(goldText.gameObject, Convert.ToInt32(goldText.text), float.Parse(gold), 1f).setOnUpdate(delegate(float val) {
                goldText.text = ((int)val).ToString();
            });

        }

        /// <summary>
        /// Enables the popup.
        /// </summary>
        /// <param name="btn">Gun button.</param>
        /// <param name="value">Price.</param>
        private void EnablePopup(Button btn, int value)
        {
            popupGunName.text = FindGunNameForPopup(btn.name);
            currencyValue.text = value.ToString();
            // The popup is reparented to the clicked gun button and placed 24 units below it, so
            // it follows that button.
            buyPopup.transform.parent = btn.transform;
            buyPopup.transform.localPosition = new Vector3(0, -24, 0);
            buyPopup.SetActive(true);
        }
        /// <summary>
        /// Finds the name of the gun for popup.
        /// </summary>
        /// <returns>The gun name for popup.</returns>
        /// <param name="gunname">Gunname.</param>
        public string FindGunNameForPopup(string gunname)
        {

            // The readable gun name is the text of child 1 of the gun-select panel button whose
            // name equals the given name.
            for (int i = 0; i < MainMenuManager.Instance.gunSelectPanel.gunsButtons.Length; i++) {
                if (gunname == MainMenuManager.Instance.gunSelectPanel.gunsButtons[i].name) {
                    getGunName = MainMenuManager.Instance.gunSelectPanel.gunsButtons[i].transform.GetChild(1).GetComponent<Text>().text;

                }
            }
            return getGunName;
        }
        /// <summary>
        /// Loads the gun images.
        /// </summary>
        /// <returns>The gun images.</returns>
        IEnumerator<float> LoadGunImages()
        {
            for (int i = 0; i < primaryWeaponObject.content.childCount; i++) {
                var gunObject = primaryWeaponObject.content.GetChild(i);
                // Only guns found in Gamedata.Unlockgun are shown and given a sprite; locked guns
                // are hidden.
                if (DataManager.Instance.Gamedata.Unlockgun.Contains(gunObject.name)) {
                    gunObject.gameObject.SetActive(true);
                    MainMenuManager.Instance.LoadSprite(gunObject.GetComponent<Image>(), "GunImage/" + gunObject.name);
                    // Yields once after each loaded sprite, spreading the image loads over several
                    // updates.
                    yield return 0f;

                } else {
                    gunObject.gameObject.SetActive(false);
                }
            }
            // Runs once the primary list is loaded, before the secondary loop, so the primary list
            // can be shown while secondary images are still loading.
            PrimaryWeaponByDefault();
            for (int j = 0; j < secondaryWeaponObject.content.childCount; j++) {
                var gunObject = secondaryWeaponObject.content.GetChild(j);
                if (DataManager.Instance.Gamedata.Unlockgun.Contains(gunObject.name)) {
                    gunObject.gameObject.SetActive(true);
                    MainMenuManager.Instance.LoadSprite(gunObject.GetComponent<Image>(), "GunImage/" + gunObject.name);
                    yield return 0f;
                } else {
                    gunObject.gameObject.SetActive(false);
                }
            }


        }
        /// <summary>
        /// Primary the weapon by default.
        /// </summary>
        private void PrimaryWeaponByDefault()
        {
            // Slides the secondary list down to -160 first. Only when that finishes does it show
            // the primary list, record the equipped guns and slide the primary list up to 70.
            LeanTween.moveLocalY(secondaryWeaponObject.gameObject, -160, .5f).setEase(LeanTweenType.easeOutQuad)
            .setOnComplete(
            delegate
            {
                // Disables the primary category button because its list is the one on show, and
                // leaves the secondary button clickable.
                WeaponCategoryImageChange(false, true);
                primaryWeaponObject.gameObject.SetActive(true);
                lastPrimaryGun = DataManager.Instance.Gamedata.equipedPrimaryGunName;
                lastSecondaryGun = DataManager.Instance.Gamedata.equipedSecondaryGunName;
                SetFristEquipedImage(primaryWeaponObject, lastPrimaryGun);
                LeanTween.moveLocalY(primaryWeaponObject.gameObject, 70, .5f).setEase(LeanTweenType.easeOutQuad);
                secondaryWeaponObject.gameObject.SetActive(false);
            });

        }

        /// <summary>
        /// Unloads the gun images.
        /// </summary>
        /// <returns>The gun images.</returns>
        IEnumerator<float> UnloadGunImages()
        {
            // Releases the sprite of every gun child, unlocked or not, one per update.
            for (int i = 0; i < primaryWeaponObject.content.childCount; i++) {
                var gunObject = primaryWeaponObject.content.GetChild(i);
                MainMenuManager.Instance.UnloadResourceImage(gunObject.GetComponent<Image>());
                yield return 0f;
            }
            for (int j = 0; j < secondaryWeaponObject.content.childCount; j++) {
                var gunObject = secondaryWeaponObject.content.GetChild(j);
                MainMenuManager.Instance.UnloadResourceImage(gunObject.GetComponent<Image>());
                yield return 0f;
            }
        }

        private void FillContainer()
        {
            if (GameManager.Instance != null) {
                // Uses the game manager's player list when there is one; otherwise it collects
                // every PlayerManager in the scene.
                sortedPlayerList = new List<PlayerManager>(GameManager.Instance.playerList.Values);
            } else {
                sortedPlayerList = Utility.GetListOfArray(FindObjectsOfType<PlayerManager>());
            }
            sortedPlayerList.Sort(new PlayerManagerOrderingClassOnKillCount());
            for (var i = 0; i < sortedPlayerList.Count; i++) {
                var nameWords = sortedPlayerList[i].playerId.PlayerName.Split((char[])null);
                // Rows come from the "inGame" pool, and OnDisable returns them there.
                Transform row = PoolManager.Pools["inGame"].Spawn(scoreboardPlayerPrefab.gameObject);
                row.SetParent(containerTransform);
                row.localScale = Constants.vector3One;
                var score = row.GetComponent<ScoreboardPlayer>();
                // Child 0 of the row is turned on only for the local player's row.
                score.transform.GetChild(0).gameObject.SetActive(sortedPlayerList[i].IsLocalPlayer());
                score.deathText.text = sortedPlayerList[i].playerMissionProgress.NoOfDeaths.ToString();
                score.killsText.text = sortedPlayerList[i].playerMissionProgress.NoOfKills.ToString();
                // Only the first word of the player name is shown, split on whitespace as
                // elsewhere.
                score.playerNameText.text = nameWords[0];
            }
        }

        public void EnableChatButton()
        {
            // Chat is offered only while connected, inside a room and with at least one other
            // player present.
            chatButton.gameObject.SetActive(PhotonNetwork.connected && PhotonNetwork.inRoom && PhotonNetwork.playerList.Length > 1);
        }
        #endregion

        #region public methods

        #region Manager Methods 

        /// <summary>
        /// Shows the killer, the victim and the weapon used.
        /// </summary>
        public void DeadEntry(string victim, string killer, string weaponUsed)
        {

            // An empty or null weapon leaves the previous killer, victim and weapon on screen.
            if (!string.IsNullOrEmpty(weaponUsed)) {
                var killerNameTemp = killer.Split((char[])null);
                var victimNameTemp = victim.Split((char[])null);
                killerName.text = killerNameTemp[0];
                victimName.text = victimNameTemp[0];
                // The weapon sprite path is "MaskGun/" plus the weapon name. OnDisable unloads it.
                MainMenuManager.Instance.LoadSprite(killedByWeapon, "MaskGun/" + weaponUsed);
            }

        }

        /// <summary>
        /// Values the changed.
        /// Used to update cash and gold from Datamanager.
        /// </summary>
        /// <param name="propertyname">Propertyname.</param>
        /// <param name="value">Value.</param>
        public void ValueChanged(string propertyname, object value)
        {
            // Only "cash" and "gold" are handled; every other property change is ignored.
            switch (propertyname) {
                case "cash":
                    ChangeCashText(value.ToString());
                    break;
                case "gold":
                    ChangeGoldText(value.ToString());
                    break;
            }

        }

        public void UpdateMissionCreditsText(int missionCredits)
        {
            missionCreditValueText.text = missionCredits.ToString();
        }
        #endregion

        #region UI Buttons Methods
        /// <summary>
        /// Enable the weapon perticular category.
        /// </summary>
        /// <param name="category">Category.</param>
        public void CategoryOpen(Button category)
        {
            // The clicked button must have the same GameObject name as the ScrollRect it opens. A
            // name matching neither list does nothing.
            if (primaryWeaponObject.name == category.name) {
                Analytics.LogRespawnScreenItemClick("PrimaryWeapons");
                SetFristEquipedImage(primaryWeaponObject, lastPrimaryGun);
                // The chosen list slides up to 70 and the other slides down to -160 over half a
                // second. The category button for the list on show is made non-interactable.
                LeanTween.moveLocalY(primaryWeaponObject.gameObject, 70, .5f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.moveLocalY(secondaryWeaponObject.gameObject, -160, .5f).setEase(LeanTweenType.easeOutQuad);
                WeaponCategoryImageChange(false, true);
                primaryWeaponObject.gameObject.SetActive(true);
                secondaryWeaponObject.gameObject.SetActive(false);
            } else if (secondaryWeaponObject.name == category.name) {
                Analytics.LogRespawnScreenItemClick("SecondaryWeapons");
                SetFristEquipedImage(secondaryWeaponObject, lastSecondaryGun);
                LeanTween.moveLocalY(secondaryWeaponObject.gameObject, 70, .5f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.moveLocalY(primaryWeaponObject.gameObject, -160, .5f).setEase(LeanTweenType.easeOutQuad);
                WeaponCategoryImageChange(true, false);
                secondaryWeaponObject.gameObject.SetActive(true);
                primaryWeaponObject.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Sets only the interactable state of the two category buttons; no image is changed here.
        /// </summary>
        public void WeaponCategoryImageChange(bool _primary, bool _secondary)
        {
            primaryWeapons.interactable = _primary;
            secondaryWeapons.interactable = _secondary;

        }


        /// <summary>
        /// Deactive the confirm button when purchase in progress
        /// </summary>
        /// <param name="canChange"></param>
        public void SwitchWeaponAbilityChanged(bool canChange)
        {
            _canSwitchWeapon = canChange;
        }

        public void OnInGameGunPurchased()
        {
            if (inGameGunPurchased != null) {
                inGameGunPurchased();
            }

        }

        /// <summary>
        /// When false, gun clicks still log analytics but open no purchase popup.
        /// </summary>
        public bool _canSwitchWeapon = true;
        /// <summary>
        /// Gun button
        /// </summary>
        /// <param name="gunButton"></param>
        public void OnGunBuyClick(Button gunButton)
        {
            // The category is stored in a field; the deferred equip action keeps its own copy for
            // when the choice is confirmed.
            if (_canSwitchWeapon) {
                catagory = WeaponUpgradeDataHolder.Instance.GetCategoryOfWeapon(gunButton.name);
                // The gun is compared with the last equipped gun of its own category, so one
                // primary and one secondary can be tracked separately.
                GunBuyCommanMethod(gunButton, catagory == WeaponCategory.Primary ? lastPrimaryGun : lastSecondaryGun);

            }
            Analytics.LogRespawnScreenItemClick("GunBuy"+gunButton.name);
        }

        /// <summary>
        /// Guns the buy comman method.
        /// </summary>
        /// <param name="gunButton">Gun button.</param>
        private void GunBuyCommanMethod(Button gunButton, string lastGun)
        {
            // Clicking the gun already equipped in that category does nothing.
            if (gunButton.name != lastGun) {
                var currency = InGameMissionWeaponDataHolder.Instance.GetWeaponMissionUpgradeValue(gunButton.name);
                // Credits are only checked here. They are deducted when the equip button runs the
                // stored action. For example, with 300 credits and a price of 250, the popup shows
                // 250 and confirming leaves 50 and floats "-250".
                if (CurrencyManager.Instance.MissionCredits >= currency) {
                    EnablePopup(gunButton, currency);
                    var gunCategory = catagory;
                    methodAfterEquip = () => {
                        // The lambda captures this button and price, so confirming always buys the
                        // gun shown in the popup even if other fields change meanwhile.
                        CurrencyManager.Instance.MissionCredits -= currency;
                        //GetData Of Weapon From Weapon DataHolder
                        var weaponUpgradeData = WeaponUpgradeDataHolder.Instance.GetWeaponUpgradeDataOf(gunButton.name);
                        OnInGameGunPurchased();
                        MainMenuManager.Instance.inGamePlayui.gunStatus.InGameWeaponPurchased(gunButton.name, weaponUpgradeData.weaponCategory);
                        EquipedImageSet(gunButton);
                        if (gunCategory == WeaponCategory.Primary) {
                            lastPrimaryGun = gunButton.name;
                        } else {
                            lastSecondaryGun = gunButton.name;
                        }
                        MinusMissonCoinAnimation(currency.ToString());
                    };

                } else {
                    MainMenuManager.Instance.popupPanel1.SetAtlasPopupValue("Sorry, You Don't Have Enough Mission Cash.", "Popup/MissonCoin", true, true);
                    MainMenuManager.Instance.popupPanel1.OpenPopup(false, true);
                }
            }
        }

        /// <summary>
        /// Raises the equip button clicked event.
        /// </summary>
        public void OnEquipButtonClicked()
        {
            // Clearing after the call ensures one confirmation spends credits at most once. The
            // popup is hidden even when nothing was pending.
            if(methodAfterEquip != null) {
                methodAfterEquip();
                methodAfterEquip = null;
            }
            buyPopup.SetActive(false);
        }
        /// <summary>
        /// Raises the cancel button clicked event.
        /// </summary>
        public void OnCancelButtonClicked()
        {
            buyPopup.SetActive(false);
            methodAfterEquip = null;
        }

        /// <summary>
        /// Explosivevalues the set.
        /// </summary>
        public void ExplosiveValueSet()
        {
            // Slot 0 shows medkits, and slot i+1 shows the ammo of weaponUpgrader[i], so the text
            // array needs one more entry than weaponUpgrader has.
            explosiveValuesText[0].text = "x " + DataManager.Instance.Gamedata.MedKit;
            for (int i = 0; i < MainMenuManager.Instance.weaponUpgrader.Count; i++) {
                explosiveValuesText[i + 1].text = "x " + MainMenuManager.Instance.weaponUpgrader[i].ammo;
            }
        }

        /// <summary>
        /// Frags the grenade increase.
        /// </summary>
        public void FragGrenadeIncrease()
        {
            Analytics.LogRespawnScreenItemClick("GrenadeBuy");
            string weapName = "FragGrenade";
            AmmoParameters ammoParameters = WeaponUpgradeDataHolder.Instance.GetWeaponUpgradeDataOf(weapName).ammoParameters;
            // Explosives are paid in cash, not mission credits. Price and amount per purchase come
            // from the weapon's ammo parameters.
            if (DataManager.Instance.Gamedata.Cash >= ammoParameters.ammoPrice) {
                DataManager.Instance.Gamedata.Cash -= ammoParameters.ammoPrice;
                _isDataChanged = true;
                MainMenuManager.Instance.OnWeaponAmmoPurchased(weapName, ammoParameters.ammoToPurchase);
                // Slot 1 is refreshed from weaponUpgrader[0], matching the layout used by
                // ExplosiveValueSet.
                explosiveValuesText[1].text = "x " + MainMenuManager.Instance.weaponUpgrader[0].ammo;
            } else {
                MainMenuManager.Instance.popupPanel1.SetAtlasPopupValue("Sorry, You Don't Have Enough Cash.", "Popup/MinCash", true, true);
                MainMenuManager.Instance.popupPanel1.OpenPopup(false, true);
            }
        }

        /// <summary>
        /// Remoters the increase.
        /// </summary>
        public void RemoterIncrease()
        {
            Analytics.LogRespawnScreenItemClick("RemoterC4Buy");
            string weapName = "RemoteC4";
            AmmoParameters ammoParameters = WeaponUpgradeDataHolder.Instance.GetWeaponUpgradeDataOf(weapName).ammoParameters;
            if (DataManager.Instance.Gamedata.Cash >= ammoParameters.ammoPrice) {
                DataManager.Instance.Gamedata.Cash -= ammoParameters.ammoPrice;
                _isDataChanged = true;
                MainMenuManager.Instance.OnWeaponAmmoPurchased(weapName, ammoParameters.ammoToPurchase);
                // Slot 2 is refreshed from weaponUpgrader[1].
                explosiveValuesText[2].text = "x " + MainMenuManager.Instance.weaponUpgrader[1].ammo;

            } else {
                MainMenuManager.Instance.popupPanel1.SetAtlasPopupValue("Sorry, You Don't Have Enough Cash.", "Popup/MinCash", true, true);
                MainMenuManager.Instance.popupPanel1.OpenPopup(false, true);
            }
        }

        /// <summary>
        /// Medis the increase.
        /// </summary>
        public void MediKitIncrease()
        {
            Analytics.LogRespawnScreenItemClick("MedkitBuy");
            // Medkits use DataManager's fixed medkitPrice and are added one at a time.
            if (DataManager.Instance.Gamedata.Cash >= DataManager.Instance.medkitPrice) {
                DataManager.Instance.Gamedata.Cash -= DataManager.Instance.medkitPrice;
                DataManager.Instance.Gamedata.MedKit++;
                explosiveValuesText[0].text = "x " + DataManager.Instance.Gamedata.MedKit;
                _isDataChanged=true;
            } else {
                MainMenuManager.Instance.popupPanel1.SetAtlasPopupValue("Sorry, You Don't Have Enough Cash.", "Popup/MinCash", true, true);
                MainMenuManager.Instance.popupPanel1.OpenPopup(false, true);
            }
        }
        #endregion

        #endregion
    }
}
