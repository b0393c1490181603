/*
 * Registers the process with the native deadlock watchdog service, with the argument 120, and then
 * feeds it from a timer. If registration returns nonzero, no timer is created and the watchdog is
 * never notified. On each tick the timer handler calls the native notify function. The finalizer
 * stops the timer.
 */
using System.Runtime.InteropServices;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;

namespace Com.Quavilor.TV.Home.Media
{
    class WatchDog : Singleton<WatchDog>, ITimer
    {
        [DllImport("libsmart-deadlock.so")]
        static extern int smart_deadlock_register_watchdog_service(int time);
        [DllImport("libsmart-deadlock.so")]
        static extern int smart_deadlock_watchdog_notify();

        private static readonly uint TIMER_WATCHDOG = 10000;
        private CSTimer watchDogTimer = null;

        private WatchDog()
        {
            // A nonzero result is treated as failure, and the constructor returns without a timer.
            int ret = smart_deadlock_register_watchdog_service(120);
            FSLogger.Error("register watchdog {0}", ret);
            if (ret != 0) return;

            if (watchDogTimer == null)
            {
                watchDogTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_WATCHDOG);
                watchDogTimer.SetHandler(this);
            }
            else
            {
                watchDogTimer.Stop(true);
            }

            watchDogTimer.Start();
        }

        ~WatchDog()
        {
            watchDogTimer?.Stop(true);
            watchDogTimer = null;
        }

        /// <summary>
        /// A notify error is only logged. The handler returns true in every case.
        /// </summary>
        public bool OnTimer()
        {
            int ret = smart_deadlock_watchdog_notify();
            if (ret != 0)
            {
                FSLogger.Error("watchdog notify returns error: {0}", ret);
            }
            return true;
        }
    }
}
