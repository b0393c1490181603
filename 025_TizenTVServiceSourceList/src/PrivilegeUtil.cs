/*
 * Wraps the Cynara privilege checker for this process. The constructor initialises Cynara and
 * caches the process's security label and user id. PrivilegeChecker asks Cynara whether that label
 * and user hold one fixed privilege, and the finalizer releases Cynara again. A result other than
 * cynaraCheckSuccess becomes a MethodAccessException, and an ObjectDisposedException becomes a
 * general Exception.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.SourceList
{
    class PrivilegeUtil
    {
        const string logTag = "dotnet-sourcelist";
        internal PrivilegeUtil()
        {
            if (Cynara.CynaraInitialize(false) != 0)
            {
                Log.Info(logTag, "Cynara Initialization Fail");
                throw new Exception("Cynara Initialization Fail");
            }
            // Reads the process's current security context from procfs; a read failure propagates
            // out of the constructor.
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
        }

        ~PrivilegeUtil()
        {
            Cynara.CynaraFinish();
        }

        internal void PrivilegeChecker()
        {
            const string privilegeenhancedinfo = "http://tizen.org/privilege/internal/default/platform";
            const int cynaraCheckSuccess = 2;
            try
            {
                Log.Info(logTag, "PrivilegeChecker");
                if (Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeenhancedinfo) == cynaraCheckSuccess)
                    Log.Info(logTag, "Cynara check success");
                else
                    throw new MethodAccessException(privilegeenhancedinfo);
            }
            catch (ObjectDisposedException e)
            {
                throw new Exception("Cynara Initialization Fail", e);
            }
        }
        String smackLabel;
        String uid;
        String clientSession = "";
    }
}
