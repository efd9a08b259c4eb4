/*
 * Forwards each notification request unchanged to AndroidLocalNotification. Callers such as
 * GameManager can then schedule and cancel notifications through one entry point; it keeps no
 * state and adds no checks of its own.
 */
using System;

public class LNBase
{
    public static void ScheduleNonPlayingNotification()
    {
        AndroidLocalNotification.ScheduleNonPlayingNotification();
    }

	/// <summary>
	/// Uses a different name from the method it calls and passes the delay through as-is.
	/// </summary>
	public static void SetRemindMeForPlayNotification(TimeSpan delay)
	{
        AndroidLocalNotification.ScheduleRemindMeToPlayNotification(delay);
	}

    public static void ScheduleWeaponUpdgradeNotification(TimeSpan delay, string gunName)
    {
        AndroidLocalNotification.ScheduleWeaponUpdgradeNotification(delay, gunName);
    }

    public static void ScheduleWeaponRentNotification(TimeSpan delay, string weaponName)
    {
        AndroidLocalNotification.ScheduleWeaponRentNotification(delay,weaponName);
    }

    public static void ScheduleCrateUnlockNotification(TimeSpan delay)
    {
        AndroidLocalNotification.ScheduleCrateUnlockNotification(delay);
    }

    public static void ScheduleDailyBonus()
    {
        AndroidLocalNotification.ScheduleDailyBonus();
    }

    public static void ScheduleClanTimerNotification(TimeSpan delay15Minutes, TimeSpan delay5Minutes)
    {
        AndroidLocalNotification.ScheduleClanTimerNotification(delay15Minutes,delay5Minutes);
    }
    /// <summary>
    /// Only the enum-typed cancel is forwarded here; cancelling everything requires calling
    /// AndroidLocalNotification directly.
    /// </summary>
    public static void CancelNotification(TypedNotification id)
    {
        AndroidLocalNotification.CancelNotification(id);
    }
}
