// Stand-in for the OS alarm (Tizen.Applications.Alarm): a scheduled notification post on the main loop.
using Tizen.Applications.Notifications;

namespace Tizen.Applications
{
    public class Alarm
    {
        internal Alarm(int id, Notification notification)
        {
            AlarmId = id;
            Notification = notification;
        }

        public int AlarmId { get; }

        internal Notification Notification { get; }

        internal int TimerId { get; set; }

        public void Cancel()
        {
            AlarmManager.Remove(this);
        }
    }
}
