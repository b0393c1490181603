/*
 * Checks, through Cynara, whether the current process may use a named privilege, identifying the
 * process by its SMACK label and user id.
 */
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Connectivity.Datamgr
{
    internal class DatamgrPrivilege
    {
        internal static bool IsAllowed(string privilegeName)
        {
            if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS) {
                throw new global::System.Exception ("Cynara Initialization Fail");
            }

            // Reads the SMACK label of this process from procfs.
            var smackLabel =  File.ReadAllText("/proc/self/attr/current");
            var userId = Cynara.GetUid();
            var privilegeVersion = "";
            var result = Cynara.CynaraCheck(smackLabel, privilegeVersion, userId, privilegeName);

            // The Cynara session is closed before the result is examined.
            Cynara.CynaraFinish ();

            // Any result other than access allowed, including an error code, is logged and
            // reported as false.
            if (result != (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
            {
                Log.Error("DatamgrApi", "CynaraCheck denied (return value:" + result + " /smakeLabel:" + smackLabel + " /privilege name:" + privilegeName + ")");
                return false;
            }
            return true;
        }
    }
}
