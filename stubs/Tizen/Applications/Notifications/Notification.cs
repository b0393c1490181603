// Stand-in for the OS notification (Tizen.Applications.Notifications.Notification): what an app posts to the notification list.
using System;
using System.Collections.Generic;

namespace Tizen.Applications.Notifications
{
    public class Notification : IDisposable
    {
        public string Tag { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string Icon { get; set; }
        public string SubIcon { get; set; }
        public DateTime TimeStamp { get; set; } = DateTime.Now;
        public bool CheckBox { get; set; }
        public bool CheckedValue { get; set; }

        /// <summary>The number the notification list gives it when posted (0 before).</summary>
        internal int UniqueNumber { get; set; }

        /// <summary>The app that posted it.</summary>
        internal string AppID { get; set; }

        /// <summary>The extra data set on it, by key; the listener reads it back (the TV's details under
        /// <see cref="NotificationEventListener.NotificationEventArgs.VDDetailsKey"/>).</summary>
        internal Dictionary<string, Bundle> ExtraData { get; } = new Dictionary<string, Bundle>();

        public void SetExtraData(string key, Bundle value)
        {
            if (key == null || value == null)
            {
                throw new ArgumentException("no key or value");
            }
            ExtraData[key] = value;
        }

        public void Dispose()
        {
        }
    }
}
