// Stand-in for the OS notification poster (Tizen.Applications.Notifications.NotificationManager): the notification list of this process.
using System;
using System.Collections.Generic;
using Tizen.Applications.NotificationEventListener;

namespace Tizen.Applications.Notifications
{
    /// <summary>
    /// Posted notifications are kept in memory; the listeners (NotificationListenerManager) hear each post, update
    /// and delete.
    /// </summary>
    public static class NotificationManager
    {
        private static readonly object sync = new object();
        private static readonly List<Notification> posted = new List<Notification>();
        private static int lastNumber;

        public static void Post(Notification notification)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }
            lock (sync)
            {
                notification.UniqueNumber = ++lastNumber;
                notification.AppID = ApplicationManager.CurrentId ?? PackageStore.CurrentAppId;
                posted.RemoveAll(n => n.Tag != null && n.Tag == notification.Tag && n.AppID == notification.AppID);
                posted.Add(notification);
            }
            Log.Info("Notification", $"posted {notification.UniqueNumber} {notification.Tag}: {notification.Title}");
            NotificationListenerManager.RaiseAdded(notification);
        }

        public static void Update(Notification notification)
        {
            lock (sync)
            {
                if (notification == null || !posted.Contains(notification))
                {
                    throw new ArgumentException("the notification is not posted");
                }
            }
            NotificationListenerManager.RaiseUpdated(notification);
        }

        public static void Delete(Notification notification)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }
            Remove(notification.AppID, notification.UniqueNumber);
        }

        public static void DeleteAll()
        {
            foreach (var n in List())
            {
                Remove(n.AppID, n.UniqueNumber);
            }
        }

        /// <summary>This app's posted notification with the tag; ArgumentException when there is none.</summary>
        public static Notification Load(string tag)
        {
            string app = ApplicationManager.CurrentId ?? PackageStore.CurrentAppId;
            lock (sync)
            {
                var found = posted.Find(n => n.Tag == tag && n.AppID == app);
                return found ?? throw new ArgumentException("no notification with the tag " + tag);
            }
        }

        internal static List<Notification> List()
        {
            lock (sync)
            {
                return new List<Notification>(posted);
            }
        }

        internal static bool Remove(string appId, int uniqueNumber)
        {
            lock (sync)
            {
                if (posted.RemoveAll(n => n.AppID == appId && n.UniqueNumber == uniqueNumber) == 0)
                {
                    return false;
                }
            }
            NotificationListenerManager.RaiseDeleted(uniqueNumber);
            return true;
        }
    }
}
