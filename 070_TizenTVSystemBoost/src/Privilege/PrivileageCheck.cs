using System;
using Tizen.TV.Security.Privilege;
namespace Tizen.TV.System.Boost.Privilege
{
    class PrivileageCheck
    {
        /// <summary>
        /// This returns only when Cynara reports 2 for the platform privilege; every other outcome
        /// throws.
        /// </summary>
        internal static void IsAllowed()
        {
            // Initializing Cynara
            int retval;
            retval = Cynara.CynaraInitialize(false);
            if (retval != 0)
            {
                Log.Info("Boost","Cynara Initialization Fail");
                // This is thrown before the try, so CynaraFinish is not reached on this path.
                throw new Exception("Cynara Initialization Fail");
            }

            // Get current running mode(smack label)
            string currentProcessLabel = global::System.IO.File.ReadAllText("/proc/self/attr/current");

            // Get verification options for Cynara
            string client = Cynara.GetUid();    // Verify whether client's UID is has access privilege of permission set
            string clientSession = "";          // No meaning in general

            try
            {
                // Check Cynara result
                // Privileged App = 2 / Normal App = -7 / Failed = otherwise
                if(Cynara.CynaraCheck(currentProcessLabel, clientSession, client, "http://tizen.org/privilege/internal/default/platform") == 2)
                {
                    Log.Info("Boost","CynaraCheck success");
                }
                else
                {
                    // Any other result, including -7 for a normal app, ends here.
                    throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
                }
            }
            catch(ObjectDisposedException e)
            {
                throw new Exception("Cynara Initialization Fail", e);
            }
            finally
            {
                // This runs after every check outcome, so each call starts and ends its own Cynara
                // session.
                Cynara.CynaraFinish();
            }
        }
    }
}
