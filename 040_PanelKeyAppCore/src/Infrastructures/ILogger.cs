using System.Runtime.CompilerServices;

namespace PanelKeyApp.Core.Infrastructures
{
    /// <summary>
    /// Defines the <see cref="ILogger" />.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// 디버그 레벨의 로그
        /// </summary>
        /// <param name="message">The message<see cref="string"/>.</param>
        /// <param name="file">   The file<see cref="string"/>.</param>
        /// <param name="func">   The func<see cref="string"/>.</param>
        /// <param name="line">   The line<see cref="int"/>.</param>
        void Debug(
            string message,
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0);

        /// <summary>
        /// 에러 레벨의 로그
        /// </summary>
        /// <param name="message">The message<see cref="string"/>.</param>
        /// <param name="file">   The file<see cref="string"/>.</param>
        /// <param name="func">   The func<see cref="string"/>.</param>
        /// <param name="line">   The line<see cref="int"/>.</param>
        void Error(
            string message,
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0);

        /// <summary>
        /// 인포 레벨의 로그
        /// </summary>
        /// <param name="message">The message<see cref="string"/>.</param>
        /// <param name="file">   The file<see cref="string"/>.</param>
        /// <param name="func">   The func<see cref="string"/>.</param>
        /// <param name="line">   The line<see cref="int"/>.</param>
        void Info(
            string message,
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0);

        /// <summary>
        /// 피멧 재난 로그
        /// </summary>
        /// <param name="message">The message<see cref="string"/>.</param>
        /// <param name="file">   The file<see cref="string"/>.</param>
        /// <param name="func">   The func<see cref="string"/>.</param>
        /// <param name="line">   The line<see cref="int"/>.</param>
        void Fatal(
            string message,
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0);

        /// <summary>
        /// 버벌 레벨의 로그
        /// </summary>
        /// <param name="message">The message<see cref="string"/>.</param>
        /// <param name="file">   The file<see cref="string"/>.</param>
        /// <param name="func">   The func<see cref="string"/>.</param>
        /// <param name="line">   The line<see cref="int"/>.</param>
        void Verbose(
            string message,
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0);

        /// <summary>
        /// 경고 레벨의 로그
        /// </summary>
        /// <param name="message">The message<see cref="string"/>.</param>
        /// <param name="file">   The file<see cref="string"/>.</param>
        /// <param name="func">   The func<see cref="string"/>.</param>
        /// <param name="line">   The line<see cref="int"/>.</param>
        void Warn(
            string message,
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0);

        /// <summary>
        /// Marks the start of a traced span; the caller's file, member and line are filled in by
        /// the compiler.
        /// </summary>
        void TraceBegin(
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0);

        /// <summary>
        /// Closes the span opened by TraceBegin; calls should be paired in the same member so both
        /// carry the same member name.
        /// </summary>
        void TraceEnd(
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0);
    }
}
