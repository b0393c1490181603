/*
 * Connects the service to the push service under its own application ID and raises each received
 * message's app data as a string. Connecting subscribes to the push client's static event, and
 * disconnecting unsubscribes and closes the connection.
 */
using System;
using System.IO;
using Com.Quavilor.TV.NotificationServiceApp;
using Tizen.Messaging.Push;

namespace Com.Quavilor.TV.Service
{
    /// <summary>
    /// The service's connection to the push service (Tizen.Messaging.Push): a message received while connected goes to
    /// NotiReceivedEvent, a failure of the connection to NotiReceivedError.
    /// </summary>
    public class PushManager
    {
        public event Action<string> NotiReceivedEvent;
        public event Action<string> NotiReceivedError;

        bool connected;

        public void PushConnect()
        {
            try
            {
                // The handler is attached before the connect call, so a message that arrives as
                // soon as the connection is up already has a handler.
                PushClient.NotificationReceived += OnNotificationReceived;
                PushClient.PushServiceConnect(Tizen.Applications.Application.Current.ApplicationInfo.ApplicationId);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                // On an I/O or access failure the handler is detached again, connected stays
                // false, and the exception's message goes to NotiReceivedError.
                PushClient.NotificationReceived -= OnNotificationReceived;
                ComUtil.LOGE("push connection failed: " + e.Message);
                NotiReceivedError?.Invoke(e.Message);
                return;
            }
            connected = true;
            ComUtil.LOGI("push connected");
        }

        public void PushDisconnect()
        {
            // A second call, or a call after a failed connect, does nothing.
            if (connected)
            {
                connected = false;
                PushClient.NotificationReceived -= OnNotificationReceived;
                PushClient.PushServiceDisconnect();
                ComUtil.LOGI("push disconnected");
            }
        }

        void OnNotificationReceived(object sender, PushMessageEventArgs e)
        {
            NotiReceivedEvent?.Invoke(e.AppData);
        }
    }
}
