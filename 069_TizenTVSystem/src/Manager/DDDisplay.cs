using Tizen.TV.Security.Privilege;

using System;
using System.IO;

namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// DDDisplay API Class for Direct Device Access
    /// </summary>
    /// <since_tizen> 9999 </since_tizen>
    public class DDDisplay
    {
        /// <summary>
        /// Gets the number of displays available on the device.
        /// Only a single display is supported,
        /// hence this function always returns 1; if privilege is lacking then it throws exception
        /// </summary>
        /// <returns>Integer, Number of display</returns>
        /// <exception cref="MethodAccessException">This exception is thrown when privilege is lacking.</exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int DisplayGetCount()
        {
            // The count is fixed at 1 and does not query the device. The privilege check still
            // runs so that unprivileged callers get the same exception as with the other APIs.
            int NumberOfDisplay = 1;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return NumberOfDisplay;
        }

        private static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// This duplicates RscManager.PrivilegeUtil with its own static instance, so using both
        /// classes initializes Cynara twice in one process.
        /// </summary>
        internal class PrivilegeUtil
        {
            string smackLabel;
            string uid;
            string clientSession;

            static private PrivilegeUtil privUtil = new PrivilegeUtil();

            internal PrivilegeUtil()
            {
                if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
                {
                    throw new IOException("Cynara initialization failed");
                }
                // The SMACK label of the current process serves as the Cynara client identity. A
                // failed read makes the type initializer throw.
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();
                clientSession = "";
            }

            ~PrivilegeUtil()
            {
                Cynara.CynaraFinish();
            }

            public bool IsAllowed(string privilegeName)
            {
                int result = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName);
                // Any non-allowed Cynara result, including errors, counts as denied.
                if (result != (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
                {
                    return false;
                }
                return true;
            }

            public static bool IsAllowedStatic(string privilegeName)
            {
                return privUtil.IsAllowed(privilegeName);
            }
        }

    }
}
