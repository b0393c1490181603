/*
 * Answers two questions for the PVR wrappers. The first is whether the calling process holds a
 * named privilege, decided by a Cynara check keyed on the process's Smack label and user id. The
 * second is whether the device reports PVR support through a custom boolean system-info feature
 * key. The singleton constructors and PvrService call both methods.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using Tizen.TV.System.Config;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Broadcast.Pvr
{
    internal class PrivilegeChecker
    {
        internal static bool IsAllowed(string privilegeName)
        {
             // Any non-zero initialisation result aborts with a plain Exception instead of
             // returning false.
             if (Cynara.CynaraInitialize(false) != 0)
             {
                  Interop.Logger.Fatal("Cynara Initialization Fail");
                  throw new Exception("Cynara Initialization Fail");
             }
             string clientSmackLabel;
             string uid; // user ID
             string sessionId = "";

             // The current process's Smack label, read as text from procfs, identifies the client
             // to the check.
             clientSmackLabel = global::System.IO.File.ReadAllText("/proc/self/attr/current");
             uid = Cynara.GetUid();
             Interop.Logger.Fatal("Cynara initialized");
             try
             {
                 int result = Cynara.CynaraCheck(clientSmackLabel, sessionId, uid, privilegeName);
                 // Finish runs right after the check and before the result is examined.
                 Cynara.CynaraFinish();

                 // Only the exact allowed code grants access; every other code is logged with the
                 // label and privilege name and treated as denied.
                 if (result == (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED) { return true; }
                 else
                 {
                     Interop.Logger.Fatal("CynaraCheck denied (return value:" + result + " /smakeLabel:" + clientSmackLabel + " /privilege name:" + privilegeName + ")");
                     return false;
                 }
             }
             catch (ObjectDisposedException e)
             {
                 // An ObjectDisposedException during the check is logged and reported as denied.
                 Interop.Logger.Fatal(" error case : " + e.ToString());
                 return false;
             }
        }

        internal static bool IsSupported()
        {
	    // Starts true, so a key lookup that throws ArgumentException leaves PVR reported as
	    // supported.
	    bool ret = true;
	    try 
	    {
		    // Reads the device's boolean feature key; a readable false here turns every wrapper
		    // into a NotImplementedException thrower.
		    ret = system_info.GetCustomBoolean("com.quavilor/featureconf/pvr.pvr_support");
		    Interop.Logger.Fatal("isSupported:" + ret);
	    }
	    catch (ArgumentException e)
	    {
		    Interop.Logger.Fatal("Failed to get FMS key com.quavilor/featureconf/pvr.pvr_support:" + e.Message);
	    }
	    
	    return ret;
        }
    }
}
