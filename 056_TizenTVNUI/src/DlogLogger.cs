/*
 * Forwards log records to the Tizen platform log under one fixed tag, splitting each message into
 * lines and choosing the platform call from the level.
 */
using System;
using Tizen.TV.NUI;

namespace Tizen.TV.NUI
{
    internal class DlogLogger : ITNLog
    {
        private string tag = null;

        public DlogLogger(String tag)
        {
            this.tag = tag;
        }

        public void Print(LogLevel level, string logLevelString, string s, string memberName, string filePath, int lineNumber, int threadId, long time)
        {
            // Only the first line carries the level prefix: a message "a\nb" with level string "E"
            // becomes two entries, "E: a" and "b", each with the same caller details.
            String traceLog = string.Format("{0}: {1}", logLevelString, s);
            foreach (String message in traceLog.Split('\n'))
            {
                PrintLine(level, message, memberName, filePath, lineNumber);
            }
        }

        private void PrintLine(LogLevel level, string message, string member, string file, int line)
        {
            // Performance goes to the error log, and any level not listed falls back to debug.
            switch (level)
            {
                case LogLevel.Debug:
                    Tizen.Log.Debug(tag, message, file, member, line);
                    break;
                case LogLevel.Error:
                    Tizen.Log.Error(tag, message, file, member, line);
                    break;
                case LogLevel.Warning:
                    Tizen.Log.Warn(tag, message, file, member, line);
                    break;
                case LogLevel.Information:
                    Tizen.Log.Info(tag, message, file, member, line);
                    break;
                case LogLevel.Performance:
                    Tizen.Log.Error(tag, message, file, member, line);
                    break;
                default:
                    Tizen.Log.Debug(tag, message, file, member, line);
                    break;
            }
        }
    }
}
