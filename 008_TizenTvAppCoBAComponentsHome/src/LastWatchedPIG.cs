/*
 * Keeps one cached record of the most recently watched item and tells weakly held listeners when
 * it changes. The item is either a recent app (installed or USB) named in a vconf key, or a
 * broadcast or external source with its channel and present program. Construction subscribes to
 * BPI events and the power-off signal, fills app data, then calls GetRecentInfo, which refreshes
 * source data and adds more subscriptions only while home show state is 1. Signal handlers mostly
 * defer work 5000 ms on FSParallelThread, rebuild a copy, swap it into lastPIG under cacheLock
 * when Equals finds a difference, then raise a RecentPIGChangedEvent. A timer armed for the
 * present program's end drives program refreshes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Globalization;
using Tizen.TV.System;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.ItvsHybridInfo;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Applications;
using System.Diagnostics;
using static Tizen.TV.Service.CoBA.Core.Manager.CurrentSourceInfo;
namespace Tizen.Tv.App.CoBA.Components.Home
{
    public partial class LastWatchedPIG : Singleton<LastWatchedPIG>, OnBPIListener, IServiceListChangedListener, ITvsSignalEventListener, IConfigIntListener, IConfigStrListener, ITimer
    {
        /// <summary>
        /// Listener signature; the argument says which kind of change happened, not what the new
        /// data is.
        /// </summary>
        public delegate void LastWatchedPIGEvent(RecentPIGChangedEvent type);

        /// <summary>
        /// Guards swaps of lastPIG and edits of its ChannelInfo made by the deferred signal tasks,
        /// the timer task and GetRecentInfo; listeners are always invoked after the lock is
        /// released.
        /// </summary>
        private object cacheLock = new object();
        /// <summary>
        /// The cached recent item. Handlers build a modified copy and replace this reference only
        /// when Equals reports a difference, so listeners hear only of real changes.
        /// </summary>
        private PIGSource lastPIG = new PIGSource();
        /// <summary>
        /// Timer set to fire when the present program ends; replaced each time UpdateTvProgram
        /// finds a program and dropped on HOME_REFRESH.
        /// </summary>
        private CSTimer programUpdateTimer = null;
        /// <summary>
        /// Listeners are held weakly, so registering does not keep the delegate alive; a caller
        /// must hold its own reference or its entry may go dead. Dead entries are skipped on invoke
        /// and pruned on unregister.
        /// </summary>
        private List<WeakReference<LastWatchedPIGEvent>> callbacks = new List<WeakReference<LastWatchedPIGEvent>>();
        /// <summary>
        /// True while the subscriptions made by RegisterEventForSource are active; keeps register
        /// and unregister from running twice in a row.
        /// </summary>
        private bool isRegistered = false;
        /// <summary>
        /// Set by GetLastSource when standby in hotel mode made it skip the update; while set,
        /// RESUME_ATV_SIGNAL_INFO is subscribed so the skipped update can run later.
        /// </summary>
        private bool updateSkipped = false;
        /// <summary>
        /// vconf key holding the id of the most recently used app.
        /// </summary>
        private readonly string VCONF_RECENT_APP_ID = "memory/eden/recent_app_id";

        private LastWatchedPIG()
        {
            /** LiveTV / NONLiveTV 모두 사용 */
            BPIFactory.GetInstance().RegisterEvent(this);
            // This subscription lasts for the object's lifetime, unlike the set added in
            // RegisterEventForSource.
            TVSSignalSubscriber.GetInstance().Subscribe(SignalType.BOX_POWER_OFF_RESPONSE, this);

            // App fields are filled first so that GetRecentInfo can branch on HasAppInfo and skip
            // the source work when an app is the recent item.
            UpdateCurrentAppData();
            GetRecentInfo();
        }

        /// <summary>
        /// Undoes every subscription the object may hold: the constructor's two, the source set,
        /// and the hotel-mode resume signal.
        /// </summary>
        ~LastWatchedPIG()
        {
            BPIFactory.GetInstance().UnregisterEvent(this);
            TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.BOX_POWER_OFF_RESPONSE, this);
            UnregisterEventForSource();
            // The resume signal is subscribed only while updateSkipped is true, so it is removed
            // only then.
            if (updateSkipped)
            {
                TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.RESUME_ATV_SIGNAL_INFO, this);
                updateSkipped = false;
            }
        }

        /// <summary>
        /// Adds cb unless an equal live delegate is already listed. Delegate equality compares
        /// target and method, so registering obj.Handler twice, even as two delegate objects,
        /// leaves a single entry.
        /// </summary>
        public void RegisterChangedCallback(LastWatchedPIGEvent cb)
        {
            // Locks the list itself; UnregisterChangedCallback and InvokeCallback take the same
            // lock.
            lock (callbacks)
            {
                foreach (var item in callbacks)
                {
                    LastWatchedPIGEvent e;
                    // Dead weak references are passed over here, not removed.
                    if (item.TryGetTarget(out e))
                    {
                        if (e == cb)
                        {
                            FSLogger.Debug("Already Added");
                            return;
                        }
                    }
                }

                callbacks.Add(new WeakReference<LastWatchedPIGEvent>(cb));
                FSLogger.Debug($"RegisterChangedCallback {cb} Total : {callbacks.Count}");
            }
        }

        /// <summary>
        /// Removes cb and, in the same pass, every entry whose delegate has been collected.
        /// </summary>
        public void UnregisterChangedCallback(LastWatchedPIGEvent cb)
        {
            lock (callbacks)
            {
                callbacks.RemoveAll((item) =>
                {
                    LastWatchedPIGEvent e;
                    item.TryGetTarget(out e);
                    // A null target means the weak reference is dead; pruning it here stops the
                    // list from growing with stale entries.
                    if (e == null || e == cb)
                    {
                        return true;
                    }

                    return false;
                });

                FSLogger.Debug($"UnregisterChangedCallback {cb} Total : {callbacks.Count}");
            }
        }

        /// <summary>
        /// Called when the program-end timer fires. The refresh itself runs on a worker task after
        /// 5000 ms; false is returned straight away whatever that task later finds.
        /// </summary>
        public bool OnTimer()
        {
            FSParallelThread.Task((o) =>
            {
                // Checked when the task runs, after the delay, because lastPIG may have been
                // replaced or switched to an app in the meantime.
                if (NeedToUpdateProgramInfo())
                {
                    FSLogger.DebugC("Update program info for %s1",lastPIG.ChannelInfo.ActionData);
                    lock (cacheLock)
                    {
                        // On success UpdateTvProgram arms a new timer for this program's end, so
                        // refreshes chain from one program to the next.
                        UpdateTvProgram(ref lastPIG.ChannelInfo);
                    }
                    InvokeCallback(RecentPIGChangedEvent.ProgramInfoChanged);
                }

                return null;
            }, callaterTime: 5000);
            return false;
        }

        /// <summary>
        /// Reads the recent-app id from vconf and fills the app fields of lastPIG. USB ids take
        /// their title from the external-source recent record; other ids come from the installed
        /// app list. If the lookup leaves id or title empty, all app fields are reset so the item
        /// falls back to a source.
        /// </summary>
        public void UpdateCurrentAppData()
        {
            // Stay empty unless a lookup below fills them, which routes the result into the reset
            // branch.
            string saID = "";
            string saTitle = "";
            string saStoreID = "";
            bool isPlayable = false;
            bool isLock = false;
            string uniqueKey = "";
            string usbDevicePath = "";

            var policy = PIGUtil.RecentAppPolicy;
            // With NoRecentApp nothing is read and the existing app fields are left as they are.
            if (policy == RecentAppPolicy.NoRecentApp)
            {
                FSLogger.DebugC("eden.recent_app_default_policy => NoRecentApp");
                return;
            }

            string candidateID = Vconf.GetString(VCONF_RECENT_APP_ID);
            FSLogger.InfoC("memory/eden/recent_app_id: %s1", candidateID);

            // An empty or missing key also leaves lastPIG untouched rather than clearing it.
            if (string.IsNullOrEmpty(candidateID))
            {
                return;
            }

            if(PIGUtil.IsUSBApp(candidateID))
            {
                GetNativeAppInfo(candidateID, ref saID, ref saTitle, ref uniqueKey, ref usbDevicePath, ref isPlayable, ref isLock);
                // USB entries have no store id of their own, so the app id is reused.
                saStoreID = saID;
            }
            else
            {
                GetDownloadableAppInfo(policy, candidateID, ref saID, ref saTitle, ref saStoreID, ref isPlayable, ref isLock);
            }

            // Both id and title are required; for example, an uninstalled app makes
            // GetDownloadableAppInfo return early, saID stays "" and the reset branch runs.
            if (!string.IsNullOrEmpty(saID) && !string.IsNullOrEmpty(saTitle))
            {
                lastPIG.AppID = saID;
                lastPIG.AppTitle = saTitle;
                lastPIG.AppStoreID = saStoreID;
                lastPIG.AppPlayable = isPlayable;
                lastPIG.AppLock = isLock;
                lastPIG.UniqueKey = uniqueKey;
                lastPIG.USBDevicePath = usbDevicePath;
            }
            else
            {
                lastPIG.AppID = "";
                lastPIG.AppTitle = "";
                lastPIG.AppStoreID = "";
                lastPIG.AppPlayable = false;
                lastPIG.AppLock = false;
                lastPIG.UniqueKey = "";
                lastPIG.USBDevicePath = "";
                //proceed to the TVPlus or External source Recent
            }

            FSLogger.InfoC(
                "[Update] AppID: %s1, AppTitle:%s2, AppStoreID: %s3, UniqueKey: %s4, AppPlayable: %d1, AppLock: %d2",
                lastPIG.AppPlayable ? 1 : -1, lastPIG.AppLock ? 1 : -1,
                lastPIG.AppID, 
                lastPIG.AppTitle,
                lastPIG.AppStoreID,
                lastPIG.UniqueKey
            );
        }

        /// <summary>
        /// Confirms a USB recent app against the external-source recent config. The JSON must carry
        /// source_type "USB" in any case and a uuid, and SourceManager must know the key built from
        /// them. For example, {"source_type":"usb","uuid":"ABC"} gives the key "USB/ABC". Any miss
        /// returns with the ref values unchanged, which makes UpdateCurrentAppData clear the app
        /// fields.
        /// </summary>
        private void GetNativeAppInfo(string candidateID, ref string appID, ref string appTitle, ref string uniqueKey, ref string usbDevicePath, ref bool appPlayable, ref bool appLock)
        {
            string usbUUID = "";
            //get the USB UUID from recent
            string recentStr = "";
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SYSTEM_ATSCNEWHOME_EXTERNALSOURCERESUME_RECENT, out recentStr);
            string sourceType = null;
            string jsonUsbUUID = null;
            // Content that does not start with "{" leaves sourceType null, which fails the check
            // below.
            if (recentStr.StartsWith("{"))
            {
                // json parse
                var extRecentJsonMap = new JsonMap();
                extRecentJsonMap.Parse(recentStr);
                // Upper-casing lets "usb" and "Usb" both match "USB".
                sourceType = extRecentJsonMap.GetValueStr(extRecentJsonMap.GetNode("source_type")).ToUpperInvariant();
                jsonUsbUUID = extRecentJsonMap.GetValueStr(extRecentJsonMap.GetNode("uuid"));
                extRecentJsonMap.Dispose();
            }
            if(sourceType != "USB" || string.IsNullOrEmpty(jsonUsbUUID))
            {
                return;
            }
            usbUUID = jsonUsbUUID;
            var sourceKey = sourceType + "/" + usbUUID;
            SourceInfo sourceInfo;
            // A null sourceInfo means the device is not currently known, so the USB entry is not
            // used.
            SourceManager.GetInstance().GetSourceInfo(sourceKey, out sourceInfo);
            if (sourceInfo == null)
            {
                return;
            }
            FSLogger.InfoC(">> %s1|%s2|%s3", candidateID, usbUUID, sourceInfo.UsbDevicePath);

            // candidateID stays the app id; the device name serves as the title and the UUID as
            // the unique key.
            appID = candidateID;
            appTitle = sourceInfo.UsbDeviceName;
            appPlayable = false;
            appLock = false;
            uniqueKey = usbUUID;
            usbDevicePath = sourceInfo.UsbDevicePath;
        }

        /// <summary>
        /// Refreshes and returns the recent item, but only when the home show state config is 1;
        /// otherwise the cached data is returned as is. With a recent app the source subscriptions
        /// are dropped. Without one, the source, channel or program is refreshed and the
        /// subscriptions are set up. Returns a new PIGSource built from lastPIG.
        /// </summary>
        public PIGSource GetRecentInfo(bool updateChannel = false)
        {
            int showStatus;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HOME_SHOW_STATE, out showStatus);

            if (showStatus == 1)
            {
                if (lastPIG.HasAppInfo())
                {
                    UnregisterEventForSource();
                }
                else
                {
                    // An undefined source means nothing has been resolved yet, so the full Update
                    // runs.
                    if (lastPIG.SourceType == SourceType.Undefined)
                    {
                        Update();
                    }
                    else if (lastPIG.SourceType == SourceType.TV)
                    {
                        // updateChannel asks to follow the channel tuned now; the channel is
                        // rebuilt only when its service id differs from the cached ActionData.
                        if(updateChannel)
                        {
                            using (var sd = GetCurrentServiceData())
                            {
                                if (sd != null && sd.GetServiceId().ToString() != lastPIG.ChannelInfo?.ActionData)
                                {
                                    FSLogger.ErrorC("Update Channel Info. %s1 -> %s2",lastPIG.ChannelInfo?.ActionData, sd.GetServiceId().ToString());
                                    var pigChannel = new PIGChannel();
                                    var ret = UpdateChannelInfo(ref lastPIG, ref pigChannel, sd);
                                    // When the rebuild fails, the old channel info is kept.
                                    if (ret == true)
                                    {
                                        lastPIG.SetChannelInfo(pigChannel);
                                    }
                                }
                            }
                        }
                        else if(NeedToUpdateProgramInfo())
                        {
                            // Without a channel update, only a missing or expired program is
                            // fetched again; the lock covers that edit of ChannelInfo.
                            lock (cacheLock)
                            {
                                UpdateTvProgram(ref lastPIG.ChannelInfo);
                            }
                        }
                    }
                    // Made once and kept while a source is the recent item; isRegistered prevents
                    // duplicate subscriptions.
                    RegisterEventForSource();
                }
            }

            FSLogger.InfoC("[Recent: %s1] AppID: %s2/%s3/%s4, SourceType: %s5, FirstScreenState: %d1",
                showStatus,
                lastPIG.HasAppInfo() ? "APP" : "SOURCE",
                lastPIG.AppID,
                lastPIG.AppTitle,
                lastPIG.AppStoreID,
                FSLogger.GetEnumName(lastPIG.SourceType)
                );

            // The caller gets a separate PIGSource, so later swaps of lastPIG do not reach the
            // object handed out.
            return new PIGSource(lastPIG);
        }

        /// <summary>
        /// HOME_REFRESH stops the program-end timer; other BPI events are ignored.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            switch (e)
            {
                case BPIEvent.HOME_REFRESH:
                    StopProgramUpdateTimer();
                    break;
            }
        }

        /// <summary>
        /// Signals without data need no handling here.
        /// </summary>
        public void OnTvsSignalReceived(SignalType signal)
        {
        }

        /// <summary>
        /// Dispatches the TV signals this object subscribes to. Most cases check cheap conditions
        /// first, defer the real work 5000 ms on FSParallelThread, replace lastPIG under cacheLock
        /// if the recomputed item differs, and raise an event only then.
        /// </summary>
        public void OnTvsSignalReceivedWithSignalData(SignalType type, Profile profile,
            ushort screenid, SignalData signaldata)
        {
            FSLogger.InfoC("[TVS Signal Received] type: %s1, AppInfo: %s2, Source: %s3", FSLogger.GetEnumName(type), lastPIG.HasAppInfo() ? "O" : "X", FSLogger.GetEnumName(lastPIG.SourceType));
            switch (type)
            {
                // Acts only in standby with home shown; a standby box with home hidden or a normal
                // power state does nothing here.
                case SignalType.BOX_POWER_OFF_RESPONSE:
                    var fsPM = new FSPowerManager();

                    //standby mode : AppID empty
                    if (fsPM.PowerState() == FSPowerManager.State.Standby)
                    {
                        //home show
                        if (LiveTVUtil.IsHomeHideState())
                            break;

                        // signaldata.ll carries the source being switched to. Formatting the int
                        // with the invariant culture and parsing it back returns the same number,
                        // which is then cast to Source.
                        Source timeShiftSource = (Source)(int.Parse(((int)signaldata.ll).ToString(CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture));
                        // An update is scheduled when an app is the recent item or the broadcast
                        // Source of the cached source type differs from the signalled one.
                        if (lastPIG.HasAppInfo() || timeShiftSource != LiveTVUtil.ToBroadcastSource(lastPIG.SourceType))
                        {
                            var tmpStr = lastPIG.HasAppInfo() ? lastPIG.AppTitle : lastPIG.SourceType.ToString();
                            FSLogger.ErrorC("[%s1] %s2 -> %s3", FSLogger.GetEnumName(type), tmpStr, FSLogger.GetEnumName(timeShiftSource));

                            FSParallelThread.Task((o) =>
                            {
                                // Update returns true only when the rebuilt item differs from
                                // lastPIG, so listeners are not told of a no-op.
                                if (Update())
                                {
                                    FSLogger.ErrorC("[Standby Mode & Home Show] Recent Source is Updated");
                                    InvokeCallback(RecentPIGChangedEvent.RecentInfoUpdated);
                                }
                                return null;
                            }, callaterTime: 5000);
                        }
                    }
                    break;

                // Fired after hotel mode deferred an update. The flag is cleared and the signal
                // dropped first so the deferred update runs once; GetLastSource may set both again
                // if the box is still in hotel standby.
                case SignalType.RESUME_ATV_SIGNAL_INFO:
                    FSLogger.InfoC("updateSkipped: %s1", updateSkipped? "T" : "F");
                    if (updateSkipped)
                    {
                        TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.RESUME_ATV_SIGNAL_INFO, this);
                        updateSkipped = false;
                        FSParallelThread.Task((o) =>
                        {
                            if (Update())
                            {
                                InvokeCallback(RecentPIGChangedEvent.RecentInfoUpdated);
                            }
                            return null;
                        }, callaterTime: 5000);
                    }
                    break;

                // Rebuilds the channel info of the cached service; relevant only when the recent
                // item is TV and home is not hidden.
                case SignalType.MUSIC_MODE_INFO:
                case SignalType.BLACKOUT_MODE_INFO:
                    if (lastPIG.SourceType != SourceType.TV || LiveTVUtil.IsHomeHideState()){
                        break;
                    }
                        
                    FSParallelThread.Task((o) =>
                    {
                        using (var sd = GetCurrentServiceData())
                        {
                            if (sd == null)
                            {
                                FSLogger.InfoC("Failed to get current service data");
                                return null;
                            }

                            var serviceId = sd.GetServiceId().ToString();
                            // Only the cached channel is refreshed; if the tuner has moved to
                            // another service, this case leaves lastPIG alone.
                            if (serviceId != lastPIG.ChannelInfo.ActionData)
                            {
                                FSLogger.InfoC("%s1. cur service ID: %s2, RecentPIG service ID : %s3", FSLogger.GetEnumName(type),serviceId, lastPIG.ChannelInfo.ActionData);
                                return null;
                            }
                        }

                        bool update = false;
                        lock (cacheLock)
                        {
                            var tmpPIG = new PIGSource(lastPIG);
                            // ActionData holds the service id as decimal text, as written by
                            // SetChannelNumber.
                            ulong sid = ulong.Parse(tmpPIG.ChannelInfo.ActionData, NumberStyles.Any, CultureInfo.InvariantCulture);

                            // Rebuilt on a copy so listeners hear of a change only when Equals
                            // finds one.
                            SetChannelInfo(ref tmpPIG, sid);

                            if (lastPIG.Equals(tmpPIG) == false)
                            {
                                lastPIG = tmpPIG;
                                lastPIG.Print();
                                update = true;
                            }
                        }
                        if(update)
                        {
                            FSLogger.InfoC("Recent Program/Channel info has been updated");
                            InvokeCallback(RecentPIGChangedEvent.ProgramInfoChanged);
                        }
                        return null;
                    }, callaterTime: 5000);

                    break;

                // A new scan makes the cached channel stale: lastPIG is cleared at once and
                // rebuilt after 5000 ms only when home is shown.
                case SignalType.CHANNEL_SEARCH_DONE:
                    ClearLastPIG();
                    if (LiveTVUtil.IsHomeShowState())
                    {
                        FSLogger.InfoC("Home Show, Channel Search Done => Update Recent");

                        FSParallelThread.Task((o) =>
                        {
                            if (Update())
                            {
                                InvokeCallback(RecentPIGChangedEvent.RecentInfoUpdated);
                            }
                            return null;
                        }, callaterTime: 5000);
                    }
                    break;

                case SignalType.RECORD_SCHEDULE_INFO:
                    if(LiveTVUtil.GetCurrentHomeShowStatus() != LiveTVUtil.FirstScreenShowStatus.MediaCategoryShow)
                    {
                        FSLogger.InfoC("Home is not MediaCategoryShow. no need to update");
                        break;
                    }

                    // When IsChChangeAvailableOnRecording returns false for the cached service id,
                    // the tuned service may have been moved by a recording, so the recent source
                    // is rebuilt.
                    if (lastPIG.SourceType == SourceType.TV && !LiveTVUtil.IsChChangeAvailableOnRecording(lastPIG.ChannelInfo.ActionData))
                    {
                        FSLogger.ErrorC("Current service id is changed due to recording");
                        FSParallelThread.Task((o) =>
                        {
                            if (Update())
                            {
                                InvokeCallback(RecentPIGChangedEvent.RecentInfoUpdated);
                            }
                            return null;
                        }, callaterTime: 5000);
                    }
                    break;
                case SignalType.STS_AUTO_NOTI:
                    if (LiveTVUtil.GetCurrentHomeShowStatus() != LiveTVUtil.FirstScreenShowStatus.MediaCategoryShow)
                    {
                        FSLogger.InfoC("Home is not MediaCategoryShow. no need to update");
                        break;
                    }

                    int forceReboot;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.OP_ONNOW_NO_SIGNAL_LASTPIG_CLEAR, out forceReboot);
                    // With OP_ONNOW_NO_SIGNAL_LASTPIG_CLEAR above 0, a TVPlus item that has no
                    // channel info is cleared and listeners get RecentInfoUpdatedByTVPlus.
                    if (forceReboot > 0 && lastPIG.IsTVPlus && !lastPIG.HasChannelInfo())
                    {
                        FSLogger.InfoC("Recent is no signal tvplus. TVPlus is enabled. Update Recent");
                        ClearLastPIG();
                        InvokeCallback(RecentPIGChangedEvent.RecentInfoUpdatedByTVPlus);
                    }
                    break;

                case SignalType.CHANNEL_CHANGED:
                case SignalType.SET_LIVETV_SERVICE_ID:
                    var fsPM2 = new FSPowerManager();
                    // Channel changes move the recent channel only in standby; outside standby
                    // they are ignored here, as they are when the recent item is not TV or home is
                    // hidden.
                    if (fsPM2.PowerState() == FSPowerManager.State.Standby)
                    {
                        if (lastPIG.SourceType != SourceType.TV || LiveTVUtil.IsHomeHideState())
                        {
                            break;
                        }

                        FSParallelThread.Task((o) =>
                        {
                            string curServiceID = "";
                            using (var sd = GetCurrentServiceData())
                            {
                                if (sd == null)
                                {
                                    FSLogger.InfoC("Failed to get current service data");
                                    return null;
                                }
                                curServiceID = sd.GetServiceId().ToString();

                                // The tuner is still on the cached service, so there is nothing to
                                // do.
                                if (curServiceID == lastPIG.ChannelInfo.ActionData)
                                {
                                    return null;
                                }
                            }

                            bool update = false;
                            lock (cacheLock)
                            {
                                var tmpPIG = new PIGSource(lastPIG);
                                // Unlike the music and blackout case, the newly tuned service id
                                // is used, so the cached item moves to that channel.
                                ulong sid = ulong.Parse(curServiceID, NumberStyles.Any, CultureInfo.InvariantCulture);

                                SetChannelInfo(ref tmpPIG, sid);

                                if (lastPIG.Equals(tmpPIG) == false)
                                {
                                    lastPIG = tmpPIG;
                                    lastPIG.Print();
                                    update = true;
                                }
                            }
                            if (update)
                            {
                                FSLogger.InfoC("[Standby Mode & Home Show] Recent Channel is Updated");
                                InvokeCallback(RecentPIGChangedEvent.RecentInfoUpdated);
                            }
                            return null;
                        }, callaterTime: 5000);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only OP_ONNOW_NO_SIGNAL_LASTPIG_CLEAR is handled. When it turns 0, a TVPlus item that
        /// has a service id is cleared and listeners are told; other keys and values do nothing.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.InfoC("[%s1/%s2] %s3: %d1", changedValue, FSLogger.GetEnumName(lastPIG.SourceType), lastPIG.IsTVPlus ? "TVPlus" : "No TVPlus", FSLogger.GetEnumName(key));
            if (key == FSConfigAdapter.IntKey.OP_ONNOW_NO_SIGNAL_LASTPIG_CLEAR)
            {
                if (changedValue == 0)
                {
                    if (lastPIG.IsTVPlus && lastPIG.HasChannelInfo() && !String.IsNullOrEmpty(lastPIG.ChannelInfo.ActionData))
                    {
                        ClearLastPIG();
                        InvokeCallback(RecentPIGChangedEvent.RecentInfoUpdatedByTVPlus);
                    }
                }
            }
        }

        /// <summary>
        /// A MULTIVIEW_STATUS change fills in a source only when none is cached and home is in
        /// MediaCategoryShow.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            if (key == FSConfigAdapter.StrKey.MULTIVIEW_STATUS)
            {
                if (string.IsNullOrEmpty(changedValue))
                    return;

                // A known source is not overwritten from here.
                if (lastPIG.SourceType != SourceType.Undefined)
                {
                    FSLogger.Debug("no need to update current source");
                    return;
                }

                if(LiveTVUtil.GetCurrentHomeShowStatus() == LiveTVUtil.FirstScreenShowStatus.MediaCategoryShow)
                {
                    FSLogger.Debug("Home full show");
                    UpdateSourceByMultiviewSource(changedValue);
                }
            }
        }

        /// <summary>
        /// Keeps the cached channel name in step with the service list. If the cached service id is
        /// empty or no longer yields ServiceData, the recent item is cleared.
        /// </summary>
        public void OnServiceListChanged(ServiceListChangedEventArgs args)
        {
            if(!lastPIG.HasChannelInfo())
            {
                return;
            }
            try
            {
                if (!String.IsNullOrEmpty(lastPIG.ChannelInfo.ActionData))
                {
                    ServiceData serviceData = TVServiceManager.GetInstance().GetServiceData(lastPIG.ChannelInfo.ActionData);
                    if (serviceData != null)
                    {
                        var serviceName = serviceData.GetServiceName();
                        lock (cacheLock)
                        {
                            // Only the name is refreshed; number, program and the service id are
                            // kept.
                            if (lastPIG.ChannelInfo.ChannelName != serviceName)
                            {
                                FSLogger.DebugC("Update ServiceName %s1 -> %s2", lastPIG.ChannelInfo.ChannelName, serviceName);
                                lastPIG.ChannelInfo.ChannelName = serviceName;
                            }
                        }
                        return;
                    }
                }
                // Reached when the id is empty or the service has left the list.
                FSLogger.InfoC("Clear [%s1]", lastPIG.ChannelInfo.ActionData);
                ClearLastPIG();
            }
            catch (ArgumentException e)
            {
                FSLogger.ErrorC("ArgumentException: %s1", e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Empties the cached item under cacheLock; no event is raised here, and callers that need
        /// one raise it themselves.
        /// </summary>
        public void ClearLastPIG()
        {
            FSLogger.Info("ClearLastPIG");
            lock (cacheLock)
            {
                lastPIG.Clear();
            }
        }

        /// <summary>
        /// A downloadable app's id and title from the installed apps; its store id is the app id. It is not playable or
        /// locked here.
        /// </summary>
        private void GetDownloadableAppInfo(RecentAppPolicy policy, string candidateID, ref string appID, ref string appTitle, ref string appStoreID, ref bool appPlayable, ref bool appLock)
        {
            ApplicationInfo info = null;
            // A failed lookup is logged and treated as not installed, leaving the ref values
            // unchanged.
            try
            {
                info = ApplicationManager.GetInstalledApplication(candidateID);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Not installed %s1: %s2", candidateID, e.Message);
            }

            if (info == null)
            {
                return;
            }

            appID = info.ApplicationId;
            appTitle = info.Label;
            appStoreID = info.ApplicationId;
            appPlayable = false;
            appLock = false;
        }

        /// <summary>
        /// The multiview's status changed while no source was known: the recent source is read again and told.
        /// </summary>
        private void UpdateSourceByMultiviewSource(string multiviewStatus)
        {
            // GetLastSource returns Undefined while multiview mode is on, and only a defined
            // result is stored.
            SourceType source = GetLastSource();
            FSLogger.InfoC("Multiview %s1 -> source %s2", multiviewStatus, FSLogger.GetEnumName(source));
            if (source != SourceType.Undefined)
            {
                // Only SourceType is set; channel and resolution fields are not rebuilt here.
                lastPIG.SourceType = source;
                InvokeCallback(RecentPIGChangedEvent.RecentInfoUpdated);
            }
        }

        /// <summary>
        /// Copies the live delegates while holding the lock and calls them after releasing it, so a
        /// handler can register or unregister without changing the list while it is being
        /// enumerated.
        /// </summary>
        private void InvokeCallback(RecentPIGChangedEvent type)
        {
            List<LastWatchedPIGEvent> reserved = new List<LastWatchedPIGEvent>();

            lock (callbacks)
            {
                // With no listeners the event is dropped.
                if (callbacks.Count == 0)
                {
                    FSLogger.Debug("registered callback is 0");
                    return;
                }

                foreach (var w in callbacks)
                {
                    LastWatchedPIGEvent e;
                    w.TryGetTarget(out e);
                    if (e != null)
                    {
                        reserved.Add(e);
                    }
                }
            }

            FSLogger.DebugC("Invoke. RecentPIGChangedEvent: %s1", FSLogger.GetEnumName(type));
            foreach (var e in reserved)
            {
                e.Invoke(type);
            }
        }

        /// <summary>
        /// Rebuilds the recent source from scratch into tmpPIG: channel info for TV; otherwise an
        /// activity index for AV, COMP and HDMI type names and the PC144 resolution flag. Returns
        /// true only when the result differs from lastPIG and has replaced it; any exception is
        /// logged and gives false.
        /// </summary>
        private bool Update(ushort subid = 0)
        {
            try
            {
                var tmpPIG = new PIGSource();
                // Undefined comes back in multiview mode or hotel standby and goes through the
                // default branch.
                tmpPIG.SourceType = GetLastSource(subid);
                
                switch (tmpPIG.SourceType)
                {
                    case SourceType.TV:
                        SetChannelInfo(ref tmpPIG);
                        break;
                    default:
                        var sourceName = tmpPIG.SourceType.ToString();
                        // Matches by enum name prefix, case-insensitively; for example, a name
                        // such as HDMI1 matches "HDMI" and AV1 matches "AV".
                        if ((sourceName.Length >= 3 && sourceName.Substring(0, 2).ToUpperInvariant() == "AV") ||
                            (sourceName.Length >= 5 && sourceName.Substring(0, 4).ToUpperInvariant() == "COMP") ||
                            (sourceName.Length >= 5 && sourceName.Substring(0, 4).ToUpperInvariant() == "HDMI") ||
                            tmpPIG.SourceType == SourceType.TV
                            )
                        {
                            String curSource;
                            Status curSourceStatus;
                            CurrentSourceInfo.GetCurrentSource(out curSource, out curSourceStatus);
                            // When the current source string names this type, contains "/" and is
                            // Selected, the text after the first "/" is the activity index; for
                            // example, "HDMI1/2" gives 2.
                            if(curSource != null && curSource.Contains(tmpPIG.SourceType.ToString())
                                && curSource.Contains("/") && curSourceStatus == Status.Selected)
                            {
                                tmpPIG.MbrIndex = (SourceMbrActivityIndex)int.Parse(curSource.Substring(curSource.IndexOf("/") + 1), NumberStyles.Any, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // Otherwise the index comes from MbrManager's current activity.
                                tmpPIG.MbrIndex = MbrManager.GetCurrentActivityIndex();
                            }
                        }
                        CheckResolution(ref tmpPIG);
                        break;
                }

                // Compare and swap happen under one lock so concurrent tasks cannot interleave
                // between them.
                lock (cacheLock)
                {
                    if (lastPIG.Equals(tmpPIG) == false)
                    {
                        lastPIG = tmpPIG;
                        lastPIG.Print();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            return false;
        }

        /// <summary>
        /// Returns Undefined when the multiview status JSON has mode "on", or in standby with hotel
        /// mode; otherwise asks LiveTVUtil for the current source of subid.
        /// </summary>
        private SourceType GetLastSource(ushort subid = 0)
        {
            String multiStatusStr;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MULTIVIEW_STATUS, out multiStatusStr);
            if (!String.IsNullOrEmpty(multiStatusStr))
            {
                var jmap = new JsonMap();
                jmap.Parse(multiStatusStr);
                FSLogger.ErrorC("Multiview Info: %s1", multiStatusStr);
                // An unparsable or mode-less status falls through to the normal lookup.
                if (jmap.CheckValueStr(jmap.GetNode("mode"), "on"))
                {
                    jmap.Dispose();
                    return SourceType.Undefined;
                }
                jmap.Dispose();
            }

            if (new FSPowerManager().PowerState() == FSPowerManager.State.Standby && PIGUtil.IsHotelMode())
            {
                FSLogger.ErrorC("Hotel Mode. Skip to update recent info");
                // Prevents a second subscription when updates are skipped repeatedly.
                if (!updateSkipped)
                {
                    updateSkipped = true;
                    TVSSignalSubscriber.GetInstance().Subscribe(SignalType.RESUME_ATV_SIGNAL_INFO, this);
                }
                return SourceType.Undefined;
            }

            return LiveTVUtil.GetCurrentSource(subid);
        }

        /// <summary>
        /// True only for a channel item with a service id, no app and no PIG autoplay, whose
        /// program title is empty or whose end time has passed. For example, EndTime "1000" with
        /// current timestamp 1005 gives true.
        /// </summary>
        private bool NeedToUpdateProgramInfo()
        {
            if (lastPIG.HasAppInfo())
            {
                return false;
            }

            if (LiveTVUtil.IsPIGAutoPlaySupport)
            {
                return false;
            }

            if (!lastPIG.HasChannelInfo() || String.IsNullOrEmpty(lastPIG.ChannelInfo.ActionData))
            {
                return false;
            }

            ulong curTimeStamp = (ulong)LiveTVUtil.GetCurrentTimeStamp();
            // After a failed program lookup ProgramName is "", so that item is retried on every
            // check.
            if (String.IsNullOrEmpty(lastPIG.ChannelInfo.ProgramName) ||
                curTimeStamp > ulong.Parse(lastPIG.ChannelInfo.EndTime, NumberStyles.Any, CultureInfo.InvariantCulture))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills the channel info of sourceInfo. A non-zero serviceID is used directly. With 0 and
        /// a TV source, the main profile's start service is asked for, which may also change
        /// SourceType. With 0 and another source, the current service is used. If no ServiceData is
        /// found, tunerless models are marked TVPlus and nothing else changes.
        /// </summary>
        private void SetChannelInfo(ref PIGSource sourceInfo, ulong serviceID = 0)
        {
            try
            {
                ulong livetvServiceId = 0;
                if (serviceID != 0)
                {
                    livetvServiceId = serviceID;
                }
                else
                {
                    if (sourceInfo.SourceType == SourceType.TV)
                    {
                        using (IServiceNavigation serviceNavigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0))
                        {
                            Source source = Source.Undefined;
                            var ret = serviceNavigation.GetStartService(ref livetvServiceId, ref source);
                            if (ret == 0)
                            {
                                FSLogger.DebugC("livetv service id [%s1] source [%s2]", livetvServiceId.ToString(),FSLogger.GetEnumName(source));
                                sourceInfo.SourceType = LiveTVUtil.ToSourceType(source);
                            }
                            else
                            {
                                FSLogger.ErrorC("Failed to get StartService ret: %d1", (int)ret);
                            }
                        }
                    }
                }

                // An id of 0 here selects the current service; see GetCurrentServiceData.
                using (var serviceData = GetCurrentServiceData(livetvServiceId))
                {
                    if (serviceData == null)
                    {
                        FSLogger.ErrorC("Fail to get service data [%s1]", livetvServiceId.ToString());

                        // Tunerless model only supports TVPLUS
                        if(!HomeCommon.IsTunerSupport)
                        {
                            FSLogger.ErrorC("Tunerless model. Set TVPlus");
                            sourceInfo.IsTVPlus = true;
                        }
                        return;
                    }

                    var pigChannel = new PIGChannel();
                    var ret = UpdateChannelInfo(ref sourceInfo, ref pigChannel, serviceData);
                    if (ret == true)
                    {
                        sourceInfo.SetChannelInfo(pigChannel);
                    }
                }
            }
            catch (ArgumentException e)
            {
                FSLogger.ErrorC("ArgumentException: %s1", e.Message);
            }
        }

        /// <summary>
        /// Builds channelInfo from serviceData: the ATSC 3.0 flag, TVPlus modes, number, name and
        /// present program. Returns false on null data, on a non-TVPlus channel in a tunerless
        /// model (after marking IsTVPlus), or on any exception; callers then keep the old channel.
        /// </summary>
        private bool UpdateChannelInfo(ref PIGSource sourceInfo, ref PIGChannel channelInfo, ServiceData serviceData)
        {
            try
            {
                if (serviceData == null)
                {
                    FSLogger.Error("service data is null");
                    return false;
                }
                var atsc30 = serviceData.Get(ServiceDataTag.SPEC_2_0);
                // A SPEC_2_0 tag of "1" sets ATSC30; a missing tag or any other text gives false.
                channelInfo.ATSC30 = ((atsc30 != null ? atsc30.ToString() : null) == "1") ? true : false;
                ChannelType type = serviceData.GetChannelType();
                if (type == ChannelType.TVPlus)
                {
                    SetTVPlusTvMode(serviceData, ref channelInfo);
                }


                if (!HomeCommon.IsTunerSupport &&  type != ChannelType.TVPlus)
                {
                    FSLogger.ErrorC("Current channel is not tvplus. but it is Tunerless model. Set TVPlus");
                    sourceInfo.IsTVPlus = true;
                    return false;
                }

                // Number, name and program are filled in this order because UpdateTvProgram reads
                // the ActionData set by SetChannelNumber.
                SetChannelNumber(serviceData, type, ref sourceInfo, ref channelInfo);
                SetChannelName(serviceData, ref channelInfo);
                UpdateTvProgram(ref channelInfo);
            }
            catch (ArgumentException e)
            {
                FSLogger.ErrorC("ArgumentException: %s1", e.Message);
                return false;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("%s1", e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 0 selects the current service; any other id is looked up by its decimal text.
        /// </summary>
        private ServiceData GetCurrentServiceData(ulong livetvServiceId = 0)
        {
            if (livetvServiceId != 0)
            {
                return LiveTVUtil.GetServiceData(livetvServiceId.ToString());
            }
            else
            {
                return LiveTVUtil.GetCurrentServiceData();
            }
        }

        private void SetTVPlusTvMode(ServiceData serviceData, ref PIGChannel channelInfo)
        {
            AntennaMode tempTVPlusAntennaType = LiveTVUtil.GetTVPlusAntennaMode(serviceData);
            channelInfo.TVPlusAntennaMode = tempTVPlusAntennaType;

            ServiceMode tempTVPlusServiceType = LiveTVUtil.GetTVPlusServiceMode(serviceData);
            channelInfo.TVPlusServiceMode = tempTVPlusServiceType;
        }

        /// <summary>
        /// TVPlus channels use only the major number and mark the source as TVPlus; others keep
        /// major and minor and a number string formatted for the service mode. Both set ActionData
        /// to the service id text, which the rest of the class uses as the channel key.
        /// </summary>
        private void SetChannelNumber(ServiceData serviceData, ChannelType channelType, ref PIGSource sourceInfo, ref PIGChannel channelInfo)
        {
            if (channelType == ChannelType.TVPlus)
            {
                sourceInfo.IsTVPlus = true;
                channelInfo.ChannelNumber = channelInfo.ChMajor = serviceData.GetMajor().ToString();
            }
            else
            {
                ServiceMode serviceMode = TVServiceManager.GetInstance().GetServiceMode();
                channelInfo.ChMajor = serviceData.GetMajor().ToString();
                channelInfo.ChMinor = serviceData.GetMinor().ToString();
                channelInfo.ChannelNumber = ChannelInfo.GetInstance().ChannelNumberString(serviceMode, serviceData.GetChannelType(), serviceData.GetMajor(), serviceData.GetMinor());
            }
            channelInfo.ActionData = serviceData.GetServiceId().ToString();
        }

        private void SetChannelName(ServiceData serviceData, ref PIGChannel channelInfo)
        {
            //PIG AutoPlay 시에는 채널 정보 가져올 필요 없음
            if(LiveTVUtil.IsPIGAutoPlaySupport)
            {
                return;
            }

            using (var serviceDataUtility = TVServiceAPI.Instance().CreateServiceDataUtility(Profile.Main, 0))
            {
                Tizen.TV.Broadcast.TVService.Types.LanguageCode nativeLanguageCode;
                LiveTVUtil.GetLanguageCode(out nativeLanguageCode);

                string serviceName="";
                // On success the native-language name is written back into serviceData, so the
                // line below reads it; otherwise the stored name is used.
                if (serviceDataUtility.GetMultilanguageServiceName(serviceData, ref serviceName, nativeLanguageCode))
                {
                    serviceData.SetServiceName(serviceName);
                }
                else
                {
                    FSLogger.ErrorC("serviceDataUtility.GetMultilanguageServiceName return false. Use ServiceData.GetServiceName()");
                }
            }

            // Trailing NUL characters and whitespace are removed from the name.
            channelInfo.ChannelName = serviceData.GetServiceName().Trim(new char[] { '\0' }).Trim().ToString();
        }

        /// <summary>
        /// Fetches the present program for the service id in ActionData, fills title, start and end
        /// (start plus duration) and arms the timer for the time left until the end. On failure the
        /// fields are reset, with both times "0".
        /// </summary>
        private void UpdateTvProgram(ref PIGChannel channelData)
        {
            //PIG AutoPlay 시에는 채널 정보 가져올 필요 없음
            if (LiveTVUtil.IsPIGAutoPlaySupport)
            {
                return;
            }

            string serviceId = channelData.ActionData;
            if (string.IsNullOrEmpty(serviceId))
            {
                FSLogger.Info("serviceid is null or empty");
                return;
            }

            using (new CheckTime("UpdateTvProgram"))
            {
                HCProgramAPI HCProgram = new HCProgramAPI();
                ulong id = ulong.Parse(channelData.ActionData, NumberStyles.Any, CultureInfo.InvariantCulture);
                var presentProgram = HCProgram.GetPresentProgram(id);
                if (presentProgram.Item1)
                {
                    channelData.ProgramName = presentProgram.Item2.Title();
                    channelData.StartTime = presentProgram.Item2.StartTime().ToString();
                    // For example, start 1000 and duration 600 give EndTime "1600"; at current
                    // time 1300 the timer is armed for 300.
                    ulong endTimeTemp = presentProgram.Item2.StartTime() + (ulong)presentProgram.Item2.Duration();
                    channelData.EndTime = endTimeTemp.ToString();
                    channelData.Program = presentProgram.Item2;
                    ulong endTimeDuration = endTimeTemp;
                    ulong curTimeStamp = (ulong)LiveTVUtil.GetCurrentTimeStamp();
                    FSLogger.InfoC("[%s1] DisplayTime: %s2~%s3, curTime: %s4", channelData.ProgramName, channelData.StartTime, channelData.EndTime, curTimeStamp.ToString());
                    StartProgramUpdateTimer(endTimeDuration - curTimeStamp);
                }
                else
                {
                    channelData.ProgramName = "";
                    channelData.StartTime = "0";
                    channelData.EndTime = "0";
                    channelData.Program = null;
                    FSLogger.Error("GetPresentProgram fail");
                }
            }
        }

        /// <summary>
        /// Replaces any running timer with a new one for duration seconds and makes this object its
        /// handler, so OnTimer runs when it fires; errors are only logged.
        /// </summary>
        private void StartProgramUpdateTimer(ulong duration)
        {
            try
            {
                if (programUpdateTimer != null)
                {
                    programUpdateTimer.Stop();
                    programUpdateTimer = null;
                }
                FSLogger.DebugC("Start timer %s1 -> %s2", duration.ToString(), (duration*1000).ToString());
                // Seconds become milliseconds, for example 300 to 300000, then cast to uint.
                programUpdateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer((uint)(duration * 1000));
                programUpdateTimer.SetHandler(this);
                programUpdateTimer.Start();
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("fail to start program update timer: %s1", e.Message);
            }

        }

        /// <summary>
        /// Called on HOME_REFRESH; no program refresh happens until UpdateTvProgram arms a new
        /// timer.
        /// </summary>
        private void StopProgramUpdateTimer()
        {
            if (programUpdateTimer != null)
            {
                programUpdateTimer.Stop();
                programUpdateTimer = null;
            }
        }

        /// <summary>
        /// Subscribes to the signals, config keys and service-list changes that matter only while a
        /// source is the recent item; paired with UnregisterEventForSource, with isRegistered
        /// keeping each side from repeating.
        /// </summary>
        private void RegisterEventForSource()
        {
            if (isRegistered == false)
            {
                TVSSignalSubscriber.GetInstance().Subscribe(SignalType.CHANNEL_SEARCH_DONE, this);
                TVSSignalSubscriber.GetInstance().Subscribe(SignalType.RECORD_SCHEDULE_INFO, this);
                TVSSignalSubscriber.GetInstance().Subscribe(SignalType.STS_AUTO_NOTI, this);
                TVSSignalSubscriber.GetInstance().Subscribe(SignalType.MUSIC_MODE_INFO, this);
                TVSSignalSubscriber.GetInstance().Subscribe(SignalType.BLACKOUT_MODE_INFO, this);
                TVSSignalSubscriber.GetInstance().Subscribe(SignalType.SET_LIVETV_SERVICE_ID, this);
                TVSSignalSubscriber.GetInstance().Subscribe(SignalType.CHANNEL_CHANGED, this);
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.OP_ONNOW_NO_SIGNAL_LASTPIG_CLEAR, this);
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.MULTIVIEW_STATUS, this);
                TVServiceManager.GetInstance().RegisterServiceListChangedHandler(this);
                isRegistered = true;
            }
        }

        private void UnregisterEventForSource()
        {
            if (isRegistered)
            {
                TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.CHANNEL_SEARCH_DONE, this);
                TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.RECORD_SCHEDULE_INFO, this);
                TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.STS_AUTO_NOTI, this);
                TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.MUSIC_MODE_INFO, this);
                TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.BLACKOUT_MODE_INFO, this);
                TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.SET_LIVETV_SERVICE_ID, this);
                TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.CHANNEL_CHANGED, this);
                FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.OP_ONNOW_NO_SIGNAL_LASTPIG_CLEAR, this);
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.MULTIVIEW_STATUS, this);
                TVServiceManager.GetInstance().UnregisterServiceListChangedHandler(this);
                isRegistered = false;
            }
        }

        /// <summary>
        /// Reads the main profile's current resolution and sets IsPC144 for the listed PC modes,
        /// false for any other. If the query throws, IsPC144 is left unchanged.
        /// </summary>
        private void CheckResolution(ref PIGSource sourceInfo)
        {
            try
            {
                Resolution resolution = default(Resolution);
                using (new CheckTime("GetResolution"))
                {
                    using (IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(Profile.Main, 0))
                    {
                        ResolutionInformation resolutionInfo = new ResolutionInformation();
                        var ret = avControl.GetResolution(ref resolution, resolutionInfo);
                        FSLogger.ErrorC("resolution: %s1, ret: %d1", ret, FSLogger.GetEnumName(resolution));
                    }
                }
                switch (resolution)
                {
                    case Resolution.PC_144_98H_60P_S://327789
                    case Resolution.PC_144_98H_60P_V:
                    case Resolution.PC_144_112H_75P_S:
                    case Resolution.PC_144_112H_75P_V:
                    case Resolution.PC_144_126H_85P_S:
                    case Resolution.PC_144_126H_85P_V:
                    case Resolution.PC_144_158H_120P_A:
                    case Resolution.PC_120_75H_60P_V://327801
                        sourceInfo.IsPC144 = true;
                        break;
                    default:
                        sourceInfo.IsPC144 = false;
                        break;
                }
                
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception: %s1", e.Message);
            }
        }

        /// <summary>
        /// Passed to listeners: RecentInfoUpdated after a source or channel rebuild,
        /// ProgramInfoChanged after a program or channel-detail refresh, RecentInfoUpdatedByTVPlus
        /// after a TVPlus item is cleared.
        /// </summary>
        public enum RecentPIGChangedEvent
        {
            RecentInfoUpdated,
            ProgramInfoChanged,
            RecentInfoUpdatedByTVPlus,
        };
    }
}
