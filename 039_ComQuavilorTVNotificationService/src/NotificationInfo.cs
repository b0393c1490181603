using System;
using Tizen.Applications;
using NotiNotification = Tizen.Applications.Notifications.Notification;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// A parsed notification message: the notification to post and what decides how it is posted.
    /// </summary>
    class NotificationInfo : IDisposable
    {
        public NotificationInfo(NotificationPayloadData data, NotificationPayloadData.MessageType messageType)
        {
            ServiceId = data.ServiceId;
            IsRemindable = data.Remind;
            MessageType = messageType;
            Notification = new NotiNotification
            {
                Tag = data.Tag,
                Title = data.Title,
                Content = data.Message,
                Icon = data.Icon,
                SubIcon = data.Thumbnail,
            };
            if (ServiceId != null)
            {
                // The TV's details of a service's notification: the notification app shows it only while the
                // service is on.
                var details = new Bundle();
                details.AddItem("service_id", ServiceId);
                Notification.SetExtraData(TvDetailsKey, details);
            }
        }

        /// <summary>The extra data key of the TV's details (a name no file gives).</summary>
        const string TvDetailsKey = "tv_details";

        public string Tag => Notification?.Tag;

        /// <summary>The service that sends it; null for a notification of no service.</summary>
        public string ServiceId { get; }

        /// <summary>False: the notification is not shown (posted).</summary>
        public bool VisibleState { get; set; } = true;

        public bool IsRemindable { get; }

        public NotificationPayloadData.MessageType MessageType { get; }

        public NotiNotification Notification { get; private set; }

        public void Dispose()
        {
            Notification?.Dispose();
            Notification = null;
        }
    }
}
