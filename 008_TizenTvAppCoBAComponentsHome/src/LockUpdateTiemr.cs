/*
 * Wraps a 3000 ms BPI timer that calls a supplied callback each time it fires. The constructor
 * creates and starts it at once. StartTimer restarts it, recreating it after Destroy. StopTimer
 * halts it but keeps it for reuse, while Destroy also drops it.
 */
namespace Tizen.Tv.App.CoBA.Components.Home
{
    using CSTimer = Tizen.TV.Service.CoBA.BPI.Library.CSTimer;
    using Tizen.TV.Service.CoBA.BPI;
    using Tizen.TV.Service.CoBA.BPI.Library;
    using FSLogger = Tizen.TV.Service.CoBA.Common.FSLogger;

    class LockUpdateTiemr : ITimer
    {
        public delegate void UpdateChildLock();
        private CSTimer updateTimer = null;
        /// <summary>
        /// May be null; OnTimer then fires without effect.
        /// </summary>
        UpdateChildLock callback = null;

        public LockUpdateTiemr(UpdateChildLock callback)
        {
            this.callback = callback;
            updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(3000);
            updateTimer.SetHandler(this);
            updateTimer.Start();
        }

        ~LockUpdateTiemr()
        {
            FSLogger.InfoC("Stop lock update timer");
        }

        /// <summary>
        /// Stop before Start makes a running timer begin a fresh 3000 ms wait.
        /// </summary>
        public void StartTimer()
        {
            if (updateTimer == null)
            {
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(3000);
                updateTimer.SetHandler(this);
            }
            else
            {
                updateTimer.Stop();
            }
            FSLogger.InfoC("start lock update timer");
            updateTimer.Start();
        }

        public void Destroy()
        {
            updateTimer?.Stop();
            updateTimer = null;
        }

        /// <summary>
        /// Unlike Destroy, the timer object is kept, so StartTimer resumes without creating a new
        /// one.
        /// </summary>
        public void StopTimer()
        {
            updateTimer?.Stop();
        }

        /// <summary>
        /// Returns false after invoking the callback.
        /// </summary>
        public bool OnTimer()
        {
            callback?.Invoke();
            return false;
        }
    }
}
