/*
 * Sends each FSLogger event to the system log through InternalLog, picking the call by the event's
 * level.
 */
namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// FSLogger's system-log sink: writes each event under its tag at its level (time checks and exceptions as errors).
    /// </summary>
    internal class DlogLogger : FSLogger.IInternalLogger
    {
        private readonly string tag;

        public DlogLogger(string tag)
        {
            this.tag = tag;
        }

        public void Print(FSLogger.LogEvent ev)
        {
            // An event without its own tag is logged under the tag given at construction;
            // InternalLog turns a tag that is still null into "".
            string evTag = ev.tag ?? tag;
            switch (ev.level)
            {
                case LogLevel.DBG:
                    // Passing the event's own file, function and line overrides InternalLog's
                    // caller defaults, so the log shows where the event was raised, not this
                    // method.
                    InternalLog.Debug(evTag, ev.s, ev.file, ev.func, ev.line);
                    break;
                case LogLevel.INF:
                    InternalLog.Info(evTag, ev.s, ev.file, ev.func, ev.line);
                    break;
                case LogLevel.WRN:
                    InternalLog.Warn(evTag, ev.s, ev.file, ev.func, ev.line);
                    break;
                default:
                    InternalLog.Error(evTag, ev.s, ev.file, ev.func, ev.line);
                    break;
            }
        }
    }
}
