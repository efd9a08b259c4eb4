/*
 * Lets the player pick a day and an hour for a reminder notification. Enabling the panel resets
 * both dropdowns to a default taken from the clock, and OpenPopup enables it when its scale tween
 * starts. The Yes button turns the choice into a count of hours, schedules the notification, hides
 * the panel and starts a one-second fade.
 */
using UnityEngine;
using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine.UI;
using System;
using torrelio.ui.mazemilitia;

/// <summary>
/// Exit panel popup.
/// </summary>
public class ExitPanelPopup : MonoBehaviour
{
    public Text conformationText;
    public Dropdown dayDropDown;
    public Dropdown hourDropDown;
    /// <summary>
    /// Only CheckTimer sets this, so the hour math in ClickOnYesButton uses the time the panel was
    /// enabled or last reset, not the time of the click.
    /// </summary>
    private DateTime currenTime;
    public Action methodAfterYes;

    void OnEnable()
    {
        dayDropDown.value = 0;
        CheckTimer();
    }

    /// <summary>
    /// Check the timer.
    /// </summary>
    public void CheckTimer()
    {
        currenTime = System.DateTime.Now;
        // The default is index 8 today before 09:00, index 20 today from 09:00 to 20:59, and index
        // 8 tomorrow from 21:00.
        if (AmPm(currenTime) == "AM")
        {
            if (currenTime.Hour < 9)
            {
                hourDropDown.value = 8;
            }
            else
            {
                hourDropDown.value = 20;
            }
        }
        else
        {
            if (currenTime.Hour < 21)
            {
                hourDropDown.value = 20;
            }
            else
            {
                dayDropDown.value = 1;
                hourDropDown.value = 8;
            }
        }
    }

    //check am pm
    public string AmPm(DateTime dt)
    {
        // Hour 12 and later count as PM, so noon takes the PM branch of CheckTimer.
        if (dt.Hour < 12)
        {
            return "AM";
        }

        return "PM";
    }

    public void OnClickHourDropDown()
    {
        // On today, an index below the current hour is treated as past and replaced by the
        // CheckTimer default.
        if (dayDropDown.value == 0 && hourDropDown.value < currenTime.Hour)
        {
            CheckTimer();
        }
    }

    /// <summary>
    /// Opens the popup.
    /// </summary>
    public void OpenPopup()
    {
        conformationText.text = BannerEvents.Instance.ExitScreenBanner();
        gameObject.transform.GetChild(0).localScale = Constants.vector3Zero;
        LeanTween.scale(gameObject.transform.GetChild(0).gameObject, Constants.vector3One, 0.2f).setEase(LeanTweenType.easeOutBack).setOnStart(() =>
            {
                gameObject.SetActive(true);
            });
    }

    /// <summary>
    /// Clicks the on yes button.
    /// </summary>
    public void ClickOnYesButton()
    {
        int hoursUntilReminder = 0;

        if (dayDropDown.value == 0)
        {
            // Today: for example at 10:00 with index 20, 20 + 1 - 10 = 11 hours.
            hoursUntilReminder = hourDropDown.value + 1 - currenTime.Hour;
        }
        else
        {
            // Tomorrow: at 22:00 with index 8, 8 + 1 + (24 - 22) = 11 hours.
            hoursUntilReminder = hourDropDown.value + 1 + (24 - currenTime.Hour);
        }

        LNBase.SetRemindMeForPlayNotification(TimeSpan.FromHours(hoursUntilReminder));
        ClickOnNoButton();
        ScreenFader.Instance.FadeIn(1f, null, methodAfterYes);
    }

    /// <summary>
    /// Clicks the on no button.
    /// </summary>
    public void ClickOnNoButton()
    {
        gameObject.SetActive(false);
    }
}
