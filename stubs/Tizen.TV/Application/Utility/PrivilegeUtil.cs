// Stand-in for the TV platform's privilege helper (Tizen.TV.Application.Utility.PrivilegeUtil): a Cynara check of the caller.
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Application.Utility
{
    public static class PrivilegeUtil
    {
        /// <summary>
        /// Whether this process, by its SMACK label and user, holds the privilege.
        /// </summary>
        public static bool IsAllowedStatic(string privilege)
        {
            if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
            {
                return false;
            }
            string smackLabel = File.ReadAllText("/proc/self/attr/current");
            return Cynara.CynaraCheck(smackLabel, "", Cynara.GetUid(), privilege) == (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED;
        }
    }
}
