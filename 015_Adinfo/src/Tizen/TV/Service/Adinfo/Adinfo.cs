/*
 * Gives applications ad-tracking data: a TIFA string and the LAT flag from the native adinfo
 * library, plus a UUID kept in a file. Both native-backed getters first ask PrivilegeUtil, which
 * queries Cynara with the process's Smack label and uid, and throw when the privilege is not
 * granted. GetUuid needs no privilege and goes through one static UuidManager that reuses or
 * regenerates the stored value.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;
using System.Runtime.InteropServices;
using Tizen.Applications;
using System.Runtime.ExceptionServices;


internal static partial class Interop
{
    internal static partial class Adinfo
    {
        [DllImport(Libraries.Adinfo, EntryPoint = "adinfo_get_tifa", CallingConvention = CallingConvention.Cdecl)]
        static extern int GetTIFA(ref IntPtr tifa);

        [DllImport(Libraries.Adinfo, EntryPoint = "adinfo_is_lat_enabled", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsLATEnabled();

        /// <summary>
        /// The native call returns a buffer through tmp that is copied as ANSI and then released
        /// with libc free; tifa keeps its incoming value when no pointer comes back.
        /// </summary>
        public static int GetTIFA(ref string tifa)
        {
            IntPtr tmp = IntPtr.Zero;
            int ret = GetTIFA(ref tmp);

            if (tmp != IntPtr.Zero)
            {
                tifa = Marshal.PtrToStringAnsi(tmp);
                Interop.Libc.Free(tmp);
            }

            return ret;
        }
    }
}

namespace Tizen.TV.Service.Adinfo
{
    /// <summary>
    /// The Adinfo class provides ADs Tracking information to 3rd party app.
    /// </summary>
    /// <since_ono>2.4</since_ono>
    public class Adinfo
    {
        private const string LogTag = "ADINFO_CSAP";

        public static string GetTIFA()
        {
            if (!PrivilegeUtil.IsAllowedStatic(AdinfoPrivilege))
            {
                Log.Error(LogTag, "Only allowed for apps who have requested [" + AdinfoPrivilege + "]");
                throw new Exception("Only allowed for apps who have requested [" + AdinfoPrivilege + "]");
            }

            string tifa = "";
            int ret = Interop.Adinfo.GetTIFA(ref tifa);
            // Only InvalidStateError throws; any other code, such as NotAgreedSyncPlus or
            // SecurityError, falls through and returns whatever was copied, which stays empty when
            // no pointer was returned.
            if ((AdInfoError)ret == AdInfoError.InvalidStateError)
            {
                Log.Error(LogTag, "PSID is empty or has wrong length");
                throw new InvalidOperationException("PSID is empty or has wrong length");
            }
            Log.Info(LogTag, "[" + tifa + "]");
            return tifa;
        }

        public static bool IsLATEnabled()
        {
            if (!PrivilegeUtil.IsAllowedStatic(AdinfoPrivilege))
            {
                Log.Error(LogTag, "Only allowed for apps who have requested [" + AdinfoPrivilege + "]");
                throw new Exception("Only allowed for apps who have requested [" + AdinfoPrivilege + "]");
            }

            return Interop.Adinfo.IsLATEnabled();
        }

        public static string GetUuid()
        {
            return UuidManager.Get();
        }

        static string AdinfoPrivilege = "http://developer.quavilor.com/privilege/adinfo";

        internal class PrivilegeUtil
        {
            /// <summary>
            /// One shared instance serves every static check, so smackLabel and uid are overwritten
            /// on each call.
            /// </summary>
            static PrivilegeUtil privUtil = new PrivilegeUtil();

            public bool IsAllowed(string privilegeName)
            {
                bool result = false;
                try
                {
                    // Cynara is initialized afresh on every check; a failed init throws
                    // IOException, which the catch below does not handle, so it reaches the
                    // caller.
                    if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
                    {
                        throw new IOException("Cynara initialization failed");
                    }
                    // The process's own Smack label, read from procfs, identifies the client to
                    // Cynara together with the uid and an empty session.
                    smackLabel = File.ReadAllText("/proc/self/attr/current");
                    uid = Cynara.GetUid();

                    // Only the allowed result counts as granted; every other check result gives
                    // false.
                    if (Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName) != (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }

                    Cynara.CynaraFinish();

                    return result;
                }
                catch (ObjectDisposedException)
                {
                    // Only ObjectDisposedException becomes a denial; other exceptions propagate.
                    return false;
                }
            }

            public static bool IsAllowedStatic(string privilegeName)
            {
                return privUtil.IsAllowed(privilegeName);
            }

            string smackLabel = "";
            string uid = "";
            string clientSession = ""; // This should be empty
        }

        internal class UuidManager
        {
            /// <summary>
            /// A GUID in D format is 36 characters and WriteLine adds a newline, so a file written
            /// by GetUuid is 37 bytes on Linux.
            /// </summary>
            const long UuidLength = 37;

            static UuidManager uuidManager = new UuidManager();
            /// <summary>
            /// Relative fallback used when there is no current Application; otherwise the
            /// constructor swaps in the app's shared trusted directory plus uuid.
            /// </summary>
            internal string path = "tmp/dummy.uuid";

            internal UuidManager()
            {
                Application app = Tizen.Applications.Application.Current;
                if (app != null)
                {
                    ApplicationInfo info = app.ApplicationInfo;
                    path = info.SharedTrustedPath + "uuid";
                }
            }

            ~UuidManager()
            {
            }

            private string GetUuid()
            {
                // A missing file, or one of any other length, is overwritten with a fresh GUID, so
                // the old value is replaced.
                if (File.Exists(path) && UuidLength == new FileInfo(path).Length)
                {
                    Log.Error(LogTag, "Path information is [" + path + "]");
                    using (FileStream fs = new FileStream(path, FileMode.Open))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            // ReadLine drops the trailing newline, so both branches return the
                            // 36-character form.
                            return sr.ReadLine();
                        }
                    }
                }
                else
                {
                    Log.Error(LogTag, "Path information is [" + path + "]");
                    string data = Guid.NewGuid().ToString("D") ?? "";
                    using (StreamWriter sw = new StreamWriter(path))
                    {
                        sw.WriteLine(data);
                    }
                    return data;
                }
            }

            public static string Get()
            {
                return uuidManager.GetUuid();
            }
        }
    }
}
