using System.Runtime.InteropServices;

namespace Tizen.TV.Service.ViewPlugin.Data
{
    /// <summary>
    /// The app watchdog's notify (on Android TV the presentation data tells the watchdog it is alive). No file names its
    /// library: it is bound to the watchdog library 035 names (libsmart-deadlock.so), whose stand-in has no such
    /// function (see README).
    /// </summary>
    internal static class WatchDog
    {
        [DllImport("libsmart-deadlock.so", EntryPoint = "app_watchdog_notify")]
        internal static extern int app_watchdog_notify();
    }
}
