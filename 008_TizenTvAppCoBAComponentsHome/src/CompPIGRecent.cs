/*
 * Shows the most recently watched channel, source or app as a preview tile on the home screen and
 * keeps it current. Run registers for service-list, source-list, recording, last-watched and
 * home-window config events, then queues a first refresh. Each refresh reads LastWatchedPIG's
 * recent info into the shared tileData, usually on a background task, and redraws through
 * UpdateViewWithMainThread only when something changed. Handlers skip work while home is hidden,
 * and UnregisterEvent releases the same delegate instances that RegisterEvent stored.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.SourceList;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Tizen.TV.Broadcast.Pvr.Types;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompPIGRecent : CompPIGBase, IServiceListChangedListener, IConfigStrListener, IConfigIntListener
    {
        /// <summary>
        /// Hides the base CLASS_ID with new and is passed to the base constructor as this
        /// component's class id.
        /// </summary>
        public new const string CLASS_ID = "s/livetv.recent_pig";

        /// <summary>
        /// The three delegate fields keep the exact instances handed to each manager, so
        /// UnregisterEvent can remove those same instances and then null the fields.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private PvrManager.PvrRecordingEvent delegatePvrRecordingEvent = null;
        private LastWatchedPIG.LastWatchedPIGEvent delegateLastWatchedEvent = null;

        /// <summary>
        /// Set to true only by the HOME branch of the HOMEMODE handler and to false by OTHERWINDOW;
        /// the HOMEWINDOW handler reads it to skip a second refresh.
        /// </summary>
        private bool lastHomeShowState = false;

        public CompPIGRecent(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("CompPIGRecent: %s1", s1: instanceId);

            // tileData is filled synchronously before it is handed to the first element, so that
            // element starts with the current recent info.
            tileData = new RecentPIGData();
            UpdateTileData();
            // The first element shares tileData, while the second gets its own empty RecentPIGData
            // and the extra true argument.
            Elements = new Element[] {
                new RecentPIGElement(this, tileData),
                new RecentPIGElement(this, new RecentPIGData(), true)
            };
            CurrentElement = Elements[0];
        }

        public new static Component Alloc(Component parent, string instanceId)
        {
            return new CompPIGRecent(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            FSLogger.DebugC("CompPIGRecent: %s1", s1: ID);

            base.Run(syncCount);
            // Events are registered before the first cached refresh is queued.
            RegisterEvent();
            UpdateRecent(true);
        }

        protected override void OnSelected()
        {
            SetTVPlusCaller(false);
        }

        #region IConfigChangedListener interfaces
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.DebugC("key %s1, changedValue %d1", s1: FSLogger.GetEnumName(key), d1: changedValue);

            if (key == FSConfigAdapter.IntKey.HOMEMODE)
            {
                // HOME with MediaCategoryShow forces a full reread (cache dropped), and
                // OtherCategoryShow uses the cache. Any other home status records the flag but
                // queues no update.
                if (changedValue == (int)FSConfigAdapter.HomeMode.HOME)
                {
                    lastHomeShowState = true;
                    var homeState = LiveTVUtil.GetCurrentHomeShowStatus();
                    if (homeState == LiveTVUtil.FirstScreenShowStatus.MediaCategoryShow)
                    {
                        UpdateRecent(false);
                    }
                    else if (homeState == LiveTVUtil.FirstScreenShowStatus.OtherCategoryShow)
                    {
                        UpdateRecent(true);
                    }
                }
                else if (changedValue == (int)FSConfigAdapter.HomeMode.OTHERWINDOW)
                {
                    lastHomeShowState = false;
                    // Leaving for another window empties the tile and redraws at High rather than
                    // the default Mid priority.
                    ClearTileData(FSEventManager.Priority.High);
                }
            }
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.DebugC("key %s1, changedValue %s2", s1: FSLogger.GetEnumName(key), s2: changedValue);

            if (key == FSConfigAdapter.StrKey.HOMEWINDOW)
            {
                if (changedValue == "full")
                {
                    // check screen hide state
                    if (LiveTVUtil.IsHomeShowState() == false || lastHomeShowState)
                    {
                        return;
                    }
                    else
                    {
                        var homeState = LiveTVUtil.GetCurrentHomeShowStatus();
                        // Same choice as the HOMEMODE handler: MediaCategoryShow passes false (no
                        // cache), and every other status passes true.
                        UpdateRecent(homeState == LiveTVUtil.FirstScreenShowStatus.MediaCategoryShow ? false : true);
                    }
                }
            }
        }
        #endregion

        #region IServiceListChangedListener
        public void OnServiceListChanged(ServiceListChangedEventArgs args)
        {
            if (LiveTVUtil.IsHomeHideState())
            {
                return;
            }
            else
            {
                // Rereads without updating the channel (the default false) and redraws only if
                // UpdateTileData reports a change.
                FSParallelThread.Task((o) => {
                    if (UpdateTileData())
                    {
                        UpdateViewWithMainThread();
                    }
                    return null;
                }, null, false, 5000);
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);

            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);

            delegatePvrRecordingEvent = new PvrManager.PvrRecordingEvent(OnPvrRecordingEvent);
            Singleton<PvrManager>.GetInstance().RegisterRecordingEvent(delegatePvrRecordingEvent);
 
            delegateLastWatchedEvent = new LastWatchedPIG.LastWatchedPIGEvent(OnLastWatchedPIGChangedEvent);
            Singleton<LastWatchedPIG>.GetInstance().RegisterChangedCallback(delegateLastWatchedEvent);

            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.HOMEWINDOW, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.HOMEMODE, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            Singleton<PvrManager>.GetInstance().UnregisterRecordingEvent(delegatePvrRecordingEvent);
            delegatePvrRecordingEvent = null;

            Singleton<LastWatchedPIG>.GetInstance().UnregisterChangedCallback(delegateLastWatchedEvent);
            delegateLastWatchedEvent = null;

            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.HOMEWINDOW, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.HOMEMODE, this);
        }

        protected override void SetTVPlusCaller(bool autoTune)
        {
            // Records a caller value only for TV Plus tiles; OnSelected passes false, which yields
            // RecentClick.
            if (tileData.IsTVPlus)
            {
                LiveTVKPI.SetTVPlusCallerValue(autoTune ? LiveTVKPI.TVPlusCallerType.RecentAutoTune : LiveTVKPI.TVPlusCallerType.RecentClick);
            }
        }

        private void UpdateRecent(bool useCache)
        {
            // Without the cache, LastWatchedPIG is cleared and its current app data refreshed
            // synchronously, before the background read starts.
            if (!useCache)
            {
                Singleton<LastWatchedPIG>.GetInstance().ClearLastPIG();
                Singleton<LastWatchedPIG>.GetInstance().UpdateCurrentAppData();
            }

            FSParallelThread.Task((o) =>
            {
                // useCache is also passed as UpdateTileData's updateChannel argument. Because ||
                // short-circuits, UpdateManualLock runs only when the recent info itself did not
                // change.
                if (UpdateTileData(useCache) || tileData.UpdateManualLock())
                {
                    UpdateViewWithMainThread();
                }
                return null;
            }, null, false, 5000);
        }

        /// <summary>
        /// Clearing happens only when tileData is a RecentPIGData, but the redraw is queued in
        /// every case.
        /// </summary>
        private void ClearTileData(FSEventManager.Priority priority = FSEventManager.Priority.Mid)
        {
            (tileData as RecentPIGData)?.Clear();
            UpdateViewWithMainThread(priority);
        }

        private bool UpdateTileData(bool updateChannel = false)
        {
            bool bRet = false;

            using (new CheckTime("UpdateTileData", "UpdateTileData"))
            {
                // Yields false when tileData is not a RecentPIGData, because the null-conditional
                // result falls back through ?? false. The CheckTime scope wraps only this read.
                bRet = (tileData as RecentPIGData)?.UpdateByRecentInfo(Singleton<LastWatchedPIG>.GetInstance().GetRecentInfo(updateChannel)) ?? false;
            }

            // The recent source is written to VDB only when the data actually changed and the tile
            // shows a Source.
            if (bRet && tileData.GetPIGDataType() == PIGDataType.Source)
            {
                SetRecentSourceInfoToVDB();
            }

            FSLogger.InfoC("updated: %s1", s1: bRet ? "T" : "F");
            return bRet;
        }

        private void OnPvrRecordingEvent(PvrResultThirdPart result)
        {
            // Recording events matter only when the tile shows the TV source.
            if (tileData.SourceType != SourceType.TV)
            {
                return;
            }

            FSParallelThread.Task((o) =>
            {
                // When the check passes for the tile's ActionData, the tile is left as is.
                // Otherwise the last PIG is cleared and the tile is reread and redrawn, regardless
                // of UpdateTileData's result.
                if (LiveTVUtil.IsChChangeAvailableOnRecording(tileData.ActionData))
                {
                    return null;
                }

                FSLogger.DebugC("%s1 Update current channel info", s1: ID);
                Singleton<LastWatchedPIG>.GetInstance().ClearLastPIG();
                UpdateTileData();
                UpdateViewWithMainThread();
                return null;
            }, null, false, 5000);
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            switch (tileData.GetPIGDataType())
            {
                case PIGDataType.App:
                    // App tiles are matched against the removed list as "USB/" plus UniqueKey; an
                    // empty key ends the handler.
                    if (string.IsNullOrEmpty(tileData.UniqueKey)) return;

                    string sourceID = "USB/" + tileData.UniqueKey;
                    FSLogger.Error(sourceID);
                    if (e.removedList.Contains(sourceID))
                    {
                        FSParallelThread.Task((o) =>
                        {
                            FSLogger.InfoC("[%s1] removed", s1: sourceID);
                            Singleton<LastWatchedPIG>.GetInstance().ClearLastPIG();
                            UpdateTileData();
                            UpdateViewWithMainThread();
                            return null;
                        }, null, false, 5000);
                    }
                    break;

                case PIGDataType.Source:
                    // TV-source tiles are left to the recording and service-list handlers.
                    if (tileData.SourceType == SourceType.TV) return;

                    FSParallelThread.Task((o) =>
                    {
                        // The target id is built from SourceType and MbrIndex inside the task. Any
                        // hit in the added, modified or removed lists, or as an mbrChanged key,
                        // clears the last PIG and redraws at Mid priority.
                        var targetID = LiveTVUtil.GetSourceIDForSourceManager(tileData.SourceType, (int)tileData.MbrIndex);
                        if (e.addedList.Contains(targetID) || e.modifiedList.Contains(targetID) || e.removedList.Contains(targetID) || e.mbrChangedList.ContainsKey(targetID))
                        {
                            FSLogger.DebugC("[%s1] modified", s1: ID);
                            Singleton<LastWatchedPIG>.GetInstance().ClearLastPIG();
                            UpdateTileData();
                            UpdateViewWithMainThread(FSEventManager.Priority.Mid);
                        }
                        return null;
                    }, null, false, 5000);
                    break;
            }
        }

        private void SetRecentSourceInfoToVDB()
        {
            // Writes only while the component is visible, so an update to a hidden tile does not
            // reach VDB.
            if (Visible)
            {
                var vdbRecentSource = Singleton<Vdb>.GetInstance().DataCustomKey("RecentSourceInfo") as Dictionary<string, string>;
                if (vdbRecentSource != null)
                {
                    // A missing key leaves the out value null, which never equals a SourceType
                    // string, so the entry is rewritten.
                    vdbRecentSource.TryGetValue("SourceType", out string savedSourceType);
                    vdbRecentSource.TryGetValue("ActionData", out string savedActionData);
                    // For example, a stored SourceType equal to the tile's with the same
                    // ActionData skips the write, while a different ActionData replaces the whole
                    // dictionary.
                    if (savedSourceType == tileData.SourceType.ToString() &&
                        savedActionData == tileData.ActionData)
                    {
                        return;     //data updated is same as VDB
                    }
                }
                var data = new Dictionary<string, string>();
                data.Add("SourceType", tileData.SourceType.ToString());
                data.Add("ActionData", tileData.ActionData);
                FSLogger.InfoC("[%s1] %s2, %s3", s1: ID, s2: FSLogger.GetEnumName(tileData.SourceType), s3: tileData.ActionData);
                Singleton<Vdb>.GetInstance().SetCustomKey("RecentSourceInfo", data);
            }
        }

        private void OnLastWatchedPIGChangedEvent(LastWatchedPIG.RecentPIGChangedEvent type)
        {
            FSLogger.InfoC("type: %s1", s1: FSLogger.GetEnumName(type));
            // While home is hidden, every event type is only logged, and the tile is refreshed
            // later by the config handlers.
            if (LiveTVUtil.IsHomeHideState())
            {
                FSLogger.InfoC("Home is in hide state. no need to update");
            }
            else
            {
                switch (type)
                {
                    // Program info changes are applied synchronously on the caller's thread,
                    // unlike the two recent-info events that follow.
                    case LastWatchedPIG.RecentPIGChangedEvent.ProgramInfoChanged:
                        UpdateTileData();
                        UpdateViewWithMainThread();
                        break;

                    case LastWatchedPIG.RecentPIGChangedEvent.RecentInfoUpdated:
                    case LastWatchedPIG.RecentPIGChangedEvent.RecentInfoUpdatedByTVPlus:
                        // Both recent-info events get the same background reread; any other event
                        // type is ignored.
                        FSParallelThread.Task((o) =>
                        {
                            UpdateTileData();
                            UpdateViewWithMainThread();
                            return null;
                        }, null, false, 5000);
                        break;
                }
            }
        }
        #endregion

        #region SendKPI
        protected override void SendSelectKPI(KPIManager.PIGInfo info)
        {
            FSParallelThread.Task((o) => {
                // Both sends share one try block, so an exception from SendClickContent also skips
                // SendSelectPIG. It is logged rather than rethrown from the task.
                try
                {
                    Singleton<ContentKPIManager>.GetInstance().SendClickContent(this, info);
                    KPIManager.SendSelectPIG(info);
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
                return null;
            }, null, false, 5000);
        }

        protected override void MakePIGInfoForKPI(ref KPIManager.PIGInfo info)
        {
            // Fills info by reference with the recent type, source, title, channel and action
            // fields, in that order.
            SetRecentType(ref info);
            SetSourceInfo(ref info);
            SetTitle(ref info);
            SetChannelInfo(ref info);
            SetActionInfo(ref info);
        }
        #endregion
    }
}
