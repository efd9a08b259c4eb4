/*
 * Tests the in-match HUD against a booted host. Most tests quick-play into the match scene through
 * StartMatch, then call the respawn screen, kill feed, streak announcements, weapon status and
 * explosive counters directly. They move time forward with Engine.Run or Engine.Frame before
 * checking UI text, sprites and game data. Simulated players join and leave through PhotonServer,
 * and some tests boot again to read back what was saved. Many assertions sit just before and just
 * after a delay that the code under test waits on, so changing those times changes what is being
 * proved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ixnenor.MazeMilitia.Gameplaycode;
using torrelio.ui.mazemilitia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using DataManager = torrelio.ui.mazemilitia.DataManager;
using MatchGameManager = torrelio.ui.mazemilitia.GameManager;
using Object = UnityEngine.Object;

public class MatchHudTests : Fresh
{
    /// <summary>Boots, lets before change the save, then quick-plays into the match scene.</summary>
    MainMenuManager StartMatch(Action<GameData> before = null)
    {
        Host.Boot(dataPath);
        // The hook runs after boot has loaded the save and before quick play, so values such as
        // cash or the equipped primary gun are already in place when the match screens first show
        // them.
        before?.Invoke(DataManager.Instance.Gamedata);
        Host.Step("MainMenuManager.OnQuickPlayButtonClicked");
        // Quick play must have loaded the match scene before any HUD assertion can mean anything.
        Assert.Equal("WarehouseMazeOnline", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        return MainMenuManager.Instance;
    }

    static InGameRespawn ShowRespawn(MainMenuManager menu)
    {
        // The respawn screen fills its player rows after a delay. One second is enough, while 0.4
        // s is not, as the first test shows.
        menu.inGameRespawn.gameObject.SetActive(true);
        Engine.Run(1f);
        return menu.inGameRespawn;
    }

    static Button Gun(InGameRespawn respawn, string gun)
    {
        // Guns are looked up by child name in the primary list. Transform.Find returns null for an
        // unknown name, and GetComponent on that null then throws.
        return respawn.primaryWeaponObject.content.Find(gun).GetComponent<Button>();
    }

    [Fact]
    public void RespawnScreenShowsUnlockedGunsTopBarAndPlayersByKills()
    {
        MainMenuManager menu = StartMatch(data =>
        {
            data.playerProfile.playerName = "ada lovelace";
            data.Cash = 120;
        });
        // One frame lets the match GameManager register the joined player in playerList under its
        // Photon ID.
        PhotonPlayer smith = PhotonServer.Join(PhotonNetwork.room.Name, "Bob Smith");
        Engine.Frame();
        PlayerManager bob = MatchGameManager.Instance.playerList[smith.ID];
        // Four kills against the local player's zero puts the joined player first on the
        // scoreboard.
        bob.playerMissionProgress.NoOfKills = 4;

        InGameRespawn respawn = menu.inGameRespawn;
        respawn.gameObject.SetActive(true);
        Engine.Run(0.4f);
        // At 0.4 s the rows are not built yet. At 1.0 s in total they are.
        Assert.Empty(respawn.containerTransform.GetComponentsInChildren<ScoreboardPlayer>());
        Engine.Run(0.6f);

        ScoreboardPlayer[] rows = respawn.containerTransform.GetComponentsInChildren<ScoreboardPlayer>();
        // Rows are ordered by kills, highest first (4 then 0), and show only the first word of
        // each player name.
        Assert.Equal(new[] { "Bob", "ada" }, rows.Select(r => r.playerNameText.text));
        Assert.Equal(new[] { "4", "0" }, rows.Select(r => r.killsText.text));
        // The first child of each row is active only on the local player's row.
        Assert.Equal(new[] { false, true }, rows.Select(r => r.transform.GetChild(0).gameObject.activeSelf));
        Transform[] guns = respawn.primaryWeaponObject.content.Cast<Transform>().ToArray();
        // Only P26 and IWIX95 remain active in the primary gun list.
        Assert.Equal(new[] { "P26", "IWIX95" }, guns.Where(g => g.gameObject.activeSelf).Select(g => g.name));
        Assert.Equal("GunImage/IWIX95", guns[1].GetComponent<Image>().sprite.name);
        // The equipped marker is parented under the entry of the equipped gun, so the parent's
        // name identifies that gun.
        Assert.Equal("P26", respawn.equipedImage.transform.parent.name);
        // The header shows the first word of the player name in upper case, so "ada lovelace"
        // becomes "ADA".
        Assert.Equal("ADA", respawn.playerName.text);
        Assert.Equal("120", respawn.cashText.text);
        Assert.Equal(225, respawn.levelSlider.maxValue);
        Assert.EndsWith("/1", respawn.levelShield.sprite.name);
        // These starting counts are 5 medkits, 3 frag grenades and 2 remoters, in that label
        // order. The cash tests below expect 6, 4 and 3 after buying one of each.
        Assert.Equal(new[] { "x 5", "x 3", "x 2" }, respawn.explosiveValuesText.Select(t => t.text));
        Assert.True(respawn.chatButton.gameObject.activeSelf);

        PhotonServer.Leave(smith);
        Engine.Frame();
        // Unity's bool conversion on the PlayerManager reports false once the leaving player's
        // object has been destroyed.
        Assert.False(bob);
        Assert.Equal(new[] { PhotonNetwork.player.ID }, MatchGameManager.Instance.playerList.Keys);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void HidingTheRespawnScreenSavesOnlyAfterACashPurchaseAndReturnsRows(bool buy)
    {
        MainMenuManager menu = StartMatch();
        DataManager.Instance.Gamedata.Cash = 100;
        PhotonServer.Join(PhotonNetwork.room.Name, "Bob");
        PhotonServer.Join(PhotonNetwork.room.Name, "Cy");
        Engine.Frame();
        InGameRespawn respawn = ShowRespawn(menu);
        // There are three rows: the local player and the two who joined.
        Assert.Equal(3, respawn.containerTransform.childCount);
        CurrencyManager.Instance.MissionCredits = 1000;
        // This opens the IWIX95 buy popup with credits to spare but never confirms it.
        respawn.OnGunBuyClick(Gun(respawn, "IWIX95"));
        if (buy)
        {
            // Only this branch spends cash. The medkit costs 10, so cash goes from 100 to 90 and
            // medkits from 5 to 6.
            respawn.MediKitIncrease();
        }

        // The screen is hidden before equip is pressed. Credits then stay at 1000, so the pending
        // gun purchase is not charged.
        respawn.gameObject.SetActive(false);
        respawn.OnEquipButtonClicked();
        Assert.Equal(1000, CurrencyManager.Instance.MissionCredits);
        // Hiding the screen also removes all scoreboard rows from the container.
        Assert.Equal(0, respawn.containerTransform.childCount);

        // Booting again reloads the save. With a purchase it holds 90 cash and 6 medkits. Without
        // one, the 100 cash set directly on Gamedata was never saved and reads back as 0.
        Host.Boot(dataPath);
        Assert.Equal(buy ? 90 : 0, DataManager.Instance.Gamedata.Cash);
        Assert.Equal(buy ? 6 : 5, DataManager.Instance.Gamedata.MedKit);
    }

    [Fact]
    public void GunBoughtWithMissionCreditsIsChargedOnceAndTakenInHand()
    {
        MainMenuManager menu = StartMatch();
        InGameRespawn respawn = ShowRespawn(menu);
        CurrencyManager.Instance.MissionCredits = 1000;
        Button iwi = Gun(respawn, "IWIX95");

        respawn.OnGunBuyClick(iwi);
        // Clicking a gun that is not owned opens the popup under that gun's button, with its name
        // and a price of 750 mission credits.
        Assert.True(respawn.buyPopup.activeSelf);
        Assert.Equal(iwi.transform, respawn.buyPopup.transform.parent);
        Assert.Equal("IWIX95", respawn.popupGunName.text);
        Assert.Equal("750", respawn.currencyValue.text);
        // A click on a secondary gun in between leaves the pending IWIX95 purchase in place, as
        // the later equip result shows.
        respawn.OnGunBuyClick(respawn.secondaryWeaponObject.content.Find("Glock19").GetComponent<Button>());
        respawn.OnEquipButtonClicked();
        // Confirming twice charges only once, leaving 1000 − 750 = 250.
        respawn.OnEquipButtonClicked();
        // The 0.2 s lets the new gun reach the weapon manager and the gun status image.
        Engine.Run(0.2f);

        Assert.Equal(250, CurrencyManager.Instance.MissionCredits);
        Assert.Equal("250", respawn.missionCreditValueText.text);
        Assert.Equal("IWIX95", respawn.equipedImage.transform.parent.name);
        Assert.Equal("IWIX95", MatchGameManager.Instance.LocalPlayer.weaponManager.currentWeapon.name);
        Assert.Equal("MaskGun/IWIX95", menu.inGamePlayui.gunStatus.currentGunImage.sprite.name);
        Assert.Contains("-750", Host.Screen("bought"));
        // Once the gun is owned, clicking it again does not reopen the popup, even with enough
        // credits.
        CurrencyManager.Instance.MissionCredits = 1000;
        respawn.OnGunBuyClick(iwi);
        Assert.False(respawn.buyPopup.activeSelf);
    }

    [Fact]
    public void GunBuyCancelTooFewCreditsEquippedGunAndSwitchingOff()
    {
        MainMenuManager menu = StartMatch();
        InGameRespawn respawn = ShowRespawn(menu);
        CurrencyManager.Instance.MissionCredits = 1000;

        // The gun already equipped never opens the buy popup.
        respawn.OnGunBuyClick(Gun(respawn, "P26"));
        Assert.False(respawn.buyPopup.activeSelf);
        respawn.OnGunBuyClick(Gun(respawn, "IWIX95"));
        // Cancel drops the pending purchase, so the equip that follows charges nothing and P26
        // stays equipped.
        respawn.OnCancelButtonClicked();
        respawn.OnEquipButtonClicked();
        Assert.Equal(1000, CurrencyManager.Instance.MissionCredits);
        Assert.Equal("P26", respawn.equipedImage.transform.parent.name);

        // While weapon switching is disabled, buy clicks are ignored.
        respawn.SwitchWeaponAbilityChanged(false);
        respawn.OnGunBuyClick(Gun(respawn, "IWIX95"));
        Assert.False(respawn.buyPopup.activeSelf);

        respawn.SwitchWeaponAbilityChanged(true);
        // 700 credits is below the 750 price. After 0.3 s the not-enough-cash popup is shown
        // instead of the buy popup.
        CurrencyManager.Instance.MissionCredits = 700;
        respawn.OnGunBuyClick(Gun(respawn, "IWIX95"));
        Engine.Run(0.3f);
        Assert.False(respawn.buyPopup.activeSelf);
        Assert.True(menu.popupPanel1.gameObject.activeSelf);
        Assert.Equal("Sorry, You Don't Have Enough Mission Cash.", menu.popupPanel1.textMessage.text);
    }

    [Fact]
    public void CashBuysMedkitGrenadeAndRemoterAndLabelsFollow()
    {
        MainMenuManager menu = StartMatch(data => data.Cash = 200);
        InGameRespawn respawn = ShowRespawn(menu);

        Host.Step("InGameRespawn.MediKitIncrease");
        Host.Step("InGameRespawn.FragGrenadeIncrease");
        Host.Step("InGameRespawn.RemoterIncrease");
        // Gold is changed directly so the run can check that the gold label refreshes too.
        DataManager.Instance.Gamedata.Gold = 30;
        Engine.Run(1.1f);

        GameData data = DataManager.Instance.Gamedata;
        // The prices are medkit 10, grenade 50 and remoter 75, so cash goes from 200 to 200 − 135
        // = 65.
        Assert.Equal(200 - 10 - 50 - 75, data.Cash);
        // Each purchase adds one: medkits 5 → 6, frag grenades 3 → 4, remote C4 2 → 3.
        Assert.Equal(new[] { 6, 4, 3 }, new[] { data.MedKit, data.ammoCount["FragGrenade"], data.ammoCount["RemoteC4"] });
        Assert.Equal(new[] { "x 6", "x 4", "x 3" }, respawn.explosiveValuesText.Select(t => t.text));
        Assert.Equal("65", respawn.cashText.text);
        Assert.Equal("30", respawn.goldText.text);
    }

    [Theory]
    [InlineData("MediKitIncrease")]
    [InlineData("FragGrenadeIncrease")]
    [InlineData("RemoterIncrease")]
    public void TooLittleCashBuysNothing(string purchase)
    {
        // Five cash is below every price (the lowest is 10), so each purchase is refused, the
        // counts stay 5, 3 and 2, and the not-enough-cash popup is shown.
        MainMenuManager menu = StartMatch(data => data.Cash = 5);
        InGameRespawn respawn = ShowRespawn(menu);

        Host.Step("InGameRespawn." + purchase);

        Assert.Equal(5, DataManager.Instance.Gamedata.Cash);
        Assert.Equal(new[] { "x 5", "x 3", "x 2" }, respawn.explosiveValuesText.Select(t => t.text));
        Assert.Contains("textMessage: Sorry, You Don't Have Enough Cash.", Host.Screen(purchase));
    }

    [Fact]
    public void KillFeedAddsRowsFromThePoolOnlyWhileShownAndWithAWeapon()
    {
        MainMenuManager menu = StartMatch();
        InGameRespawn respawn = ShowRespawn(menu);
        DeadInformationPanel feed = respawn.deadInformationPanelRespawn;

        // The arguments are victim, shooter and weapon, and names are cut to their first word. The
        // third call has an empty weapon and adds no row.
        feed.AddDeadEntry("Ada Lovelace", "Bob Smith", "MK18");
        feed.AddDeadEntry("Cy Young", "Ada Lovelace", "AKM");
        feed.AddDeadEntry("Cy Young", "Bob Smith", "");
        // DeadEntry fills the respawn screen's own killer, victim and weapon fields from the same
        // argument order.
        respawn.DeadEntry("Ada Lovelace", "Bob Smith", "MK18");

        DeadInformation[] rows = feed.containerTransform.GetComponentsInChildren<DeadInformation>();
        Assert.Equal(new[] { "Bob", "Ada" }, rows.Select(r => r.shooterPlayerNameText.text));
        Assert.Equal(new[] { "Ada", "Cy" }, rows.Select(r => r.victimPlayerNameText.text));
        Assert.Equal("MaskGun/AKM", rows[1].gunUsedByShooteImage.sprite.name);
        Assert.Equal(new[] { "Bob", "Ada", "MaskGun/MK18" }, new[] { respawn.killerName.text, respawn.victimName.text, respawn.killedByWeapon.sprite.name });

        respawn.gameObject.SetActive(false);
        // While the screen is hidden, new entries add nothing, and the rows from before are
        // already gone.
        feed.AddDeadEntry("Ada Lovelace", "Bob Smith", "MK18");
        Assert.Equal(0, feed.containerTransform.childCount);
        respawn.gameObject.SetActive(true);
        feed.AddDeadEntry("Cy Young", "Bob Smith", "P26");
        // Once shown again, a new entry gives exactly one active row.
        Assert.Equal(new[] { true }, feed.containerTransform.Cast<Transform>().Select(row => row.gameObject.activeSelf));
    }

    [Fact]
    public void StreakAnnouncementsQueueInOrderWithTheirNames()
    {
        Host.Boot(dataPath);
        InGameEvents events = InGameEvents.Instance;

        // First blood is not queued: it appears on screen right away and is missing from
        // eventList.
        events.FirstBloodEventCall();
        // Setting EventKill to each count from 1 to 12 queues one name for each count from 2 to
        // 11. Counts 1 and 12 queue nothing.
        for (int kills = 1; kills <= 12; kills++)
        {
            events.EventKill = kills;
        }
        // The special kill events are queued after the streak names, in the order they are called.
        events.GrenadeKillEventCall();
        events.RemoterKillEventCall();
        events.LongShotEventCall();
        events.RevengeEventCall();
        events.SurvivorEventCall();
        events.MeleeKilleEventCall();
        Engine.Frame();

        Assert.Equal(new[] { "Double Kill", "Triple Kill", "Multi Kill", "Ultra Kill", "Killing Spree", "Blood Thirsty", "Rampage", "Dominating", "Unstoppable", "GodLike",
            "Grenade Kill", "Remoter Kill", "LongShot", "Revenge", "Survivor", "Melee Kill" }, events.eventList);
        Assert.Contains("EventName: FIRST BLOOD", Host.Screen("first blood"));
    }

    [Fact]
    public void OneAnnouncementPlaysAtATimeAndResetClearsTheRest()
    {
        Host.Boot(dataPath);
        InGameEvents events = InGameEvents.Instance;
        Text label = events.inGamePlayEventImage.GetComponentInChildren<Text>(true);

        // Three streak names are queued one after another.
        events.EventKill = 2;
        events.EventKill = 3;
        events.EventKill = 4;
        // By 2.7 s the first announcement shows in upper case, with its banner rotated 130° on z.
        // 0.2 s later the second replaces it, leaving only the third queued.
        Engine.Run(2.7f);
        Assert.Equal("DOUBLE KILL", label.text);
        Assert.Equal(new Vector3(0, 0, 130), events.inGamePlayEvents.transform.localEulerAngles);
        Engine.Run(0.2f);
        Assert.Equal("TRIPLE KILL", label.text);
        Assert.Equal(new[] { "Multi Kill" }, events.eventList);

        // Reset empties the queue. After 3 s the banner is inactive and back at (50, -50, 0),
        // while the label keeps the last text it showed.
        events.ResetAllValues();
        Engine.Run(3f);
        Assert.False(events.inGamePlayEvents.activeSelf);
        Assert.Equal(new Vector3(50, -50, 0), events.inGamePlayEvents.transform.localPosition);
        Assert.Equal("TRIPLE KILL", label.text);
    }

    [Fact]
    public void WeaponHudShowsTheGunInHandAndSwitchesThroughTheWeaponSet()
    {
        MainMenuManager menu = StartMatch();
        GunStatusShower gun = menu.inGamePlayui.gunStatus;
        PlayerManager local = MatchGameManager.Instance.LocalPlayer;
        // The main menu heading is hidden during a match.
        Assert.False(menu.mainMenuHeading.gameObject.activeSelf);
        Assert.Equal("MaskGun/P26", gun.currentGunImage.sprite.name);
        // The starting gun P26 shows 30/90 ammo.
        Assert.Contains("inGamePlayui/gunStatus/currentGunAmmoText: 30/90", Host.Screen("match"));

        // Clicking the gun status moves to the next weapon in the set, Glock19, and updates the
        // image.
        gun.GunStatusClicked();
        Assert.Equal("Glock19", local.weaponManager.currentWeapon.name);
        Assert.Equal("MaskGun/Glock19", gun.currentGunImage.sprite.name);
        Assert.Contains("currentGunAmmoText: 30/90", Host.Screen("switched"));

        // With switching disabled, the status click and a change to AKM are ignored, yet
        // ChangeGunOption to P26 still switches the gun.
        gun.SwitchWeaponAbilityChanged(false);
        gun.GunStatusClicked();
        gun.ChangeGunOption("AKM", WeaponCategory.Primary);
        Assert.Equal("Glock19", local.weaponManager.currentWeapon.name);
        gun.ChangeGunOption("P26", WeaponCategory.Primary);
        Assert.Equal("P26", local.weaponManager.currentWeapon.name);

        local.weaponManager.currentWeapon.CurrentAmmo = 12;
        // A weapon of type NoWeapon blanks the ammo text.
        local.weaponManager.currentWeapon.weaponType = WeaponType.NoWeapon;
        gun.SetGunAmmoText();
        Assert.Equal("", gun.currentGunAmmoText.text);
        // The UpdateAmmoTextInUI command writes the ammo anyway, now 12 of 90.
        new UpdateAmmoTextInUI().Execute();
        Assert.Equal("12/90", gun.currentGunAmmoText.text);
        // With no local player, SetGunAmmoText leaves the last text in place.
        MatchGameManager.Instance.LocalPlayer = null;
        gun.SetGunAmmoText();
        Assert.Equal("12/90", gun.currentGunAmmoText.text);
    }

    [Theory]
    [InlineData(0, new[] { "2", "1", "0" }, 0)]
    [InlineData(10, new[] { "4", "3", "2", "1", "0" }, 8)]
    public void ExplosiveButtonShowsTheSmallerOfAllowanceAndAmmoAndHidesAtTheLimit(int bought, string[] labels, int ammoLeft)
    {
        // The allowance is the smaller of the grenade limit (5) and the ammo. With none bought,
        // ammo 3 is smaller, so three throws count 2, 1, 0 and leave 0. With 10 bought, ammo is
        // 13, so five throws count 4 down to 0 and leave 8.
        MainMenuManager menu = StartMatch();
        menu.OnWeaponAmmoPurchased("FragGrenade", bought);
        // Limits are reset after the purchase so the allowance takes the new ammo into account.
        menu.ResetUsageLimits();
        Text label = menu.inGamePlayui.fragGranadeText;

        foreach (string expected in labels)
        {
            // The button stays visible while a use remains and hides once the label reaches 0.
            Assert.True(label.transform.parent.gameObject.activeSelf);
            menu.OnNonLauncherWeaponFired("FragGrenade");
            Assert.Equal(expected, label.text);
        }

        Assert.False(label.transform.parent.gameObject.activeSelf);
        // The spent grenades come off both weaponUpgrader[0] and the saved ammoCount.
        Assert.Equal(ammoLeft, menu.weaponUpgrader[0].ammo);
        Assert.Equal(ammoLeft, DataManager.Instance.Gamedata.ammoCount["FragGrenade"]);
    }

    [Fact]
    public void PulsePistolAndRemoterUsesCountAgainstTheirLimits()
    {
        MainMenuManager menu = StartMatch();
        InGamePlayUi hud = menu.inGamePlayui;
        menu.ResetUsageLimits();

        // The pulse pistol allows two uses. At 0 its button hides and the hand switches to
        // Glock19.
        menu.OnNonLauncherWeaponFired("PulsePistol");
        Assert.Equal("1", hud.pulsepistolText.text);
        menu.OnNonLauncherWeaponFired("PulsePistol");
        Assert.Equal("0", hud.pulsepistolText.text);
        Assert.False(hud.pulsepistolText.transform.parent.gameObject.activeSelf);
        Assert.Equal("Glock19", MatchGameManager.Instance.LocalPlayer.weaponManager.currentWeapon.name);

        menu.OnNonLauncherWeaponFired("RemoteC4");
        // The remoter labels are checked after HideRemoter, which follows each use here. Two uses
        // take the remoter from 1 to 0 and hide its button.
        menu.HideRemoter();
        Assert.Equal("1", hud.remoterText.text);
        Assert.True(hud.remoterText.transform.parent.gameObject.activeSelf);
        menu.OnNonLauncherWeaponFired("RemoteC4");
        menu.HideRemoter();
        Assert.Equal("0", hud.remoterText.text);
        Assert.False(hud.remoterText.transform.parent.gameObject.activeSelf);
        Assert.Equal(2, hud.AmmoExplosiveCounter);
    }

    [Fact]
    public void RemoteConfigLimitsAmmoPurchasesAndResetsGiveLimitLessUsedCappedByAmmo()
    {
        // The remote config sets a grenade maximum of 7 and a remoter maximum of 4. UpdateChecker
        // loads it in the background, so the test waits up to 2 s.
        Directory.CreateDirectory(dataPath);
        string config = Path.Combine(dataPath, "remote.json");
        File.WriteAllText(config, "{\"maxGrenade\": 7, \"maxRemoter\": 4}");
        Host.Boot(dataPath, config);
        Assert.True(SpinWait.SpinUntil(() => UpdateChecker.Instance.MaxGrenade == 7, 2000));
        MainMenuManager menu = MainMenuManager.Instance;
        menu.FetchRemoteValues();
        // FetchRemoteValues copies each maximum into both the total and the applicable limit.
        Assert.Equal(new[] { 7, 7, 4, 4 }, new[] { menu.fragGrenadeUsageLimit, menu.fragGrenadeApplicableUsageLimit, menu.remoterUsageLimit, menu.remoterApplicableUsageLimit });

        var heard = new List<string>();
        menu.weaponAmmoPurchased += (weapon, count) => heard.Add(weapon + " " + count);
        menu.OnWeaponAmmoPurchased("FragGrenade", 10);
        menu.OnWeaponAmmoPurchased("FragGrenade", 1);
        // Ammo becomes 3 + 10 + 1 = 14 in both the save and weaponUpgrader[0], and each purchase
        // raises weaponAmmoPurchased with its own count.
        Assert.Equal(new[] { 14, 14 }, new[] { DataManager.Instance.Gamedata.ammoCount["FragGrenade"], menu.weaponUpgrader[0].ammo });
        Assert.Equal(new[] { "FragGrenade 10", "FragGrenade 1" }, heard);

        menu.OnNonLauncherWeaponFired("FragGrenade");
        menu.OnNonLauncherWeaponFired("FragGrenade");
        // The applicable limit is the limit minus the uses so far, capped by ammo. For grenades
        // that is 7 − 2 = 5 (ammo 12), and the use count is cleared. For remoters it is min(4,
        // ammo 2) = 2.
        menu.ResetApplicableUsageLimits();
        Assert.Equal(new[] { 5, 0, 2 }, new[] { menu.fragGrenadeApplicableUsageLimit, menu.fragGrenadeUsageCount, menu.remoterApplicableUsageLimit });
        // A full reset restores the whole limit of 7 and also clears the total use count.
        menu.ResetUsageLimits();
        Assert.Equal(new[] { 7, 0 }, new[] { menu.fragGrenadeApplicableUsageLimit, menu.fragGrenadeTotalUsageCount });
    }

    [Fact]
    public void PlacedRemoteBombCountsAUseShowsDetonateAndSyncsTheViews()
    {
        MainMenuManager menu = StartMatch();
        InGamePlayUi hud = menu.inGamePlayui;
        // Single fails unless exactly one RemoterEventRegister exists in the scene.
        RemoterEventRegister bomb = Object.FindObjectsOfType<RemoterEventRegister>().Single();
        PlayerManager local = MatchGameManager.Instance.LocalPlayer;
        // The shared weapon properties hold a limit of 3, while the first-person remoter takes the
        // menu's applicable limit.
        Assert.Equal(3, bomb.weaponCommonProperties.usageLimit);
        Assert.Equal(menu.remoterApplicableUsageLimit, bomb.remoter.usageLimit);

        bomb.remoter.usageCount = 1;
        // Placing with usageCount 1 records one total use, shows 1 and the fire button, copies the
        // count to the third-person remoter and puts Glock19 in hand.
        bomb.remoter.remoterPlaced();
        Assert.Equal(1, menu.remoterTotalUsageCount);
        Assert.Equal("1", hud.remoterText.text);
        Assert.True(hud.remoterFireButton.gameObject.activeSelf);
        Assert.Equal(1, bomb.remoterThirdPerson.usageCount);
        Assert.Equal("Glock19", local.weaponManager.currentWeapon.name);

        var placed = new List<Vector3> { Vector3.one, Vector3.up };
        // Both views get the same two positions. Firing from input and from the third-person view
        // puts one 2-bomb detonation and one 0-bomb detonation on screen.
        bomb.remoter.OnSyncRemoteBombsListener(placed);
        bomb.remoterThirdPerson.OnSyncRemoteBombsListener(placed);
        local.inputTrigger.remoterFire();
        bomb.remoterThirdPerson.fire();
        string screen = Host.Screen("detonated");
        Assert.Contains("Remote bombs detonated : 2", screen);
        Assert.Contains("Remote bombs detonated : 0", screen);

        bomb.RemoterFutyo();
        Assert.False(hud.remoterFireButton.gameObject.activeSelf);
        // HaveMaroVaroAvyo(false) turns autoShoot on and HaveMaroVaroAvyo(true) turns it off.
        bomb.HaveMaroVaroAvyo(false);
        Assert.True(local.inputTrigger.autoShoot);
        bomb.HaveMaroVaroAvyo(true);
        Assert.False(local.inputTrigger.autoShoot);
    }

    [Fact]
    public void RespawnDeathAndRoundLimitResetTheRemoterAndDestroyUnhooks()
    {
        MainMenuManager menu = StartMatch();
        RemoterEventRegister bomb = Object.FindObjectsOfType<RemoterEventRegister>().Single();
        PlayerManager local = MatchGameManager.Instance.LocalPlayer;
        // Death, respawn and the round limit each reset the remoter's use count to 0 and take the
        // applicable limit again, here 1.
        foreach (Action reset in new[] { local.playerDied, local.playerRespawned, MatchGameManager.Instance.roundLimitReached })
        {
            bomb.remoter.usageCount = 1;
            menu.remoterApplicableUsageLimit = 1;
            reset();
            Assert.Equal(0, bomb.remoter.usageCount);
        }
        Assert.Equal(1, bomb.remoter.usageLimit);

        // Destroying the register and running one frame unhooks its handlers, so the five
        // delegates checked are left null.
        Object.Destroy(bomb);
        Engine.Frame();
        Assert.Null(bomb.remoter.remoterPlaced);
        Assert.Null(bomb.remoter.syncRemoteBombs);
        Assert.Null(local.inputTrigger.remoterFire);
        Assert.Null(local.playerDied);
        Assert.Null(MatchGameManager.Instance.roundLimitReached);
    }

    [Fact]
    public void OtherPlayersRemoterKeepsOnlyDeathRespawnAndRoundHandlers()
    {
        StartMatch();
        PhotonPlayer other = PhotonServer.Join(PhotonNetwork.room.Name, "Bob");
        Engine.Run(0.1f);
        PlayerManager bob = MatchGameManager.Instance.playerList[other.ID];
        RemoterEventRegister bomb = bob.GetComponentInChildren<RemoterEventRegister>();

        // For another player's remoter, the death handler is hooked, but placement and the remoter
        // fire input are not.
        Assert.NotNull(bob.playerDied);
        Assert.Null(bomb.remoter.remoterPlaced);
        Assert.Null(bob.inputTrigger.remoterFire);
    }

    [Fact]
    public void PickupHidesAfterItsTimeRestartingOnEachShowAndTheModelShowsTheEquippedGun()
    {
        StartMatch(data => data.equipedPrimaryGunName = "IWIX95");
        GunPickupObjectHandle pickup = Engine.FindAll<GunPickupObjectHandle>(true).Single();

        // Showing the pickup again restarts its timer. It is still visible 3 s after the second
        // show (6 s in all), and hidden once 5.1 s have passed since that show.
        pickup.gameObject.SetActive(true);
        Engine.Run(3f);
        pickup.gameObject.SetActive(false);
        pickup.gameObject.SetActive(true);
        Engine.Run(3f);
        Assert.True(pickup.gameObject.activeSelf);
        Engine.Run(2.1f);
        Assert.False(pickup.gameObject.activeSelf);

        PlayerSelectGunChecker model = Object.FindObjectsOfType<PlayerSelectGunChecker>().Single();
        // The player model activates only the child named after the equipped primary gun set in
        // the save.
        Assert.Equal(new[] { "IWIX95" }, model.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }
}
