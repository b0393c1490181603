using System;
using System.IO;
using Tizen.Applications.Notifications;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// Posts the service's notifications and keeps the images they use in the resource list (ResourceDB), until the
    /// notification is gone.
    /// </summary>
    static class NotificationController
    {
        /// <summary>
        /// Posts the notification unless it is not to be shown or its service is not on (a service not registered
        /// counts as off); its icon and thumbnail are listed under its tag.
        /// </summary>
        public static void PostNotifcation(NotificationInfo notiInfo)
        {
            if (!notiInfo.VisibleState)
            {
                ComUtil.LOGI("not shown:" + notiInfo.Tag);
                return;
            }

            if (notiInfo.ServiceId != null && !ServiceManager.GetOnOffOption(notiInfo.ServiceId))
            {
                ComUtil.LOGE("service is off:" + notiInfo.ServiceId);
                return;
            }

            Notification notification = notiInfo.Notification;
            SetNotificationTimeTag(notification);
            try
            {
                NotificationManager.Post(notification);
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException)
            {
                ComUtil.LOGE("failed to post:" + e.Message);
                return;
            }
            ComUtil.LOGI("posted:" + notification.Tag);

            if (notification.Tag != null && (notification.Icon != null || notification.SubIcon != null))
            {
                if (ResourceDB.Instance.IsExistResource(notification.Tag))
                {
                    ResourceDB.Instance.UpdateResource(notification.Tag, notification.Icon, notification.SubIcon);
                }
                else
                {
                    ResourceDB.Instance.InsertResource(notification.Tag, notification.Icon, notification.SubIcon);
                }
            }
        }

        /// <summary>Stamps the notification with the time it is posted.</summary>
        public static void SetNotificationTimeTag(Notification notification)
        {
            notification.TimeStamp = DateTime.Now;
        }

        /// <summary>
        /// Drops the resources of the tags whose notification is no longer posted: the image files under the shared
        /// folder, and the tag's row.
        /// </summary>
        public static void CheckExpiredResource()
        {
            var tags = ResourceDB.Instance.GetResourceList();
            if (tags == null)
            {
                return;
            }

            foreach (string tag in tags)
            {
                try
                {
                    NotificationManager.Load(tag).Dispose();
                    continue;
                }
                catch (ArgumentException)
                {
                    ComUtil.LOGI("expired:" + tag);
                }

                ResourceDB.Instance.GetResource(tag, out string icon, out string thumbnail);
                DeleteSharedFile(icon);
                DeleteSharedFile(thumbnail);
                ResourceDB.Instance.DeleteResource(tag);
            }
        }

        static void DeleteSharedFile(string path)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(Resource.Path.SharedRes))
            {
                return;
            }

            string full = Path.GetFullPath(path);
            if (full.StartsWith(Path.GetFullPath(Resource.Path.SharedRes) + Path.DirectorySeparatorChar) && File.Exists(full))
            {
                File.Delete(full);
                ComUtil.LOGI("delete:" + full);
            }
        }
    }
}
