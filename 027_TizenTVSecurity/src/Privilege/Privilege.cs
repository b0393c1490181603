/*
 * Asks the cynara library whether a process, given by its security label, user id and privilege
 * name, holds a privilege, and returns cynara's result code, where 2 means allowed. CynaraCheck
 * does all the work under one static lock: it opens a fresh cynara handle, asks, closes the handle
 * again, and keeps allowed answers in a shared cache so that repeated checks skip the native
 * calls. The public initialize and finish methods do nothing and return 0. DeactivateCynaraCheck
 * and ActivateCynaraCheck form a pair that keeps the lock held between them, so every check on the
 * holding thread reports allowed while other threads wait.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.Security.Interop;

namespace Tizen.TV.Security.Privilege
{
    /// <summary>
    /// This class defines APIs of Privilege checker with cynara
    /// </summary>
    public static class Cynara
    {
        /// <summary>
        /// Cynara's result code for an allowed request; the callers in the other files compare
        /// against the same value as the literal 2.
        /// </summary>
        private const int CYNARA_API_ACCESS_ALLOWED = 2;

        /// <summary>
        /// Holds allowed answers only, keyed by label, uid and privilege; the client session is not
        /// part of the key. Nothing in this class removes entries.
        /// </summary>
        static private Dictionary<PolicyKey, int> policy_cache = new Dictionary<PolicyKey, int>();
        /// <summary>
        /// Guards the cache, the shared handle holder and the activated flag. CynaraCheck holds it
        /// for its whole run, and DeactivateCynaraCheck keeps it held until ActivateCynaraCheck.
        /// </summary>
        static readonly object locker = new object();

        /// <summary>
        /// Created on the first successful initialization and then reused; it carries only the
        /// handle of the check in progress.
        /// </summary>
        static CynaraInfo cynaraInfo = null;

        /// <summary>
        /// False only between DeactivateCynaraCheck and ActivateCynaraCheck.
        /// </summary>
        private static bool activated = true;

        /// <summary>
        /// This function return the uid of process
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static string GetUid()
        {
            // Formats the numeric user id of the process as a decimal string, the form the callers
            // pass to CynaraCheck as uid.
            return Internal.getuid().ToString();
        }

        /// <summary>
        /// This function initialize the cynara and allocates cynara instance
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        /// <remarks>Cynara ussage is not affected by caching option</remarks>
        public static int CynaraInitialize(bool Cache)
        {
            /* Nothing to do for initialize */

            return 0;
        }

        /// <summary>
        /// Opens a cynara handle and stores it in cynaraInfo. It returns 0 on success, or the
        /// native error code, which it also logs. It is called only from CynaraCheck while the lock
        /// is held.
        /// </summary>
        private static unsafe int CynaraInitializeinternal()
        {
            int ret;
            IntPtr p;

            ret = Internal.cynara_initialize(&p, IntPtr.Zero);
            if (ret == 0)
            {
                if (cynaraInfo == null)
                {
                    cynaraInfo = new CynaraInfo();
                }
                if (cynaraInfo == null)
                {
                    ret = -3;
                    InternalLog.Error("PRIVILEGE", "CynaraInfo creation fail");
                    Internal.cynara_finish(p);
                }
                else
                {
                    cynaraInfo.CynaraPtr = p;
                }
            }
            if (ret != 0)
            {
                InternalLog.Error("PRIVILEGE", "cynara_initialize fail (return value:" + ret + ")");
            }
            return ret;
        }

        /// <summary>
        /// This function destroys cynara instance
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static int CynaraFinish()
        {
            /* Nothing to do for finish */

            return 0;
        }

        /// <summary>
        /// Closes the handle from the last initialization and resets it to Zero so that cynaraInfo
        /// holds no stale pointer. CynaraCheck calls it only after a successful initialization, so
        /// cynaraInfo exists at that point.
        /// </summary>
        private static int CynaraFinishinternal()
        {
            int ret = Internal.cynara_finish(cynaraInfo.CynaraPtr);
            cynaraInfo.CynaraPtr = IntPtr.Zero;

            return ret;
        }

        /// <summary>
        /// This function check privilege level
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static int CynaraCheck(string smackLabel, string clientSession, string uid, string privilege)
        {
            int ret;
            // The cache lookup, the open-check-close sequence on the handle and the cache insert
            // all run as one step for each caller.
            lock (locker)
            {
                // While the check is deactivated, only the thread that called
                // DeactivateCynaraCheck gets past the lock, because a Monitor lock can be
                // re-entered by its owner.
                if (!activated)
                {
                    return Cynara.CYNARA_API_ACCESS_ALLOWED;
                }
                // Example: a first call with label A, uid 5000 and privilege P misses the cache,
                // runs the native check and, if cynara answers 2, stores the key. A second call
                // with the same three values returns 2 here without any native call, whatever its
                // client session.
                PolicyKey pk;
                pk.policy_key_smacklabel = smackLabel;
                pk.policy_key_uid = uid;
                pk.policy_key_privilege = privilege;
                if (policy_cache.ContainsKey(pk))
                {
                    return Cynara.CYNARA_API_ACCESS_ALLOWED;
                }
                int fret = CynaraInitializeinternal();
                if (fret != 0)
                {
                    InternalLog.Error("PRIVILEGE", "Cynara wasn't Initialized /smakeLabel:"
                              + smackLabel + " /privilege name:" + privilege);
                    throw new ObjectDisposedException("Cynara wasn't Initialized");
                }

                ret = Internal.cynara_check(cynaraInfo.CynaraPtr, smackLabel, clientSession, uid, privilege);
                // Only allowed answers are cached; a denial is asked again on the next call.
                if (ret == CYNARA_API_ACCESS_ALLOWED)
                {
                    policy_cache.Add(pk, Cynara.CYNARA_API_ACCESS_ALLOWED);
                }
                else
                {
                    InternalLog.Error("PRIVILEGE", "cynara_check denied (return value:" + ret
                                                   + " /smakeLabel:" + smackLabel
                                                   + " /privilege name:" + privilege);
                }
                // Runs whether the answer was allowed or denied, so no handle stays open between
                // calls.
                CynaraFinishinternal();
            }
            return ret;
        }

        /// <summary>
        /// This function deactivates privilege check of cynara
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        internal static void DeactivateCynaraCheck()
        {
            // Returns while still holding the lock. ActivateCynaraCheck must run on the same
            // thread, because Monitor.Exit requires the calling thread to own the lock.
            Monitor.Enter(locker);
            // A second call re-enters the lock once more; this branch releases that extra entry
            // and throws, which leaves the first entry held.
            if (!activated)
            {
                Monitor.Exit(locker);
                throw new Exception("Recursive calling");
            }
            activated = false;
        }

        /// <summary>
        /// This function activates cynara privilege check
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        internal static void ActivateCynaraCheck()
        {
            // A call that was not preceded by DeactivateCynaraCheck throws here instead of exiting
            // a lock it does not hold.
            if (activated)
            {
                throw new Exception("Wrong calling without DeactivateCynaraCheck");
            }
            activated = true;
            Monitor.Exit(locker);
        }
    }

    /// <summary>
    /// Mutable holder for the native cynara handle used by the check methods; the handle is Zero
    /// after each finish.
    /// </summary>
    internal class CynaraInfo
    {
        private IntPtr cynaraPtr;
        public IntPtr CynaraPtr
        {
            get { return cynaraPtr; }
            set { cynaraPtr = value; }
        }

        internal CynaraInfo()
        {
        }
    }
}
