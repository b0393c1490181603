using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Tizen.TV.Broadcast.TVService
{
    /// <summary>
    /// Thin wrappers over the native session calls that pass back the native result code unchanged.
    /// </summary>
    internal class SessionControlBridge
    {
        internal enum ESessionControl_ProgLang
        {
            SESSION_CONTROL_PROG_LANG_INVALID,
            SESSION_CONTROL_PROG_LANG_C,
            SESSION_CONTROL_PROG_LANG_CS
        };

        /// <summary>
        /// The field order and types make up the native layout, and mySize tells the native side
        /// how large the caller's struct is.
        /// </summary>
        internal struct SessionControlDebugInfo
        {
            internal int mySize;
            internal string stackTraceStr;
            /// <summary>
            /// Marked as C#, so the native side can tell a managed stack trace from a native one.
            /// </summary>
            internal ESessionControl_ProgLang progLang;
        };

        [DllImport("libtvs-api-lite.so")]
        private static extern int SessionControl__Open();

        [DllImport("libtvs-api-lite.so")]
        private static extern int SessionControl__Close();

        [DllImport("libtvs-api-lite.so")]
        private static extern int SessionControl__OpenDebugTrace(long traceId, ref SessionControlDebugInfo stackTrace);

        [DllImport("libtvs-api-lite.so")]
        private static extern int SessionControl__CloseDebugTrace(long traceId);

        internal SessionControlBridge()
        { }

        /// <summary>
        /// opening the connection between a TVAPI Library and a TVS Server.
        /// </summary>
        /// <returns>Integer value that represents error state as error code or no error.</returns>
        internal int Open()
        {
            int rtn = SessionControl__Open();

            Logger.Debug(String.Format("SessionControl__Open() returned: rtn={0}", rtn));

            return rtn;
        }

        /// <summary>
        /// closing the connection between a TVAPI Library and a TVS Server.
        /// </summary>
        /// <returns>Integer value that represents error state as error code or no error.</returns>
        internal int Close()
        {
            int rtn = SessionControl__Close();

            Logger.Debug(String.Format("SessionControl__Close() returned: rtn={0}", rtn));

            return rtn;
        }

        /// <summary>
        /// wrapping function of SessionControl__OpenDebugTrace(), this function opens the trace session for debugging.
        /// </summary>
        /// <param name="traceId">trace id.</param>
        /// <param name="processName">process name.</param>
        /// <param name="processId">process id.</param>
        /// <param name="stackTrace">stack trace.</param>
        /// <returns>Integer value that represents error state as error code or no error.</returns>
        internal int OpenDebugTrace(long traceId, string processName, string processId, string stackTrace)
        {
            // The processName and processId parameters are not put into the struct. Only the stack
            // trace string and the language are sent.
            SessionControlDebugInfo debugInfo;

            // Marshal.SizeOf gives the unmanaged size of the struct, with the string as a pointer,
            // not the managed size.
            debugInfo.mySize = Marshal.SizeOf(typeof(SessionControlDebugInfo));
            debugInfo.stackTraceStr = stackTrace;
            debugInfo.progLang = ESessionControl_ProgLang.SESSION_CONTROL_PROG_LANG_CS;

            // The struct is passed by ref, so the marshaller keeps the string alive and converted
            // for the length of this call.
            int rtn = SessionControl__OpenDebugTrace(traceId, ref debugInfo);

            Logger.Debug(String.Format("SessionControl__OpenDebugTrace() returned: rtn={0}", rtn));

            return rtn;
        }

        /// <summary>
        /// wrapping function of SessionControl__CloseDebugTrace(), this function closes the trace session for debugging.
        /// </summary>
        /// <param name="traceId">trace id.</param>
        /// <returns>Integer value that represents error state as error code or no error.</returns>
        internal int CloseDebugTrace(long traceId)
        {
            int rtn = SessionControl__CloseDebugTrace(traceId);

            Logger.Debug(String.Format("SessionControl__CloseDebugTrace() returned: rtn={0}", rtn));

            return rtn;
        }
    }
}
