using System;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// Unlike Feedback, this class opens and closes a Cynara session on every check instead of
    /// keeping one cached.
    /// </summary>
    public class InternalStorage
    {
        private static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        internal static void ThrowIfPrivilegeMissing()
        {
            if (!CheckPrivilege(PlatformPrivilege))
                throw new global::System.MethodAccessException(PlatformPrivilege);
        }

        /// <summary>
        /// Returns false instead of throwing when Cynara cannot be initialized, so the caller
        /// reports that as a missing privilege.
        /// </summary>
        private static bool CheckPrivilege(string privilegeName)
        {
            // First we have to initialize Cynara
            bool retVal = false;

            if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
            {
                return retVal;
            }

            // Each request first has to check provided privilege. To do that it
            // needs to know application SMACK label, process ID (or session ID)
            // and privilege of application user.
            string smackLabel = global::System.IO.File.ReadAllText("/proc/self/attr/current");
            string userId = Cynara.GetUid();

            string clientSession = "";

            try
            {
                // Only the allowed code grants access; every other result, including errors, is
                // treated as denied.
                if (Cynara.CynaraCheck(smackLabel, clientSession, userId, privilegeName) == (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }

                // After successfull (or not) check, Cynara client can be turned off
                Cynara.CynaraFinish();
            }
            catch (ObjectDisposedException)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Cleans up unnecessary files
        /// </summary>
        ///  <returns>
        ///  0 on success, otherwise error value.
        ///  </returns>
        ///  <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
        ///  <since_tizen> 6 </since_tizen>
        ///  <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int InternalStorageCleanupUnnecessaryFiles()
        {
            // Throws MethodAccessException before any native cleanup is attempted.
            ThrowIfPrivilegeMissing();
            return Interop.InternalStorage.internal_storage_clean_up_unnecessary_files_0();
        }

    }
}
