// Stand-in for the OS notification listener's notification (Tizen.Applications.NotificationEventListener.NotificationEventArgs).
using System;
using System.Collections.Generic;
using Tizen.Applications.Notifications;

namespace Tizen.Applications.NotificationEventListener
{
    public partial class NotificationEventArgs : EventArgs
    {
        /// <summary>The extra data key the TV's details are set under (a name no file gives).</summary>
        public const string VDDetailsKey = "tv_details";

        private readonly Dictionary<string, Bundle> extraData;

        internal NotificationEventArgs(NotificationManager.Stored stored)
        {
            Notification n = NotificationManager.ToNotification(stored);
            extraData = n.ExtraData;
            UniqueNumber = n.UniqueNumber;
            AppID = n.AppID;
            Tag = n.Tag;
            Title = n.Title;
            Content = n.Content;
            Icon = n.Icon;
            SubIcon = n.SubIcon;
            TimeStamp = n.TimeStamp;
            CheckBox = n.CheckBox;
            CheckedValue = n.CheckedValue;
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

        /// <summary>The extra data its poster set under the key (Notification.SetExtraData); false when none.</summary>
        public bool TryGetExtraData(string key, out Bundle value)
        {
            value = null;
            return key != null && extraData.TryGetValue(key, out value);
        }

        /// <summary>The extra data under the key; null when none.</summary>
        public Bundle GetExtraData(string key)
        {
            TryGetExtraData(key, out Bundle value);
            return value;
        }

        /// <summary>The TV's details bundle of the notification: the extra data under <see cref="VDDetailsKey"/>.</summary>
        public bool TryGetVDDetails(out Bundle value)
        {
            return TryGetExtraData(VDDetailsKey, out value);
        }

        /// <summary>The style of type T the notification carries; a notification posted here carries none: null.</summary>
        public T GetStyle<T>() where T : class
        {
            return null;
        }
    }
}
