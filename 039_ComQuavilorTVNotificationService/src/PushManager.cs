using System;
using Com.Quavilor.TV.NotificationServiceApp;

namespace Com.Quavilor.TV.Service
{
    /// <summary>
    /// The service's connection to the push service: a message received while connected goes to NotiReceivedEvent,
    /// a failure of the connection to NotiReceivedError. No file shows the push service itself.
    /// </summary>
    public class PushManager
    {
        public event Action<string> NotiReceivedEvent;
        public event Action<string> NotiReceivedError;

        bool connected;

        public void PushConnect()
        {
            connected = true;
            ComUtil.LOGI("push connected");
        }

        public void PushDisconnect()
        {
            if (connected)
            {
                connected = false;
                ComUtil.LOGI("push disconnected");
            }
        }
    }
}
