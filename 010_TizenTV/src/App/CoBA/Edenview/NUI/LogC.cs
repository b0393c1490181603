using System.Runtime.CompilerServices;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// The sidebar tiles' short info log, written through FSLogger with the caller's place.
    /// </summary>
    internal static class LogC
    {
        public static void I(string message = "", [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            FSLogger.Info(message, memberName, sourceFilePath, sourceLineNumber);
        }
    }
}
