using System;
using System.Collections.Generic;
using Com.Quavilor.TV.NotificationApp.Models;
using Tizen.Applications.NotificationEventListener;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// The app's access to the stored notifications: their list, deletions through the notification listener and the
    /// user events on them.
    /// </summary>
    public class NotificationDataController
    {
        private static NotificationDataController instance;

        public static NotificationDataController Instance => instance ??= new NotificationDataController();

        /// <summary>The check box states the user set, by notification.</summary>
        private readonly Dictionary<int, bool> checkStates = new Dictionary<int, bool>();

        private NotificationDataController()
        {
        }

        /// <summary>
        /// Reports what happened to a notification. The OS listener here takes no user events back, so the event is
        /// logged.
        /// </summary>
        public void SendEvent(NotificationInfo notification, UserEventType type)
        {
            if (notification == null)
            {
                return;
            }
            NotiLogger.Info($"event {type} on {notification.UniqueId} of {notification.AppID}");
        }

        /// <summary>The state of a notification's check box ("don't show again"), kept for its box and reported like an
        /// event.</summary>
        public void FeedbackCheckState(NotificationInfo notification, bool isChecked)
        {
            if (notification == null)
            {
                return;
            }
            checkStates[notification.UniqueId] = isChecked;
            NotiLogger.Info($"check state {isChecked} on {notification.UniqueId} of {notification.AppID}");
        }

        /// <summary>The state of a notification's check box: the one the user set, else the posted one.</summary>
        public bool GetCheckState(NotificationInfo notification)
        {
            return checkStates.TryGetValue(notification.UniqueId, out bool isChecked) ? isChecked : notification.CheckBoxDefault;
        }

        public void SendDeleteEventToUid(int uniqueId)
        {
            foreach (var info in GetNotificationList())
            {
                if (info.UniqueId == uniqueId)
                {
                    SendEvent(info, UserEventType.DeleteNotification);
                }
            }
        }

        public void SendDeleteEventToAll()
        {
            foreach (var info in GetNotificationList())
            {
                SendEvent(info, UserEventType.DeleteNotification);
            }
        }

        /// <summary>Deletes a notification from the listener; one that is gone already is logged.</summary>
        public void Delete(string appId, int uniqueId)
        {
            try
            {
                NotificationListenerManager.Delete(appId, uniqueId);
            }
            catch (Exception e)
            {
                NotiLogger.Error($"Failed to delete {uniqueId} of {appId}: {e.Message}");
            }
        }

        public void DeleteAll()
        {
            try
            {
                NotificationListenerManager.DeleteAll();
            }
            catch (Exception e)
            {
                NotiLogger.Error("Failed to delete all: " + e.Message);
            }
        }

        /// <summary>Deletes the notifications kept longer than their data remove time (seconds after creation).</summary>
        public void DeleteExpiredNotifications()
        {
            long now = DateTime.Now.Ticks;
            foreach (var info in GetNotificationList())
            {
                if (now - info.CreateTime > info.DataRemoveTimeOut * TimeSpan.TicksPerSecond)
                {
                    SendEvent(info, UserEventType.DeleteNotification);
                    Delete(info.AppID, info.UniqueId);
                }
            }
        }

        /// <summary>The stored notifications, newest first.</summary>
        public List<NotificationInfo> GetNotificationList()
        {
            var list = new List<NotificationInfo>();
            try
            {
                foreach (var e in NotificationListenerManager.GetList())
                {
                    list.Add(new NotificationInfo(e));
                }
            }
            catch (Exception e)
            {
                NotiLogger.Error("Failed to get the notification list: " + e.Message);
            }
            list.Sort((a, b) => a.CompareTo(b));
            return list;
        }
    }
}
