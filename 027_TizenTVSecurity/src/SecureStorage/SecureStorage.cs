/*
 * Exposes native secure storage: it sets up credentials, writes, reads, deletes and validates
 * named data items, and checks a certificate into the credentials. Every public static method
 * first runs a Cynara privilege check through one shared instance and throws MethodAccessException
 * unless the answer is 2. For each native call, the Credentials value is copied into a newly
 * allocated unmanaged block that is freed after the call. Methods that receive updated credentials
 * copy the block back only when the native call returns 0. The storage calls pass an empty base
 * path and options 0, and write and read also pass offset 0.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Security.SecureStorage

{
    /// <summary>
    /// Path of the native client library that every import in API loads.
    /// </summary>
    internal class Library
    {
        internal const string Name = "/usr/lib/libsecurestorage-client.so";
    }

    /// <summary>
    /// This class defines APIs of SecureStorage
    /// </summary>
    public class API
    {
        const string LogTag = "Tizen.TV.Security.SecureStorage";
        // This instance checks CAPI security using CYNARA security engine.
        private static API privChecker = new API();

        /// <summary>
        /// Set by privChecker's constructor during type initialization. These fields have no
        /// initializers, so nothing resets the values afterwards, but each new instance reads them
        /// again.
        /// </summary>
        static string privilegeName;
        static string smackLabel;
        static string uid;
        static string clientSession;

        /// <summary>
        /// Constructor of SecureStorage class
        /// </summary>
        public API()
        {
            privilegeName = "http://tizen.org/privilege/internal/default/platform";
            // Reads the calling process's own security label; an I/O failure propagates out of the
            // constructor and so out of type initialization.
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
            clientSession = "";

            if (Cynara.CynaraInitialize(false) != 0)
            {
                throw new Exception("Cynara Initialization Fail");
            }
        }
        ~API()
        {
            Cynara.CynaraFinish();
        }

        /// <summary>
        /// Logs the raw answer of every check; a denial also logs the label and the privilege
        /// before throwing.
        /// </summary>
        public void SecureStorageCheckPrivilege()
        {
            int privilegeCheck = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName);
            Log.Info(LogTag, "CynaraCheck return value:" + privilegeCheck);
            if (privilegeCheck != 2)
            {
                Log.Error(LogTag, "CynaraCheck denied (return value:" + privilegeCheck +
                           " /smackLabel:" + smackLabel + " /privilege name:" + privilegeName + ")");
                throw new MethodAccessException("Only allowed for platform level privileged app");
            }
        }


        /// <summary>
        /// This function initialize credential structure using ss_credential_t * creds before using secure storage
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static int InitCredentials(ref Credentials cred,
            uint module_id,
            ulong a, ulong b, uint major_ver, uint minor_ver)
        {
            // The check runs before any allocation, so a denial leaves nothing to free.
            privChecker.SecureStorageCheckPrivilege();
            Int32 ret = 1;

            Log.Info(LogTag, "Entering InitCredentials()");

            // One unmanaged block of the marshaled Credentials size, freed in the finally block
            // below whatever the native call does.
            IntPtr ptrCreds = Marshal.AllocHGlobal(Marshal.SizeOf<Credentials>());

            try
            {
                // fDeleteOld is false because the block is newly allocated and holds no earlier
                // structure whose owned memory could be released.
                Marshal.StructureToPtr(cred, ptrCreds, false);

                // The native side fills the block from the module id, the two 64-bit values and
                // the major and minor version.
                ret = ss_init_credential(ptrCreds, module_id, a, b, major_ver, minor_ver);

                if (ret == 0)
                {
                    // cred changes only on success; on failure the caller keeps the value it
                    // passed in.
                    cred = Marshal.PtrToStructure<Credentials>(ptrCreds);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptrCreds);
            }

            Log.Info(LogTag, "Leaving InitCredentials()");

            return ret;
        }

        /// <summary>
        /// This function writes data on secure storage
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static int Write(byte[] BytesToWrite, string DataName, Credentials Creds)
        {
            privChecker.SecureStorageCheckPrivilege();

            Log.Info(LogTag, "Entering Write()");

            int ret = 1;

            // A null array throws NullReferenceException here, after the privilege check and
            // before any allocation.
            uint dataSize = (uint)BytesToWrite.Length;
            string basePath = "";

            IntPtr ptrCreds = Marshal.AllocHGlobal(Marshal.SizeOf<Credentials>());

            try
            {
                Marshal.StructureToPtr(Creds, ptrCreds, false);
                uint options = 0;

                // Writes the whole array at offset 0 under DataName; nothing is copied back from
                // the credentials block.
                ret = ss_write(BytesToWrite, dataSize, 0, basePath, DataName, ptrCreds, options);
            }
            finally
            {
                Marshal.FreeHGlobal(ptrCreds);
            }

            Log.Info(LogTag, "Leaving Write()");

            return ret;

        }

        /// <summary>
        /// This function reads data from secure storage
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static unsafe int Read(ref byte[] BufferForRead, string DataName, Credentials Creds)
        {
            // On success, the native buffer is copied into a new array assigned to BufferForRead;
            // otherwise BufferForRead keeps the caller's array.
            privChecker.SecureStorageCheckPrivilege();

            Log.Info(LogTag, "Entering Read()");

            int ret = 1;

            uint dataSize = 0;
            string basePath = "";

            IntPtr ptrCreds = Marshal.AllocHGlobal(Marshal.SizeOf<Credentials>());
            try
            {
                Marshal.StructureToPtr(Creds, ptrCreds, false);
                uint options = 0;
                byte* Result;
                // The native call writes Result and dataSize through their addresses, and both are
                // read only when it returns 0.
                ret = ss_read(&Result, &dataSize, 0, basePath, DataName, ptrCreds, options);
                if (ret == 0)
                {
                    BufferForRead = new byte[dataSize];
                    IntPtr BufferToCopy = new IntPtr(Result);
                    Marshal.Copy(BufferToCopy, BufferForRead, 0, (int)dataSize);
                    // Releases the native buffer through the library's own free function after the
                    // copy; the pointer is not used afterwards.
                    ss_free_buffer(Result);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptrCreds);
            }

            Log.Info(LogTag, "Leaving Read()");

            return ret;
        }

        /// <summary>
        /// This function delete file on secure storage
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static int Delete(string DataName, Credentials Creds)
        {
            privChecker.SecureStorageCheckPrivilege();

            Log.Info(LogTag, "Entering Delete()");

            int ret = 1;

            string basePath = "";

            IntPtr ptrCreds = Marshal.AllocHGlobal(Marshal.SizeOf<Credentials>());

            try
            {
                Marshal.StructureToPtr(Creds, ptrCreds, false);

                uint options = 0;

                // Deletes the item named DataName; unlike write and read, this call takes no
                // offset.
                ret = ss_delete(basePath, DataName, ptrCreds, options);
            }
            finally
            {
                Marshal.FreeHGlobal(ptrCreds);
            }

            Log.Info(LogTag, "Leaving Delete()");

            return ret;
        }

        /// <summary>
        /// This function check a certificate and set credentials structure
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static int SetSecurityParam(string CertPath, string SignPath, ref Credentials Creds)
        {
            privChecker.SecureStorageCheckPrivilege();

            Log.Info(LogTag, "Entering SetSecurityParam()");

            int ret = 1;

            IntPtr ptrCreds = Marshal.AllocHGlobal(Marshal.SizeOf<Credentials>());

            try
            {
                Marshal.StructureToPtr(Creds, ptrCreds, false);

                // The native side checks the certificate and signature files and, on success,
                // updates the credentials block, which is then copied back into Creds. On failure,
                // Creds keeps its input value and an error is logged.
                ret = ss_set_security_param(CertPath, SignPath, ptrCreds);

                if (ret == 0)
                {
                    Creds = Marshal.PtrToStructure<Credentials>(ptrCreds);

                }
                else
                {
                    Log.Error(LogTag, "Failed to check cert");
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptrCreds);
            }

            Log.Info(LogTag, "Leaving SetSecurityParam()");

            return ret;
        }

        /// <summary>
        /// This function validates data name and credentials
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static bool CheckSSValidate(string DataName, Credentials Creds)
        {
            // Turns the native result into a bool: 0 gives true, and any other code gives false
            // after the code is logged.
            privChecker.SecureStorageCheckPrivilege();

            Log.Info(LogTag, "DataName: " + DataName + " ");

            IntPtr ptrCreds = Marshal.AllocHGlobal(Marshal.SizeOf<Credentials>());

            Marshal.StructureToPtr(Creds, ptrCreds, false);

            int ret = ss_validate("", DataName, ptrCreds, 0);
            // The block is freed right after ss_validate returns, because no data is read back
            // from it.
            Marshal.FreeHGlobal(ptrCreds);

            if (ret == 0)
            {
                Log.Info(LogTag, "validate success.");
                return true;
            }
            else
            {
                Log.Info(LogTag, string.Format("validate failed, ret = {0}.", ret));
                return false;
            }
        }

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ss_init_credential(
            [Out] IntPtr creds,
            [In] UInt32 module_id,
            [In] UInt64 a, [In] UInt64 b, [In] UInt32 major_ver, [In] UInt32 minor_ver);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ss_write([In] byte[] data, [In] UInt32 dataSize,
                            [In] UInt32 offset, [In] string basePath,
                            [In] string dataName, [In] IntPtr creds, [In] uint options);

        /// <summary>
        /// Takes addresses so that the native side can return both a buffer pointer and its size;
        /// the buffer must be released through ss_free_buffer.
        /// </summary>
        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static unsafe private extern int ss_read(
            [In][Out] byte** p_Result,
            [In][Out] uint* p_DataSize,
            [In] UInt32 offset,
            [In] string basePath,
            [In] string dataName,
            [In] IntPtr creds,
            [In] uint options);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static private extern int ss_delete(
            [In] string basePath,
            [In] string dataName,
            [In] IntPtr creds,
            [In] uint options);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static unsafe private extern int ss_free_buffer([In][Out] byte* buffer);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static private extern int ss_set_security_param(
            [In] string certfile,
            [In] string signfile,
            [In][Out] IntPtr cred);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static private extern int ss_validate(
            [In] string base_path,
            [In] string data_name,
            [In] IntPtr cred,
            [In] uint options);
    }
}
