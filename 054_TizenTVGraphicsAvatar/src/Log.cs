/*
 * Defines four logging delegates (I, W, D, E) that send a message with the caller's file, member
 * and line to the platform log, tagged "Avatar" unless another tag is passed; E goes through
 * InternalLog.Error rather than Tizen.Log.
 */
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.Scene3D;

namespace Tizen.TV.Graphics.Avatar
{
    internal class Log
    {
        private const string LOG_TAG = "Avatar";

        /// <summary>
        /// The compiler fills file, func and line at each call site, so callers pass only the text
        /// and an optional tag; each handler casts errText to string, so it must be a string or
        /// null.
        /// </summary>
        public delegate void ContentLog(
            object errText,
            string tag = LOG_TAG,
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0);

        public static ContentLog I = new ContentLog((
            str, logTag, file, func, line) => Tizen.Log.Info(logTag, (string)str, file, func, line));
        public static ContentLog W = new ContentLog((
            str, logTag, file, func, line) => Tizen.Log.Warn(logTag, (string)str, file, func, line));
        public static ContentLog D = new ContentLog((
            str, logTag, file, func, line) =>  Tizen.Log.Debug(logTag, (string)str, file, func, line));
        public static ContentLog E = new ContentLog((
            str, logTag, file, func, line) => InternalLog.Error(logTag, (string)str, file, func, line));
    }
}
