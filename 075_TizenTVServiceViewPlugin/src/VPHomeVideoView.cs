/*
 * Drives the home tile's live video preview. It ties the tile's focus, visibility and input-device
 * events to a HomeVideoController that plays the tile's source. When the tile is focused, the
 * media widens to the focused width after a short delay, and an overlay with remaining time and a
 * progress bar is shown. Create subscribes to events and builds the controller before the first
 * UpdateView, and Destroy undoes those steps. Controller callbacks for source-state and PIG
 * changes call Update, which sends source data to the controller and then refreshes the view. The
 * instance keeps sourceState and applyMorphing as its own state, while the overlay components are
 * static and shared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Threading.Tasks;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.UIFW.UIConfig;

using NUI = Tizen.NUI;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// This ViewPlugin of the home tile is for displaying main content, including video, with morphing.
    /// </summary>
    internal class VPHomeVideoView : VPVideoView
    {
        #region Private Static Fields
        private enum SourceType
        {
            None,
            STB,
            TV,
            TVPlus,
            ExternalSource
        };
        #endregion Private Static Fields

        #region Static Fields & Properties.
        /// <summary>
        /// Target plugin name to be used in ViewPluginFullHome
        /// </summary>
        public static readonly string CLASS_ID = "HomeVideoPreview";
        /// <summary>
        /// Returned unchanged by Doxygen at the end of the class.
        /// </summary>
        public static readonly string DOXYGEN = "This ViewPlugin is used to display current broadcast with detail information.";
        #endregion

        #region Private Static Fields.
        /// <summary>
        /// These overlay components are static, so every VPHomeVideoView instance shares one
        /// overlay tree. CreateInfoLayout builds it only while infoBaseLayout is null, and each
        /// focused instance attaches it to its own media.
        /// </summary>
        private static FLUX.Component.Layout infoBaseLayout = null;
        private static FLUX.Component.Layout infoLayout = null;

        /// <summary>
        /// leftTimeTextBox is made visible only by LeftTimeVisibility, when progress is shown and
        /// the tile is focused. UpdateLeftTime fills in its text.
        /// </summary>
        private static FLUX.Component.Layout leftTimeLayout = null;
        private static FLUX.Component.TextBox leftTimeTextBox = null;

        /// <summary>
        /// Holds the progress bar, which ShowInfoLayout stretches to the overlay width.
        /// </summary>
        private static FLUX.Component.Layout progressLayout = null;
        #endregion

        /// <summary>
        /// The badge components belong to each instance. CreateBadge builds them only for a
        /// non-recent tile whose extension enables info display and has badge text, and
        /// DestroyBadge removes them in every other case. The badge is hidden while the tile is
        /// focused and shown again on unfocus.
        /// </summary>
        private FLUX.Component.Layout        badgeLayout = null;
        private FLUX.Component.Layout        badgeBGLayout = null;
        private FLUX.Component.TextBox       badge = null;

        /// <summary>
        /// Last source state reported by the controller. Update notifications never overwrite it.
        /// GetViewDataForSourceState reads it to choose icons and the error message.
        /// </summary>
        private HomeVideoSourceState    sourceState = HomeVideoSourceState.None;
        /// <summary>
        /// Created lazily in ShowWithMorphing. Its tick handler returns false, so each Start
        /// produces a single tick.
        /// </summary>
        private Tizen.NUI.Timer               showMorphingTimer = null;
        /// <summary>
        /// Set only after the timer tick has locked the media at the focused width. While it is
        /// true, UpdateView does not reset the sizes back to viewSize. OnUnfocused clears it.
        /// </summary>
        private bool                    applyMorphing = false;

        /// <summary>
        /// Created in Create and disposed in Destroy. Most calls on it use ?. so that a missing
        /// controller does nothing.
        /// </summary>
        private HomeVideoController videoController = null;

        /// <summary>
        /// Wraps SetMediaControl. It is registered with the controller only on focus and
        /// unregistered on unfocus.
        /// </summary>
        private VideoControlCallback videoControlCallback = null;

        /// <summary>
        /// Kept in a field so the queued refresh in OnHomeVideoSourceStateChanged can tell whether
        /// Destroy has already cleared it.
        /// </summary>
        private HomeVideoSourceStateChanged videoSourceStateChangedCallback = null;

        private HomeVideoPIGStateChanged pigStateChangedCallback = null;

        public VPHomeVideoView(ViewPluginBase parent, string classId, string instanceId)
                    : base(parent, classId, instanceId)
        {
            // The prefix marks this subclass in log lines that share the base label.
            label = "Home" + label;

            FSLogger.DebugC("[%s1]", label);
        }

        /// <summary>
        /// Alloc the new instance of VPHomeVideoView with its constant class ID and an instance ID.
        /// It is called when the ViewPlugin framework allocates this ViewPlugin
        /// </summary>
        /// <param name="parent">parent instance required to ViewPluginBase constructor </param>
        /// <param name="instanceId">an unique instance ID </param>
        /// <returns> New instance of VPHomeVideoView </returns>
        public static new ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            // Always passes CLASS_ID, so the instance created here reports the "HomeVideoPreview"
            // class ID.
            return new VPHomeVideoView(parent, VPHomeVideoView.CLASS_ID, instanceId);
        }

        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC($"[{label}] Create: {ClassID} - {InstanceID}");
            using (CheckTime checkTime = new CheckTime($"[{label}] Create"))
            {
                // base.Create runs first because the media it prepares is added to myView next.
                base.Create(myView, entity);

                checkTime.Check("textTile creation start");
                myView.Add(media);
                checkTime.Check("textTile creation end");

                // Focus and input-device subscriptions are removed again in Destroy.
                CurrentState.FocusChanged += FocusChanged;

                Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChanged;

                // The controller must exist before UpdateView, because UpdateView ends with
                // UpdateVideoController, which hands the tile's source data to it.
                CreateHomeVideoController();
                UpdateView(entity);

                // Applies the current focus state once, instead of waiting for the next focus
                // change event.
                FocusChanged();

                CurrentState.WakeupByChannelKey += WakeupByChannelKey;
            }
        }

        /// <summary>
        /// When input leaves the remote-key device while the tile is focused, the tile is unfocused
        /// and audio/video is muted. CurFocusType is set to Other so that later focus handling does
        /// not treat this as leaving AutoPlayTab or Recent.
        /// </summary>
        private void InputDeviceChanged()
        {
            FSLogger.InfoC($"Input Device Change to {FSLogger.GetEnumName(Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice)} , IsFocused[{(IsFocused ? "T" : "F")}]");
            if(false == Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                if(IsFocused)
                {
                    OnUnfocused(false);
                    Singleton<TVServiceController>.GetInstance().MuteAV(1);
                    CurFocusType = FocusType.Other;
                }
            }
        }

        /// <summary>
        /// Unfocuses the controller before the base class handles the channel-key wakeup.
        /// </summary>
        protected override void WakeupByChannelKey()
        {
            videoController.OnUnfocused();
            base.WakeupByChannelKey();
        }

        public override void Destroy()
        {
            FSLogger.DebugC("[%s1]", label);

            // Teardown mirrors Create: event subscriptions are removed and the controller is
            // disposed.
            CurrentState.WakeupByChannelKey -= WakeupByChannelKey;

            if (videoController != null)
            {
                // Each callback is unregistered before Dispose. Clearing
                // videoSourceStateChangedCallback also makes any refresh already queued by
                // OnHomeVideoSourceStateChanged skip its Update.
                videoController.UnregisterVideoControlCallback();
                videoControlCallback = null;

                videoController.UnregisterHomeVideoSourceStateChanged();
                videoSourceStateChangedCallback = null;

                videoController.UnregisterHomeVideoPIGStateChanged();
                pigStateChangedCallback = null;

                videoController.StateDeactivated -= StateDeactivated;
                videoController.Dispose();
            }

            CurrentState.FocusChanged -= FocusChanged;

            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChanged;

            // Timer disposal is posted as a queued event at mid priority. The Tick handler is
            // detached before the timer is disposed.
            FSEventManager.Send((FSEventManager.Object o) =>
            {
                using (new CheckTime("Dispose"))
                {
                    if (showMorphingTimer != null)
                    {
                        showMorphingTimer.Tick -= new Tizen.NUI.EventHandlerWithReturnType<object, Tizen.NUI.Timer.TickEventArgs, bool>(ShowMorphingTimerTick);
                    }
                    EraseUtil.DisposeAndEraseTimer(ref showMorphingTimer);
                }
            }, null, FSEventManager.Priority.Mid);

            // Fields are passed by ref so the helper can act on the fields themselves.
            EraseUtil.DisposeAndEraseLayout(ref badgeLayout);
            EraseUtil.DisposeAndEraseLayout(ref badgeBGLayout);
            EraseUtil.DisposeAndErase(ref badge);

            // Ends the auto-play monitoring that OnFocused or FocusChanged started for this
            // instance.
            Singleton<StopAutoPlay>.GetInstance().StopMonitorRollable(this);

            // base.Destroy runs last, after this class has released its own resources.
            base.Destroy();
        }

        /// <summary>
        /// Acts only on a recent tile with remote-key input. It classifies the focused tile as
        /// AutoPlayTab when IsAutoPlayTabTile says so, as Recent when it is this tile's own entity,
        /// and otherwise as Other. Entering AutoPlayTab starts the preview. Moving to Other stops
        /// whatever the previous type had started.
        /// </summary>
        private void FocusChanged()
        {
            FSLogger.DebugC("FocusChanged - START");
            if (isRecent == false)
            {
                FSLogger.InfoC("FocusChanged - END, It's not Recent.");
                return;
            }

            if(!Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                FSLogger.InfoC("FocusChanged - END, Ignore the focus event when input device is not RemoteKey");
                return;
            }

            // The previous type is saved before the reset so the switch can react to the
            // transition, not only to the new state.
            FocusType prevFocusType = CurFocusType;
            CurFocusType = FocusType.Other;
            // With no focused tile, or one without an ID, the type stays Other.
            if (CurrentState.FocusedTile?.ID != null)
            {
                bool result = IsAutoPlayTabTile(CurrentState.FocusedTile);
                if (result)
                {
                    CurFocusType = FocusType.AutoPlayTab;
                }
                else if (CurrentState.FocusedTile.ID == MyEntity?.ID)
                {
                    CurFocusType = FocusType.Recent;
                }
            }
            FSLogger.InfoC($"Focused:{(Focused ? "T" : "F")}, FocusType:({FSLogger.GetEnumName(prevFocusType)} -> {FSLogger.GetEnumName(CurFocusType)}), FocusTile:{CurrentState.FocusedTile?.ID}");
            switch (CurFocusType)
            {
                // If the tile is not visible this returns with CurFocusType already set to
                // AutoPlayTab. VisibilityChanged calls this method again later.
                case FocusType.AutoPlayTab:
                    if (isVisible == false)
                    {
                        FSLogger.InfoC("FocusChanged - END, Recent is not visible.");
                        return;
                    }
                    // Calls base.OnFocused and not this class's override. This path therefore
                    // skips the info overlay, the badge hiding and the AutoPlayTab teardown, and
                    // the focus line stays hidden.
                    videoController?.RegisterVideoControlCallback(videoControlCallback);
                    base.OnFocused();
                    FocusLineVisible = false;
                    if (videoController != null)
                        videoController.OnFocused();
                    else
                        FSLogger.ErrorC($"videoController is null. [{label}] {ClassID} - {InstanceID}");
                    Singleton<StopAutoPlay>.GetInstance().StartMonitorRollable(this);
                    break;
                // Example: moving from AutoPlayTab records the auto-tune time for this entity and
                // unfocuses. Moving from Recent hides the focus line and mutes. Moving from Other
                // does nothing.
                case FocusType.Other:
                    if(prevFocusType == FocusType.AutoPlayTab)
                    {
                        Singleton<AutoTuneTimeManager>.GetInstance().UpdateAutoTuneTime(MyEntity?.ID);
                        OnUnfocused(false, true);
                    }
                    else if(prevFocusType == FocusType.Recent)
                    {
                        FocusLineVisible = false;
                        Singleton<TVServiceController>.GetInstance().MuteAV(1);

                        // Only for ATSC 3.0 or PC144 content, and only while the window has focus,
                        // the source is deactivated. For ATSC 3.0 a static flag on
                        // HomeVideoController is also set.
                        if ((isAtsc30 || isPC144) && CurrentState.WindowFocused)
                        {
                            Singleton<TVServiceController>.GetInstance().DeactivateSource();
                            if (isAtsc30)
                            {
                                HomeVideoController.deactivateATSC3_0 = true;
                            }
                        }
                    }
                    break;
            }
            FSLogger.DebugC("FocusChanged - END");
        }

        public override void VisibilityChanged(bool isVisible, bool isEntirely)
        {
            // Focus is checked again after every visibility change, so an AutoPlayTab preview
            // skipped while hidden starts once the tile becomes visible.
            base.VisibilityChanged(isVisible, isEntirely);
            FocusChanged();
        }

        /// <summary>
        /// Focus events from input devices other than the remote key are ignored. If a recent tile
        /// is currently previewing as an AutoPlayTab, that preview is torn down before normal focus
        /// begins.
        /// </summary>
        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC($"[{label}] {ClassID} - {InstanceID}");
            FSLogger.InfoC($"FocusTile:{CurrentState.FocusedTile?.InstanceID}, Focused:{(Focused ? "T" : "F")}, FocusType:{FSLogger.GetEnumName(CurFocusType)}");
            if(false == Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                FSLogger.InfoC("Ignore the focus event when input device is not RemoteKey");
                return;
            }

            if (isRecent && CurFocusType == FocusType.AutoPlayTab)
            {
                Singleton<AutoTuneTimeManager>.GetInstance().UpdateAutoTuneTime(MyEntity?.ID);
                _OnUnfocused(true);
                videoController?.OnUnfocused();
            }
            // The media-control callback is registered before base.OnFocused, matching the
            // AutoPlayTab path in FocusChanged.
            videoController?.RegisterVideoControlCallback(videoControlCallback);
            base.OnFocused(notifyEvent);

            // The overlay is shown now only if the view is already at least the focused width.
            // Example: width 30 with a focused width of 30 shows it at 30. Width 20 with a focused
            // width of 30 waits for ShowMorphingTimerTick.
            if (!(viewSize.Width < GetFocusedWidth()))
            {
                ShowInfoLayout(viewSize.Width);
            }

            if (videoController != null)
                videoController.OnFocused();
            else
                FSLogger.ErrorC($"videoController is null. [{label}] {ClassID} - {InstanceID}");

            // The badge is hidden while the tile is focused and restored in OnUnfocused.
            badgeLayout?.Hide();
            badgeLayout?.UpdateLayout();
            // Auto-play monitoring stays active until OnUnfocused or Destroy.
            Singleton<StopAutoPlay>.GetInstance().StartMonitorRollable(this);
        }

        /// <summary>
        /// Returns early when the tile is not focused, so a second call does nothing. Otherwise it
        /// clears the frame-rate hint, stops a pending morph tick, shrinks the media back to
        /// viewSize, detaches the overlay and clears applyMorphing.
        /// </summary>
        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC($"[{label}] {ClassID} - {InstanceID} ");

            if (IsFocused == false)
            {
                FSLogger.InfoC("Already Unfocused , Ignore .");
                return;
            }

            CurrentState.SetWindowHintLimitFPS(false);
            showMorphingTimer?.Stop();

            // Only the width is reset here. The height is left as it is.
            media.UnitSizeWidth = viewSize.Width;
            media.UpdateLayout();

            HideInfoLayout();

            applyMorphing = false;

            videoController?.UnregisterVideoControlCallback();

            // A recent tile in Recent focus uses the internal _OnUnfocused and clears Focused
            // directly. All other cases hide the left-time text and go through base.OnUnfocused.
            if (isRecent && CurFocusType == FocusType.Recent)
            {
                _OnUnfocused(true);
                Focused = false;
            }
            else
            {
                leftTimeTextBox?.Hide();
                base.OnUnfocused(selected, notifyEvent);
            }

            // The controller is unfocused in both branches, after the view state has been reset.
            videoController?.OnUnfocused();
            badgeLayout?.Show();
            badgeLayout?.UpdateLayout();
            Singleton<StopAutoPlay>.GetInstance().StopMonitorRollable(this);
        }

        public override void OnSelected()
        {
            FSLogger.DebugC($"[{label}] OnSelected {ClassID} - {InstanceID} ");

            base.OnSelected();
            videoController?.OnSelected();
        }

        public override void Hide()
        {
            // The controller is unfocused only if the tile was focused when it gets hidden.
            if (Focused)
            {
                videoController?.OnUnfocused();
            }
            base.Hide();
        }

        #region Context.Common.View
        /// <summary>
        /// Asks the media to morph toward the focused width and hides the focus line while it
        /// animates. The final size and the overlay are applied by the timer tick.
        /// </summary>
        protected override void ShowWithMorphing()
        {
            FSLogger.InfoC("[%s1]-w[%d1]", label, GetFocusedWidth());
            media.ShowMainContentWithMorphing(GetFocusedWidth());

            FocusLineVisible = false;

            if (showMorphingTimer == null)
            {
                // 300 ms delay between the start of morphing and the final layout.
                showMorphingTimer = new Tizen.NUI.Timer(300);
                showMorphingTimer.Tick += new Tizen.NUI.EventHandlerWithReturnType<object, Tizen.NUI.Timer.TickEventArgs, bool>(ShowMorphingTimerTick);
            }
            // Stopping before Start restarts the countdown, so repeated calls push the tick back
            // instead of queueing more ticks.
            showMorphingTimer.Stop();
            showMorphingTimer.Start();
        }

        private bool ShowMorphingTimerTick(object source, Tizen.NUI.Timer.TickEventArgs e)
        {
            FSLogger.DebugC($"[{label}]");
            // The tile may have lost focus during the delay. In that case only the overlay is
            // removed, and the wide size is never applied.
            if (Focused)
            {
                FSLogger.InfoC("[%s1]-w[%d1]", label, GetFocusedWidth());
                media.UnitSize = new UnitSize(GetFocusedWidth(), viewSize.Height);
                media.UpdateLayout();

                ShowInfoLayout(GetFocusedWidth());

                // Marks the media as morphed so UpdateView keeps the focused width instead of
                // shrinking it back to viewSize.
                applyMorphing = true;
                FocusLineVisible = true;
            }
            else
            {
                HideInfoLayout();
            }

            // Returning false stops the timer after this tick.
            return false;
        }

        protected override void ShowMainContent()
        {
            FSLogger.DebugC($"[{label}]");
            base.ShowMainContent();
        }
        #endregion

        /// <summary>
        /// The delegates are kept in fields so Destroy can release them. videoControlCallback is
        /// only created here and is registered later, on focus.
        /// </summary>
        private void CreateHomeVideoController()
        {
            videoController = new HomeVideoController();
            videoController.StateDeactivated += StateDeactivated;

            videoSourceStateChangedCallback = new HomeVideoSourceStateChanged(OnHomeVideoSourceStateChanged);
            videoController.RegisterHomeVideoSourceStateChanged(videoSourceStateChangedCallback);

            pigStateChangedCallback = new HomeVideoPIGStateChanged(OnHomeVideoPIGStateChanged);
            videoController.RegisterHomeVideoPIGStateChanged(pigStateChangedCallback);

            videoControlCallback = new VideoControlCallback(SetMediaControl);
        }

        public override void OnHovered(object source, Tizen.NUI.BaseComponents.View.HoverEventArgs e)
        {
            FSLogger.DebugC($"OnHovered {ClassID} - {InstanceID}");

            // Only the first touch point's state is read. Down and Motion reset the controller's
            // tune flag, and every other state is ignored.
            Tizen.NUI.PointStateType stateType = e.Hover.GetState(0);
            FSLogger.InfoC($"stateType : {stateType.ToString()}");
            switch (stateType)
            {
                case Tizen.NUI.PointStateType.Down:
                case Tizen.NUI.PointStateType.Motion:
                    videoController?.ResetTuneFlag();
                    break;
                default:
                    break;
            }
        }

        private void StateDeactivated()
        {
            // When the controller reports deactivation, the title is cleared.
            ClearTitle();
        }

        private void OnHomeVideoPIGStateChanged()
        {
            // A PIG state change triggers a full Update of the tile's entity.
            Update(MyEntity);
        }

        private void OnHomeVideoSourceStateChanged(HomeVideoSourceState updatedSourceState)
        {
            FSLogger.ErrorC("%s1 -> %s2", FSLogger.GetEnumName(sourceState), FSLogger.GetEnumName(updatedSourceState));

            // A repeated state is ignored. Update is never stored, so an Update notification
            // always passes this check.
            if (sourceState == updatedSourceState) return;

            // Example: the current state is NoSignal and Update arrives. sourceState stays
            // NoSignal, but the view is refreshed. If Setting arrives, it is stored without a
            // refresh, and a later SignalOk is stored and refreshes.
            sourceState = (updatedSourceState == HomeVideoSourceState.Update) ? sourceState : updatedSourceState;
            if (sourceState == HomeVideoSourceState.Setting) return;

            // On the main thread the view refreshes directly. Otherwise the refresh is posted at
            // high priority and is dropped if Destroy has cleared the callback in the meantime.
            if (HomeVideoUtil.IsMainThread() == true)
            {
                Update(MyEntity);
            }
            else
            {
                FSEventManager.Send(delegate (FSEventManager.Object obj)
                {
                    if (videoSourceStateChangedCallback != null)
                    {
                        Update(MyEntity);
                    }
                }, new FSEventManager.Object(null), FSEventManager.Priority.High);
            }
        }

        #region UpdateView
        /// <summary>
        /// Returns if the FluxView has no body. Otherwise it reloads the extension, syncs the
        /// sizes, shows or removes the badge, and sends source data to the controller unless the
        /// caller already has.
        /// </summary>
        private void UpdateView(Entity entity, bool sourceDataIsUpdated = false)
        {
            using (new CheckTime($"[{label}] UpdateView ({sourceDataIsUpdated})"))
            {
                if (MyFluxView == null || MyFluxView.HasBody() == false)
                {
                    FSLogger.ErrorC("MyFluxView was already disposed , Ignore UpdateView");
                    return;
                }

                UIData uiData = GetUIData(entity);
                extension = GetVideoExtension(uiData);

                // While the tile is morphed, its focused size is kept. Otherwise the FluxView and
                // the media follow viewSize.
                if (applyMorphing == false)
                {
                    if (MyFluxView != null && MyFluxView.UnitSize != viewSize)
                    {
                        // Example: a width change from 0 to 20 (first sizing) does not notify,
                        // while a change from 20 to 30 does.
                        bool notify = (MyFluxView.UnitSize.Width != 0) && MyFluxView.UnitSize.Width != viewSize.Width;
                        MyFluxView.UnitSize = viewSize;
                        if (media != null)
                        {
                            media.UnitSize = viewSize;
                            media.UpdateLayout();
                        }

                        // Because of the most important size information is FluxView.UnitSize.
                        if (notify)
                        {
                            NotifySizeChanged();
                        }
                    }

                }

                // The badge exists only for non-recent tiles whose extension enables info display
                // and supplies badge text.
                if (!isRecent && extension?.info_display == true && !string.IsNullOrEmpty(extension?.badge_text))
                {
                    CreateBadge();
                    UpdateBadge(extension);
                    // The size is set again on each pass because viewSize may have changed since
                    // CreateBadge.
                    badgeLayout.UnitSize = viewSize;
                    badgeLayout.UpdateLayout();
                }
                else
                {
                    DestroyBadge();
                }

                // Update passes true because it has already called UpdateVideoController with the
                // same entity.
                if (sourceDataIsUpdated == false)
                {
                    UpdateVideoController(entity?.ID, entity);
                }

                FSLogger.DebugC("[%s1] Done - [%d1x%d2]", label, viewSize.Width, viewSize.Height);
            }
        }

        /// <summary>
        /// Copies the entity's video extension into a new HomeVideoSourceData and passes it to the
        /// controller. With no extension it returns, and no data reaches the controller.
        /// </summary>
        private void UpdateVideoController(string id, Entity entity)
        {
            using (new CheckTime($"[{label}] UpdateVideoController"))
            {
                UIData uiData = GetUIData(entity);
                extension = GetVideoExtension(uiData);

                if (extension == null)
                {
                    FSLogger.InfoC("extension is null");
                    return;
                }

                HomeVideoSourceData sourceData = new HomeVideoSourceData();
                // Integer fields from the extension are cast straight to the source and MBR index
                // enums.
                sourceData.source = (Broadcast.TVService.Types.Source)extension.source_type;
                sourceData.isTVPlus = extension.is_tvplus;
                sourceData.mbrIndex = (SourceMbrActivityIndex)extension.mbr_index;
                sourceData.action_play_url = extension.action_play_url;
                // The TV Plus modes are parsed from strings, ignoring case. Non-TV Plus tiles, and
                // strings that fail to parse, get the value cast from -1.
                sourceData.TVPlusAntennaMode = sourceData.isTVPlus
                                                ? Enum.TryParse<Broadcast.TVService.Types.AntennaMode>(extension.tvplus_antenna_mode, true, out var parsedAntennaMode)
                                                    ? parsedAntennaMode
                                                    : (Broadcast.TVService.Types.AntennaMode)(-1)
                                                : (Broadcast.TVService.Types.AntennaMode)(-1);
                sourceData.TVPlusServiceMode = sourceData.isTVPlus
                                                ? Enum.TryParse<Broadcast.TVService.Types.ServiceMode>(extension.tvplus_service_mode, true, out var parsedServiceMode)
                                                    ? parsedServiceMode
                                                    : (Broadcast.TVService.Types.ServiceMode)(-1)
                                                : (Broadcast.TVService.Types.ServiceMode)(-1);

                // action_type is set only when the string parses. Otherwise HomeVideoSourceData
                // keeps its default.
                if (Enum.TryParse<ActionType>(extension.action_type, true, out var actionType))
                {
                    sourceData.action_type = actionType;
                }

                // The app, license, qualifier and path fields are copied only for a DTV source and
                // keep their defaults for every other source.
                if (extension.source_type == (int)Broadcast.TVService.Types.Source.DTV)
                {
                    sourceData.app_id = extension.app_id;
                    sourceData.mode = extension.mode;
                    sourceData.region_id = extension.region_id;
                    sourceData.lic_data = extension.lic_data;
                    sourceData.drm_file_path = extension.drm_file_path;
                    sourceData.qualifier1_name = extension.qualifier1_name;
                    sourceData.qualifier1_value = extension.qualifier1_value;
                    sourceData.qualifier2_name = extension.qualifier2_name;
                    sourceData.qualifier2_value = extension.qualifier2_value;
                    sourceData.payload_url = extension.payload_url;
                    sourceData.distributor_app_id = extension.distributor_app_id;
                    sourceData.boot_file_path = extension.boot_file_path;
                }

                sourceData.sourceName = extension.source_name;
                sourceData.sourceIcon = extension.source_icon_path;
                sourceData.isRecent = extension.is_recent;
                sourceData.isLock = extension.is_lock;

                // BPID is null when the entity is not a CompCSFS.
                videoController?.SetSourceData(id, (entity as CompCSFS)?.BPID, sourceData);
            }
        }

        #endregion

        /// <summary>
        /// A lock takes precedence over any source state: it shows the lock icon with no message
        /// and sets isSetMedia to false. Otherwise sourceState selects the icons and the message
        /// from the extension.
        /// </summary>
        protected override void GetViewDataForSourceState(VideoViewExtension extension, out string focusedIcon, out string unfocusedIcon, out string errorMsg)
        {
            if (GetLockState(extension))
            {
                focusedIcon = extension?.lock_focused_icon;
                unfocusedIcon = extension?.lock_focused_icon;
                errorMsg = null;
                isSetMedia = false;
            }
            else
            {
                switch (sourceState)
                {
                    case HomeVideoSourceState.NoSignal:
                        {
                            focusedIcon = extension?.no_signal_focused_icon;
                            unfocusedIcon = extension?.no_signal_focused_icon;
                            errorMsg = extension?.no_signal_title;
                            break;
                        }
                    case HomeVideoSourceState.NotSupport:
                        {
                            focusedIcon = extension?.not_supported_focused_icon;
                            unfocusedIcon = extension?.not_supported_focused_icon;
                            errorMsg = extension?.not_supported_title;
                            break;
                        }
                    case HomeVideoSourceState.AudioChannel:
                        {
                            focusedIcon = extension?.audio_only_focused_icon;
                            unfocusedIcon = extension?.audio_only_focused_icon;
                            errorMsg = extension?.audio_only_title;
                            break;
                        }
                    // Shows the default icon with no message, and like the lock case sets
                    // isSetMedia to false.
                    case HomeVideoSourceState.NoSignalWithLoading:
                        {
                            focusedIcon = extension?.default_focused_icon;
                            unfocusedIcon = null;
                            errorMsg = null;
                            isSetMedia = false;
                            break;
                        }
                    // None, SignalOk and every other state show only the default focused icon.
                    case HomeVideoSourceState.None:
                    case HomeVideoSourceState.SignalOk:
                    default:
                        {
                            focusedIcon = extension?.default_focused_icon;
                            unfocusedIcon = null;
                            errorMsg = null;
                            break;
                        }
                }
            }
        }

        protected override bool GetLockState(VideoViewExtension extension)
        {
            // The controller's lock state is used whenever a controller exists. The base result is
            // used only when there is none.
            return videoController?.GetLockState() ?? base.GetLockState(extension);
        }

        private void DestroyBadge()
        {
            // Disposed child first, then its parents, in the reverse order of CreateBadge.
            EraseUtil.DisposeAndErase(ref badge);
            EraseUtil.DisposeAndErase(ref badgeBGLayout);
            EraseUtil.DisposeAndErase(ref badgeLayout);
        }

        /// <summary>
        /// Builds the badge only once. badgeLayout covers the tile anchored top-right,
        /// badgeBGLayout wraps the text and carries the background, and badge holds the text. Later
        /// calls do nothing, and UpdateBadge sets the content.
        /// </summary>
        private void CreateBadge()
        {
            if (badgeLayout == null)
            {
                badgeLayout = new FLUX.Component.Layout(LayoutTypes.Absolute);
                badgeLayout.UnitSize = viewSize;
                badgeLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                badgeLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                badgeLayout.LayoutParam.Padding.Top = 1;
                badgeLayout.LayoutParam.Padding.Right = 1;
                badgeLayout.LayoutParam.Align = Aligns.TopRight;
                badgeLayout.LayoutParam.ItemGap = 0;
                media?.Add(badgeLayout);

                badgeBGLayout = new FLUX.Component.Layout(LayoutTypes.Absolute);
                badgeBGLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                badgeBGLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                badgeBGLayout.LayoutParam.Padding.Left = 2;
                badgeBGLayout.LayoutParam.Padding.Right = 2;
                badgeBGLayout.LayoutParam.Align = Aligns.TopRight;
                badgeBGLayout.LayoutParam.ItemGap = 0;
                badgeLayout.Add(badgeBGLayout);

                badge = new FLUX.Component.TextBox("C_TextBoxSingleLine_01") { ThemeTextColorChip = "CC_Basic1100", PointSize = Constant.T16, TextWeight = "QuavilorOneUI_700" };
                // The badge is 5 by 4 units and never narrower than 5 units.
                badge.UnitSize = new UnitSize(5, 4);
                badge.HorizontalAlign = Tizen.NUI.HorizontalAlignment.Center;
                badge.VerticalAlign = Tizen.NUI.VerticalAlignment.Center;
                badge.OverflowOption = 3;
                badge.MinimumUnitSize.Width = 5;
                badgeBGLayout.Add(badge);
            }
        }

        /// <summary>
        /// Builds the shared static tree once: a bottom-left base at the given width, a 10-unit
        /// overlay with a gradient background, a 4-unit left-time row, and a 1-unit progress row
        /// whose bar runs from 0 to 100. The base is added to this instance's media on every call.
        /// </summary>
        private void CreateInfoLayout(int infoLayoutWidth)
        {
            if (infoBaseLayout == null)
            {
                infoBaseLayout = new FLUX.Component.Layout(LayoutTypes.Absolute)
                {
                    UnitSize = new UnitSize(infoLayoutWidth, viewSize.Height),
                    Name = "VideoInfoBaseLayout"
                };
                infoBaseLayout.LayoutParam.Align = Aligns.BottomLeft;

                infoLayout = new FLUX.Component.Layout(LayoutTypes.Absolute)
                {
                    Name = "VideoInfoLayout"
                };
                infoLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                infoLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                infoLayout.LayoutParam.ItemGap = 0;
                infoLayout.LayoutParam.Align = Aligns.BottomCenter;
                infoLayout.LayoutParam.Padding.Top = 3;
                infoLayout.UnitSizeHeight = 10;
                infoLayout.BackgroundImage = ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_bg_thumbnail_dim_gradient.9.webp");
                infoBaseLayout.Add(infoLayout);

                // Left Time Layout
                leftTimeLayout = new Layout(LayoutTypes.Absolute);
                leftTimeLayout.UnitSizeHeight = 4;
                leftTimeLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                leftTimeLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                leftTimeLayout.LayoutParam.Align = Aligns.BottomLeft;
                leftTimeLayout.LayoutParam.Padding.Right = 1;
                infoLayout?.Add(leftTimeLayout);
                
                // Left Time TextBox
                leftTimeTextBox = new FLUX.Component.TextBox("C_TextBoxSingleLine_01")
                {
                    ThemeTextColorChip = "CC_Basic1100",
                    PointSize = Constant.T16,
                    TextWeight = "QuavilorOneUI_600",
                    HorizontalAlign = Tizen.NUI.HorizontalAlignment.End,
                };
                leftTimeTextBox.UnitSizeHeight = 4;
                leftTimeTextBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                leftTimeTextBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                // Touch and tap input are turned off for the text, as they are for the progress
                // bar.
                leftTimeTextBox.InputEnabler["Touch"] = false;
                leftTimeTextBox.InputEnabler["Tap"] = false;
                leftTimeLayout?.Add(leftTimeTextBox);

                // Progress Layout
                progressLayout = new FLUX.Component.Layout(LayoutTypes.Linear)
                {
                    Name = "VideoProgressLayout"
                };
                progressLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                progressLayout.LayoutParam.Align = Aligns.BottomCenter;
                progressLayout.UnitSizeHeight = 1;
                infoLayout?.Add(progressLayout);

                // Progress Bar
                progressBar = new FLUX.Component.ProgressBarStack("C_ProgressBarStack_01");
                progressBar.UnitSizeHeight = 1;
                progressBar.MinValue = 0;
                progressBar.MaxValue = 100;
                progressBar.InputEnabler["Touch"] = false;
                progressBar.InputEnabler["Tap"] = false;
                progressBar.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                progressLayout?.Add(progressBar);
            }
            // Runs even when the tree already exists, so the shared overlay moves to whichever
            // instance is showing it.
            media?.Add(infoBaseLayout);
        }

        private void ShowInfoLayout(int infoLayoutWidth)
        {
            // Only an explicit false hides the overlay. With a null extension the comparison is
            // false, so the overlay is still built and shown.
            if (extension?.info_display == false)
            {
                HideInfoLayout();
            }
            else
            {
                CreateInfoLayout(infoLayoutWidth);
                // The overlay and the progress bar are resized on every call because the shared
                // tree may have been sized for another width or tile.
                infoBaseLayout.UnitSize = new UnitSize(infoLayoutWidth, viewSize.Height);
                progressBar.UnitSizeWidth = infoLayoutWidth;
                UpdateBadge(extension);

                infoBaseLayout.UpdateLayout();
                progressBar.UpdateLayout();
            }
        }

        protected override void LeftTimeVisibility()
        {
            // The base class decides progress visibility first, and this override then matches the
            // left-time text to it.
            base.LeftTimeVisibility();
            if (leftTimeTextBox != null)
            {
                if (progressData.ShowProgress == true)
                {
                    // The text is refreshed whenever progress is shown, but made visible only
                    // while the tile is focused.
                    if (Focused)
                    {
                        leftTimeTextBox.Show();
                        leftTimeLayout?.UpdateLayout();
                    }
                    UpdateLeftTime(extension);
                }
                else
                {
                    leftTimeTextBox.Hide();
                }
            }
        }

        private void UpdateLeftTime(VideoViewExtension extension)
        {
            if (leftTimeTextBox != null)
            {
                // A missing left time or a missing left_time_info format empties the text.
                if (progressData.GetLeftTime() == null || extension?.left_time_info == null)
                {
                    leftTimeTextBox.Text = null;
                }
                else
                {
                    // Example: 135 minutes is formatted with left_hour_min_info as 2 and 15, and
                    // 45 is formatted with left_time_info as 45.
                    int leftTime = int.Parse(progressData.GetLeftTime(), NumberStyles.Any, CultureInfo.InvariantCulture);
                    if (leftTime >= 60)
                    {
                        leftTimeTextBox.Text = string.Format(extension.left_hour_min_info, leftTime / 60, leftTime % 60);
                    }
                    else
                    {
                        leftTimeTextBox.Text = string.Format(extension.left_time_info, leftTime);
                    }
                }
            }
        }

        private void UpdateBadge(VideoViewExtension extension)
        {
            // Does nothing until CreateBadge has run.
            if (badge != null)
            {
                badge.Text = extension?.badge_text ?? "";
                // A null badge_bg_url is compared as "", and the background is assigned only when
                // it differs.
                if (badgeBGLayout.BackgroundImage != (extension?.badge_bg_url ?? ""))
                {
                    badgeBGLayout.BackgroundImage = extension?.badge_bg_url;
                }
            }
        }

        private void HideInfoLayout()
        {
            // The overlay is detached from this media but not disposed, since other instances
            // share it.
            if (infoBaseLayout != null)
            {
                FSLogger.InfoC("HideInfoLayout");
                this.media?.Remove(infoBaseLayout);
            }
        }

        /// <summary>
        /// Sends source data first, then runs base.Update, then refreshes the view with
        /// sourceDataIsUpdated set so the data is not sent twice.
        /// </summary>
        public override void Update(Entity entity)
        {
            FSLogger.DebugC($"[{label}] {ClassID} - {InstanceID}");
            UpdateVideoController(entity?.ID, entity);
            base.Update(entity);

            UpdateView(entity, true);

            // In the background, a recent tile whose recent app is USB-related clears
            // CurrentState.ShownWithRecentApp.
            FSParallelThread.Task(o =>
            {
                string recentAppId = HomeVideoUtil.GetRecentAppID();
                FSLogger.InfoC($"recent app is {recentAppId} and ShownWithRecentApp [{FSLogger.GetEnumName(CurrentState.ShownWithRecentApp)}] , isRecent[{(isRecent ? "T" : "F")}]");
                if (isRecent && HomeVideoUtil.IsUSBRelatedApp(recentAppId) && CurrentState.ShownWithRecentApp != RecentAppSupportType.None)
                {
                    CurrentState.ShownWithRecentApp = RecentAppSupportType.None;
                }
                return null;
            }, null, false, 5000);
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
