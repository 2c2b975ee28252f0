// Stand-in for Area730 Android local notifications (Area730.Notifications): keeps and logs what is scheduled instead of asking the device.
using System.Collections.Generic;
using UnityEngine;

namespace Area730.Notifications
{
    public enum NotificationDefault { Sound = 1, Vibrate = 2 }

    public class Notification
    {
        public int ID;
        public string Title, Body, Ticker, Color, SmallIcon, LargeIcon;
        public int Defaults;
        public bool AlertOnlyOnce, Repeating, AutoCancel;
        public long Delay;

        internal Notification Copy() { return (Notification)MemberwiseClone(); }

        public override string ToString()
        {
            return "id=" + ID + ", title=" + Title + ", text=" + Body + ", delay=" + Delay + " ms";
        }
    }

    public class NotificationBuilder
    {
        readonly Notification n;

        public NotificationBuilder(int id, string title, string body) { n = new Notification { ID = id, Title = title, Body = body }; }

        public NotificationBuilder setTicker(string ticker) { n.Ticker = ticker; return this; }
        public NotificationBuilder setDefaults(int defaults) { n.Defaults = defaults; return this; }
        public NotificationBuilder setAlertOnlyOnce(bool value) { n.AlertOnlyOnce = value; return this; }
        public NotificationBuilder setDelay(long delayMilliseconds) { n.Delay = delayMilliseconds; return this; }
        public NotificationBuilder setRepeating(bool value) { n.Repeating = value; return this; }
        public NotificationBuilder setAutoCancel(bool value) { n.AutoCancel = value; return this; }
        public NotificationBuilder setColor(string color) { n.Color = color; return this; }
        public NotificationBuilder setSmallIcon(string icon) { n.SmallIcon = icon; return this; }
        public NotificationBuilder setLargeIcon(string icon) { n.LargeIcon = icon; return this; }

        public Notification build() { return n.Copy(); }

        public override string ToString() { return n.ToString(); }
    }

    public static class AndroidNotifications
    {
        // What the device has scheduled (tests read it); a new notification replaces one of the same id.
        public static readonly List<Notification> Scheduled = new List<Notification>();

        public static void scheduleNotification(Notification notification)
        {
            Scheduled.RemoveAll(s => s.ID == notification.ID);
            Scheduled.Add(notification);
            Debug.Log("Notifications: scheduled " + notification);
        }

        public static void cancelAll()
        {
            Scheduled.Clear();
            Debug.Log("Notifications: cancelled all");
        }

        // Clears notifications already shown in the tray; none are ever shown here.
        public static void clearAll()
        {
            Debug.Log("Notifications: cleared all");
        }
    }
}
