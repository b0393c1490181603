/*
 * Checks through the Cynara API whether the current process holds the platform privilege that
 * MSFServiceFinder.Create requires. The constructor starts Cynara and reads the process's SMACK
 * label and uid, PrivilegeChecker queries Cynara with them, and the finalizer ends the Cynara
 * session.
 */
using System;
using Tizen.TV.Security.Privilege;

namespace SmartView
{
    internal class PrivilegeUtil
    {
        private string smackLabel = null;
        private string clientSession = "";
        private string uid = null;
        private const string LogTag = "smartviewsdk-api";
        private const string SEC_TVSERVICE_FINDER_PRIVILEGE = "http://tizen.org/privilege/internal/default/platform";
        internal PrivilegeUtil()
        {
            // If Cynara does not start, construction throws, so no instance exists without an
            // initialized Cynara.
            int ret = Cynara.CynaraInitialize(false);
            if (ret != (int)CynaraResult.CYNARA_API_SUCCESS)
            {
                Tizen.Log.Info(LogTag, "Cynara Initialization Fail");
                throw new Exception("Cynara Initialization Fail");
            }

            // Reads the security label of the running process from the kernel attribute file.
            smackLabel = System.IO.File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
        }

        ~PrivilegeUtil()
        {
            Cynara.CynaraFinish();
        }

        internal void PrivilegeChecker()
        {
            try
            {
                int cynaraReturn = Cynara.CynaraCheck(smackLabel, clientSession, uid, SEC_TVSERVICE_FINDER_PRIVILEGE);

                // Only an explicit allowed answer passes. Any other result becomes a
                // MethodAccessException whose message is the privilege string.
                if ((int)CynaraResult.CYNARA_API_ACCESS_ALLOWED == cynaraReturn)
                {
                    return;
                }
                else
                {
                    throw new MethodAccessException(
                        SEC_TVSERVICE_FINDER_PRIVILEGE);
                }

            }
            catch(ObjectDisposedException ex)
            {
                // An ObjectDisposedException is reported as the same initialization failure that
                // the constructor raises.
                throw new Exception("Cynara Initialization Fail", ex);
            }
        }
    }
}
