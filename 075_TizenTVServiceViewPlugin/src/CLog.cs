/*
 * Wraps FSLogger's InfoC and DebugC for info and debug messages that carry up to two optional
 * values, both null by default. At each call site the compiler fills in the caller's member name,
 * file path and line number through the Caller attributes. These are handed on by name, so every
 * entry records where CLog was called rather than this wrapper.
 */
using System.Runtime.CompilerServices;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>The tiles' short log: a message with its %s1, %s2 slots filled, written through FSLogger.</summary>
    internal static class CLog
    {
        public static void Info(string message, object p1 = null, object p2 = null,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            FSLogger.InfoC(message, p1, p2, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
        }

        public static void Debug(string message, object p1 = null, object p2 = null,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            FSLogger.DebugC(message, p1, p2, memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber);
        }
    }
}
