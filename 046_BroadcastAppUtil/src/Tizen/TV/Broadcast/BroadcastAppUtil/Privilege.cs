/*
 * Uses Cynara to check that the calling process holds the internal platform privilege before the
 * broadcast utilities reach native code. The constructor initializes Cynara and reads the
 * process's own security label and its user ID. It keeps these with an empty client session for
 * Check, which throws MethodAccessException unless the Cynara result equals 2.
 */
using System;
using System.IO;

namespace Tizen.TV.Broadcast.BroadcastAppUtil
{
    class Privilege
    {
        String smackLabel = null;
        String uid = null;
        String clientSession = null;

        public Privilege()
        {
            int ret = Tizen.TV.Security.Privilege.Cynara.CynaraInitialize(false);
            if (ret != 0)
            {
                Interop.Logger.Info("Cynara initialization fail");
                throw new Exception("Cynara initialization fail");
            }

            smackLabel = File.ReadAllText("/proc/self/attr/current");

            uid = Tizen.TV.Security.Privilege.Cynara.GetUid();

            clientSession = "";
        }
        ~Privilege()
        {
            Tizen.TV.Security.Privilege.Cynara.CynaraFinish();
        }

        internal void Check()
        {
            try {
                int result = Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, "http://tizen.org/privilege/internal/default/platform");

                if (result == 2)
                {
                    Interop.Logger.Info("CynaraCheck success");
                }
                else
                {
                    throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
                }
            }
            catch (ObjectDisposedException e)
            {
                // A disposed Cynara handle is rethrown as a general initialization failure, with
                // the original kept as the inner exception.
                throw new Exception("Cynara Initialization Fail", e);
            }
        }
    }
}
