/*
 * Installs encrypted packages through the native SDP library, either from a file path or from an
 * in-memory buffer, and returns the library's result code. Before either method can run, the
 * static constructor reads the process's own security label and asks Cynara about the platform
 * privilege. Any answer other than 2 throws, and a type whose static constructor has thrown cannot
 * be used afterwards. The Cynara initialize and finish calls around the check return 0 and do
 * nothing; the handle work happens inside CynaraCheck.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Security.SDP
{
    internal class Library
    {
        internal const string Name = "/usr/lib/libsdp.so.0";
    }

    /// <summary>
    /// This class defines APIs of SDP
    /// </summary>
    public class API
    {
        const string LogTag = "Tizen.TV.Security.SDP";

        private static uint sdpEncDisabled = 0;

        /// Predefined Key, Using sdp_key.h
        private static uint sdpEncUsePredefinedKey = 0x2;

        /// <summary>
        /// Constructor of SDP class
        /// </summary>
        static API()
        {
            // Runs once, before the first use of the class. If it throws, the runtime raises
            // TypeInitializationException on this use and on every later one.
            string smackLabel;
            string uid;
            string clientSession = "";
            string privilegeName = "http://tizen.org/privilege/internal/default/platform";

            if (Cynara.CynaraInitialize(false) != 0)
            {
                throw new Exception("Cynara Initialization Fail");
            }
            try
            {
                // Reads the calling process's own security label from procfs; an I/O failure here
                // also fails type initialization.
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();

                int cynara_check_ret = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName);
                Log.Info(LogTag, "CynaraCheck return value:" + cynara_check_ret);
                // A denial is logged and turned into MethodAccessException, which reaches the
                // caller wrapped in TypeInitializationException.
                if (cynara_check_ret != 2)
                {
                    Log.Error(LogTag, "CynaraCheck denied (return value:" + cynara_check_ret + " /smackLabel:" +
                              smackLabel + " /privilege name:" + privilegeName + ")");
                    throw new MethodAccessException("Only allowed for platform level privileged app");
                }
            }
            finally
            {
                // Runs even when the check throws; it returns 0 without doing anything.
                Cynara.CynaraFinish();
            }
        }

        /// <summary>
        /// This function install encrypted package from file and returns success or error code
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static int InstallFromFile(string PackagePath)
        {
            Log.Info(LogTag, "Entering InstallFromFile()");

            int ret = 1;

            try
            {
                // Passes the predefined-key option 0x2 with no key pointer and returns the native
                // result code unchanged.
                ret = sdp_install_from_file(PackagePath, sdpEncUsePredefinedKey, IntPtr.Zero);
            }
            finally
            {

            }

            Log.Info(LogTag, "Leaving InstallFromFile()");

            return ret;
        }

        /// <summary>
        /// This function install encrypted package from buffer and returns success or error code
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static int InstallFromBuffer(byte[] DataBuffer)
        {
            Log.Info(LogTag, "Entering InstallFromBuffer()");

            int ret = 1;
            // A null buffer throws NullReferenceException here, before any native call; an empty
            // buffer is passed with a size of 0.
            UInt32 dataSize = (UInt32)DataBuffer.Length;

            try
            {
                // Unlike the file path, a buffer install passes the option value 0 from
                // sdpEncDisabled, also with no key.
                ret = sdp_install_from_buffer(DataBuffer, dataSize, sdpEncDisabled, IntPtr.Zero);
            }
            finally
            {

            }

            Log.Info(LogTag, "Leaving InstallFromBuffer()");

            return ret;
        }

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private static extern int sdp_install_from_file(
            [In] string packagePath,
            [In] uint options,
            [In] IntPtr key);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private static extern int sdp_install_from_buffer(
           [In] byte[] buffer,
           [In] uint bufferSize,
           [In] uint options,
           [In] IntPtr key);
    }
}
