/*
 * Schedules Android local notifications through NotificationManager, each shown with the app icon,
 * a tint colour, a small icon and the "sound" argument. The idle reminders are cancelled and then
 * scheduled again as a set of six, so each call pushes them back to count from that moment. The
 * other scheduling methods send directly under a literal or enum-derived id without cancelling
 * first. The cancel helpers turn a TypedNotification into the int id that NotificationManager
 * uses.
 */
using System;
using Assets.SimpleAndroidNotifications;

public class AndroidLocalNotification
{
    /// <summary>
    /// Cancels each of the six idle reminders before adding them again, so every call restarts the
    /// countdown from now. Called at time T, they fall due at T+24h, T+48h, T+72h, T+96h, T+240h
    /// and T+480h. GameManager reaches this through LNBase two seconds after its first Awake.
    /// </summary>
    public static void ScheduleNonPlayingNotification()
    {
        //Cancel all notification

        CancelNotification(TypedNotification.NonPlaying24Hours);
        CancelNotification(TypedNotification.NonPlaying48Hours);
        CancelNotification(TypedNotification.NonPlaying72Hours);
        CancelNotification(TypedNotification.NonPlaying96Hours);
        CancelNotification(TypedNotification.NonPlaying240Hours);
        CancelNotification(TypedNotification.NonPlaying480Hours);

        // Each reminder uses its TypedNotification value cast to int as the notification id. That
        // is the same int CancelNotification passes to NotificationManager.Cancel, which is how
        // the cancels above reach these entries.
        NotificationManager.SendWithAppIcon((int)TypedNotification.NonPlaying24Hours, TimeSpan.FromHours(24), "Don't forget to claim your Daily Bonus!!!", "Claim Bonus", new UnityEngine.Color(0, 0.6f, 1), NotificationIcon.Clock,"sound");

        NotificationManager.SendWithAppIcon((int)TypedNotification.NonPlaying48Hours, TimeSpan.FromHours(48), "Don't forget to claim your Daily Bonus!!!", "Claim Bonus", new UnityEngine.Color(0, 0.6f, 1), NotificationIcon.Clock, "sound");

        NotificationManager.SendWithAppIcon((int)TypedNotification.NonPlaying72Hours, TimeSpan.FromHours(72), "Don't forget to claim your Daily Bonus!!!", "Claim Bonus", new UnityEngine.Color(0, 0.6f, 1), NotificationIcon.Clock, "sound");

        NotificationManager.SendWithAppIcon((int)TypedNotification.NonPlaying96Hours, TimeSpan.FromHours(96), "Don't forget to claim your Daily Bonus!!!", "Claim Bonus", new UnityEngine.Color(0, 0.6f, 1), NotificationIcon.Clock, "sound");

        NotificationManager.SendWithAppIcon((int)TypedNotification.NonPlaying240Hours, TimeSpan.FromHours(240), "Don't forget to claim your Daily Bonus!!!", "Claim Bonus", new UnityEngine.Color(0, 0.6f, 1), NotificationIcon.Clock, "sound");

        NotificationManager.SendWithAppIcon((int)TypedNotification.NonPlaying480Hours, TimeSpan.FromHours(480), "Don't forget to claim your Daily Bonus!!!", "Claim Bonus", new UnityEngine.Color(0, 0.6f, 1), NotificationIcon.Clock, "sound");
    }

    public static void ScheduleRemindMeToPlayNotification(TimeSpan delay)
    {
        // Cancelling under the same id first means only the most recently requested reminder is
        // meant to stay pending. The delay counts from this call.
        CancelNotification(TypedNotification.RemindMe);

        NotificationManager.SendWithAppIcon((int)TypedNotification.RemindMe, delay, "Get Ready for Battle", "Time to Score High.  Play..!", UnityEngine.Color.red, NotificationIcon.Clock, "sound");
    }

    public static void ScheduleWeaponUpdgradeNotification(TimeSpan delay, string gunName)
    {
        // The title is built by appending to the gun name, so "AK" gives "AK Upgraded". No cancel
        // runs first, and the id is a literal rather than a TypedNotification value.
        NotificationManager.SendWithAppIcon(1, delay, gunName+" Upgraded" , "Load Your Weapon and Get into Battlefield.", UnityEngine.Color.red, NotificationIcon.Star, "sound");
    }

    public static void ScheduleWeaponRentNotification(TimeSpan delay, string weaponName)
    {
        // The title appends to the weapon name in the same way as the upgrade notice, for example
        // "Rifle" gives "Rifle's Rent Period Expired".
        NotificationManager.SendWithAppIcon(11, delay, weaponName+ "'s Rent Period Expired", "Rent again..!", UnityEngine.Color.red, NotificationIcon.Star, "sound");

    }

    public static void ScheduleCrateUnlockNotification(TimeSpan delay)
    {
        NotificationManager.SendWithAppIcon(7, delay, "Unlock Your Free Crate Now..!", "Claim Your Free Gifts..!", UnityEngine.Color.blue, NotificationIcon.Bell, "sound");
    }

    public static void ScheduleDailyBonus()
    {
        NotificationManager.SendWithAppIcon(8, TimeSpan.FromHours(24), "Get Your Daily Bonus Now..!", "Free Gifts Available..!", UnityEngine.Color.blue, NotificationIcon.Bell, "sound");
    }
    /// <summary>
    /// Sends two separate notifications with ids 9 and 10, and both delays are used unchanged. The
    /// caller must measure them from now for the 15- and 5-minute texts to match the real start
    /// time.
    /// </summary>
    public static void ScheduleClanTimerNotification(TimeSpan delay15Minutes, TimeSpan delay5Minutes)
    {
        NotificationManager.SendWithAppIcon(9, delay15Minutes, "Clan War Starts in 15 Minutes..!", "Gather Your Clan..!", UnityEngine.Color.blue, NotificationIcon.Clock, "sound");

        NotificationManager.SendWithAppIcon(10, delay5Minutes, "Clan War Starts in 5 Minutes..!", "Get into Battlefield..!", UnityEngine.Color.blue, NotificationIcon.Clock, "sound");
    }

    /// <summary>
    /// Casts the enum to its int value, so it only reaches a notification that was sent with that
    /// same int id.
    /// </summary>
    public static void CancelNotification(TypedNotification id)
    {
        NotificationManager.Cancel((int)id);
    }

    public static void CancelAllNotifications()
    {
        NotificationManager.CancelAll();
    }
}
