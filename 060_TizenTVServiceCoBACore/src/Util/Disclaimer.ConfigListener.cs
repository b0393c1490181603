/*
 * Keeps the cached disclaimer agreement data in step with the DisclaimerAgree config string and
 * tells registered listeners when it really changes. A string-key change is parsed into the cache
 * by UpdateDisclaimerDataCache. Only when that reports a difference does
 * NotifyDisclaimerAgreeChanged send an event to each listener that is still alive. Integer-key
 * changes are only logged.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using DimType = Tizen.TV.Service.CoBA.BPI.DimType;
using static Tizen.TV.Service.CoBA.Common.PlatformHelper;
using Tizen.TV.Service.CoBA.Common;
using FSConfigAdapter = Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    public sealed partial class Disclaimer : Singleton<Disclaimer>,
        IConfigIntListener,
        IConfigStrListener
    {
        /// <summary>
        /// Copies the live targets while holding the list lock, then sends the events after the
        /// lock is released, so a listener can register or unregister during delivery without
        /// deadlocking. Dead weak references are skipped here but stay in the list.
        /// </summary>
        private void NotifyDisclaimerAgreeChanged()
        {
            List<IDisclaimerChangedListener> copied =
                new List<IDisclaimerChangedListener>();

            lock (listDisclaimerChangedNotify)
            {
                foreach (WeakReference<IDisclaimerChangedListener> reference in listDisclaimerChangedNotify)
                {
                    IDisclaimerChangedListener receiver;
                    reference.TryGetTarget(out receiver);
                    if (receiver != null)
                        copied.Add(receiver);
                }
            }

            using (new CheckTime("Notifying DisclaimerAgree Changed Event"))
            {
                foreach (IDisclaimerChangedListener listener in copied)
                {
                    // Each listener gets its own FSEventManager.Send call, and the event argument
                    // is always null. The lambda captures the current loop variable, so each send
                    // targets a different listener.
                    FSEventManager.Send((o) => { listener.OnDisclaimerChanged(null); }, new FSEventManager.Object(null));
                }
            }
        }

        /// <inheritdoc/>
        void IConfigStrListener.OnChange(
            FSConfigAdapter.StrKey key,
            string changedValue)
        {
            FSLogger.DebugC("VConf Changed: [%s1] => [%s2]",
                s1: key.GetEnumName(), s2: changedValue);

            switch (key)
            {
                case FSConfigAdapter.StrKey.DisclaimerAgree:

                    // No notification is sent when the parsed value equals the cached one, so a
                    // rewrite of the same agreement string stays silent.
                    if (UpdateDisclaimerDataCache(changedValue))
                        NotifyDisclaimerAgreeChanged();
                    break;
            }
        }

        /// <summary>
        /// Returns true and replaces the cache when old and new parsed data differ. If both are
        /// non-null, Equals decides. If exactly one is null, the result is true. If both are null,
        /// the result is false. For example, a cache of null plus a parsed object gives true and
        /// stores the object, while a cached object plus a null parse gives true and clears the
        /// cache.
        /// </summary>
        private bool UpdateDisclaimerDataCache(string changedValue)
        {
            bool updated = false;

            // A null value from the change callback is replaced by re-reading the current
            // DisclaimerAgree string from the config adapter.
            if (null == changedValue)
            { // Add data if changedValue is null
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.DisclaimerAgree, out changedValue);
            }

            using (new CheckTime("Compare disclaimer data is updated"))
            {
                DisclaimerAgreeData changedDisclaimerDataCache = JsonMap.Deserialize<DisclaimerAgreeData>(changedValue);

                updated = (DisclaimerDataCache != null && changedDisclaimerDataCache != null) ? !(DisclaimerDataCache.Equals(changedDisclaimerDataCache)) : true;
                if (DisclaimerDataCache == null && changedDisclaimerDataCache == null)
                {
                    updated = false;
                }

                FSLogger.DebugC("updated:%s1", s1: updated ? "T" : "F");

                if (updated)
                {
                    DisclaimerDataCache = changedDisclaimerDataCache;
                }
            }
            return updated;
        }

        /// <inheritdoc/>
        void IConfigIntListener.OnChange(
            FSConfigAdapter.IntKey key,
            int changedValue)
        {
            // This handler is registered for DISCLAIMER_REVISED_POPUP, but changes are only
            // logged. The popup is shown by CheckDisclaimerRevised.
            FSLogger.DebugC("VConf Changed: [%s1] => [%d1]",
                s1: key.GetEnumName(), d1: changedValue);
        }
    }
}
