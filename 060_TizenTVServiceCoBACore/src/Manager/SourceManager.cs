/*
 * Tracks and answers queries about the TV's input sources. Most public methods pass straight
 * through to underscore-prefixed counterparts, while the class itself handles its lifecycle,
 * handler registration and readiness. The private constructor starts two threads. The first loads
 * the cached source list, raises a Cache event if the cache is non-empty, then initialises the
 * SourceList module and raises a SourceList event, moving readyForUse through Phase1, Phase2 and
 * Done. The second counts down in one-second steps, sets myContentsPreloadReady and then
 * sourceUpdateReady, and finally forces a source list update. Finish sets the shared finished
 * flag, which stops that countdown, then detaches from power events and deinitialises the source
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.SourceList;
using Tizen.TV.System;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class SourceManager : FSPowerManager.IListener
    {
        private string previousSourceID = null;
        private SourceServiceType previousSourceType;
        private SourceListChanged sourceListEventCallback = null;

        /// <summary>
        /// Set by every call to GetInstance; nothing shown here sets it back to false.
        /// </summary>
        internal static bool IsCreated { get; private set; }
        private object sourceInfoLock = new object();
        private Dictionary<string, SourceInfo> previousSourceInfoList = new Dictionary<string, SourceInfo>();

        private List<string> latestAddedList = new List<string>();
        private List<string> latestRemovedList = new List<string>();
        private List<string> latestModifiedList = new List<string>();
        private Dictionary<string, string> latestMbrChangedList = new Dictionary<string, string>();
        private List<string> notDetectedRemovedList = new List<string>();

        /// <summary>
        /// Starts at Init and is advanced only by InitializingThread: Phase1 after the cache is
        /// handled, Phase2 after SourceList init, then Done.
        /// </summary>
        private ReadyForUse readyForUse = ReadyForUse.Init;
        private bool mbrReady = false;
        /// <summary>
        /// Once true, IsSourceServiceReady answers without calling _IsSourceServiceReady.
        /// </summary>
        private bool sourceServiceReady = false;
        /// <summary>
        /// Set by FlagSettingThread after its first countdown, and reset to false if that thread
        /// throws.
        /// </summary>
        private bool myContentsPreloadReady = false;
        /// <summary>
        /// Set by FlagSettingThread after its second countdown, just before the forced source list
        /// update; also reset to false on any exception there.
        /// </summary>
        private bool sourceUpdateReady = false;

        private SourceCache sourceCache = null;
        private FSPowerManager powerManager = null;
        /// <summary>
        /// Enum ToString yields the member names, so this holds "USB", "PTP" and "DLNA" for
        /// comparison against string source types.
        /// </summary>
        private string[] sourceTypesForMyContentsPreloading = { Tizen.TV.Service.CoBA.Core.Manager.SourceType.USB.ToString(), Tizen.TV.Service.CoBA.Core.Manager.SourceType.PTP.ToString(), Tizen.TV.Service.CoBA.Core.Manager.SourceType.DLNA.ToString() };

        private string previousStringToHash = null;

        /// <summary>
        /// Returns as soon as the threads are started, so public methods can run before
        /// initialisation finishes and must cope with readyForUse still at Init.
        /// </summary>
        private SourceManager()
        {
            using (new CheckTime("SourceManager:Constructor"))
            {
                readyForUse = ReadyForUse.Init;
                StartThread();
            }
        }

        ~SourceManager()
        {
        }

        /// <summary>
        /// finished is set first so the flag thread leaves its loop within about one second. The
        /// listener is removed before DeinitSourceList so power callbacks stop before the source
        /// list is torn down.
        /// </summary>
        internal void Finish()
        {
            FSLogger.DebugC("Finish SourceManager");

            finished = true;
            if (powerManager != null)
            {
                powerManager.RemoveListener(this);
                powerManager = null;
            }

            DeinitSourceList();

            sourceCache = null;
        }

        /// <summary>
        /// Does not construct anything; it runs the privilege check, marks IsCreated and returns
        /// the shared instance.
        /// </summary>
        public static SourceManager GetInstance()
        {
            FSPrivilegeUtil.PrivilegeChecker();

            IsCreated = true;
            return instance;
        }

        /// <summary>
        /// Duplicates are checked only within the chosen list, so one handler can sit in both the
        /// sync list and the async list. Handlers are held through WeakReference, so a subscriber
        /// that drops its own reference can be collected and silently stop receiving events.
        /// </summary>
        public void RegisterEventHandler(SourceListChangedEvent eventHandler, bool sync = false)
        {
            FSLogger.DebugC("");

            lock (lockForSourceListChagnedEvent)
            {
                if (sync)
                {
                    if (sourceListChangedSyncEventHandler.Any(item => item.Get() == eventHandler))
                    {
                        FSLogger.ErrorC("Already Registered Sync EventHandler : [%s1]", eventHandler?.ToString());
                        return;
                    }

                    sourceListChangedSyncEventHandler.Add(new WeakReference<SourceListChangedEvent>(eventHandler));
                }
                else
                {
                    if (sourceListChangedAsyncEventHandler.Any(item => item.Get() == eventHandler))
                    {
                        FSLogger.ErrorC("Already Registered Async EventHandler : [%s1]", eventHandler?.ToString());
                        return;
                    }

                    sourceListChangedAsyncEventHandler.Add(new WeakReference<SourceListChangedEvent>(eventHandler));
                }

                // Logs every entry after each registration; an entry whose target was collected
                // logs as null.
                foreach (var WrElement in sourceListChangedSyncEventHandler)
                {
                    WrElement.TryGetTarget(out var Element);
                    FSLogger.DebugC("Sync item-----[%s1]", Element?.ToString());
                }
                foreach (var WrElement in sourceListChangedAsyncEventHandler)
                {
                    WrElement.TryGetTarget(out var Element);
                    FSLogger.DebugC("Async item-----[%s1]", Element?.ToString());
                }
            }
        }

        /// <summary>
        /// Removes the handler from both the sync and async lists, so one call undoes both kinds of
        /// registration.
        /// </summary>
        public void UnregisterEventHandler(SourceListChangedEvent eventHandler)
        {
            FSLogger.DebugC("");

            // A null argument returns at once, so it never reaches the pruning below.
            if (eventHandler == null)
                return;

            lock (lockForSourceListChagnedEvent)
            {
                sourceListChangedSyncEventHandler.RemoveAll(item => item.Get() == eventHandler);
                // Also drops every entry whose Get() is null, so an unregister call cleans out
                // stale entries as a side effect.
                sourceListChangedSyncEventHandler.RemoveAll(item => item.Get() == null);
                sourceListChangedAsyncEventHandler.RemoveAll(item => item.Get() == eventHandler);
                sourceListChangedAsyncEventHandler.RemoveAll(item => item.Get() == null);
            }
        }

        /// <summary>
        /// Same duplicate check and weak storage as the source-list overload, but with a single
        /// list under its own lock.
        /// </summary>
        public void RegisterEventHandler(CurrentSourceEvent eventHandler)
        {
            FSLogger.DebugC("");

            lock (lockForCurrentSourceEvent)
            {
                if (currentSourceEventHandler.Any(item => item.Get() == eventHandler))
                {
                    FSLogger.ErrorC("Already Registered EventHandler : [%s1]", eventHandler?.ToString());
                    return;
                }

                currentSourceEventHandler.Add(new WeakReference<CurrentSourceEvent>(eventHandler));
                foreach (var WrElement in currentSourceEventHandler)
                {
                    WrElement.TryGetTarget(out var Element);
                    FSLogger.DebugC("item-----[%s1]", Element?.ToString());
                }
            }
        }

        public void UnregisterEventHandler(CurrentSourceEvent eventHandler)
        {
            FSLogger.DebugC("");

            if (eventHandler == null)
                return;

            lock (lockForCurrentSourceEvent)
            {
                // As in the other overload, entries whose Get() is null are pruned together with
                // the removed handler.
                currentSourceEventHandler.RemoveAll(item => item.Get() == eventHandler);
                currentSourceEventHandler.RemoveAll(item => item.Get() == null);
            }
        }

        public void GetSourceInfo(string sourceID, out SourceInfo sourceInfo)
        {
            _GetSourceInfo(sourceID, out sourceInfo);
        }

        public SourceType SourceType(string sourceID)
        {
            return _SourceType(sourceID);
        }

        public void GetLatestSourceListChangedData(out SourceListChangedEventArgs sourceListData)
        {
            _GetLatestSourceListChangedData(out sourceListData);
        }

        public void GetCurrentList(out List<string> currentList)
        {
            _GetCurrentList(out currentList);
        }

        public void GetCurrentSourceInfoList(out Dictionary<string, SourceInfo> currentSourceInfoList)
        {
            _GetCurrenstSourceInfoList(out currentSourceInfoList);
        }

        public void GetAddedList(out List<string> addedList)
        {
            _GetAddedList(out addedList);
        }

        public void GetRemovedList(out List<string> removedList)
        {
            _GetRemovedList(out removedList);
        }

        public void GetModifiedList(out List<string> modifiedList)
        {
            _GetModifiedList(out modifiedList);
        }

        public void GetMbrChangedList(out Dictionary<string, string> mbrChangedList)
        {
            _GetMbrChangedList(out mbrChangedList);
        }

        /// <summary>
        /// The deprecated members below do no work. They log an error and return false, null or
        /// Unknown; Obsolete warns callers at compile time, and EditorBrowsable hides the members
        /// from IntelliSense.
        /// </summary>
        [Obsolete("IsCurrentSource is deprecated since 11.11.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsCurrentSource(string sourceID)
        {
            FSLogger.Error("[ERROR] DEPRECATED !!!");
            return false;
        }

        [Obsolete("IsCurrentSource is deprecated since 11.11.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsCurrentSource(SourceInfo sourceInfo)
        {
            FSLogger.Error("[ERROR] DEPRECATED !!!");
            return false;
        }

        [Obsolete("GetCurrentSourceID is deprecated since 11.11.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetCurrentSourceID(out string sourceID)
        {
            sourceID = null;
            FSLogger.Error("[ERROR] DEPRECATED !!!");
            return false;
        }

        [Obsolete("GetCurrentSourceIDForLauncher is deprecated since 11.11.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetCurrentSourceIDForLauncher(out string sourceID, out string systemSourceType)
        {
            sourceID = null;
            systemSourceType = null;
            FSLogger.Error("[ERROR] DEPRECATED !!!");
            return false;
        }

        [Obsolete("CurrentSourceServiceType is deprecated since 11.11.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SourceServiceType CurrentSourceServiceType()
        {
            FSLogger.Error("[ERROR] DEPRECATED !!!");
            return SourceServiceType.Unknown;
        }

        /// <summary>
        /// A true sourceServiceReady flag skips the live query; otherwise the answer comes from
        /// _IsSourceServiceReady on each call.
        /// </summary>
        public bool IsSourceServiceReady()
        {
            return sourceServiceReady || _IsSourceServiceReady();
        }

        public bool IsMbrReady()
        {
            // If the feature is unsupported this returns false even when mbrReady is true.
            if (!_IsMbrSupported())
            {
                return false;
            }

            return mbrReady || _IsMbrReady();
        }

        /// <summary>
        /// Before the service is ready, the category comes from the value already stored on
        /// sourceInfo rather than a live lookup.
        /// </summary>
        public SourceCategory SourceCategory(SourceInfo sourceInfo)
        {
            if (IsSourceServiceReady())
            {
                return _SourceCategory(sourceInfo);
            }
            else
            {
                // Return cache
                return sourceInfo.SourceCategory;
            }
        }

        public bool IsMbrSupported()
        {
            return _IsMbrSupported();
        }

        /// <summary>
        /// Same pattern as SourceCategory: live value once IsMbrReady holds, otherwise the value
        /// stored on sourceInfo.
        /// </summary>
        public SourceMbrActivityMode MbrActivityMode(SourceInfo sourceInfo)
        {
            if (IsMbrReady())
            {
                return _MbrActivityMode(sourceInfo);
            }
            else
            {
                // Return cache
                return sourceInfo.MbrActivityMode;
            }
        }

        public void GetBrandNameForSTB(SourceType sourceType, out List<string> brandName)
        {
            _GetBrandNameForSTB(sourceType, out brandName);
        }

        public bool IsHdmiConnected(SourceType sourceType)
        {
            return _IsHdmiConnected(sourceType);
        }

        public bool GetHdmiDetectionState(SourceType sourceType, out string detectionState)
        {
            return _GetHdmiDetectionState(sourceType, out detectionState);
        }

        public bool IsHdmiDetected(SourceType sourceType)
        {
            return _IsHdmiDetected(sourceType);
        }

        public bool GetReceiverConnectionState(SourceType sourceType, out ReceiverConnectionState connectionState)
        {
            return _GetReceiverConnectionState(sourceType, out connectionState);
        }

        /// <summary>
        /// Return whether sourceInfo is set as Cablebox or not. (Regardless of whether it is serviceable).
        /// </summary>
        public bool IsCableBox(SourceInfo sourceInfo)
        {
            return _IsCableBox(sourceInfo);
        }

        /// <summary>
        /// Return whether sourceInfo is serviceableLiveTVCableBox or not.
        /// </summary>
        public bool IsLiveTVCableBox(SourceInfo sourceInfo)
        {
            return _IsLiveTVCableBox(sourceInfo);
        }

        public bool IsValidHdmiSource(SourceType sourceType)
        {
            return _IsValidHdmiSource(sourceType);
        }

        public bool HasProviderSetting()
        {
            return _HasProviderSetting();
        }

        public bool GetProviderSourceType(out SourceType sourceType)
        {
            return _GetProviderSourceType(out sourceType);
        }

        public bool SetEditInfoToSourceList(Dictionary<string, string> previousEditPayload, string resultJson)
        {
            return _SetEditInfoToSourceList(previousEditPayload, resultJson);
        }

        public string GenerateSourceID(SourceInfo sourceInfo)
        {
            return _GenerateSourceID(sourceInfo);
        }

        public void TryToUpdateCurrentSource()
        {
            _TryToUpdateCurrentSource();
        }

        /// <summary>
        /// Public callers pass false; only FlagSettingThread passes true, after both countdowns
        /// have run.
        /// </summary>
        public void TryToUpdateSourceList()
        {
            _TryToUpdateSourceList(false);
        }

        [Obsolete("ChangeSource is deprecated since 11.11.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ChangeSource(string sourceID, Tuple<string, string> resourceInfo = null)
        {
            FSLogger.Error("[ERROR] DEPRECATED !!!");
        }

        /// <summary>
        /// Both static printers pass false as the second argument to the underscore helpers.
        /// </summary>
        public static void PrintSourceInfo(SourceInfo sourceInfo)
        {
            _PrintSourceInfo(sourceInfo, false);
        }

        public static void PrintSourceInfoList(Dictionary<string, SourceInfo> sourceInfoList)
        {
            _PrintSourceInfoList(sourceInfoList, false);
        }

        /// <summary>
        /// The delay enum values are used as counts of one-second sleeps: if they were 60 and 90,
        /// preload readiness would come after 60 ticks and update readiness after 30 more.
        /// </summary>
        private void StartThread()
        {
            new Thread(InitializingThread).Start();

            new Thread(() => FlagSettingThread(Delay.Delay60Sec, Delay.Delay90Sec)).Start();
        }

        /// <summary>
        /// This thread initializes SourceManager without blocking public methods.
        /// </summary>
        private void InitializingThread()
        {
            FSThread.SetName("SrcMgr.Init");

            using (var checkTime = new CheckTime("SourceManager.InitializingThread"))
            {
                // powerManager stays null until this line runs, so CheckPowerStateForFlagSetting
                // skips its power check if the flag thread gets there first.
                powerManager = new FSPowerManager();
                powerManager?.SetListener(this);

                // Registers ".sourceCache" (under key "0") with the no_delete_on_smarthub_reset
                // service; this step is skipped when that service is not ready.
                if (Singleton<ServiceManager>.GetInstance().IsServiceReady("no_delete_on_smarthub_reset"))
                {
                    Singleton<ServiceManager>.GetInstance().InvokeService("no_delete_on_smarthub_reset", new Dictionary<string, string>() { { "0", ".sourceCache" } }, null);
                }

                // Holds lockForInit across both phases, so other code locking lockForInit waits
                // until the cache and the SourceList module are both set up.
                lock (lockForInit)
                {
                    // Init cache.
                    LoadSourceCache();
                    checkTime.Check();

                    // A null list makes ?.Count null, and null > 0 is false, so no Cache event is
                    // raised. When there is one, it goes out before the SourceList event, so
                    // subscribers see cached sources first.
                    if (sourceCache.SourceInfoList?.Count > 0)
                    {
                        OnSourceChangeEvent(new FSEventManager.Object(this, SourceChangeEventType.Cache, sourceCache.SourceInfoList), FSEventManager.Priority.High);
                    }
                    readyForUse = ReadyForUse.Phase1;

                    // Init SourceList module and register eventHandler
                    InitSourceList();

                    // Raised with no payload, unlike the Cache event, and only after
                    // InitSourceList has returned.
                    OnSourceChangeEvent(new FSEventManager.Object(this, SourceChangeEventType.SourceList), FSEventManager.Priority.High);
                    readyForUse = ReadyForUse.Phase2;
                }

                // Set outside the lock, after Phase2.
                readyForUse = ReadyForUse.Done;
            }
        }

        /// <summary>
        /// This thread will update key data of SourceManager by changing flags.
        /// 1. Flags are variables to monitor the status of bringup operations for usb and ptp sources.
        ///    Delay-1 : USB&PTP source bringup operation is finished.
        ///    Delay-2 : Flag of SourceManager is completely turned on.
        /// </summary>
        private void FlagSettingThread(Delay delay1, Delay delay2)
        {
            FSThread.SetName("SrcMgr.Flag");

            var t1 = Convert.ToInt32(delay1);
            var t2 = Convert.ToInt32(delay2);

            // Clamping makes Timeout2 zero, so sourceUpdateReady is set straight after
            // myContentsPreloadReady with no second wait.
            if (t1 > t2)
            {
                //Lets make them equal.
                FSLogger.Exception(new Exception($"Invalid Timeout:[{t1}|{t2}]"));
                t2 = t1;
            }

            var OneSec = Convert.ToInt32(Delay.Delay1SecInMsec);
            // The second countdown covers only the gap between the two delays: with t1 = 60 and t2
            // = 90 it runs 30 ticks.
            var Timeout2 = t2 - t1;

            // TryEnter does not block, so a second run while one is in progress only logs and
            // returns, leaving the first countdown untouched.
            if (Monitor.TryEnter(lockForFlagSetting))
            {
                try
                {
                    var Timeout1 = t1;
                    // The post-decrement runs the body exactly t1 times, and not at all when t1 is
                    // zero or negative.
                    while (Timeout1-- > 0)
                    {
                        Thread.Sleep(OneSec);  //This thread works in second cycle.
                        // Throws if the TV is not On; the catch below then clears both flags, and
                        // the update never runs on this pass.
                        CheckPowerStateForFlagSetting("myContentsPreloadReady");
                        // Checked after every sleep, so Finish stops the thread within about one
                        // tick; the flags stay unset.
                        if (CheckSourceManagerIsFinished())
                        {
                            FSLogger.ErrorC("Finished => No myContentsPreloadReady");
                            return;
                        }
                    }

                    FSLogger.InfoC("Ready to preload MyContents! Timeout:[%d1]", t1);
                    myContentsPreloadReady = true;

                    Timeout1 = Timeout2;
                    while (Timeout1-- > 0)
                    {
                        Thread.Sleep(OneSec);
                        CheckPowerStateForFlagSetting("sourceUpdateReady");
                        if (CheckSourceManagerIsFinished())
                        {
                            FSLogger.ErrorC("Finished => No sourceUpdateReady");
                            return;
                        }
                    }

                    FSLogger.InfoC("Ready to update Source! Timeout:[%d1]", t2);
                    sourceUpdateReady = true;

                    //Things are ready to update sourcelist.
                    SourceListHelper.ClearCachedMountedList();
                    _TryToUpdateSourceList(true);
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    myContentsPreloadReady = false;
                    sourceUpdateReady = false;
                }
                finally
                {
                    // Releases the lock on every exit path, including the early returns inside the
                    // loops.
                    Monitor.Exit(lockForFlagSetting);
                }
            }
            else
            {
                FSLogger.ErrorC("Already working : Timeout:[%d1|%d2]", t1, t2);
            }
        }

        /// <summary>
        /// Throws only when a power manager exists and reports a state other than On; a null
        /// powerManager passes.
        /// </summary>
        private void CheckPowerStateForFlagSetting(string msg)
        {
            if (powerManager != null && powerManager.PowerState() != FSPowerManager.State.On)
            {
                throw new Exception("wrong power state for " + msg);
            }
        }

        /// <summary>
        /// Static, so it reads the finished flag set by Finish rather than any per-instance state.
        /// </summary>
        private static bool CheckSourceManagerIsFinished()
        {
            return finished;
        }
    }
}
