/*
 * An abstract home-screen tile component that keeps one PIGData tile and turns user actions on it
 * into tuning and KPI reports. A click tags the element's user data as "click". If the tile is
 * rating- or manual-locked, it is tuned through SelectContent. Auto-tune reaches the component as
 * an OnNowKPI "SelectKPI" event and is replayed as a selection on the event thread. Toggling
 * parental or channel lock in the config queues a redraw that is dropped once isValid has been
 * cleared by OnExit. Subclasses supply MakePIGInfoForKPI and SendSelectKPI, filling a PIGInfo with
 * the protected Set* helpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;
using static Tizen.TV.Service.CoBA.Common.FSEventManager;
using static Tizen.TV.Service.CoBA.Common.FSLogger;
using static Tizen.TV.Service.CoBA.Core.KPIManager;


namespace Tizen.Tv.App.CoBA.Components.Home
{
    public abstract class CompPIGBase : Component, IConfigBoolListener
    {
        /// <summary>
        /// Read without a null check by selection, focus, lock-change and KPI code, so it must be
        /// assigned before any of those run.
        /// </summary>
        public PIGData tileData;

        /// <summary>
        /// True only between Run and OnExit. Queued view updates test it when they execute, so a
        /// callback that arrives after exit does nothing.
        /// </summary>
        private bool isValid = false;
        /// <summary>
        /// Holds the handler instance passed to OnNowKPI so the registration has a live delegate.
        /// UnregisterEvent clears it.
        /// </summary>
        private OnNowKPIEventReceived delegateOnNowKPIEventReceived = null;
        /// <summary>
        /// Written to the "SelectType" user data and compared with the "clickType" value of
        /// incoming KPI events.
        /// </summary>
        private readonly string SELECT_TYPE_CLICK = "click";
        private readonly string SELECT_TYPE_AUTOTUNE = "autotune";

        public CompPIGBase(Component parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
        }

        public override void Run(int syncCount = 0)
        {
            // Set before base.Run, so an update queued during base startup will see the component
            // as valid.
            isValid = true;

            base.Run(syncCount);
        }

        public override void OnExit()
        {
            DebugC(ID);

            base.OnExit();

            // The flag is cleared after base.OnExit, and the handlers are removed last.
            isValid = false;
            UnregisterEvent();
        }

        public override void OnSelected(Element element)
        {
            InfoC("%s1 Selected", ID);

            var dict = new Dictionary<string, string>()
            {
                { "SelectType", SELECT_TYPE_CLICK }
            };
            // The click tag is stored before base.OnSelected runs; the parameterless overload then
            // decides whether to tune.
            SetUserData(dict);

            base.OnSelected(element);

            OnSelected();
        }

        protected abstract void SendSelectKPI(PIGInfo info);
        
        protected abstract void MakePIGInfoForKPI(ref PIGInfo info);

        /// <summary>
        /// Only locked tiles are tuned here, and the caller flag and recent-channel candidate are
        /// recorded only when SelectContent returns true. Unlocked tiles just report a
        /// non-auto-tune caller.
        /// </summary>
        protected virtual void OnSelected()
        {
            if (tileData.IsRatingLocked() || tileData.IsManualLocked())
            {
                ErrorC("Launch fullscreen for lock contents (%s1)", tileData.ProgramName);

                if (SelectContent() == true)
                {
                    SetTVPlusCaller(false);
                    SetCandidateRecentChannel();
                }
            }
            else
            {
                SetTVPlusCaller(false);
            }
        }

        protected virtual void SetCandidateRecentChannel()
        {
            // Only TV-source tiles record a candidate channel, using ActionData as its identifier.
            if (tileData.SourceType == SourceType.TV)
            {
                Singleton<CurrentChannelChecker>.GetInstance().SetCandidateCurrentChannel(tileData.ActionData);
            }
        }

        /// <summary>
        /// Reached from a "SelectKPI" event whose clickType is "autotune". The queued callback tags
        /// user data and runs the EntityObserver pre- and post-condition checks for
        /// OnElementSelected on CurrentElement, mimicking a selection. The two calls after it run
        /// immediately, without waiting for that callback.
        /// </summary>
        protected virtual void OnAutoTuned()
        {
            DebugC("%s1 AutoTuned", ID);

            FSEventManager.Send(o =>
            {
                var dict = new Dictionary<string, string>()
                {
                    { "SelectType", SELECT_TYPE_AUTOTUNE }
                };
                SetUserData(dict);

                DebugC("Set UserData. %s1", this.ID);

                Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnElementSelected, CurrentElement);
                Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnElementSelected, CurrentElement);
            }, new FSEventManager.Object(null));

            SetTVPlusCaller(true);
            SetCandidateRecentChannel();
        }

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnFocused(Element element)
        {
            DebugC("%s1 Focused", ID);

            base.OnFocused(element);

            Singleton<ContentKPIManager>.GetInstance().SetContent(this, tileData.ProgramName);
        }

        /// <summary>
        /// A parental-lock change redraws a tile locked by any of manual, rating or app lock. A
        /// channel-lock change redraws only manually locked tiles. changedValue is used only for
        /// the log.
        /// </summary>
        public void OnChange(BoolKey key, bool changedValue)
        {
            if (key == BoolKey.EnableParentalLock)
            {
                if (tileData.IsManualLocked() || tileData.IsRatingLocked() || tileData.IsAppLocked())
                {
                    DebugC("[%s1] ParentalLock %s2 -> Update UI", ID, (changedValue == true ? "T" : "F"));
                    UpdateViewWithMainThread();
                }
            }
            else if (key == BoolKey.EnableChannelLock)
            {
                if (tileData.IsManualLocked())
                {
                    DebugC("[%s1] ChannelLock %s2 -> Update UI", ID, (changedValue == true ? "T" : "F"));
                    UpdateViewWithMainThread();
                }
            }
        }

        /// <summary>
        /// The default never reports a timeout; subclasses may override.
        /// </summary>
        public virtual bool IsProgressBarTimeOut(ulong utcTime)
        {
            return false;
        }
        
        public override string ContentType()
        {
            return "pig";
        }

        /// <summary>
        /// The OnNowKPI handler is keyed by ID, and config listening covers only these two bool
        /// keys, which are the ones OnChange handles.
        /// </summary>
        protected virtual void RegisterEvent()
        {
            delegateOnNowKPIEventReceived = new OnNowKPIEventReceived(OnNowKPIEventReceived);
            Singleton<OnNowKPI>.GetInstance().RegisterEventHandler(ID, delegateOnNowKPIEventReceived);

            FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(BoolKey.EnableParentalLock, this);
            FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(BoolKey.EnableChannelLock, this);
        }

        /// <summary>
        /// Undoes RegisterEvent by the same ID and listener instance.
        /// </summary>
        protected virtual void UnregisterEvent()
        {
            Singleton<OnNowKPI>.GetInstance().UnregisterEventHandler(ID);
            delegateOnNowKPIEventReceived = null;

            FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(BoolKey.EnableParentalLock, this);
            FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(BoolKey.EnableChannelLock, this);
        }

        /// <summary>
        /// Empty hook: autoTune is true from OnAutoTuned and false from user selection.
        /// </summary>
        protected virtual void SetTVPlusCaller(bool autoTune) { }

        /// <summary>
        /// Posts the redraw through FSEventManager with the given priority, High by default.
        /// isValid is read when the callback executes, not when it is posted.
        /// </summary>
        protected void UpdateViewWithMainThread(Priority priority = Priority.High)
        {
            FSEventManager.Send(obj =>
            {
                DebugC("[%s1] %s2 %s3", this.ID, FSLogger.GetEnumName(priority), (isValid == true ? "T" : "F"));

                if (isValid == false)
                    return;

                UpdateElements();
                UpdateItem();
            }, new FSEventManager.Object(null), priority);
        }

        /// <summary>
        /// Returns false only when the current full-screen app is not Home. Otherwise it switches
        /// source and returns true, even when no action type matches.
        /// </summary>
        private bool SelectContent()
        {
            InfoC("[%s5] ActionType: %s1, Source: %s2/%s3, isTVPlus: %s4", 
                FSLogger.GetEnumName(tileData.ActionType), 
                FSLogger.GetEnumName(tileData.SourceType), 
                FSLogger.GetEnumName(tileData.MbrIndex), 
                (tileData.IsTVPlus == true ? "T" : "F"), 
                tileData.ActionData);

            if (LiveTVUtil.IsCurrentFullScreen() == false)
            {
                ErrorC("SKip to select [%s1|%s2]. current full screen app is not Home", 
                    FSLogger.GetEnumName(tileData.SourceType), 
                    tileData.ActionData);
                return false;
            }

            // A TV-plus tile whose ActionData has no service in the current TV mode forces a mode
            // change before the source switch.
            if (tileData.IsTVPlus == true && tileData.HasValidActionPlayUrl())
            {
                var tvServiceManager = Singleton<TVServiceManager>.GetInstance();
                if (tvServiceManager.GetServiceData(tileData.ActionData) == null)
                {
                    InfoC("%s1 is not exist in current tvmode. Need to change tvMode", tileData.ActionData);
                    LiveTVUtil.CheckAndChangeTvModeForLiveTV(ParamSource.TVPlus);
                }
            }

            // ActionData is passed as the deeplink only for AppDeeplink tiles; other action types
            // pass null.
            LaunchHelper.ChangeSource(
                tileData.SourceType, 
                (int)tileData.MbrIndex, 
                tileData.IsTVPlus, 
                tileData.ActionType == ActionType.AppDeeplink ? tileData.ActionData : null, 
                false);

            if (tileData.HasValidActionPlayUrl())
            {
                switch (tileData.ActionType)
                {
                    case ActionType.MbrRequest:
                        LiveTVUtil.DecodeChToMajorMinor(tileData.ActionData, out int chResult, out int regionResult);
                        // A negative region from decoding is clamped, so -1 becomes 0.
                        regionResult = regionResult < 0 ? 0 : regionResult;
                        Singleton<MbrManager>.GetInstance().SendSTBChannelKey(tileData.SourceType, chResult, regionResult);
                        break;
                    case ActionType.HttpRequest:
                        LaunchHelper.DoHttpRequestAsync(tileData.ActionData);
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Only the "SelectKPI" event type is handled; any other type is ignored after logging.
        /// </summary>
        private void OnNowKPIEventReceived(OnNowKPIEventArgs args)
        {
            DebugC("%s1", ID);

            if (args == null)
            {
                ErrorC("args is null");
                return;
            }

            switch (args.type)
            {
                case "SelectKPI":
                    if (args.data == null)
                    {
                        ErrorC("args.data is null");
                        break;
                    }

                    // Missing keys leave the strings null. A null clickType never matches
                    // "autotune" but is still sent on.
                    args.data.TryGetValue("clickType", out string clickType);
                    args.data.TryGetValue("focusTime", out string focusTime);

                    DebugC("clickType: %s1", clickType);
                    DebugC("focusTime: %s1", focusTime);

                    if (clickType == SELECT_TYPE_AUTOTUNE)
                    {
                        OnAutoTuned();
                    }

                    SendSelectKPI(clickType, focusTime);
                    break;
            }
        }
        
        /// <summary>
        /// Builds a fresh PIGInfo with the click type and focus time, lets the subclass fill the
        /// rest, then hands it to the abstract sender.
        /// </summary>
        private void SendSelectKPI(string clickType, string focusTime)
        {
            PIGInfo info = new PIGInfo();
            SetClickType(clickType, ref info);
            SetTimeFocus(focusTime, ref info);
            MakePIGInfoForKPI(ref info);
            SendSelectKPI(info);
        }

        protected void SetClickType(string clickType, ref PIGInfo info)
        {
            info.ClickType = clickType;
        }

        protected void SetTimeFocus(string focusTime, ref PIGInfo info)
        {
            // NumberStyles.Any with the invariant culture accepts thousands separators and
            // surrounding spaces, so " 1,500 " gives 1500. Null or non-numeric text makes
            // int.Parse throw.
            info.TimeFocus = int.Parse(focusTime, NumberStyles.Any, CultureInfo.InvariantCulture);
        }

        protected void SetRecentType(ref PIGInfo info)
        {
            // The null-conditional leaves SourceType null when the custom key has no value.
            info.SourceType = Singleton<Vdb>.GetInstance().DataCustomKey("recenttype")?.ToString();
        }

        protected void SetSourceInfo(ref PIGInfo info)
        {
            (string source, string iconPath) = LiveTVUtil.GetSourceTextAndIcon(tileData.SourceType, (int)tileData.MbrIndex, tileData.IsTVPlus, false);
            // App tiles use AppStoreID, falling back to AppID when it is empty. Other tiles use
            // the source text, or the literal "null" when there is none.
            info.SourceInfo = tileData.GetPIGDataType() == PIGDataType.App ? 
                (String.IsNullOrEmpty(tileData.AppStoreID) ? tileData.AppID : tileData.AppStoreID) :
                (String.IsNullOrEmpty(source) ? "null" : source);
        }

        protected void SetTitle(ref PIGInfo info)
        {
            info.Title = tileData.GetPIGTitle();
        }

        protected void SetChannelInfo(ref PIGInfo info)
        {
            // Number "7" and name "News" give "7-News". An empty number gives "null" even when a
            // name exists.
            info.ChInfo = String.IsNullOrEmpty(tileData.ChannelNumber) ? "null" : tileData.ChannelNumber + "-" + tileData.ChannelName;
        }

        protected void SetActionInfo(ref PIGInfo info)
        {
            // Non-app tiles read info.ChInfo, so SetChannelInfo must run first to get, for
            // example, "tune:7-News".
            info.ActionInfo = tileData.GetPIGDataType() == PIGDataType.App ? 
                "deeplink:" + tileData.AppTitle + "," + (String.IsNullOrEmpty(tileData.AppStoreID) ? tileData.AppID : tileData.AppStoreID) :
                "tune:" + info.ChInfo;
        }
    }
}
