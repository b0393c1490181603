/*
 * Forwards CKT-level log events to Tizen.Tracer, but only if /opt/etc/run_red_rabbit existed when
 * the logger was created; the check runs once, and an exception during it leaves the logger
 * disabled.
 */
using System;
using System.IO;
using Tizen.Applications;
using Tizen.Applications.Exceptions;

namespace Tizen.TV.Service.CoBA.Common
{
    internal class HWLogger : FSLogger.IInternalLogger
    {
        private bool enable = false;
        public HWLogger()
        {
            try
            {
                enable = File.Exists("/opt/etc/run_red_rabbit");
            }
            catch (Exception e)
            {
                Tizen.Tracer.TraceValue(0, "HWLogger Exception : " + e.Message);
            }
        }

        public void Print(FSLogger.LogEvent ev)
        {
            if (!enable)
            {
                return;
            }

            if (ev.level == LogLevel.CKT)
            {
                Tizen.Tracer.TraceValue(0, ev.tag + "/" + ev.s);
            }
        }
    }
}
