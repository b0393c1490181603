/*
 * Thin wrappers that send messages to the Tizen internal log under one fixed tag. The compiler
 * fills in the caller's file, member and line through the caller-info attributes, so call sites
 * pass only a message. BackTrace writes the current stack at error level, one line per frame.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Tizen.TV.App.DemoPlayer
{
    internal static class DemoLog
    {
        public static void Debug(string message = "", [CallerFilePath]string sourceFile = null,
            [CallerMemberName]string functionName = null, [CallerLineNumber]int line = 0)
        {
            Tizen.InternalLog.Debug("DEMO_PLAYER", message, sourceFile, functionName, line);
        }

        public static void Info(string message = "", [CallerFilePath]string sourceFile = null,
            [CallerMemberName]string functionName = null, [CallerLineNumber]int line = 0)
        {
            Tizen.InternalLog.Info("DEMO_PLAYER", message, sourceFile, functionName, line);
        }

        public static void Warn(string message = "", [CallerFilePath]string sourceFile = null,
            [CallerMemberName]string functionName = null, [CallerLineNumber]int line = 0)
        {
            Tizen.InternalLog.Warn("DEMO_PLAYER", message, sourceFile, functionName, line);
        }

        public static void Error(string message = "", [CallerFilePath]string sourceFile = null,
            [CallerMemberName]string functionName = null, [CallerLineNumber]int line = 0)
        {
            Tizen.InternalLog.Error("DEMO_PLAYER", message, sourceFile, functionName, line);
        }

        public static void BackTrace(string message = "", [CallerFilePath]string sourceFile = null,
            [CallerMemberName]string functionName = null, [CallerLineNumber]int line = 0)
        {
           // Passing true asks for file and line info. The line number can be 0 when no debug
           // symbols are available.
           StackTrace ST = new StackTrace(true);
           for (int ii = 0; ii < ST.FrameCount; ii++)
           {
              StackFrame frame = ST.GetFrame(ii);
              Tizen.InternalLog.Error("DEMO_PLAYER", $"FunctionName : {frame.GetMethod()}({frame.GetFileLineNumber()})");
           }
        }
    }
}
