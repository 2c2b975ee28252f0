/*
 * Schedules Android local notifications that remind the player to come back after one, three and
 * seven days. CreateNotifications first cancels and clears existing notifications, then schedules
 * the new set. Each day's method passes its own fixed ID, title, message and delay in seconds to
 * CreateAndroidNotification, which builds and schedules the notification through the Android
 * notifications library. CreateHour4NOtifcation is not reached from CreateNotifications.
 */
namespace Drasavo.MrGun.LocalNotifcations
{
    public class LocalNotificationController
    {
        private string smallIcon = "ic_stat_sheep";
        private string largeIcon = "ic_launcher";

        public LocalNotificationController()
        {
        }

        public void CreateNotifications()
        {
            UnityEngine.Debug.Log("Creating local notifications...");
            // Runs before scheduling, so earlier notifications are removed before the new set is
            // made.
            CancelNotifications();

            CreateDay1NOtifcation();
            CreateDay3NOtifcation();
            CreateDay7NOtifcation();
        }

        public void CancelNotifications()
        {
            Area730.Notifications.AndroidNotifications.cancelAll();
            Area730.Notifications.AndroidNotifications.clearAll();
        }

        public void RegisterNotifications()
        {
        }

        private void CreateHour4NOtifcation()
        {
            CreateHour4NOtifcationAndroid(); // Android
        }

        private void CreateDay1NOtifcation()
        {
            CreateDay1NOtifcationAndroid(); // Android
        }

        private void CreateDay3NOtifcation()
        {
            CreateDay3NOtifcationAndroid(); //Android
        }

        private void CreateDay7NOtifcation()
        {
            CreateDay7NOtifcationAndroid(); //Android
        }

        private void CreateHour4NOtifcationAndroid()
        {
            // Delay of four hours, with ID 0.
            double seconds = 60 * 60 * 4; // 14400
            string title = "GUN MASTER!";
            string message = "Time to eliminate top Criminals!";
            UnityEngine.Debug.Log($"Notifications: CreateDay1NOtifcationAndroid: msg: {message}");
            CreateAndroidNotification(0, title, message, seconds);
        }

        private void CreateDay1NOtifcationAndroid()
        {
            // One day of 86,400 seconds, with ID 1; each notification uses its own ID from 0 to 3.
            double seconds = 60 * 60 * 24; // 86400
            string title = "GUN MASTER!";
            string message = "Battle awaits in the Arena!";
            UnityEngine.Debug.Log($"Notifications: CreateDay1NOtifcationAndroid: msg: {message}");
            CreateAndroidNotification(1, title, message, seconds);
        }

        private void CreateDay3NOtifcationAndroid()
        {
            // Three days of 86,400 seconds each.
            double seconds = 60 * 60 * 24 * 3; // 259200
            string title = "GUN MASTER!";
            string message = "Time to kill Mobsters!";
            CreateAndroidNotification(2, title, message, seconds);
        }

        private void CreateDay7NOtifcationAndroid()
        {
            // Seven days of 86,400 seconds each.
            double seconds = 60 * 60 * 24 * 7; // 604800
            string title = "GUN MASTER!";
            string message = "This city needs a hero. Can you protect it from Gangsters?";
            CreateAndroidNotification(3, title, message, seconds);
        }

        /// <summary>
        /// Builds one notification that alerts once with vibration and sound, does not repeat,
        /// cancels itself when tapped, and fires the given number of seconds after the call.
        /// </summary>
        private void CreateAndroidNotification(int id, string title, string msg, double seconds)
        {
            // The delay goes to the builder in milliseconds, so one day of 86,400 seconds becomes
            // 86,400,000; the vibrate and sound defaults are combined with a bitwise or.
            Area730.Notifications.NotificationBuilder notification =
                new Area730.Notifications.NotificationBuilder(id, title, msg);

            // Add all of our notification options here
            notification.setTicker(msg)
                .setDefaults((int)(Area730.Notifications.NotificationDefault.Vibrate)
                    | (int)(Area730.Notifications.NotificationDefault.Sound))
                .setAlertOnlyOnce(true)
                .setDelay((long)(seconds * 1000)) // delay in milliseconds after the notification request is made
                .setRepeating(false)
                .setAutoCancel(true)
                .setColor("#FFFFFF00") // Setting color also requires us to set the small icon
                .setSmallIcon(smallIcon)
                .setLargeIcon(largeIcon);
            UnityEngine.Debug.Log($"Schedule notification : {notification.ToString()}");

            // Schedule the notification to be delivered
            Area730.Notifications.AndroidNotifications.scheduleNotification(notification.build());
        }
    }
}
