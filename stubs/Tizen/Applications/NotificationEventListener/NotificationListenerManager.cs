// Stand-in for the OS notification listener (Tizen.Applications.NotificationEventListener.NotificationListenerManager): the notification list of this machine.
using System;
using System.Collections.Generic;
using Tizen.Applications.Notifications;

namespace Tizen.Applications.NotificationEventListener
{
    /// <summary>
    /// Hears what NotificationManager posts, updates and deletes: at once in this process (a delete on the main loop's
    /// next turn), and what other apps do (in the shared list) as the main loop finds it, every 200 ms once a handler
    /// listens.
    /// </summary>
    public static class NotificationListenerManager
    {
        private const int PollMs = 200;
        private static readonly object sync = new object();
        private static EventHandler<NotificationEventArgs> added;
        private static EventHandler<NotificationEventArgs> updated;
        private static EventHandler<NotificationDeleteEventArgs> deleted;
        /// <summary>The numbers this process's listeners know, with the version they heard; null until one listens.</summary>
        private static Dictionary<int, int> known;

        public static event EventHandler<NotificationEventArgs> Added
        {
            add { Listen(); added += value; }
            remove { added -= value; }
        }

        public static event EventHandler<NotificationEventArgs> Updated
        {
            add { Listen(); updated += value; }
            remove { updated -= value; }
        }

        public static event EventHandler<NotificationDeleteEventArgs> Deleted
        {
            add { Listen(); deleted += value; }
            remove { deleted -= value; }
        }

        internal static void RaiseAdded(NotificationManager.Stored n)
        {
            Know(n);
            added?.Invoke(null, new NotificationEventArgs(n));
        }

        internal static void RaiseUpdated(NotificationManager.Stored n)
        {
            Know(n);
            updated?.Invoke(null, new NotificationEventArgs(n));
        }

        internal static void RaiseDeleted(int uniqueNumber)
        {
            lock (sync)
            {
                known?.Remove(uniqueNumber);
            }
            // As the OS, a listener hears of a delete afterwards, on its main loop, not inside the delete's call.
            MainLoop.Post(() => deleted?.Invoke(null, new NotificationDeleteEventArgs(uniqueNumber)));
        }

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
            var n = NotificationManager.List().Find(x => x.Number == uniqueNumber);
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

        private static void Know(NotificationManager.Stored n)
        {
            lock (sync)
            {
                if (known != null)
                {
                    known[n.Number] = n.Version;
                }
            }
        }

        /// <summary>The first handler: the list as it is now is known, and the main loop looks for changes.</summary>
        private static void Listen()
        {
            lock (sync)
            {
                if (known != null)
                {
                    return;
                }
                known = new Dictionary<int, int>();
            }
            foreach (var n in NotificationManager.List())
            {
                Know(n);
            }
            MainLoop.AddTimer(PollMs, () =>
            {
                Poll();
                return true;
            });
        }

        /// <summary>Raises what other apps posted, updated or deleted since the last look.</summary>
        private static void Poll()
        {
            var now = NotificationManager.List();
            var fresh = new List<NotificationManager.Stored>();
            var changed = new List<NotificationManager.Stored>();
            var gone = new List<int>();
            lock (sync)
            {
                var numbers = new HashSet<int>();
                foreach (var n in now)
                {
                    numbers.Add(n.Number);
                    if (!known.TryGetValue(n.Number, out int version))
                    {
                        fresh.Add(n);
                    }
                    else if (version != n.Version)
                    {
                        changed.Add(n);
                    }
                }
                foreach (int number in known.Keys)
                {
                    if (!numbers.Contains(number))
                    {
                        gone.Add(number);
                    }
                }
            }
            fresh.ForEach(RaiseAdded);
            changed.ForEach(RaiseUpdated);
            gone.ForEach(RaiseDeleted);
        }
    }
}
