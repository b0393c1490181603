/*
 * Logging contract with six message levels plus TraceBegin and TraceEnd, which take no message.
 * Every method ends with CallerFilePath, CallerMemberName and CallerLineNumber parameters. When a
 * call leaves them out, the calling file, member name and line are filled in automatically.
 * Passing them explicitly replaces those values. This lets wrappers forward their own caller's
 * location.
 */
using System.Runtime.CompilerServices;

namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface ILogger
    {
        void Debug(string message, [CallerFilePath] string file = "",
            [CallerMemberName] string func = "", [CallerLineNumber] int line = 0);
        void Error(string message, [CallerFilePath] string file = "",
            [CallerMemberName] string func = "", [CallerLineNumber] int line = 0);
        void Info(string message, [CallerFilePath] string file = "",
            [CallerMemberName] string func = "", [CallerLineNumber] int line = 0);
        void Fatal(string message, [CallerFilePath] string file = "",
            [CallerMemberName] string func = "", [CallerLineNumber] int line = 0);
        void Verbose(string message, [CallerFilePath] string file = "",
            [CallerMemberName] string func = "", [CallerLineNumber] int line = 0);
        void Warn(string message, [CallerFilePath] string file = "",
            [CallerMemberName] string func = "", [CallerLineNumber] int line = 0);
        void TraceBegin([CallerFilePath] string file = "",
            [CallerMemberName] string func = "", [CallerLineNumber] int line = 0);
        void TraceEnd([CallerFilePath] string file = "",
            [CallerMemberName] string func = "", [CallerLineNumber] int line = 0);
    }
}
