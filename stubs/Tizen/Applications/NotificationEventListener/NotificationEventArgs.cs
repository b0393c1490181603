// Stand-in for the OS notification listener's notification (Tizen.Applications.NotificationEventListener.NotificationEventArgs).
using System;
using Tizen.Applications.Notifications;

namespace Tizen.Applications.NotificationEventListener
{
    public partial class NotificationEventArgs : EventArgs
    {
        internal NotificationEventArgs(Notification n)
        {
            UniqueNumber = n.UniqueNumber;
            AppID = n.AppID;
            Tag = n.Tag;
            Title = n.Title;
            Content = n.Content;
            Icon = n.Icon;
            SubIcon = n.SubIcon;
            TimeStamp = n.TimeStamp;
        }

        public int UniqueNumber { get; }

        public string AppID { get; }

        public string Tag { get; }

        public string Title { get; }

        public string Content { get; }

        public string Icon { get; }

        public string SubIcon { get; }

        public DateTime TimeStamp { get; }

        /// <summary>What a posted notification doesn't set reads as the OS's plain defaults: no progress (null).</summary>
        public ProgressArgs Progress { get; }

        public bool IsVisible { get; } = true;

        public bool CheckBox { get; }

        public bool CheckedValue { get; }

        public bool HasEventFlag { get; }

        /// <summary>No notification posted here carries extra data: false.</summary>
        public bool TryGetExtraData(string key, out Bundle value)
        {
            value = null;
            return false;
        }

        /// <summary>The extra data under the key; none is carried here: null.</summary>
        public Bundle GetExtraData(string key)
        {
            TryGetExtraData(key, out Bundle value);
            return value;
        }

        /// <summary>The TV's details bundle of the notification; none is carried here: false.</summary>
        public bool TryGetVDDetails(out Bundle value)
        {
            value = null;
            return false;
        }

        /// <summary>The style of type T the notification carries; a notification posted here carries none: null.</summary>
        public T GetStyle<T>() where T : class
        {
            return null;
        }
    }
}
