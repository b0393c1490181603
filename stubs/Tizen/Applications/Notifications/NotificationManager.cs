// Stand-in for the OS notification poster (Tizen.Applications.Notifications.NotificationManager): the notification list
// of this machine, shared by its apps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;
using Tizen.Applications.NotificationEventListener;

namespace Tizen.Applications.Notifications
{
    /// <summary>
    /// Posted notifications are kept, as the OS keeps them across apps and restarts, in the file notifications.json of
    /// the run folder (TV_RUN_DIR), read and rewritten under a file lock; the listeners of this process
    /// (NotificationListenerManager) hear each post, update and delete made here, and those of other apps as they
    /// find them.
    /// </summary>
    public static class NotificationManager
    {
        /// <summary>A notification as the file keeps it; the extra data as encoded bundles.</summary>
        internal sealed class Stored
        {
            public int Number { get; set; }
            public int Version { get; set; }
            public string AppID { get; set; }
            public string Tag { get; set; }
            public string Title { get; set; }
            public string Content { get; set; }
            public string Icon { get; set; }
            public string SubIcon { get; set; }
            public DateTime TimeStamp { get; set; }
            public bool CheckBox { get; set; }
            public bool CheckedValue { get; set; }
            public Dictionary<string, string> Extra { get; set; } = new Dictionary<string, string>();
        }

        private sealed class Store
        {
            public int LastNumber { get; set; }
            public List<Stored> Posted { get; set; } = new List<Stored>();
        }

        private static readonly object sync = new object();

        public static void Post(Notification notification)
        {
            // No privilege is checked here; the Tizen call throws UnauthorizedAccessException when
            // the app lacks the notification privilege.
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }
            Stored stored = null;
            Change(store =>
            {
                notification.UniqueNumber = ++store.LastNumber;
                notification.AppID = ApplicationManager.CurrentId ?? PackageStore.CurrentAppId;
                store.Posted.RemoveAll(n => n.Tag != null && n.Tag == notification.Tag && n.AppID == notification.AppID);
                stored = ToStored(notification, 0);
                store.Posted.Add(stored);
                return true;
            });
            Log.Info("Notification", $"posted {notification.UniqueNumber} {notification.Tag}: {notification.Title}");
            NotificationListenerManager.RaiseAdded(stored);
        }

        public static void Update(Notification notification)
        {
            Stored stored = null;
            Change(store =>
            {
                int index = notification == null ? -1 : store.Posted.FindIndex(n => n.Number == notification.UniqueNumber && n.AppID == notification.AppID);
                if (index < 0)
                {
                    return false;
                }
                stored = ToStored(notification, store.Posted[index].Version + 1);
                store.Posted[index] = stored;
                return true;
            });
            if (stored == null)
            {
                throw new ArgumentException("the notification is not posted");
            }
            NotificationListenerManager.RaiseUpdated(stored);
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
            // List gives the notifications of every app, so DeleteAll here removes those of all
            // apps, while the Tizen call removes only the calling app's own.
            foreach (var n in List())
            {
                Remove(n.AppID, n.Number);
            }
        }

        /// <summary>This app's posted notification with the tag; ArgumentException when there is none.</summary>
        public static Notification Load(string tag)
        {
            string app = ApplicationManager.CurrentId ?? PackageStore.CurrentAppId;
            var found = List().Find(n => n.Tag == tag && n.AppID == app);
            return found == null ? throw new ArgumentException("no notification with the tag " + tag) : ToNotification(found);
        }

        internal static List<Stored> List()
        {
            List<Stored> list = null;
            Change(store =>
            {
                list = store.Posted;
                return false;
            });
            return list;
        }

        internal static bool Remove(string appId, int uniqueNumber)
        {
            bool removed = false;
            Change(store => removed = store.Posted.RemoveAll(n => n.AppID == appId && n.Number == uniqueNumber) > 0);
            if (!removed)
            {
                return false;
            }
            NotificationListenerManager.RaiseDeleted(uniqueNumber);
            return true;
        }

        /// <summary>Reads the list under the file's lock and writes it back when <paramref name="change"/> says so.</summary>
        private static void Change(Func<Store, bool> change)
        {
            lock (sync)
            {
                using (FileStream file = OpenLocked())
                {
                    Store store = null;
                    if (file.Length > 0)
                    {
                        try
                        {
                            store = JsonSerializer.Deserialize<Store>(file);
                        }
                        catch (JsonException e)
                        {
                            Log.Error("Notification", "unreadable notification list: " + e.Message);
                        }
                    }
                    store = store ?? new Store();
                    if (change(store))
                    {
                        file.SetLength(0);
                        JsonSerializer.Serialize(file, store);
                    }
                }
            }
        }

        private static FileStream OpenLocked()
        {
            string path = RunFolder.PathOf("notifications.json");
            for (int tries = 0; ; tries++)
            {
                try
                {
                    return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (tries < 200)
                {
                    Thread.Sleep(10);
                }
            }
        }

        private static Stored ToStored(Notification n, int version)
        {
            var stored = new Stored
            {
                Number = n.UniqueNumber,
                Version = version,
                AppID = n.AppID,
                Tag = n.Tag,
                Title = n.Title,
                Content = n.Content,
                Icon = n.Icon,
                SubIcon = n.SubIcon,
                TimeStamp = n.TimeStamp,
                CheckBox = n.CheckBox,
                CheckedValue = n.CheckedValue,
            };
            foreach (var pair in n.ExtraData)
            {
                stored.Extra[pair.Key] = pair.Value.Encode();
            }
            return stored;
        }

        internal static Notification ToNotification(Stored stored)
        {
            var n = new Notification
            {
                UniqueNumber = stored.Number,
                AppID = stored.AppID,
                Tag = stored.Tag,
                Title = stored.Title,
                Content = stored.Content,
                Icon = stored.Icon,
                SubIcon = stored.SubIcon,
                TimeStamp = stored.TimeStamp,
                CheckBox = stored.CheckBox,
                CheckedValue = stored.CheckedValue,
            };
            foreach (var pair in stored.Extra)
            {
                n.ExtraData[pair.Key] = Bundle.Decode(pair.Value);
            }
            return n;
        }
    }
}
