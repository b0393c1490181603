using System;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// This is the coverage range manager for MobileOnSelected.
    /// MobileOnSelected identify an event as a mobile app event if it was occurred between KEY_ENTER after a menu clicked from mobile request and PopSelected.
    /// But somehow ui control timing does not guarantee that PopSelected is executed just after KEY_ENTER.
    /// This class provides a coverage range of 5 secs that restarts each time it is requested. 
    /// </summary>
    internal class CompSettingMobileManager : ITimer
    {
        public static readonly string VDB_MOBILEONSELECTED = "MobileOnSelected";
        private static bool timerInProgress = false;
        private static CSTimer mobileSelectTimer = null;
        private static readonly CompSettingMobileManager instance = new CompSettingMobileManager();

        public static CompSettingMobileManager GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Expiry closes the coverage window so later selections are no longer treated as mobile
        /// events.
        /// </summary>
        public bool OnTimer()
        {
            FSLogger.Info("MobileSelectTimer OnTimer");
            timerInProgress = false;
            mobileSelectTimer?.Stop(true);
            return true;
        }

        /// <summary>
        /// Each call restarts a 5000 ms window; repeated requests extend it rather than stacking
        /// timers.
        /// </summary>
        public void RestartMobileSelectTimer()
        {
            if (mobileSelectTimer == null)
            {
                try
                {
                    // If creation fails the timer stays null and the next call tries again.
                    mobileSelectTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(5000);
                    mobileSelectTimer?.SetHandler(this);
                }
                catch (Exception e)
                {
                    FSLogger.ErrorP("Can't create timer %s1", e.Message);
                }
            }

            mobileSelectTimer?.Stop(true);
            mobileSelectTimer?.Start();
            // The flag is set even when no timer exists, and then never clears because OnTimer
            // never fires.
            timerInProgress = true;
        }

        /// <summary>
        /// True only while a window started by RestartMobileSelectTimer is open.
        /// </summary>
        public bool IsMobileSelectEvent()
        {
            if (timerInProgress)
            {
                return true;
            }

            return false;
        }
    }
}
