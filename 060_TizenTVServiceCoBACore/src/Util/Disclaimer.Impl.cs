/*
 * Holds the registry of disclaimer-change listeners. The same list is locked and read by
 * NotifyDisclaimerAgreeChanged. Entries are weak references, so registering does not keep a
 * listener alive.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using DimType = Tizen.TV.Service.CoBA.BPI.DimType;
using static Tizen.TV.Service.CoBA.Common.PlatformHelper;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    public sealed partial class Disclaimer : Singleton<Disclaimer>,
        IConfigIntListener,
        IConfigStrListener
    {
        /// <summary>
        /// Guarded by locking the list itself, both here and in NotifyDisclaimerAgreeChanged.
        /// </summary>
        private List<WeakReference<IDisclaimerChangedListener>>
            listDisclaimerChangedNotify =
                new List<WeakReference<IDisclaimerChangedListener>>();

        /// <summary>
        /// There is no duplicate check. A handler registered twice gets two entries and is notified
        /// twice per change.
        /// </summary>
        public void RegisterEventHandler(IDisclaimerChangedListener handler)
        {
            lock (listDisclaimerChangedNotify)
            {
                listDisclaimerChangedNotify.Add(
                    new WeakReference<IDisclaimerChangedListener>(handler));

                FSLogger.DebugC("RegisterEventHandler %s1 Total : %d1", s1: handler.ToString(), d1: listDisclaimerChangedNotify.Count);
            }
        }


        /// <summary>
        /// First removes every entry that Ext.Get maps to this handler, then removes every entry
        /// for which Ext.Get yields null. Dead entries are pruned only here.
        /// </summary>
        public void UnregisterEventHandler(IDisclaimerChangedListener handler)
        {
            lock (listDisclaimerChangedNotify)
            {
                listDisclaimerChangedNotify.RemoveAll(
                    item => Ext.Get(item) == handler);

                listDisclaimerChangedNotify.RemoveAll(
                    item => Ext.Get(item) == null);

                FSLogger.DebugC("UnregisterEventHandler %s1 Total : %d1",
                    s1: handler.ToString(), d1: listDisclaimerChangedNotify.Count);
            }
        }
    }
}
