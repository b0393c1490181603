/*
 * Base class for a mobile connection channel that keeps its listeners as weak references, so
 * registration does not keep a listener alive. Subclasses implement Send and can walk
 * listConnection under its lock. AddListener and RemoveListener return false only when an
 * exception is caught and logged.
 */
using Tizen.TV.System;
using System;
using System.Collections.Generic;


namespace Tizen.TV.Service.CoBA.Common
{
    internal abstract class MobileConnectionBase
    {
        protected List<WeakReference<IMobileConnectionListner>> listConnection = new List<WeakReference<IMobileConnectionListner>>();

        public abstract bool Send(string sendData, string eventName = null);

        public bool AddListener(IMobileConnectionListner handler)
        {
            try
            {
                lock (listConnection)
                {
                    bool bFound = false;
                    // Duplicates are found by reference against live targets. An entry whose
                    // target has been collected gives null here.
                    foreach (WeakReference<IMobileConnectionListner> reference in listConnection)
                    {
                        IMobileConnectionListner handlerTemp = null;
                        reference.TryGetTarget(out handlerTemp);
                        if (handlerTemp == handler)
                        {
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                    {
                        WeakReference<IMobileConnectionListner> wr = new WeakReference<IMobileConnectionListner>(handler);
                        listConnection.Add(wr);
                        FSLogger.DebugC("listConnection.Count: %d1", listConnection.Count);
                    }
                    else
                    {
                        FSLogger.ErrorC("Already added listener");
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return false;
            }
            return true;
        }

        public bool RemoveListener(IMobileConnectionListner handler)
        {
            try
            {
                lock (listConnection)
                {
                    // First removes the entries for this handler, then sweeps entries whose
                    // targets are gone, so stale entries are cleared on every removal call.
                    listConnection.RemoveAll(item => { return item.Get() == handler; });
                    listConnection.RemoveAll(item => { return item.Get() == null; });
                    FSLogger.DebugC("listConnection.Count: %d1", listConnection.Count);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return false;
            }
            return true;
        }
    }
}
