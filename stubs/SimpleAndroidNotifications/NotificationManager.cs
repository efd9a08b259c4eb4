// Stand-in for the Simple Android Notifications plug-in: keeps the scheduled notifications in a list.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Star
    }

    public class NotificationManager
    {
        public class ScheduledNotification
        {
            public int id;
            public DateTime time;
            public string title;
        }

        /// <summary>
        /// Stand-in: the notifications waiting to show, as the device would hold them.
        /// </summary>
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        static NotificationManager()
        {
            Engine.Resetting += Scheduled.Clear;
        }

        /// <summary>
        /// A notification with the same id replaces the earlier one.
        /// </summary>
        public static int SendWithAppIcon(int id, TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon, string sound)
        {
            Cancel(id);
            Scheduled.Add(new ScheduledNotification { id = id, time = DateTime.Now + delay, title = title });
            Engine.Record("Notification " + id + " in " + delay + ": " + title + " / " + message);
            return id;
        }

        public static void Cancel(int id)
        {
            Scheduled.RemoveAll(n => n.id == id);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
        }
    }
}
