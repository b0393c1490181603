// Stand-in for the OS alarm manager (Tizen.Applications.AlarmManager): alarms are main-loop timers that post their notification.
using System;
using System.Collections.Generic;
using Tizen.Applications.Notifications;

namespace Tizen.Applications
{
    public static class AlarmManager
    {
        private static readonly object sync = new object();
        private static readonly List<Alarm> scheduled = new List<Alarm>();
        private static int lastId;

        /// <summary>Posts the notification after delay seconds (a main-loop timer; "wait MS" lets it fire).</summary>
        public static Alarm CreateAlarm(int delay, Notification notification)
        {
            if (delay < 0 || notification == null)
            {
                throw new ArgumentException("an alarm needs a delay of 0 or more seconds and a notification");
            }
            Alarm alarm;
            lock (sync)
            {
                alarm = new Alarm(++lastId, notification);
                scheduled.Add(alarm);
            }
            // The timer lives only in this process's main loop, so an alarm here is lost when the
            // process ends, unlike the OS alarm, which the system keeps and fires after the app
            // has exited.
            alarm.TimerId = MainLoop.AddTimer(delay * 1000, () =>
            {
                lock (sync)
                {
                    scheduled.Remove(alarm);
                }
                Log.Info("Alarm", "alarm " + alarm.AlarmId + " expired");
                NotificationManager.Post(alarm.Notification);
                return false;
            });
            return alarm;
        }

        public static IEnumerable<Alarm> GetAllScheduledAlarms()
        {
            lock (sync)
            {
                return new List<Alarm>(scheduled);
            }
        }

        public static void CancelAll()
        {
            foreach (var alarm in GetAllScheduledAlarms())
            {
                alarm.Cancel();
            }
        }

        internal static void Remove(Alarm alarm)
        {
            lock (sync)
            {
                scheduled.Remove(alarm);
            }
            MainLoop.RemoveTimer(alarm.TimerId);
        }
    }
}
