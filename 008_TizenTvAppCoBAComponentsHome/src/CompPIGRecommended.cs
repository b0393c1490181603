/*
 * Runs a home-screen live TV tile that previews a recommended broadcast channel or external
 * source, and hides the tile when its channel is missing or is the one already being watched. Run
 * fills the tile data, refreshes the view and then registers listeners on a background task. Each
 * listener (service list, source list, recent source, current channel, manual lock, PIP mode
 * config) re-checks data or visibility, mostly off the main thread, and asks for a high-priority
 * view update. UpdateVisible merges a channel-existence check with a current-channel comparison,
 * and it caches the result in invalidChannel for later checks that skip validation.
 * UnregisterEvent removes what RegisterEvent added.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

using Tizen.TV.Service.SourceList;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

using static Tizen.TV.Service.CoBA.Core.KPIManager;
using static Tizen.TV.Service.CoBA.Core.Vdb;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompPIGRecommended : CompPIGBase, IChangeValue, IServiceListChangedListener, IConfigIntListener
    {
        public const string CLASS_ID = "s/livetv.recommended_pig";
        /// <summary>
        /// These delegate fields keep the exact instances passed to the managers, so
        /// UnregisterEvent can hand back the same delegate. They are set to null after removal.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private CurrentChannelChanged delegateCurrentChannelChanged = null;
        private ChannelLockUpdate delegateManualLockUpdate = null;
        /// <summary>
        /// Only UpdateVisible writes this, and only when validation is requested. OnChange and the
        /// UpdateVisible(false, ...) calls read the cached value, so a missing channel stays hidden
        /// without another existence lookup.
        /// </summary>
        private bool invalidChannel = false;

        public CompPIGRecommended(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId) :
            base(parent, CLASS_ID, instanceId)
        {

            FSLogger.DebugC("CompPIGRecommended: %s1", instanceId);
            // tileData must exist before the element is built, because the element receives the
            // same instance.
            tileData = new RecommendedPIGData();
            Elements = new Element[1] { new RecommendedPIGElement(this, tileData) };
            CurrentElement = Elements[0];
        }

        public static Tizen.TV.Service.CoBA.Core.Component Alloc(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
        {
            return new CompPIGRecommended(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            // Steps run in order on a worker task: data first, then the view, then event
            // registration, so that handlers only fire against populated tile data. Exceptions are
            // logged and swallowed.
            FSParallelThread.Task(o =>
            {
                try
                {
                    UpdateTileData();
                    UpdateViewWithMainThread(FSEventManager.Priority.High);
                    RegisterEvent();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return null;
            }, null,false);
        }

        public override bool IsProgressBarTimeOut(ulong utcTime)
        {
            return tileData.IsTimeout(utcTime);
        }

        /// <summary>
        /// Only a TV_PIP_MODE change to 0 is handled, and it runs on the caller's thread. If the
        /// cached current channel equals the tile's ActionData, the tile is hidden. Otherwise it is
        /// re-shown only if the channel was not found invalid and the tile is currently hidden.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            if (key == FSConfigAdapter.IntKey.TV_PIP_MODE)
            {
                if (changedValue == 0)
                {
                    string currentChannel = Singleton<CurrentChannelChecker>.GetInstance().GetCachedCurrentChannel();
                    if (currentChannel == tileData.ActionData)
                    {
                        FSLogger.ErrorC("Update Visible false. %s1", tileData.ProgramName);
                        Visible = false;
                        UpdateViewWithMainThread(FSEventManager.Priority.High);
                    }
                    else if (!invalidChannel && !Visible)
                    {
                        FSLogger.ErrorC("Update Visible true. %s1", tileData.ProgramName);
                        Visible = true;
                        UpdateViewWithMainThread(FSEventManager.Priority.High);
                    }
                }
            }
        }

        private void UpdateChannelLock()
        {
            // UpdateManualLock reports whether the lock state changed, and the view is refreshed
            // only in that case.
            if (tileData.UpdateManualLock())
            {
                FSLogger.InfoC("Channel Lock Changed. %s1", tileData.ChannelName);
                UpdateViewWithMainThread(FSEventManager.Priority.High);
            }
        }

        public void OnServiceListChanged(ServiceListChangedEventArgs args)
        {
            // 추천hdr 경우(OTA, UserPreferenceChanged, TTA를 통해서 서비스 리스트가 변경될 경우 이벤트 발생)
            if (tileData.SourceType != SourceType.TV)
            {
                return;
            }

            // The task refreshes the channel info, then re-checks visibility with full validation.
            // The |= compound assignment evaluates UpdateVisible even when the first call returned
            // true. If tileData is not a RecommendedPIGData, the cast yields null and the first
            // result is false.
            FSParallelThread.Task(o =>
            {
                bool update = (tileData as RecommendedPIGData)?.UpdateChannelInfo() ?? false;

                update |= UpdateVisible();

                if (update)
                {
                    UpdateViewWithMainThread(FSEventManager.Priority.High);
                }
                return null;
            }, null,false);
        }

        public void OnChangeValue(string key, object value)
        {
            // Only the "RecentSourceInfo" key on TV tiles triggers a visibility recheck, and that
            // recheck skips channel validation.
            if (key == "RecentSourceInfo")
            {
                if (tileData.SourceType == SourceType.TV)
                {
                    // 최근본채널은 IP활성화 이벤트로 갱신
                    CheckVisibleAndUpdateView();
                }
            }
        }

        /// <summary>
        /// Both overloads are intentionally empty; only the string-key overload with an object
        /// value reacts.
        /// </summary>
        public void OnChangeValue(StringKey key, string value) { }
        public void OnChangeValue(IntegerKey key, int value) { }

        public void UpdateRatingLock()
        {
            FSParallelThread.Task(o =>
            {
                // The view is refreshed only when the rating lock state changed. A tile data of
                // another type counts as unchanged.
                if ((tileData as RecommendedPIGData)?.UpdateRatingLock() ?? false)
                {
                    FSLogger.DebugC($"[%s1] update ui", tileData.ProgramName + "/" + tileData.ChannelName);
                    UpdateViewWithMainThread(FSEventManager.Priority.High);
                }
                return null;
            }, null, false);
        }

        public void UpdateIPControlType(string ipControlType)
        {
            // tvplus타일은 pig-tvplus에서 처리
            if (tileData.IsTVPlus)
            {
                return;
            }
            // The data reload only happens when CheckIPControlType accepts the value. Once
            // accepted, the view is refreshed even if UpdateTileData returns false.
            if (!CheckIPControlType(ipControlType))
            {
                return;
            }

            FSParallelThread.Task(o =>
            {
                FSLogger.DebugC($"[%s1] update", tileData.ProgramName + "/" + tileData.ChannelName);
                UpdateTileData();
                UpdateViewWithMainThread(FSEventManager.Priority.High);
                return null;
            }, null, false);
        }

        public void OnCurrentChannelChanged(string curServiceID)
        {
            // 추천hdr 경우(방송 진행중일때 OTA, TTA를 통해 채널변경 이벤트 발생)
            if (tileData.SourceType != SourceType.TV)
            {
                return;
            }
            // home 진입, home에서 채널전환 시 밑의 CheckVisibleAndUpdateView호출하지 않음
            if (LiveTVUtil.IsHomeShowState())
            {
                return;
            }
            FSLogger.DebugC("Check tile visibility. curServiceID: %s1", curServiceID);
            // The incoming service ID is passed on so that UpdateVisible compares against it
            // directly instead of the cached current channel.
            CheckVisibleAndUpdateView(curServiceID);
        }

        public bool UpdateTileData()
        {
            // The preview data is reloaded for this instance, then visibility is checked with
            // validation. The result is true if either step changed something.
            bool update = (tileData as RecommendedPIGData)?.UpdateByPreviewData(InstanceID) ?? false;
            update |= UpdateVisible();

            return update;
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            //이벤트
            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);
            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent);
            // Vdb
            Singleton<Vdb>.GetInstance().RegisterListener("RecentSourceInfo", this);
            delegateCurrentChannelChanged = OnCurrentChannelChanged;
            Singleton<CurrentChannelChecker>.GetInstance().RegisterEventHandler(delegateCurrentChannelChanged);
            delegateManualLockUpdate = UpdateChannelLock;
            Singleton<LockUpdater>.GetInstance().RegisterLockUpdateCallback(delegateManualLockUpdate);

            // Registering for TV_PIP_MODE is what routes config changes to OnChange.
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.TV_PIP_MODE, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
            Singleton<Vdb>.GetInstance().UnregisterListener("RecentSourceInfo", this);
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;
            Singleton<CurrentChannelChecker>.GetInstance().UnregisterEventHandler(delegateCurrentChannelChanged);
            delegateCurrentChannelChanged = null;
            Singleton<LockUpdater>.GetInstance().UnregisterLockUpdateCallback(delegateManualLockUpdate);
            delegateManualLockUpdate = null;
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.TV_PIP_MODE, this);
        }

        protected override void SetTVPlusCaller(bool autoTune)
        {
            // tvplus 채널, ugs가 아닌경우
            if (tileData.IsTVPlus && !LiveTVUtil.IsUGSupported())
            {
                // 타일이 최근본채널인지
                if (Parent?.Parent?.ID?.Contains("d/recent.row") == true)
                {
                    // For example, a tile in "d/recent.row" opened with autoTune true records
                    // RecentAutoTune. With autoTune false it records RecentClick.
                    LiveTVKPI.SetTVPlusCallerValue(autoTune ? LiveTVKPI.TVPlusCallerType.RecentAutoTune : LiveTVKPI.TVPlusCallerType.RecentClick);
                }
                // 타일이 s/livetv.row인지
                else if (Parent?.Parent?.ID?.Contains("s/livetv.row") == true)
                {
                    LiveTVKPI.SetTVPlusCallerValue(autoTune ? LiveTVKPI.TVPlusCallerType.OnNowAutoTune : LiveTVKPI.TVPlusCallerType.OnNowClick);
                }
            }
        }

        private bool CheckIPControlType(string ipControl)
        {
            // The method returns true when the tile's action type is one of the two listed for the
            // given value. For example, "MBR" with a LivetvRequest tile returns true, and "MBR"
            // with an MbrRequest tile returns false. Any other string returns false.
            switch (ipControl)
            {
                case "RF":
                    return tileData.ActionType == ActionType.MbrRequest || tileData.ActionType == ActionType.HttpRequest;
                case "MBR":
                    return tileData.ActionType == ActionType.LivetvRequest || tileData.ActionType == ActionType.HttpRequest;
                case "IP":
                    return tileData.ActionType == ActionType.MbrRequest || tileData.ActionType == ActionType.LivetvRequest;
            }
            return false;
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // TV tiles are skipped here because service-list and current-channel events cover
            // them.
            if (tileData.SourceType == SourceType.TV)
            {
                return;
            }
            string sourceID = LiveTVUtil.GetSourceIDForSourceManager(tileData.SourceType, (int)tileData.MbrIndex);
            // A refresh happens when this tile's source ID appears among the changed MBR keys or
            // the modified list. Any source-list change also refreshes a tile whose MbrIndex is
            // Invalid, so it can pick up a new index.
            if (e.mbrChangedList.Any(item => item.Key == sourceID) || e.modifiedList.Contains(sourceID) || tileData.MbrIndex == SourceMbrActivityIndex.Invalid)
            {
                FSParallelThread.Task(o =>
                {
                    if (UpdateTileData())
                    {
                        FSLogger.DebugC($" SourceInfo is Updated! %s1", ID);
                        UpdateViewWithMainThread(FSEventManager.Priority.High);
                    }

                    return null;
                }, null,false);
            }
        }

        private bool UpdateVisible(bool checkChannelValidation = true, string curServiceID = null)
        {
            // The method starts from the current Visible, so with validation off and no TV rule
            // applying, the result is "unchanged".
            bool updatedVisible = Visible;
            if (checkChannelValidation)
            {
                invalidChannel = !IsChannelExist();
                updatedVisible = !invalidChannel;
            }

            // 추천hdr 경우 현재 채널과 타일의 채널이 겹치면 숨김 처리단 홈 진입 후엔 숨기지 않음.
            if (!invalidChannel && tileData.SourceType == SourceType.TV)
            {
                if (LiveTVUtil.IsHomeShowState())
                {
                    //History허용 구간이면 반드시 API로 판단 해야함.
                    updatedVisible = !LiveTVUtil.IsRecentChannel(tileData.SourceType, tileData.ActionData);
                }
                else
                {
                    //Event에서 OnCurrentChannelChanged이 호출 됐기 때문에 GetCachedCurrentChannel로 판단
                    if (string.IsNullOrEmpty(curServiceID))
                    {
                        // This falls back to the cached current channel when the caller supplied
                        // no ID.
                        curServiceID = Singleton<CurrentChannelChecker>.GetInstance().GetCachedCurrentChannel();
                    }

                    // For example, with ActionData "A" and a current channel of "A", the tile
                    // becomes hidden. With a current channel of "B", it becomes visible.
                    updatedVisible = (curServiceID == tileData.ActionData) ? false : true;
                }
            }

            // The method returns true only on an actual change, so callers can skip redundant view
            // updates.
            if (Visible != updatedVisible)
            {
                FSLogger.InfoC("[%s1] Update Visible %s2 -> %s3", tileData.ProgramName + "(" + tileData.ChannelName + ")", (Visible ? "T" : "F"), (updatedVisible ? "T" : "F"));
                Visible = updatedVisible;
                return true;
            }
            return false;
        }

        private bool IsChannelExist()
        {
            switch (tileData.SourceType)
            {
                case SourceType.TV:
                    {
                        // Until this marker file exists, TV channels are treated as existing, so
                        // tiles are not hidden before the TV service can answer lookups.
                        if (!File.Exists("/run/tvs_ready"))
                        {
                            FSLogger.DebugC("tv-service not ready");
                            return true;
                        }
                        if (string.IsNullOrEmpty(tileData.ActionData))
                        {
                            FSLogger.ErrorC("%s1 action data is null or empty", ID);
                            return false;
                        }
                        TVServiceManager tvServiceManager = Singleton<TVServiceManager>.GetInstance();
                        // The channel is looked up first in the current TV mode's services. Only
                        // TV Plus tiles fall back to FindService.
                        if (tvServiceManager.GetServiceData(tileData.ActionData) != null)
                        {
                            FSLogger.DebugC("[ID:%s1 | ServiceID:%s2] is exist in current tvmode", ID, tileData.ActionData);
                            return true;
                        }
                        if (tileData.IsTVPlus)
                        {
                            // The using block disposes the returned ServiceData once the null
                            // check is done.
                            using (Tizen.TV.Broadcast.TVService.Types.ServiceData serviceData = tvServiceManager.FindService(tileData.ActionData, false))
                            {
                                if (serviceData != null)
                                {
                                    FSLogger.DebugC("[ID:%s1 | ServiceID:%s2] is exist in full scanned service list", ID, tileData.ActionData);
                                    return true;
                                }
                            }
                        }
                        FSLogger.DebugC("[ID:%s1 | ServiceID:%s2] is not exist", ID, tileData.ActionData);
                        return false;
                    }
                // An Undefined source type is always treated as missing, which hides the tile when
                // validation runs.
                case SourceType.Undefined:
                    return false;
                default:
                    {
                        // External sources need a valid MbrIndex to build the source ID. Without
                        // one, the source counts as missing.
                        if (tileData.MbrIndex == SourceMbrActivityIndex.Invalid)
                        {
                            FSLogger.ErrorC("MbrIndex is invalide. %s1", ID);
                            return false;
                        }
                        string sourceId = LiveTVUtil.GetSourceIDForSourceManager(tileData.SourceType, (int)tileData.MbrIndex);
                        SourceInfo sourceInfo;
                        // The source counts as existing exactly when SourceManager returns
                        // non-null info for the ID.
                        SourceManager.GetInstance().GetSourceInfo(sourceId, out sourceInfo);
                        if (sourceInfo == null)
                        {
                            FSLogger.ErrorC("%s1 no source info. %s2", sourceId, ID);
                            return false;
                        }
                        FSLogger.DebugC("%s1 is valid. %s2", sourceId, ID);
                        return true;
                    }
            }
        }
        private void CheckVisibleAndUpdateView(string serviceID = null)
        {
            FSParallelThread.Task(o =>
            {
                // Validation is skipped, so the cached invalidChannel from the last full check
                // decides whether TV rules apply.
                if (UpdateVisible(false, serviceID))
                {
                    UpdateViewWithMainThread(FSEventManager.Priority.High);
                }
                return null;
            }, null, false);
        }

        protected override void SendSelectKPI(PIGInfo info)
        {
            // The click KPI is sent on a worker task. Failures are logged rather than propagated
            // to the selection path.
            FSParallelThread.Task(o =>
            {
                try
                {
                    Singleton<ContentKPIManager>.GetInstance().SendClickContent(this, info);
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
                return null;
            }, null, false);
        }

        protected override void MakePIGInfoForKPI(ref PIGInfo info)
        {
            // Title, channel and action fields are filled into the same PIGInfo passed by
            // reference.
            SetTitle(ref info);
            SetChannelInfo(ref info);
            SetActionInfo(ref info);
        }
    }
}
