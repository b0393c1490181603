// Stand-in for the TV's event log service (Tizen.TV.Logger.Logger): an event is written as a log line.
namespace Tizen.TV.Logger
{
    public static class Logger
    {
        public static void AddEventLogSync(string serviceName, string eventName, string category, string desc)
        {
            Tizen.Log.Info("TVLogger", $"{serviceName} {eventName} {category} {desc}");
        }

        public static void AddEventLogAsync(string serviceName, string eventName, string category, string desc, object callback, global::System.IntPtr userData)
        {
            AddEventLogSync(serviceName, eventName, category, desc);
        }

        public static void AddEventLogAsync(string serviceName, string eventName, string category, string desc)
        {
            AddEventLogSync(serviceName, eventName, category, desc);
        }
    }
}
