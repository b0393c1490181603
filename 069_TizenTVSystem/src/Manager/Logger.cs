/*
 * Writes informational messages to the Tizen internal log under a fixed tag, adding the calling
 * file, member and line automatically.
 */
using System.Runtime.CompilerServices;
using Tizen;

namespace Tizen.TV.System.Manager
{
    static internal class Logger
    {
        const string LogTag = "CS_USB_DEVICE";

        public static void Info(string log, [CallerFilePath] string file = null, [CallerMemberName] string member = null, [CallerLineNumber] int line = 0)
        {
            InternalLog.Info(LogTag, log, file, member, line);
        }
    }
}
