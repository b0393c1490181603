/*
 * Checks through Cynara that the running process holds the internal platform privilege and throws
 * otherwise; HCProgramAPI and HCProgramSubscriber create one and call Check in their constructors.
 * The constructor initialises Cynara and reads the process's Smack label from
 * /proc/self/attr/current and the user id, and the finalizer calls CynaraFinish.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Broadcast.ItvsHybridInfo
{

    internal class Privilege
    {
        string smackLabel;
        string uid;
        string clientSession;

        internal Privilege()
        {
            if (Cynara.CynaraInitialize(false) != 0)
            {
                Interop.Logger.Info("Cynara initialization fail");
                throw new Exception("Cynara initialization fail");
            }

            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
            clientSession = "";
        }

        ~Privilege()
        {
            Cynara.CynaraFinish();
        }

        internal void Check()
        {
            try
            {
                // Only a result of exactly 2 counts as allowed; any other value raises
                // MethodAccessException naming the privilege.
                if (Cynara.CynaraCheck(smackLabel, clientSession, uid, "http://tizen.org/privilege/internal/default/platform") != 2)
                {
                    throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
                }
                else
                {
                    Interop.Logger.Info("CynaraCheck success");
                }
            }
            catch (ObjectDisposedException e)
            {
                // An ObjectDisposedException from the check is rethrown as a plain Exception that
                // keeps the original as its inner exception.
                throw new Exception("Cynara Initialization Fail", e);
            }
        }
    }
}
