/*
 * Process-wide singleton that keeps IReset listeners and notifies them of a reset. GetInstance
 * runs the privilege check on every call before returning the shared instance. Add and Remove take
 * the list lock. InvokeResetListener copies the list under the lock and calls OnReset outside it,
 * so listeners can register or unregister during a callback without altering the pass in progress.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public class HandlerManager
    {
        private readonly List<IReset> listReset = new List<IReset>();
        private static readonly HandlerManager instance = new HandlerManager();

        public static HandlerManager GetInstance()
        {
            FSPrivilegeUtil.PrivilegeChecker();
            return instance;
        }

        public void AddResetListener(IReset listener)
        {
            FSLogger.DebugC("AddResetListener");
            lock (listReset)
            {
                // Duplicates are not filtered, so a listener added twice is called twice and needs
                // two removals.
                listReset.Add(listener);
            }
        }


        public void RemoveResetListener(IReset listener)
        {
            FSLogger.DebugC("RemoveResetListener");
            lock (listReset)
            {
                listReset.Remove(listener);
            }
        }

        /// <summary>
        /// Each listener receives the same list object, in registration order.
        /// </summary>
        public void InvokeResetListener(ref List<string> list)
        {
            FSLogger.DebugC("InvokeResetListener");
            List<IReset> resetList;
            lock (listReset)
            {
                resetList = new List<IReset>(listReset);
            }

            foreach (IReset listener in resetList)
            {
                listener.OnReset(list);
            }
        }
    }
}
