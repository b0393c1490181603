/*
 * Base class for a registry that maps channel names to MobileConnectionBase instances. Subclasses
 * fill dicConnectionList through the register calls, and Send routes data to the named channel.
 */
using System.Collections.Generic;
using Tizen.TV.System;

namespace Tizen.TV.Service.CoBA.Common
{
    internal abstract class MobileConnectionControlBase
    {
        protected Dictionary<string, MobileConnectionBase> dicConnectionList = new Dictionary<string, MobileConnectionBase>();

        public abstract bool RegisterConnectionHandler(IMobileConnectionListner handler, string channelName,
             string eventName = null);
        public abstract bool UnregisterConnectionHandler(IMobileConnectionListner handler, string channelName,
             string eventName = null);

        public virtual bool Send(string sendData, string channelName, string eventName = null)
        {
            MobileConnectionBase currentConnection = null;

            lock (dicConnectionList)
            {
                if (!dicConnectionList.ContainsKey(channelName))
                {
                    FSLogger.ErrorC("Don't have [%s1] connection", s1: channelName);
                    return false;
                }
                // Only the lookup holds the dictionary lock; the send runs after the lock is
                // released.
                currentConnection = dicConnectionList[channelName];
            }

            return currentConnection.Send(sendData, eventName);
        }
    }
}
