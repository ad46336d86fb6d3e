// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications: NotificationManager, NotificationParams, NotificationIcon): a device that prints what it schedules and cancels.
using System;
using StandIn;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title, Message, Ticker;
        public bool Sound, Vibrate, Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        public static void SendCustom(NotificationParams notification)
        {
            // Sound, vibration, light, icons and ticker are ignored here, and the delay is
            // reported cut to whole seconds.
            Report.Service("notifications", "schedule " + notification.Id + " in " + (long)notification.Delay.TotalSeconds + " s: "
                + notification.Title + " / " + notification.Message);
        }

        public static void CancelAll()
        {
            Report.Service("notifications", "cancel all");
        }
    }
}
