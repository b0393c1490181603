/*
 * Registration and removal both lock dicConnectionList, so each channel's connection is created
 * once even under concurrent registration. Channels are never dropped here, even when their last
 * listener leaves.
 */
namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Mobile connections over OCF. No file shows the OCF messaging this runs over: a channel keeps its
    /// listeners, and a send on it is refused (false).
    /// </summary>
    internal class OCFConnectionControl : MobileConnectionControlBase
    {
        public override bool RegisterConnectionHandler(IMobileConnectionListner handler, string channelName, string eventName = null)
        {
            lock (dicConnectionList)
            {
                if (!dicConnectionList.ContainsKey(channelName))
                {
                    dicConnectionList.Add(channelName, new OCFConnection());
                }
                // Returns AddListener's own result; the channel stays created even if that result
                // is false.
                return dicConnectionList[channelName].AddListener(handler);
            }
        }

        public override bool UnregisterConnectionHandler(IMobileConnectionListner handler, string channelName, string eventName = null)
        {
            lock (dicConnectionList)
            {
                // An unknown channel is logged and refused rather than created.
                if (!dicConnectionList.ContainsKey(channelName))
                {
                    FSLogger.ErrorC("OCFConnectionControl don't have %s1 connection", s1: channelName);
                    return false;
                }
                return dicConnectionList[channelName].RemoveListener(handler);
            }
        }

        internal class OCFConnection : MobileConnectionBase
        {
            /// <summary>
            /// eventName is only logged; sendData is not read.
            /// </summary>
            public override bool Send(string sendData, string eventName = null)
            {
                FSLogger.ErrorC("No OCF transport for %s1", s1: eventName);
                return false;
            }
        }
    }
}
