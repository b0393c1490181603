/*
 * Logs how long a using block took: the constructor records the current DateTime ticks, and
 * Dispose logs the elapsed seconds along with the comment.
 */
using System;

namespace Tizen.TV.Service.Ambient.Util
{
    // measure http time
    internal class PerformanceTimer : IDisposable
    {
        private string comment = null;
        private long start = 0;
        private bool disposed = false;
        public PerformanceTimer(string comment)
        {
            this.comment = comment;
            this.start = GetTick();
        }
        /// <summary>
        /// Runs only if Dispose was never called; it logs the misuse, then logs the time up to
        /// finalisation.
        /// </summary>
        ~PerformanceTimer()
        {
            if (!disposed)
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "WRONG USAGE! PLEASE DISPOSE THIS : " + comment);
                Dispose();
            }
        }

        public void Dispose()
        {
            long end = GetTick();
            long elapse = end - start;
            // A tick is 100 ns, so the three divisions amount to dividing by 10,000,000:
            // 15,000,000 ticks log as "E 1.5s".
            Log.Error(DEFINE.COMMON.LOG_TAG, "E " + (elapse / 1000.0f / 1000.0f / 10.0f).ToString() + "s (" + comment + ")");
            disposed = true;
        }

        private long GetTick()
        {
            return DateTime.Now.Ticks;
        }
    }
}
