/*
 * Declares the Cynara client calls used for privilege checks, plus libc's getuid, which gives the
 * process's user id. cynara_initialize writes a handle through its pointer argument. That handle
 * is passed to cynara_check and must be released with cynara_finish.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Security.Interop
{
    /// <summary>
    /// The native Cynara client and the C library calls behind <see cref="Privilege.Cynara"/>.
    /// </summary>
    internal static class Internal
    {
        private const string CynaraLib = "libcynara-client.so.0";
        private const string Libc = "libc.so.6";

        [DllImport(CynaraLib, CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe int cynara_initialize(IntPtr* cynara, IntPtr conf);

        [DllImport(CynaraLib, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int cynara_check(IntPtr cynara, string client, string clientSession, string user, string privilege);

        [DllImport(CynaraLib, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int cynara_finish(IntPtr cynara);

        [DllImport(Libc)]
        internal static extern uint getuid();
    }
}
