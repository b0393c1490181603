/*
 * Extension forms that let a log call start from its message, exception or enum value. Each one
 * forwards, with the caller info the compiler fills in, to the FSLogger method of the same name.
 */
using System;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Logging written on the value: "format".DebugC(args...) and ErrorC (the args fill the format's slots in
    /// order, as FSLogger's positional *C forms do), e.Exception(), value.GetEnumName().
    /// </summary>
    internal static class FSLoggerExt
    {
        public static void DebugC(this string message, object p1 = null, object p2 = null, object p3 = null, object p4 = null, object p5 = null,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // p6 to p10 go as null, so at most five values fill the format's slots. Example: "id
            // %d1".DebugC(4) puts 4 in the first whole-number slot.
            FSLogger.DebugC(message, p1, p2, p3, p4, p5, null, null, null, null, null, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void ErrorC(this string message, object p1 = null, object p2 = null, object p3 = null, object p4 = null, object p5 = null,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            FSLogger.ErrorC(message, p1, p2, p3, p4, p5, null, null, null, null, null, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void Exception(this global::System.Exception e,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Exception and Error pass the same exception to two different FSLogger methods,
            // FSLogger.Exception and FSLogger.Error.
            FSLogger.Exception(e, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void Error(this global::System.Exception e,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            FSLogger.Error(e, memberName, sourceFilePath, sourceLineNumber);
        }

        public static string GetEnumName(this Enum e)
        {
            // Names an enum value by the same rule FSLogger applies when it prints enums.
            return FSLogger.GetEnumName(e);
        }
    }
}
