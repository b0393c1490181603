// Stand-in for the OS notification listener (Tizen.Applications.NotificationEventListener.NotificationListenerManager): the notification list of this process.
using System;
using System.Collections.Generic;
using Tizen.Applications.Notifications;

namespace Tizen.Applications.NotificationEventListener
{
    /// <summary>Hears what NotificationManager posts, updates and deletes in this process.</summary>
    public static class NotificationListenerManager
    {
        public static event EventHandler<NotificationEventArgs> Added;

        public static event EventHandler<NotificationEventArgs> Updated;

        public static event EventHandler<NotificationDeleteEventArgs> Deleted;

        internal static void RaiseAdded(Notification n) => Added?.Invoke(null, new NotificationEventArgs(n));

        internal static void RaiseUpdated(Notification n) => Updated?.Invoke(null, new NotificationEventArgs(n));

        internal static void RaiseDeleted(int uniqueNumber) => Deleted?.Invoke(null, new NotificationDeleteEventArgs(uniqueNumber));

        public static IList<NotificationEventArgs> GetList()
        {
            var list = new List<NotificationEventArgs>();
            foreach (var n in NotificationManager.List())
            {
                list.Add(new NotificationEventArgs(n));
            }
            return list;
        }

        /// <summary>The posted notification with the number; null when there is none.</summary>
        public static NotificationEventArgs GetNotificationEventArgs(int uniqueNumber)
        {
            var n = NotificationManager.List().Find(x => x.UniqueNumber == uniqueNumber);
            return n == null ? null : new NotificationEventArgs(n);
        }

        public static void Delete(string appId, int uniqueNumber)
        {
            if (!NotificationManager.Remove(appId, uniqueNumber))
            {
                throw new ArgumentException($"no notification {uniqueNumber} of {appId}");
            }
        }

        public static void DeleteAll()
        {
            NotificationManager.DeleteAll();
        }
    }
}
