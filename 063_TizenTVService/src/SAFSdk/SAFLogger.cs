using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.SAFSdk
{
    public class SAFLogger
    {
        /// <summary>
        /// Every method uses this tag, so changing it retags every line this SDK logs.
        /// </summary>
        private static string TAG = "SAFSDK_API";

        /// <summary>
        /// Callers pass only text; passing file, member or line explicitly replaces the caller
        /// information the compiler would supply.
        /// </summary>
        public static void Log(string text = "", [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Info(TAG, text, file, member, line);
        }

        /// <summary>
        /// Despite its name this writes at Info level, the same as Log and I.
        /// </summary>
        public static void D(string text = "", [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Info(TAG, text, file, member, line);
        }

        public static void I(string text = "", [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Info(TAG, text, file, member, line);
        }

        public static void W(string text = "", [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Warn(TAG, text, file, member, line);
        }

        public static void E(string text = "", [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Error(TAG, text, file, member, line);
        }

        public static void F(string text = "", [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            InternalLog.Fatal(TAG, text, file, member, line);
        }
    }
}
