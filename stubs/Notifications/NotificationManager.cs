// Stand-in for the Simple Android Notifications plugin: scheduled notifications are kept in
// NotificationManager.Scheduled (nothing is shown); cleared by CancelAll and on Engine.OnReset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Star }

    public class ScheduledNotification
    {
        public int Id;
        public TimeSpan Delay;
        public string Message;
    }

    public static class NotificationManager
    {
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();
        static int _nextId = 1;

        static NotificationManager() { Engine.OnReset += () => { Scheduled.Clear(); _nextId = 1; }; }

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor,
            NotificationIcon smallIcon = NotificationIcon.Star, bool silent = false)
        {
            // The title, icon, icon colour and silent flag are dropped here (the title is only
            // logged). The plugin puts them on the Android notification it schedules.
            ScheduledNotification n = new ScheduledNotification
            {
                Id = _nextId++, Delay = delay, Message = message,
            };
            Scheduled.Add(n);
            StandIn.Log("Notifications", "SendWithAppIcon #" + n.Id + " in " + delay + ": " + title + " / " + message);
            return n.Id;
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            StandIn.Log("Notifications", "CancelAll");
        }
    }
}
