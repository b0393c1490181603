/*
 * Sends heartbeat notifications to a native deadlock watchdog in libsmart-deadlock.so through
 * P/Invoke. WatchDog is a singleton ITimer: each OnTimer call forwards to WatchDogNotify, which
 * calls the native notify function and logs a nonzero return instead of throwing. The finalizer
 * stops watchDogTimer if one is set.
 */
using System.Runtime.InteropServices;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;

namespace Com.Quavilor.TV.Home.Sidebar
{
    internal class WatchDog : Singleton<WatchDog>, ITimer
    {

        [DllImport("libsmart-deadlock.so", EntryPoint = "smart_deadlock_register_watchdog_service")]
        private static extern int smart_deadlock_register_watchdog_service(int time);

        [DllImport("libsmart-deadlock.so", EntryPoint = "smart_deadlock_watchdog_notify")]
        private static extern int smart_deadlock_watchdog_notify();

        private static readonly uint TIMER_WATCHDOG = 10000;
        private CSTimer watchDogTimer = null;

        ~WatchDog()
        {
            watchDogTimer?.Stop(true);
            watchDogTimer = null;
        }

        private WatchDog()
        {
        }

        /// <summary>
        /// Returns true after every notification, whatever the native result was.
        /// </summary>
        public bool OnTimer()
        {
            WatchDogNotify();
            return true;
        }

        internal void WatchDogNotify()
        {
            FSLogger.ErrorC("", 9999999, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "WatchDogNotify", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Common/WatchDog.cs", 56);
            // Zero means success; any other value is only logged, and the caller is not told.
            int _ret_watch_dog_register = smart_deadlock_watchdog_notify();
            if (_ret_watch_dog_register != 0)
            {
                FSLogger.ErrorC("watchdog notify returns error: %d1", _ret_watch_dog_register, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "WatchDogNotify", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Common/WatchDog.cs", 60);
            }
        }
    }
}
