/*
 * Hands out one shared UtilAPI, creating it lazily under a double-checked lock. The private
 * constructor throws MethodAccessException when the platform privilege is not granted. In that
 * case GetInstance passes the exception on and leaves instance null, so the next call tries again.
 */
using System;

namespace Tizen.TV.Broadcast.Pvr
{
    /// <summary>
    /// The PVR utility API: one instance, behind the same privilege check as the other APIs.
    /// </summary>
    public class UtilAPI
    {
        private static UtilAPI instance = null;
        private static readonly object looker = new object();

        private UtilAPI()
        {
            if (!PrivilegeChecker.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
        }

        public static UtilAPI GetInstance()
        {
            // This line is logged at Fatal level on every call, whether or not the instance
            // already exists.
            Interop.Logger.Fatal("==================== Run GetInstance ====================");
            if (instance == null)
            {
                lock (UtilAPI.looker)
                {
                    if (instance == null)
                    {
                        instance = new UtilAPI();
                        // The first creator returns from inside the lock; a thread that lost the
                        // race falls through to the return after the lock.
                        return instance;
                    }
                }
            }

            return instance;
        }
    }
}
