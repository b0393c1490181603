/*
 * When constructed, it registers with FSLogger as a logger and with CheckDeadlock as a watchdog
 * handler; the finalizer unregisters the logger. In develop mode, each debug-level log line is
 * formatted with time, thread id, level, message and FSLogger.StackTrace. The line is then sent
 * through FSEventManager to appear as a BPI toast popup. OnDeadlock only times itself.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class CheckCallstack : FSLogger.ILogger, IWatchdogHandler
    {
        public CheckCallstack()
        {
            FSLogger.RegisterLogger(this);
            CheckDeadlock.SetWatchdogEvent(this, 4); // add check timer for SmartHub deadlock
        }

        ~CheckCallstack()
        {
            FSLogger.UnregisterLogger(this);
        }

        public void OnDeadlock()
        {
            using (new CheckTime("OnDeadlock"))
            {
                if (FSSystemProperty.IsDevelopMode)
                {
                    // Note: do nothing for the moment.
                }
            }
        }

        public void Print(LogLevel level, string tag, string message, string member, string file, int line,
            int threadId, long time)
        {
            if (level != LogLevel.DBG)
                return;

            if (FSSystemProperty.IsDevelopMode == false)
                return;

            // Time and thread id are right-aligned in ten-character fields.
            string logText = string.Format("NS{0, 10}, T{1, 10} {2} {3} {4}", time, threadId, level.ToString(), message,
                FSLogger.StackTrace);

            FSEventManager.Send(data => BPIFactory.GetInstance().ShowToastDebugPopup(new BPI.ToastPopup(data)), logText);
        }
    }
}
