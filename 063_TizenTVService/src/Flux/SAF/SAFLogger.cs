/*
 * A static logging front end tags each message with "SAF_API" and forwards it to InternalLog at
 * the chosen level. The compiler fills in the caller's file path, member name and line number
 * through the Caller attributes, so call sites pass only the text.
 */
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.Flux.SAF
{
    public class SAFLogger
    {
        private static string TAG = "SAF_API";
        
        public static void Log(string text, [CallerFilePath]string file = "",
            [CallerMemberName]string member ="",
            [CallerLineNumber]int line = 0)
        {
            InternalLog.Info(TAG, text, file, member, line);
        }

        public static void D(string text, [CallerFilePath]string file = "",
            [CallerMemberName]string member ="",
            [CallerLineNumber]int line = 0)
        {
            InternalLog.Info(TAG, text, file, member, line);
        }

        public static void I(string text, [CallerFilePath] string file = "",
            [CallerMemberName] string member = "",
            [CallerLineNumber] int line = 0)
        {
            InternalLog.Info(TAG, text, file, member, line);
        }

        public static void W(string text, [CallerFilePath]string file = "",
            [CallerMemberName]string member ="",
            [CallerLineNumber]int line = 0)
        {
            InternalLog.Warn(TAG, text, file, member, line);
        }

        public static void E(string text, [CallerFilePath]string file = "",
            [CallerMemberName]string member ="",
            [CallerLineNumber]int line = 0)
        {
            InternalLog.Error(TAG, text, file, member, line);
        }

        public static void F(string text, [CallerFilePath]string file = "",
            [CallerMemberName]string member ="",
            [CallerLineNumber]int line = 0)
        {
            InternalLog.Fatal(TAG, text, file, member, line);
        }
    }
}
