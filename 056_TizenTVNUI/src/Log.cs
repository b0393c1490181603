/*
 * Declares numbered log levels and a printing interface, plus P/Invoke bindings to a native
 * analyzer library. The bindings initialize the library, connect under a given name, and register
 * a parameterless request callback and a highlight callback that takes x, y, w and h.
 */
using System;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Values are numbered in declaration order, from Verbose at 0 to Performance at 5.
    /// </summary>
    enum LogLevel
    {
        #pragma warning disable 1591
        Verbose,

        Debug,

        Information,

        Warning,

        Error,

        Performance,
        #pragma warning restore 1591
    }

    interface ITNLog
    {
        /// <summary>
        /// Implementations get the level and its display string, the message, the caller's member,
        /// file and line, the thread id and a long timestamp.
        /// </summary>
        void Print(LogLevel level, string logLevelString, string s, string memberName, string filePath, int lineNumber, int threadId, long time);
    }

    internal static class Interop
    {
        internal static class Library
        {
            /// <summary>
            /// Every DllImport below binds to this absolute path, so a call throws
            /// DllNotFoundException at run time if the library is not there.
            /// </summary>
            public const string NUIAnalyzer = "/usr/lib/libclouseau.so.0.2.0";
        }

        internal static class NUIAnalyzer
        {
            /// <summary>
            /// A delegate passed to native code must stay referenced for as long as the library may
            /// call it, since the garbage collector does not see native references.
            /// </summary>
            [global::System.Runtime.InteropServices.UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal delegate void NUIAnalyzerCallback();

             [global::System.Runtime.InteropServices.UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal delegate void NUIAnalyzerHighlightCallback(int x, int y, int w, int h);
            
            [global::System.Runtime.InteropServices.DllImport(Library.NUIAnalyzer, EntryPoint = "clouseau_init", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern IntPtr Initialize();

            [global::System.Runtime.InteropServices.DllImport(Library.NUIAnalyzer, EntryPoint = "clouseau_app_connect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern IntPtr Connect(string name);

            [global::System.Runtime.InteropServices.DllImport(Library.NUIAnalyzer, EntryPoint = "analyzer_user_recive_event_register", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern void RegisterRequestCallback(NUIAnalyzerCallback func);

            [global::System.Runtime.InteropServices.DllImport(Library.NUIAnalyzer, EntryPoint = "analyzer_user_highlight_register", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern void RegisterHighlighyCallback(NUIAnalyzerHighlightCallback func);
        }
    }
}
