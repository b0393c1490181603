/*
 * Bridges the TV service to the MBR API. The constructor builds the shared cache and then starts a
 * thread that waits for the MBR service and registers OnMbrStateChanged. That callback parses each
 * JSON event. For relevant messages it rebuilds the cache on a parallel task, and for activity
 * changes it queues NotifyMbrStateChanged through FSEventManager, which hands the event to every
 * live weak listener. Separately, a SOURCE config change replays the single pending deferred key
 * send once the TV source has actually switched.
 */
using System;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class MbrManager
    {
        /// <summary>
        /// Static, so the static lookups in the other half of the class can read it. It is assigned
        /// once in the constructor and stays null until the singleton is first built.
        /// </summary>
        private static MbrCache cache;

        /// <summary>
        /// Creates the cache, hands MBR registration to a separate thread so the constructor does
        /// not block on the service wait, then subscribes to SOURCE config changes. The config
        /// subscription sits outside the try, so it still happens if cache creation or thread start
        /// throws.
        /// </summary>
        private MbrManager()
        {
            using (new Common.CheckTime("MbrManager:Initialize"))
            {
                try
                {
                    // Create Cache before start listening because of contention between Thread
                    cache = new MbrCache();
                    // Start listening
                    var taskThread = new global::System.Threading.Thread(unused => OnCallback());
                    // The thread runs OnCallback; the Thread object is neither kept nor joined.
                    taskThread.Start();
                }
                catch (Exception e)
                {
                    Common.FSLogger.Exception(e);
                }

                // Add callback for config change event ( Deferred function call job)
                Common.FSConfigAdapter.GetInstance()
                    .RegisterConfigStrChanged(Common.FSConfigAdapter.StrKey.SOURCE, this);
            }
        }

        /// <summary>
        /// Undoes both registrations made at startup. The MBR unregister is skipped when
        /// cbMbrStateChanged is null, which is the case when MBR is unsupported or registration
        /// timed out or failed.
        /// </summary>
        ~MbrManager()
        {
            try
            {
                using (new Common.CheckTime("Mbr.UnregisterEventCallback"))
                    if (cbMbrStateChanged != null)
                        Tizen.TV.System.Mbr.Mbr.UnregisterEventCallback(cbMbrStateChanged, IntPtr.Zero);

                // Remove Config change callback
                Common.FSConfigAdapter.GetInstance()
                    .UnregisterConfigStrChanged(Common.FSConfigAdapter.StrKey.SOURCE, this);
            }
            catch (Exception e)
            {
                Common.FSLogger.Exception(e);
            }

            Common.FSLogger.DebugC("MbrManager has been destroyed.");
        }
        /// <summary>
        /// Runs on the thread started by the constructor. It blocks on the readiness check for up
        /// to 3 * 60 * 1000 = 180000 ms (three minutes) before registering. On timeout it returns
        /// with no MBR callback registered, so no MBR events reach this class.
        /// </summary>
        private void OnCallback()
        {
            Common.FSThread.SetName("FSMbrMgrCb");

                using(new Common.CheckTime("Mbr.RegisterEventCallback"))
                try
                {
                    // When MBR is not supported nothing is registered and cbMbrStateChanged stays
                    // null.
                    var supported = Tizen.TV.System.Mbr.Mbr.IsSupported();
                    Common.FSLogger.DebugC("Mbr.IsSupported %s1", supported ? "T" : "F");
                    if (supported)
                    {
                        Common.FSLogger.DebugC("Waiting MBR service is ready.");
                        if (!Common.ServiceReadyChecker.WaitServiceReady("/run/user/5001/mbr_service_ready", 3 * 60 * 1000))
                        {
                            Common.FSLogger.ErrorC("Waiting MBR service - TIME OUT!!!!");
                            return;
                        }

                         Common.FSLogger.InfoC("MBR service is READY.");

                         // The delegate is kept in a field so the finalizer can pass the same
                         // instance to UnregisterEventCallback.
                         cbMbrStateChanged = OnMbrStateChanged;
                         Tizen.TV.System.Mbr.Mbr.RegisterEventCallback(cbMbrStateChanged, IntPtr.Zero, (Tizen.TV.System.Mbr.ReceiveType)1);
                    }
                }
                catch (Exception e)
                {
                    Common.FSLogger.ErrorC("FAILED to register mbr callback.");
                    // Cleared so the finalizer does not try to unregister a callback that was
                    // never registered.
                    cbMbrStateChanged = null;
                }
        }
        /// <summary>
        /// Runs as an FSEventManager job queued by OnMbrStateChanged; obj.param is the array
        /// {modifyType, source, oldSource}. A null source or oldSource becomes "-1", which
        /// int.Parse turns into -1 and casts to SourceType. Only ADD, DELETE and MODIFY parse a
        /// source, and only MODIFY parses oldSource. The optical and codeset cases set only
        /// EventType, and any other modify type leaves the args as constructed.
        /// </summary>
        private void NotifyMbrStateChanged(Common.FSEventManager.Object obj)
        {
            try
            {
                MbrStateChangedEventArgs e = new MbrStateChangedEventArgs();
                var activityModifyType = (Tizen.TV.System.Mbr.ActivityModifyType)((object[])obj.param)[0];
                var source = (string)((object[])obj.param)[1] ?? "-1";
                var oldSource = (string)((object[])obj.param)[2] ?? "-1";
                switch ((Tizen.TV.System.Mbr.ActivityModifyType)((object[])obj.param)[0])
                {
                    case Tizen.TV.System.Mbr.ActivityModifyType.MODIFY_ADD:
                        e.EventType = MbrStateEvent.ADD;
                        // NumberStyles.Any with the invariant culture accepts forms such as " 12 "
                        // or "+12" and yields 12. A non-numeric string throws FormatException,
                        // which the catch below logs as a format error.
                        e.Source = (SourceType)int.Parse(source, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case Tizen.TV.System.Mbr.ActivityModifyType.MODIFY_DELETE:
                        e.EventType = MbrStateEvent.DELETE;
                        e.Source = (SourceType)int.Parse(source, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case Tizen.TV.System.Mbr.ActivityModifyType.MODIFY_MODIFY:
                        e.EventType = MbrStateEvent.MODIFY;
                        e.Source = (SourceType)int.Parse(source, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                        e.OldSource = (SourceType)int.Parse(oldSource, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case Tizen.TV.System.Mbr.ActivityModifyType.MODIFY_OPTICAL_ADD:
                        e.EventType = MbrStateEvent.OPTICAL_ADD;
                        break;
                    case Tizen.TV.System.Mbr.ActivityModifyType.MODIFY_OPTICAL_DELETE:
                        e.EventType = MbrStateEvent.OPTICAL_DELETE;
                        break;
                    case Tizen.TV.System.Mbr.ActivityModifyType.MODIFY_UPDATED_CODESET:
                        e.EventType = MbrStateEvent.UPDATED_CODESET;
                        break;
                }

                // Live listeners are copied out under the lock and called after it is released.
                // This way a handler that registers or unregisters during its callback does not
                // change the list while it is being enumerated. Collected targets are skipped
                // here, not removed.
                global::System.Collections.Generic.List<IMbrStateChangedListener> items = new global::System.Collections.Generic.List<IMbrStateChangedListener>();
                lock (listMbrStateChangedNotify)
                {
                    foreach (var item in listMbrStateChangedNotify)
                    {
                        IMbrStateChangedListener target;
                          item.TryGetTarget(out target);
                          if (target != null)
                          {
                              items.Add(target);
                          }
                    }
                }

                using (new Common.CheckTime($"Notifying MbrStateChanged Event [{e.EventType}, {e.Source}, {e.OldSource}]"))
                foreach (var handler in items)
                {
                     handler.OnMbrStateChanged(e);
                }
            }
            catch (Exception ex)
            {
                // Parse and cast failures on the event data are logged as format errors; anything
                // else, including an exception thrown by a listener, goes to the general exception
                // log. A throwing listener stops delivery to the listeners after it.
                if (ex is ArgumentNullException || ex is FormatException || ex is OverflowException)
                    Common.FSLogger.ErrorC("MBR Event Data Format Error !!!! %s1", ex.Message);
                else
                    Common.FSLogger.Exception(ex);
            }
        }
        /// <summary>
        /// Called by the MBR API with a JSON string. EventType must be present: if it is missing
        /// the JObject indexer returns null and the ToString call throws, which lands in the format
        /// error catch. A missing ModifyType parses as "-1", and missing SourceType or
        /// OldSourceType stay null.
        /// </summary>
        private void OnMbrStateChanged(nint pThis, string eventData)
        {
            Common.FSLogger.InfoC("Mbr event has been received from MBR API. !!!!");
            if (eventData != null && eventData != "")
            {
                Common.FSLogger.InfoC("[EventData] %s1", eventData);
                try
                {
                    var eventDataJson = Newtonsoft.Json.Linq.JObject.Parse(eventData);
                    var eventMessageRaw = eventDataJson["EventType"].ToString();
                    var eventMessage = (Tizen.TV.System.Mbr.MbrEventMessage)int.Parse(eventMessageRaw, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    Common.FSLogger.DebugC("    [MbrEventMessage] %s1", eventMessage);
                    var modifyTypeRaw = eventDataJson["ModifyType"]?.ToString();
                    var modifyType = (Tizen.TV.System.Mbr.ActivityModifyType)int.Parse(modifyTypeRaw ?? "-1", global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    Common.FSLogger.DebugC("    [ActivityModifyType] %s1", modifyType);
                    var source = eventDataJson["SourceType"]?.ToString();
                    Common.FSLogger.DebugC("    [Source] %s1", source);
                    var oldSource = eventDataJson["OldSourceType"]?.ToString();
                    Common.FSLogger.DebugC("    [oldSource (Modfied only)] %s1", oldSource);

                    // Only activity, optical and last/current STB state changes rebuild the cache;
                    // every other message is logged and dropped.
                    var needUpdate = false;
                    switch (eventMessage)
                    {
                        case Tizen.TV.System.Mbr.MbrEventMessage.MBR_EVENT_ACTIVITY_CHANGED:
                        case Tizen.TV.System.Mbr.MbrEventMessage.MBR_EVENT_OPTICAL_ADD:
                        case Tizen.TV.System.Mbr.MbrEventMessage.MBR_EVENT_OPTICAL_DELETE:
                        case Tizen.TV.System.Mbr.MbrEventMessage.MBR_EVENT_LASTSTB_STATE_CHANGED:
                        case Tizen.TV.System.Mbr.MbrEventMessage.MBR_EVENT_CURRENTSTB_STATE_CHANGED:
                            needUpdate = true;
                            break;
                    }
                    // The rebuild and notification run on a parallel task, so the MBR callback
                    // returns without waiting on cache.Build. Build finishes before Send, so
                    // listeners that query the cache while handling the event see the rebuilt
                    // state.
                    if (needUpdate)
                        Common.FSParallelThread.Task(o =>
                            {
                                try
                                {
                                    // Update Cache - Rebuild
                                    cache.Build();

                                    // Notify MbrStateChanged event
                                    if (eventMessage == Tizen.TV.System.Mbr.MbrEventMessage.MBR_EVENT_ACTIVITY_CHANGED) // Do not notify when optical, last-stb is changed.
                                    {
                                        // NotifyMbrStateChanged unpacks this array by position, so
                                        // the order here must match its indexes 0, 1 and 2.
                                        var obj = new Common.FSEventManager.Object(null, new object[]
                                            {modifyType, source, oldSource});
                                        Common.FSEventManager.Send(NotifyMbrStateChanged, obj,
                                            Common.FSEventManager.Priority.Mid);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Common.FSLogger.Exception(e);
                                }

                                return null;
                            }
                        );
                }
                catch (Exception e)
                {
                    Common.FSLogger.ErrorC("MBR Event Data Format Error !!!! %s1", e.Message);
                }
            }
        }
        /// <summary>
        /// Fires on every config string change; only SOURCE with a pending deferredJob does work.
        /// The task polls CheckCurrentSource with a 100 ms sleep after each miss: retry goes 5, 4,
        /// 3, 2, 1, 0, giving five checks and about 500 ms of sleeping. On a match it sends the
        /// stored key and clears deferredJob. If all five checks miss, deferredJob stays set and
        /// the next SOURCE change tries again.
        /// </summary>
        void Common.IConfigStrListener.OnChange(Common.FSConfigAdapter.StrKey key, string changedValue)
        {
            Common.FSLogger.DebugC("[Key changed] %s1", key);
            if (key == Common.FSConfigAdapter.StrKey.SOURCE && deferredJob != null)
            {
                Common.FSParallelThread.Task(o =>
                        {
                            try
                            {
                                var movingAvg = 5;
                                var retry = movingAvg;
                                do
                                {
                                    if (CheckCurrentSource(deferredJob.SourceType))
                                    {
                                        Common.FSLogger.InfoC("[retry:%d1] Send deferred send key action.", retry);
                                        switch (deferredJob.Type)
                                        {
                                            case SendKeyType.StbFunction:
                                                // Param[0] holds the boxed MbrKeyIndex stored by
                                                // SendSTBFunctionKey; the unbox cast must name the
                                                // same type that was stored.
                                                SendFunctionKey(deferredJob.SourceType, (Tizen.TV.System.Mbr.MbrKeyIndex)deferredJob.Param[0]);
                                                break;
                                            case SendKeyType.StbChannel:
                                                // Param[0] and Param[1] are the boxed int major and
                                                // minor channel numbers stored by SendSTBChannelKey.
                                                SendChannelKeyWithSourceType(deferredJob.SourceType, (int)deferredJob.Param[0], (int)deferredJob.Param[1]);
                                                break;
                                        }

                                        deferredJob = null;
                                        return null;
                                    }
                                    else
                                    {
                                        Common.FSLogger.InfoC("[retry:%d1] Delayed...", retry);
                                        --retry;
                                        global::System.Threading.Thread.Sleep(100); // Source Not Changed -> Delayed.
                                    }
                                } while (retry > 0);

                                Common.FSLogger.ErrorC("Failed to send deferred key");
                            }
                            catch (Exception e)
                            {
                                Common.FSLogger.Exception(e);
                            }

                            return null;
                        }
                );
            }
        }

        /// <summary>
        /// One pending key send, waiting for the TV source to become SourceType. Param is laid out
        /// by Type: StbFunction uses slot 0 for the key index, and StbChannel uses slots 0 and 1
        /// for the major and minor channel.
        /// </summary>
        private class DeferredSendKey
        {
            public SourceType SourceType;
            public SendKeyType Type = SendKeyType.None;
            public object[] Param = new object[2];
        }

        /// <summary>
        /// At most one pending send. Each SendSTB call either replaces or clears it, and OnChange
        /// clears it after a successful send.
        /// </summary>
        private DeferredSendKey deferredJob = null;

        private enum SendKeyType
        {
            StbFunction,
            StbChannel,
            None
        }

        private Tizen.TV.System.Mbr.MBREventCallBack cbMbrStateChanged = null;
        /// <summary>
        /// Holds weak references, so registering does not keep a listener alive; every access locks
        /// the list itself.
        /// </summary>
        private global::System.Collections.Generic.List<WeakReference<IMbrStateChangedListener>> listMbrStateChangedNotify
            = new global::System.Collections.Generic.List<WeakReference<IMbrStateChangedListener>>();

        /// <summary>
        /// Looks up the STB activity for the source and picks the first device type when the
        /// activity mode is ACTIVITYMODE_FIRST, the second otherwise, then sends the key. With an
        /// IR remote it first waits CXCoreIRDelay ms inside the timed call. It returns without
        /// sending when no activity info is found.
        /// </summary>
        private void SendFunctionKey(SourceType source, Tizen.TV.System.Mbr.MbrKeyIndex keyIndex)
        {
            Tizen.TV.System.Mbr.ActivityInfoUnit infoUnit = MbrManager.GetMbrActivityInfoBySourceForStb(source);
            if (infoUnit == null)
            {
                Common.FSLogger.ErrorC("[STB send function key] FAILED to get MbrActivityInfo.");
                return;
            }

            var result = Common.FSTimeoutCall.Run(o =>
                {
                    Tizen.TV.System.Mbr.MbrDeviceType deviceType;
                    if (infoUnit.activityMode == Tizen.TV.System.Mbr.MbrActivityMode.ACTIVITYMODE_FIRST)
                    {
                        deviceType = infoUnit.firstDeviceType;
                    }
                    else
                    {
                        deviceType = infoUnit.secondDeviceType;
                    }

                    if (BPI.BPIFactory.GetInstance().RemoteType() == BPI.RemoteType.IR) // Delay mbr ir key, because cx-core distinguish first key.
                    {
                        Common.FSLogger.DebugC("Remote type is IR. Delay sending key (%d1ms)", CXCoreIRDelay);
                        global::System.Threading.Thread.Sleep(CXCoreIRDelay);
                    }

                    Tizen.TV.System.Mbr.Mbr.SendKeyIndex(keyIndex, deviceType, false);
                }
            );

            // A false result from FSTimeoutCall.Run is handled as a timeout of the wrapped call.
            if (!result)
                Common.FSLogger.ErrorC("Timeout MBR SendKeyIndex");
            else
                Common.FSLogger.ErrorC("[STB send function key] Success ( %s1 , %s2 )", source, keyIndex);
        }

        /// <summary>
        /// Sends the major and minor channel numbers for the source, with the same IR delay as
        /// SendFunctionKey. No activity lookup is done; the source goes to MBR as an int.
        /// </summary>
        private void SendChannelKeyWithSourceType(SourceType source, int channelMajor, int channelMinor)
        {
            var result = Common.FSTimeoutCall.Run(o =>
                {
                    if (BPI.BPIFactory.GetInstance().RemoteType() == BPI.RemoteType.IR)
                    {
                        Common.FSLogger.DebugC("Remote type is IR. Delay sending key (%d1ms)", CXCoreIRDelay);
                        global::System.Threading.Thread.Sleep(CXCoreIRDelay);
                    }

                    Tizen.TV.System.Mbr.Mbr.SendChannelNumberWithSourceType(channelMajor, channelMinor, (int)source);
                }
            );

            if (!result)
                Common.FSLogger.ErrorC("Timeout MBR SendChannelNumberWithSourceType");
            else
                Common.FSLogger.ErrorC("[STB send channel key] Success ( %s1, %d1-%d2 )", source, channelMajor, channelMinor);
        }

        /// <summary>
        /// Reads the IR delay from system info once and caches it in cxCoreIRDelay. If the read
        /// throws, 75 is returned without caching, so the next access tries the read again.
        /// </summary>
        private static int CXCoreIRDelay
        {
            get
            {
                if (!cxCoreIRDelay.HasValue)
                {
                    try
                    {
                        var delay0 = Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/cx_core.ir.stb_ott_delay");
                        Common.FSLogger.DebugC("[cx_core.ir.stb_ott_delay|%d1]", delay0);
                        cxCoreIRDelay = delay0;
                    }
                    catch (Exception e)
                    {
                        Common.FSLogger.ErrorC("Exception:[cxCoreIRDelay] - %s1", e.Message);
                        return 75;
                    }
                }

                return cxCoreIRDelay.Value;
            }
        }

        /// <summary>
        /// Null means the value has not been read yet or the last read threw.
        /// </summary>
        private static int? cxCoreIRDelay = null;
    }
}
