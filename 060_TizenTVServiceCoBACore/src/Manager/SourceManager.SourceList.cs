/*
 * Sends source-list change notifications to weakly held subscribers. It also starts a background
 * preload of a content app when a newly added source has a listed type, and records removed
 * sources that were not detected so the source list is refreshed. Before sending, delivery checks
 * the finished flag and the power state, and it checks them again before each handler.
 * Asynchronous handlers are posted through FSEventManager; synchronous ones run inline, but only
 * on the main thread. A static converter maps HDMI source types to 1-based port numbers and back,
 * and tests a cached per-port micro-HDMI bit mask read from system configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.System.Config;
using Hybridcast = Tizen.TV.Broadcast.Hybridcast;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class SourceManager : FSPowerManager.IListener
    {
        #region Change Handler
        #region EventArgs Definition
        private enum CurrentSourceEventType
        {
            Init = 0,
            Vconf = 1,
            User = 2,
        }
        #endregion

        #region Member variables
        private static readonly object lockForCurrentSourceEvent = new object();
        #endregion

        // User Interface
        public delegate void CurrentSourceEvent(object sender, CurrentSourceEventArgs e);
        #endregion

        #region Private variables
        private static readonly object lockForInit = new object();
        private static bool finished = false;
        private static readonly object lockForFlagSetting = new object();
        private static object lockForOnSourceChangeEvent = new object();
        /// <summary>
        /// Declared volatile so a write from one thread is seen by reads on other threads without
        /// taking a lock.
        /// </summary>
        private static volatile bool retryOnSourceChangeEvent = false;
        #endregion

        #region Singleton
        /// <summary>
        /// Single instance, created when the type is first initialized.
        /// </summary>
        private static readonly SourceManager instance = new SourceManager();
        #endregion

        #region Change Handler
        // sourceListChangedSyncEventHandler have only Sync Event
        // sourceListChangedAsyncEventHandler can have other event (Async)
        // User Interface
        private static readonly List<WeakReference<SourceListChangedEvent>> sourceListChangedSyncEventHandler = new List<WeakReference<SourceListChangedEvent>>();
        /// <summary>
        /// Both lists hold weak references, so subscribing does not keep a handler's target alive.
        /// Dead entries are skipped when sending but are not removed from the lists here.
        /// </summary>
        private static readonly List<WeakReference<SourceListChangedEvent>> sourceListChangedAsyncEventHandler = new List<WeakReference<SourceListChangedEvent>>();

        /// <summary>
        /// Guards both source-list handler lists while SendSourceListChangedEvent copies out their
        /// live handlers.
        /// </summary>
        private static readonly object lockForSourceListChagnedEvent = new object();
        private static readonly List<WeakReference<CurrentSourceEvent>> currentSourceEventHandler = new List<WeakReference<CurrentSourceEvent>>();

        public delegate void SourceListChangedEvent(object sender, SourceListChangedEventArgs e);
        #endregion

        private enum SourceChangeEventType
        {
            Cache = 0,
            SourceList = 1,
            USBTest = 2
        }

        private enum Delay
        {
            Delay1SecInMsec = 1000,
            Delay60Sec = 60,
            Delay5Sec = 5,
            Delay120Sec = 120,
            Delay90Sec = 90,
        }

        #region Ready For Use
        private enum ReadyForUse
        {
            Init = 0,
            Phase1 = 1,
            Phase2 = 2,
            Done = 3,
        }
        #endregion

        #region Private Function

        #region Preload MyContents
        /// <summary>
        /// Starts the preload only for SourceList events, and only after myContentsPreloadReady is
        /// set. For any other event type the method just logs and returns.
        /// </summary>
        private void TryToPreloadMyContents(SourceChangeEventType from, Dictionary<string, SourceInfo> sourceInfoList)
        {
            if (!myContentsPreloadReady)
            {
                FSLogger.InfoC("Not ready to preload MyContents.");
                return;
            }

            FSLogger.DebugC($"TryToPreloadMyContents - from:[{FSLogger.GetEnumName(from)}]");

            if (sourceInfoList == null)
            {
                FSLogger.DebugC("sourceInfoList is null");
                return;
            }

            // Cache and USBTest events fall through without preloading, even when sources were
            // added.
            if (from == SourceChangeEventType.SourceList)
            {
                try
                {
                    // Triggers if any id in latestAddedList has a SourceType whose string form is
                    // listed for preloading. For example, an added HDMI2 source triggers only if
                    // "HDMI2" is in that list. An added id missing from sourceInfoList makes the
                    // indexer throw, and the catch below logs it and skips the preload.
                    if (latestAddedList.Any(id => sourceTypesForMyContentsPreloading.Any(source => source == sourceInfoList[id].SourceType.ToString())))
                    {
                        FSLogger.DebugC("Start OnPreloadMyContents");
                        // The launch work runs on its own thread, so the caller of this method is
                        // never blocked by the config read or the app launch.
                        new Thread(OnPreloadMyContents).Start();
                    }
                }
                catch (Exception e)
                {
                    FSLogger.DebugC($"Exception: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Body of the preload thread. It skips low-memory devices and does not relaunch the app
        /// when it is already running.
        /// </summary>
        static void OnPreloadMyContents()
        {
            FSThread.SetName("PreloadMyContents");
            FSLogger.DebugC("OnPreloadMyContents Thread");

            int intValue;
            // The DDR size comes back as an int and is cast to SystemInfoDdrE. The comparison
            // below therefore depends on the enum's numeric order.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_KEY_INT_DDR_SIZE, out intValue);
            SystemInfoDdrE ddrMemorySize = (SystemInfoDdrE)intValue;

            // Any size at or below the 256M member is treated as too small, and the thread exits
            // without launching anything.
            if (ddrMemorySize <= SystemInfoDdrE.SYSTEM_INFO_DDR_256M)
            {
                FSLogger.DebugC($"Do not preload ddrMemorySize: {intValue}|{FSLogger.GetEnumName(ddrMemorySize)}");
                return;
            }

            // Launching only when the app is not running avoids sending a second launch request to
            // an app that is already active.
            bool isMyContentsRunning = CommonApp.IsRunning("com.quavilor.tv.mycontents");
            if (isMyContentsRunning == false)
            {
                FSLogger.DebugC("Preloading...");
                Dictionary<string, string> bundleData = new Dictionary<string, string>();
                // The bundle marks this launch as a preload, so the launched app can tell it apart
                // from a user launch.
                bundleData.Add("preloading", "true");
                AppLauncher.LaunchApp("com.quavilor.tv.mycontents", bundleData);
            }
        }
        #endregion

        #region SourceListChangedEvent
        /// <summary>
        /// Notifies every live subscriber of a source-list change. Handlers are copied out under
        /// the lock and invoked after it is released, so a handler can subscribe or unsubscribe
        /// without blocking on the lock. Async handlers are queued first, then sync handlers run
        /// inline. Once the manager is finished or powered off, the remaining handlers are dropped.
        /// </summary>
        private void SendSourceListChangedEvent(SourceListChangedEventArgs e, FSEventManager.Priority priority)
        {
            if (CheckSourceManagerIsFinished())
            {
                FSLogger.ErrorC("Finished ==> DO NOT SEND Update Event!!!");
                return;
            }

            if (!GetInstance().IsPowerOn())
            {
                FSLogger.ErrorC("POWER OFF ==> DO NOT SEND Update Event!!!");
                return;
            }

            using (CheckDeadlock checker = new CheckDeadlock("SendSourceListChangedEvent", "SendSourceListChangedEvent"))
            {
                List<SourceListChangedEvent> syncEventHandler = new List<SourceListChangedEvent>();
                List<SourceListChangedEvent> asyncEventHandler = new List<SourceListChangedEvent>();
                lock (lockForSourceListChagnedEvent)
                {
                    foreach (WeakReference<SourceListChangedEvent> weakEventHandler in sourceListChangedSyncEventHandler)
                    {
                        SourceListChangedEvent eventHandler = null;
                        weakEventHandler.TryGetTarget(out eventHandler);
                        if (eventHandler != null)
                        {
                            // A sync handler is called inline only when the sender is on the main
                            // thread. From any other thread it is moved to the async list and
                            // posted, so it still runs through the event queue instead of on the
                            // calling thread.
                            if (Thread.CurrentThread.ManagedThreadId == BPIFactory.GetInstance().MainThreadID())
                            {
                                syncEventHandler.Add(eventHandler);
                            }
                            else
                            {
                                FSLogger.ErrorC("SYNC --> MAIN");
                                asyncEventHandler.Add(eventHandler);
                            }
                        }
                    }

                    foreach (WeakReference<SourceListChangedEvent> weakEventHandler in sourceListChangedAsyncEventHandler)
                    {
                        SourceListChangedEvent eventHandler = null;
                        weakEventHandler.TryGetTarget(out eventHandler);
                        if (eventHandler != null)
                        {
                            asyncEventHandler.Add(eventHandler);
                        }
                    }
                }

                // Every async handler is posted separately with the given priority. An early
                // return here also skips the sync handlers that follow.
                foreach (SourceListChangedEvent eventHandler in asyncEventHandler)
                {
                    if (CheckSourceManagerIsFinished())
                    {
                        FSLogger.ErrorC("Finished ==> DO NOT SEND Update Event!!!");
                        return;
                    }

                    if (!GetInstance().IsPowerOn())
                    {
                        FSLogger.ErrorC("POWER OFF ==> DO NOT SEND Update Event!!!");
                        return;
                    }

                    // The handler and the event args travel together as a two-element object
                    // array. The callback unpacks them in that order, so the order in the array
                    // must match.
                    FSEventManager.Send(context =>
                    {
                        // The finished flag is checked again when the queued item runs, because
                        // the manager may finish between posting and execution. Power state is not
                        // rechecked here.
                        if (CheckSourceManagerIsFinished())
                        {
                            FSLogger.ErrorC("Finished ==> DO NOT SEND Update Event!!!");
                            return;                            
                        }

                        SourceListChangedEvent eventHandlerPrivate = ((object[])context.param)[0] as SourceListChangedEvent;
                        if (eventHandlerPrivate != null)
                        {
                            eventHandlerPrivate(context.userdata, ((object[])context.param)[1] as SourceListChangedEventArgs);
                        }
                    }, new FSEventManager.Object(this, new object[] { eventHandler, e }),
                    priority, "SendSourceListChangedEvent");
                }

                // Sync handlers run only after all async handlers have been queued.
                using (CheckTime checker1 = new CheckTime("Sync:SendSourceListChangedEvent", "SendSourceListChangedEvent"))
                {
                    foreach (SourceListChangedEvent eventHandler in syncEventHandler)
                    {
                        if (CheckSourceManagerIsFinished())
                        {
                            FSLogger.ErrorC("Finished ==> DO NOT SEND Update Event!!!");
                            return;
                        }

                        if (!GetInstance().IsPowerOn())
                        {
                            FSLogger.ErrorC("POWER OFF ==> DO NOT SEND Update Event!!!");
                            return;
                        }

                        // The handler runs on the calling thread, which is the main thread, so a
                        // slow handler delays the caller.
                        eventHandler(this, e);
                    }
                }
            }
        }

        #endregion

        #region Not Detected RemovedSource test

        /// <summary>
        /// Records a source id reported as removed but not detected, then requests a source-list
        /// update. Null, empty and already recorded ids are ignored, so repeated reports of the
        /// same id trigger only one update.
        /// </summary>
        private void NotifyNonDetectedRemovedSource(string sourceID)
        {
            if (!string.IsNullOrEmpty(sourceID) && !notDetectedRemovedList.Contains(sourceID))
            {
                FSLogger.ErrorC($"Add [{sourceID}] to notDetectedRemovedList");
                notDetectedRemovedList.Add(sourceID);

                // The update runs only when an id is newly added, so the rebuilt list can take the
                // recorded removal into account.
                _TryToUpdateSourceList(false);
            }
        }

        #endregion

        #endregion
    }

    #region SourceTypeConverter
    /// <summary>
    /// Converts between HDMI source types and 1-based port numbers, and answers per-port micro-HDMI
    /// questions from system feature settings.
    /// </summary>
    public static class SourceTypeConverter
    {
        #region Hybridcast Port Index
        /// <summary>
        /// Runs the privilege check, then maps HDMI1 through HDMI8 to 1 through 8. Any other type
        /// is logged and yields 0, which callers use to mean "not an HDMI port".
        /// </summary>
        public static int GetHdmiPortIndex(SourceType sourceType)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            int portIdx = 0;

            switch (sourceType)
            {
                case SourceType.HDMI1:
                    portIdx = 1;
                    break;
                case SourceType.HDMI2:
                    portIdx = 2;
                    break;
                case SourceType.HDMI3:
                    portIdx = 3;
                    break;
                case SourceType.HDMI4:
                    portIdx = 4;
                    break;
                case SourceType.HDMI5:
                    portIdx = 5;
                    break;
                case SourceType.HDMI6:
                    portIdx = 6;
                    break;
                case SourceType.HDMI7:
                    portIdx = 7;
                    break;
                case SourceType.HDMI8:
                    portIdx = 8;
                    break;
                default:
                    FSLogger.DebugC($"Invalid HDMI Source Type {FSLogger.GetEnumName(sourceType)}");
                    break;
            }

            return portIdx;
        }

        /// <summary>
        /// Inverse of GetHdmiPortIndex: ports 1 through 8 map to HDMI1 through HDMI8. Any other
        /// value, including 0, is logged and yields SourceType.Undefined.
        /// </summary>
        public static SourceType GetHdmiSourceType(int portIndex)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            SourceType sourceType = SourceType.Undefined;

            switch (portIndex)
            {
                case 1:
                    sourceType = SourceType.HDMI1;
                    break;
                case 2:
                    sourceType = SourceType.HDMI2;
                    break;
                case 3:
                    sourceType = SourceType.HDMI3;
                    break;
                case 4:
                    sourceType = SourceType.HDMI4;
                    break;
                case 5:
                    sourceType = SourceType.HDMI5;
                    break;
                case 6:
                    sourceType = SourceType.HDMI6;
                    break;
                case 7:
                    sourceType = SourceType.HDMI7;
                    break;
                case 8:
                    sourceType = SourceType.HDMI8;
                    break;
                default:
                    FSLogger.DebugC($"Invalid HDMI Port Index {portIndex}");
                    break;
            }

            return sourceType;
        }
        #endregion

        #region Replaced With Micro HDMI
        private static bool? isReplacedWithMicroHdmi = null;
        public static bool IsReplacedWithMicroHdmi
        {
            get
            {
                // The custom boolean is read once and cached. If the read throws, false is
                // returned without caching, so the next access tries the read again.
                if (isReplacedWithMicroHdmi == null)
                {
                    try
                    {
                        isReplacedWithMicroHdmi = system_info.GetCustomBoolean("com.quavilor/featureconf/hdmi.replace_with_mirco_hdmi");
                        FSLogger.DebugC($"[hdmi.replace_with_mirco_hdmi => {(isReplacedWithMicroHdmi.Value ? "T" : "F")}]");

                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC($"Exception:[IsReplaedWithMicroHdmi] - {e.Message}");
                        return false;
                    }
                }

                return isReplacedWithMicroHdmi.Value;
            }
        }

        private static int? bitSumOfReplacedWithMicroHdmi = null;
        public static int GetBitSumOfReplacedWithMicroHdmi
        {
            get
            {
                // Same caching scheme as above: a successful read is kept for later calls, while a
                // failed read returns 0 uncached and is retried on the next access.
                if (bitSumOfReplacedWithMicroHdmi == null)
                {
                    try
                    {
                        bitSumOfReplacedWithMicroHdmi = system_info.GetCustomInt("com.quavilor/featureconf/hdmi.replace_with_micro_hdmi_by_port");
                        FSLogger.DebugC($"[hdmi.replace_with_micro_hdmi_by_port => {bitSumOfReplacedWithMicroHdmi.Value}]");
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC($"Exception:[GetBitSumOfReplacedWithMicroHdmi] - {e.Message}");
                        return 0;
                    }
                }

                return bitSumOfReplacedWithMicroHdmi.Value;
            }
        }

        /// <summary>
        /// Tests the port's bit against the configured mask. For example, HDMI3 gives port 3 and
        /// bit value 4; with a mask of 5 (binary 101), 5 &amp; 4 == 4, so the result is true. HDMI2
        /// gives bit value 2, and 5 &amp; 2 == 0, so the result is false.
        /// </summary>
        public static bool CheckReplacedWithMicroHdmi(SourceType sourceType)
        {
            int bitValue = GetHdmiBitValue(sourceType);
            return (GetBitSumOfReplacedWithMicroHdmi & bitValue) == bitValue;
        }

        private static Dictionary<SourceType, int> mapHdmiBit = new Dictionary<SourceType, int>();
        /// <summary>
        /// Bit values are computed on first use and memoized per type. Types with no port index are
        /// never stored and yield 0.
        /// </summary>
        private static int GetHdmiBitValue(SourceType sourceType)
        {
            if (!mapHdmiBit.ContainsKey(sourceType))
            {
                int portIndex = GetHdmiPortIndex(sourceType);
                if (portIndex > 0)
                {
                    // Port n maps to bit 2^(n-1): port 1 gives 1 and port 8 gives 128, so each of
                    // the eight ports has its own bit in the mask.
                    mapHdmiBit.Add(sourceType, (int)Math.Pow(2, portIndex - 1));
                }
            }

            return mapHdmiBit.ContainsKey(sourceType) ? mapHdmiBit[sourceType] : 0;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Carries a Hybridcast event together with three integer parameters. Their meaning depends on
    /// the event.
    /// </summary>
    public class HybridcastEventArgs : EventArgs
    {
        #region Constructor
        internal HybridcastEventArgs(Hybridcast.HybridcastEvent EventName, int param1, int param2, int param3)
        {
            this.EventName = EventName;
            this.param1 = param1;
            this.param2 = param2;
            this.param3 = param3;
        }
        #endregion

        #region Public Variables

        public Hybridcast.HybridcastEvent EventName;
        /// <summary>
        /// These -1 defaults are always overwritten by the internal constructor, which is the only
        /// constructor, though the fields remain public and can be changed afterwards.
        /// </summary>
        public int param1 = -1;
        public int param2 = -1;
        public int param3 = -1;
        #endregion
    }
}
