/*
 * Shows a tile for the most recent app, either as a static thumbnail or as a live virtual screen
 * of that app's process. Create builds a wrapper component that holds a thumbnail layout (a
 * background icon and a title text box) and a virtual screen component, taking a screen id from a
 * static pool shared by every instance. Focus reaches the tile through focus, visibility, angle,
 * input device and power events, all funnelled into FocusChanged, which calls m_OnFocused or
 * m_OnUnfocused. Focusing starts a one-shot timer whose tick either keeps the thumbnail and tears
 * down the live screen, or presents the live screen by assigning the app's PID to the screen id.
 * UpdateView reads the app id, store id, lock flag and launch params from the entity and hands
 * them to a VirtualScreenController, which also carries out selection. Destroy unregisters the
 * handlers, releases the PID and the wind, and puts the screen id back in the pool.
 */
using System;
using System.Text.Json;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application;
using Tizen.TV.Application.Window;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.System.Boost;

namespace Tizen.TV.Service.ViewPlugin
{
    /**
     * @brief The VirtualScreenView ViewPlugin.
     * @details This ViewPlugin is used to display recent app.
     */
    class VPVirtualScreenView : VPFlexibleViewBase, IChangeValue, FSPowerManager.IListener
    {
        /// <summary>
        /// Class id passed to the constructor by Alloc, so every allocated instance reports this
        /// id.
        /// </summary>
        public static readonly string CLASS_ID = "VirtualScreenView";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display recent app.";
        private ImageTileBasic wrapperComponent;
        private VirtualScreenComponent virtualScreenComponent;
        private Layout thumbnailLayout;
        private TextBox textBox;
        private FSPowerManager powerManager;
        /// <summary>
        /// State name passed to the VirtualScreenComponent constructor in CreateVSC.
        /// </summary>
        private string VirtualStateName = "FLUX";
        /// <summary>
        /// Fetched from WindManager on the first SetWind; UnsetWind does nothing while it is still
        /// null.
        /// </summary>
        private Wind wind = null;
        /// <summary>
        /// Set in UpdateView from the home extension; null when the entity has no extension.
        /// </summary>
        private string topmostAppID = null;
        private string topmostAppStoreID = null;
        /// <summary>
        /// Rebuilt on every UpdateView and passed by reference to the controller in SetAppData.
        /// </summary>
        private Dictionary<string, string> appLaunchParams = new Dictionary<string, string>();
        /// <summary>
        /// PID found in Create for a fixed app id and set as the parent PID of the virtual screen;
        /// -1 if the lookup throws.
        /// </summary>
        private int myPID = -1;
        /// <summary>
        /// PID currently assigned to the virtual screen. SetVSC sets it and UnsetVSC puts it back
        /// to -1, which OnPresented reads as "nothing assigned yet".
        /// </summary>
        private int recentPID = -1;
        /// <summary>
        /// Stays -1 when Create finds the pool empty.
        /// </summary>
        private int virtualScreenID = -1;

        // app status
        private bool isAppTerminated = false;
        private bool isAppLocked = false;
        /// <summary>
        /// Compared with AppStateChangeEventArgs.State as an int, so Foreground is 2 (Undefined 0,
        /// Launch 1).
        /// </summary>
        private enum AppState
        {
            Undefined = 0,
            Launch,
            Foreground,
            Background,
            Focus
        };
        /// <summary>
        /// Falls back to focusedIcon in UpdateView when the extension gives no lock icon.
        /// </summary>
        private string lockFocusedIcon = "";
        private string focusedIcon = "";
        /// <summary>
        /// Static, so the five ids are shared by all instances. Create takes from the front and
        /// Destroy inserts at the front, so the most recently freed id is handed out next.
        /// </summary>
        private static List<int> availableVSIds = new List<int> {101, 102, 103, 104, 105};

        /// <summary>
        /// True while a selection of a locked, running app is waiting for that app to come to the
        /// foreground in OnAppStateChanged.
        /// </summary>
        private bool isLockedAppSelected = false;
        /// <summary>
        /// True only after SetVSC has assigned a PID; it gates UnsetVSC in DestroyVSC and the wind
        /// in SetWind.
        /// </summary>
        private bool isSetVSC = false;

        /// <summary>
        /// The 500 ms interval is replaced by the auto-play interval on every m_OnFocused.
        /// </summary>
        private Timer thumbnailTimer = new Timer(500);
        /// <summary>
        /// Last focused tile seen by FocusChanged, kept only for its log line.
        /// </summary>
        private Page.Tile FocusedTile = null;
        private VirtualScreenController screenController = null;
        /// <summary>
        /// Alpha values passed to SetVirtualScreenDimAlpha: the first when the thumbnail is hidden,
        /// the second when it is shown.
        /// </summary>
        private readonly int DimWindowDepth32 = 1;
        private readonly int DimWindowDepth24 = 0;

        public VPVirtualScreenView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.InfoC("");

            // Tells the home code that a recent-app tile exists while this view plugin is alive.
            HomeRecent.IsRecentExist = true;
            // Removed again in Destroy, so the static event does not keep a destroyed instance
            // reachable.
            CurrentState.AngleChanged += OnAngleChanged;

            // Runs once the auto-play interval has passed after focus and picks thumbnail or live
            // screen for the focused tile.
            thumbnailTimer.Tick += (object source, Timer.TickEventArgs args) =>
            {
                bool isShowThumbnail = IsThumbnailVisibleCase();
                // True means the thumbnail should stay: the live screen is torn down, its PID
                // released and its wind hidden before the thumbnail is shown.
                if (isShowThumbnail)
                {
                    FSLogger.InfoC("Not visible case. Need to destroy VSC.");
                    UpdateVSCThumbnailVisible(false);
                    DestroyVSC();
                    ShowThumbnail(true);
                }
                else
                {
                    // Live case: hide the thumbnail, assign the PID through OnPresented, then show
                    // the screen component with the frame-rate limit hint on.
                    thumbnailLayout.Hide();
                    OnPresented();
                    virtualScreenComponent?.Show();
                    UpdateVSCThumbnailVisible(false);
                    CurrentState.SetWindowHintLimitFPS(true);
                }

                FSLogger.DebugC("onShowTimer with thumbnail: %s1", isShowThumbnail ? "T" : "F");

                // Returning false stops the timer, so it ticks once per start.
                return false;
            };
        }

        /// <summary>
        /// Re-runs focus handling on rotation, but only when recent apps are shown with portrait
        /// support.
        /// </summary>
        private void OnAngleChanged()
        {
            FSLogger.InfoC("OnAngleChanged PortraitMode[%s1]", CurrentState.PortraitMode ? "T" : "F");
            if (CurrentState.ShownWithRecentApp == RecentAppSupportType.PortraitEnabled)
            {
                FocusChanged();
            }
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.InfoC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPVirtualScreenView(parent, CLASS_ID, instanceId);
        }

        /// <summary>
        /// Order matters: the controller must exist before GetAppPid, whose failure path calls it,
        /// and the screen id, wrapper and thumbnail layout must exist before CreateVSC uses them.
        /// </summary>
        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.InfoC("Create: %s1 - %s2", ClassID, InstanceID);

            NoListEffect = true;
            FocusLine = FocusLineEffect.Underline;

            RegisterEventHandler();

            screenController = new VirtualScreenController();

            myPID = GetAppPid("com.quavilor.tv.csfs");
            // alloc virtual screen id
            if (availableVSIds.Count > 0)
            {
                virtualScreenID = availableVSIds[0];
                availableVSIds.RemoveAt(0);
                FSLogger.InfoC("Alloc virtual screen id %d1", virtualScreenID);
            }
            else
            {
                // The id stays -1 here; Destroy then has nothing to return to the pool.
                FSLogger.Exception(new Exception("Already create 5 virtual screen at same time , Not Support More !"));
            }

            using (CheckTime _check = new CheckTime("Create VirtualScreenView"))
            {
                base.Create(myView, entity);

                _check.Check("Start");

                wrapperComponent = new ImageTileBasic("C_ImageTileBasic_01")
                {
                    UnitSize = viewSize,
                    UnitCornerRadiusSizeType = UnitCornerRadiusSizeTypes.unit_corner_radius_size_focus,
                    RoundCornerEnabled = true,
                    RoundCornerStrokeEnabled = true,
                };
                // Touch and tap are turned off; this tile reacts to focus events only.
                wrapperComponent.InputEnabler["Touch"] = false;
                wrapperComponent.InputEnabler["Tap"] = false;
                // Keeps the scale at 1 in every state, so focus does not enlarge the tile.
                wrapperComponent.UpdateStateProperty(StateUtility.StateAll, "Scale", new Vector3(1f, 1f, 1f));

                myView.Add(wrapperComponent);

                thumbnailLayout = new Layout(LayoutTypes.Linear)
                {
                    LayoutParam =
                    {
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        Padding =
                        {
                            Right = 2,
                            Bottom = 1
                        },
                        Align = Aligns.BottomRight
                    }
                };
                if (VPGUIDef.ROUND_CORNER_SUPPORT)
                {
                    thumbnailLayout.UnitCornerRadius = 2.0f;
                }

                wrapperComponent.Add(thumbnailLayout);
                // The thumbnail sits low in the wrapper; CreateVSC then puts the screen component
                // even lower, below the thumbnail.
                thumbnailLayout.LowerToBottom();

                textBox = new TextBox("C_TextBoxMultiLine_01")
                {
                    Name = "EdenVSTextBox",
                    ThemeTextColorChip = "CC_Basic1100",
                    TextWeight = "QuavilorOneUI_700",
                    PointSize = Constant.T28,
                    HorizontalAlign = HorizontalAlignment.End,
                    VerticalAlign = VerticalAlignment.Bottom
                };
                textBox.InputEnabler["Touch"] = false;
                textBox.InputEnabler["Tap"] = false;
                textBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                textBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                thumbnailLayout.Add(textBox);

                // The screen component is created hidden and is shown only by the timer tick.
                CreateVSC();

                UpdateView(entity);

                // Applies the current focus straight away, in case this tile is already focused
                // when created.
                FocusChanged();
            }
        }

        public override void Destroy()
        {
            FSLogger.InfoC("");

            CurrentState.AngleChanged -= OnAngleChanged;

            UnregisterEventHandler();

            // Thumbnail visibility and show state are reset before DestroyVSC releases the PID and
            // hides the wind.
            UpdateVSCThumbnailVisible(false);
            screenController.UpdateCurrentShowState(false);
            DestroyVSC();

            EraseUtil.DisposeAndErase(ref textBox);
            EraseUtil.DisposeAndErase(ref thumbnailLayout);
            EraseUtil.DisposeAndErase(ref wrapperComponent);
            EraseUtil.DisposeAndEraseTimer(ref thumbnailTimer);

            FocusedTile = null;

            screenController.Dispose();
            // InitInstantOn runs only when the plugin is not being recycled (see
            // IsViewPluginRecycled).
            if (!IsViewPluginRecycled())
            {
                screenController.InitInstantOn();
            }

            // free virtual screen id
            if (virtualScreenID != -1 && !availableVSIds.Contains(virtualScreenID))
            {
                availableVSIds.Insert(0, virtualScreenID);
                FSLogger.InfoC("Return back virtual screen id %d1", virtualScreenID);
                virtualScreenID = -1;
            }

            base.Destroy();
        }

        /// <summary>
        /// Releases the PID only if one was assigned, hides the wind, then disposes the component;
        /// SetVSC recreates it when needed.
        /// </summary>
        void DestroyVSC()
        {
            FSLogger.DebugC("isSetVSC: %s1", isSetVSC ? "T" : "F");
            if (isSetVSC)
            {
                UnsetVSC();
            }
            UnsetWind();
            EraseUtil.DisposeAndErase(ref virtualScreenComponent);
        }

        /// <summary>
        /// Only moves focus to the wrapper; the focus work is done by m_OnFocused, which
        /// FocusChanged calls.
        /// </summary>
        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.InfoC("");

            wrapperComponent?.SetFocus();
        }

        /// <summary>
        /// Starts the focused behaviour: shows the focus line, restarts the auto-play timer and
        /// tells the controller and the auto-play monitor. Ignored unless input comes from the
        /// remote key.
        /// </summary>
        internal void m_OnFocused()
        {
            FSLogger.InfoC("");

            if (!Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                FSLogger.InfoC("Ignore the focus event when input device is not RemoteKey");
                return;
            }

            // in case of remained focus
            if (Focused)
            {
                FSLogger.InfoC("Focused again , call m_OnUnfocused at first");
                m_OnUnfocused();
            }

            isLockedAppSelected = false;

            base.OnFocused();
            // OnPresented may assign the app PID here already, before the timer tick.
            OnPresented();

            FocusLineVisible = true;

            if (thumbnailTimer.IsRunning())
            {
                thumbnailTimer.Stop();
            }

            // The timer is stopped above so the new interval applies to a clean start.
            thumbnailTimer.Interval = HomeVideoUtil.GetAutoPlayTimerForTV();
            FSLogger.InfoC("AutoPlay time = %d1", thumbnailTimer.Interval);

            thumbnailTimer.Start();

            CurrentState.AutoPlayTimeForTV = CurrentState.AutoPlayType.Quick;
            Singleton<AutoTuneTimeManager>.GetInstance().UpdateAutoTuneTime(MyEntity?.ID);

            // Sends the latest app data to the controller before its OnFocused.
            screenController.SetAppData(MyEntity?.ID, (MyEntity as CompCSFS)?.BPID, topmostAppStoreID, isAppLocked, appLaunchParams);
            screenController.OnFocused();

            // Paired with StopMonitorRollable in m_OnUnfocused.
            Singleton<StopAutoPlay>.GetInstance().StartMonitorRollable(this);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.InfoC("");

            wrapperComponent?.KillFocus();
        }

        /// <summary>
        /// Undoes m_OnFocused; it returns early when already unfocused, so repeated calls from
        /// FocusChanged are harmless.
        /// </summary>
        internal void m_OnUnfocused()
        {
            FSLogger.InfoC("");

            // in case of remained focus
            if (!Focused)
            {
                FSLogger.Info("Already unfocused , ignore .");
                return;
            }

            CurrentState.SetWindowHintLimitFPS(false);

            isLockedAppSelected = false;

            FocusLineVisible = false;

            screenController.OnUnfocused();

            if (thumbnailTimer.IsRunning())
            {
                FSLogger.InfoC("isSetVSC: %s1", isSetVSC ? "T" : "F");
                thumbnailTimer.Stop();
            }

            // While loading is shown the thumbnail is left as it is. Otherwise ShowThumbnail gets
            // true when another tile has focus, which also resets the controller show state.
            if (!CurrentState.ShowLoading)
            {
                ShowThumbnail(IsOtherTileFocused());
            }

            Singleton<StopAutoPlay>.GetInstance().StopMonitorRollable(this);
            // The base is told last, after local state and the monitor are reset.
            base.OnUnfocused(false, true);
        }

        public override void OnSelected()
        {
            FSLogger.DebugC("OnSelected %s1 - %s2 ", ClassID, InstanceID);
            isLockedAppSelected = false;

            base.OnSelected();

            // For a locked running app whose thumbnail is showing, selection is deferred until
            // OnAppStateChanged sees it in the foreground.
            if (isAppLocked && IsVSCThumbnailVisible() && CommonApp.IsRunning(topmostAppID))
            {
                FSLogger.InfoC("To avoid pin popup, wait to be app resumed.");
                isLockedAppSelected = true;
            }
            else
                screenController.OnSelected();
        }

        public override void Update(Entity entity)
        {
            FSLogger.InfoC("");

            base.Update(entity);

            // Re-reads app data and resizes after the base has taken the new entity.
            UpdateView(entity);
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }

        /// <summary>
        /// Builds the live screen component hidden, fills the wrapper with it, puts it below the
        /// thumbnail layout and links the screen id to this process as parent.
        /// </summary>
        private void CreateVSC()
        {
            virtualScreenComponent = new VirtualScreenComponent("C_VirtualScreenComponent_01", virtualScreenID, VirtualStateName, false)
            {
                Name = "EdenVSComponent",
                LayoutParam =
                {
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    HeightResizePolicy = ResizePolicyTypes.FillToParent
                }
            };
            virtualScreenComponent.InputEnabler["Touch"] = false;
            virtualScreenComponent.InputEnabler["Tap"] = false;
            virtualScreenComponent.UnitCornerRadiusSizeType = UnitCornerRadiusSizeTypes.unit_corner_radius_size_focus;
            virtualScreenComponent.RoundCornerEnabled = true;
            virtualScreenComponent.Hide();

            wrapperComponent.Add(virtualScreenComponent);
            virtualScreenComponent.LowerBelow(thumbnailLayout);

            virtualScreenComponent.UnitSize = viewSize;
            virtualScreenComponent.UpdateLayout();

            VirtualScreenLinker.Instance().SetParentPID(virtualScreenID, myPID);
        }

        /// <summary>
        /// With isAlways true (the default) the controller show state is also set to false; the
        /// live component is hidden either way.
        /// </summary>
        void ShowThumbnail(bool isAlways = true)
        {
            if (isAlways)
            {
                screenController.UpdateCurrentShowState(false);
            }
            UpdateVSCThumbnailVisible(true);
            UpdateThumbnail();
            thumbnailLayout.Show();
            virtualScreenComponent?.Hide();
        }

        private void UpdateView(Entity entity)
        {
            FSLogger.ErrorC("CurrentMode = %s1", FSLogger.GetEnumName(CurrentState.CurrentMode));

            UIData uiData = GetUIData(entity);
            HomeExtension homeExtension = GetHomeExtension(uiData);
            topmostAppID = homeExtension?.app_id;
            topmostAppStoreID = homeExtension?.app_store_id;
            // A missing extension or flag counts as unlocked.
            isAppLocked = homeExtension?.is_lock ?? false;

            appLaunchParams.Clear();
            // Only a non-empty launch_params string is parsed; otherwise the dictionary stays
            // empty after the Clear above.
            if (!string.IsNullOrEmpty(homeExtension?.launch_params?.ToString()))
            {
                // The old dictionary was cleared just above. The deserialized one replaces it, and
                // a JSON null gives an empty one. An invalid JSON string throws here.
                appLaunchParams = JsonSerializer.Deserialize<Dictionary<string, string>>(homeExtension.launch_params.ToString()) ?? new Dictionary<string, string>();
                if(appLaunchParams != null)
                {
                    foreach (KeyValuePair<string, string> entry in appLaunchParams)
                    {
                        FSLogger.InfoC("launch param  , key[%s1] : value[%s2]", entry.Key, entry.Value);
                    }
                }
                
            }

            // In portrait mode the resolved path is replaced by the extension's portrait icon,
            // which can be null.
            rmInstance.GetLocalPath(entity, uiData.focused_icon, out focusedIcon);
            if (CurrentState.PortraitMode)
            {
                focusedIcon = homeExtension?.portait_focus_icon;
            }
            lockFocusedIcon = homeExtension?.lock_focused_icon ?? focusedIcon;

            // The image size is worked out from the lock icon or the normal icon, whichever the
            // controller's lock state picks.
            CalculateImageSize(screenController.IsLockState(isAppLocked) ? lockFocusedIcon : focusedIcon);
            // The child components are resized only when the size has changed.
            if (MyFluxView.UnitSize != viewSize)
            {
                MyFluxView.UnitSize = viewSize;
                wrapperComponent.UnitSize = viewSize;
                wrapperComponent.UpdateLayout();

                if (virtualScreenComponent != null)
                {
                    virtualScreenComponent.UnitSize = viewSize;
                    virtualScreenComponent.UpdateLayout();
                }

                thumbnailLayout.UnitSize = viewSize;
                thumbnailLayout.UpdateLayout();
            }

            textBox.Text = uiData.title ?? "";
            // Text spans the layout width minus 4 units, at a fixed height of 12 units.
            textBox.UnitSize = new UnitSize(thumbnailLayout.UnitSizeWidth - 4, 12);
            textBox.UpdateLayout();

            FSLogger.DebugC("title: %s1, app_id: %s2, app_store_id: %s3", textBox.Text, homeExtension?.app_id, homeExtension?.app_store_id);
            FSLogger.DebugC("is_lock: %s1", isAppLocked ? "T" : "F");

            // Checked again each update, so a terminated flag set earlier is cleared when the app
            // runs again.
            isAppTerminated = !CommonApp.IsRunning(topmostAppID);

            UpdateThumbnail();
            screenController.SetAppData(MyEntity?.ID, (MyEntity as CompCSFS)?.BPID, topmostAppStoreID, isAppLocked, appLaunchParams);

            thumbnailLayout.UpdateLayout();
        }

        /// <summary>
        /// Picks the background icon by the controller's lock state and reports whether the lock
        /// icon is in use. Because lockFocusedIcon falls back to focusedIcon, that comparison is
        /// true when no separate lock icon exists.
        /// </summary>
        private void UpdateThumbnail()
        {
            if (screenController.IsLockState(isAppLocked))
            {
                thumbnailLayout.BackgroundImage = lockFocusedIcon;
            }
            else
            {
                thumbnailLayout.BackgroundImage = focusedIcon;
            }
            screenController.SetLockThumbnail(thumbnailLayout.BackgroundImage == lockFocusedIcon);
        }

        /// <summary>
        /// Toggles the component's thumbnail mode and the screen dim together. Does nothing when
        /// the component was never created or has been destroyed.
        /// </summary>
        void UpdateVSCThumbnailVisible(bool visible)
        {
            if (virtualScreenComponent == null)
            {
                return;
            }

            // Turning the thumbnail on is refused while this tile or an auto-play tab has
            // remote-key focus, so the live screen is not covered.
            if (!IsOtherTileFocused() && visible && Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                FSLogger.InfoC("Don't set VSC thumbnail visible to true because current focus on %s1", CurrentState.FocusedTile?.ID);
                return;
            }

            FSLogger.InfoC("UnitSize[%d1, %d2] CurrentSize[%d3, %d4]",
                virtualScreenComponent.UnitSize.Width, virtualScreenComponent.UnitSize.Height,
                (int)(virtualScreenComponent.CurrentSize.Width * virtualScreenComponent.WorldScale.X),
                (int)(virtualScreenComponent.CurrentSize.Height * virtualScreenComponent.WorldScale.Y));
            // Manual geometry updates are turned on only when the rendered width is non-zero: a
            // CurrentSize width of 0 gives false even when visible is true.
            virtualScreenComponent.ManualScreenGeometryUpdate = virtualScreenComponent.CurrentSize.Width * virtualScreenComponent.WorldScale.X == 0 ? false : visible;
            FSLogger.InfoC("ManualScreenGeometryUpdate[%s1]", virtualScreenComponent.ManualScreenGeometryUpdate ? "T" : "F");
            virtualScreenComponent.ThumbnailVisible = visible;

            // Showing enables the dim with alpha 255 and the first alpha value; hiding sets the
            // other value and then disables the dim.
            if (visible)
            {
                // set transparend dim window depth => 24
                VirtualScreenLinker.Instance().EnableVirtualScreenDim(virtualScreenID, 0, 0, 0, 0, 255);
                VirtualScreenLinker.Instance().SetVirtualScreenDimAlpha(virtualScreenID, DimWindowDepth24);
            }
            else
            {
                VirtualScreenLinker.Instance().SetVirtualScreenDimAlpha(virtualScreenID, DimWindowDepth32);
                VirtualScreenLinker.Instance().DisableVirtualScreenDim(virtualScreenID);
            }

            virtualScreenComponent.UpdateLayout();
        }

        bool IsVSCThumbnailVisible()
        {
            if (virtualScreenComponent == null)
            {
                return false;
            }

            return virtualScreenComponent.ThumbnailVisible;
        }

        void OnPresented()
        {
            // Marks the show state partial once a PID is assigned in portrait-enabled mode.
            if (recentPID != -1 && CurrentState.ShownWithRecentApp == RecentAppSupportType.PortraitEnabled
                && CurrentState.CurrentShowState != "partial")
            {
                CurrentState.CurrentShowState = "partial";
            }

            FSLogger.InfoC("AppID: %s1 PID: %d1 ShownWithRecentApp: %s2", topmostAppID, recentPID,
                FSLogger.GetEnumName(CurrentState.ShownWithRecentApp));

            // SetVSC and SetWind run only when no PID is assigned yet, recent apps are
            // portrait-enabled, the show mode is not Full, this tile or an auto-play tab has
            // focus, and the update is not a rotation. Otherwise an assigned PID is checked and
            // moved back to this screen id if another id holds it.
            if (!(recentPID == -1 && CurrentState.ShownWithRecentApp == RecentAppSupportType.PortraitEnabled
                && CurrentState.GetShowModeState(CurrentState.CurrentMode) != ShowModeState.Full
                && !IsOtherTileFocused())
                || screenController.IsUpdateByRotation())
            {
                if (VirtualScreenController.GetVSIDofPID(recentPID) != virtualScreenID)
                {
                    FSLogger.ErrorC("The pid is assign to another vsid , re-assign again !");
                    VirtualScreenController.VirtualScreenAssignPID(recentPID, virtualScreenID);
                }
            }
            else
            {
                SetVSC();
                SetWind();
            }
        }

        /// <summary>
        /// False when the focused tile is an auto-play tab or has this instance id, true for any
        /// other tile.
        /// </summary>
        private bool IsOtherTileFocused()
        {
            bool isAutoPlayTab = IsAutoPlayTabTile(CurrentState.FocusedTile);

            FSLogger.InfoC("Focused tile InstanceID[%s1] , isAutoPlayTab[%s2]",
                CurrentState.FocusedTile?.InstanceID, isAutoPlayTab ? "T" : "F");

            if (isAutoPlayTab || CurrentState.FocusedTile?.InstanceID == base.InstanceID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Recreates the component when DestroyVSC has removed it, otherwise re-sets the parent
        /// PID, then assigns the app's PID to the screen id.
        /// </summary>
        private void SetVSC()
        {
            if (virtualScreenComponent == null)
            {
                FSLogger.ErrorC("Need to create VSC");
                CreateVSC();
            }
            else
            {
                VirtualScreenLinker.Instance().SetParentPID(virtualScreenID, myPID);
            }

            // The show state is set before the lookup; a failing GetAppPid sets it back to false.
            screenController.UpdateCurrentShowState(true);
            recentPID = GetAppPid(topmostAppID);
            FSLogger.InfoC("PID: %d1", recentPID);
            if (recentPID == -1)
            {
                // No PID means isSetVSC stays false, so SetWind will not show the wind.
                return;
            }

            VirtualScreenController.VirtualScreenAssignPID(recentPID, virtualScreenID);

            isSetVSC = true;
        }

        /// <summary>
        /// Releases the PID from the screen id and clears the deferred locked selection, as the app
        /// is no longer linked.
        /// </summary>
        private void UnsetVSC()
        {
            FSLogger.InfoC("recentPID: %d1", recentPID);
            VirtualScreenController.VirtualScreenReleasePID(recentPID, virtualScreenID);
            recentPID = -1;
            isSetVSC = false;
            isLockedAppSelected = false;
        }

        /// <summary>
        /// The wind is shown only after a PID was assigned; it is fetched once and reused.
        /// </summary>
        private void SetWind()
        {
            if (!isSetVSC)
            {
                FSLogger.InfoC("no show wind");
                return;
            }
            if (wind == null)
            {
                wind = WindManager.GetWind();
            }
            FSLogger.ErrorC("ShowWind");
            wind.ShowWind();
        }

        private void UnsetWind()
        {
            FSLogger.InfoC("");
            if (wind == null)
            {
                FSLogger.ErrorC("wind is null");
                return;
            }

            string pageId = CurrentStateManager.SelectedPageTile?.ID ?? "";
            // In landscape with the plugin recycled, the wind is left shown; every other case
            // hides it.
            if (!CurrentState.PortraitMode && IsViewPluginRecycled())
            {
                FSLogger.InfoC("Do not hide wind");
            }
            else
            {
                FSLogger.ErrorC("HideWind");
                wind.HideWind();
            }
        }

        /// <summary>
        /// True only when the home is shown, focus is on the page and the selected page id matches
        /// the fixed id below.
        /// </summary>
        private bool IsViewPluginRecycled()
        {
            string pageId = CurrentStateManager.SelectedPageTile?.ID ?? "";
            FSLogger.InfoC("Shown: %s1 FocusToPage: %s2 PageId: %s3",
                    FSLogger.GetEnumName(CurrentState.CurrentMode), CurrentState.IsFocused(FocusType.Page) ? "T" : "F", pageId);

            return CurrentState.Shown && CurrentState.IsFocused(FocusType.Page) && pageId == "d/media.category";
        }

        /// <summary>
        /// Returns the process id of a running app. Any exception gives -1 and also sets the
        /// controller show state to false.
        /// </summary>
        int GetAppPid(string appId)
        {
            int pid = -1;
            try
            {
                using (ApplicationRunningContext _appCtx = new ApplicationRunningContext(appId))
                {
                    pid = _appCtx.ProcessId;
                }
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[%s1] Invalid %s2", appId, ex.Message);
                screenController.UpdateCurrentShowState(false);
                return -1;
            }

            return pid;
        }

        /// <summary>
        /// Decides in the timer tick whether to keep the thumbnail. It returns true, keep the
        /// thumbnail, when the tile is not fully visible, recent apps are not portrait-enabled, the
        /// app has terminated, portrait mode is on, the app is in lock state, or auto-play sound is
        /// muted.
        /// </summary>
        private bool IsThumbnailVisibleCase()
        {
            if (!string.IsNullOrEmpty(topmostAppID))
            {
                try
                {
                    if (!ApplicationManager.IsRunning(topmostAppID))
                    {
                        // This only ever sets the flag; lookup exceptions are logged and leave it
                        // unchanged.
                        isAppTerminated = true;
                    }
                }
                catch (InvalidOperationException)
                {
                    FSLogger.ErrorC("InvalidOperation - %s1 is not exist!!", topmostAppID);
                }
                catch (ArgumentException e)
                {
                    FSLogger.DebugC("ArgumentException: %s1", e.Message);
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }
            }

            // -1 when the view has no body, so an auto-play tab focus then counts as not visible.
            float screenPositionX = -1;
            if (MyFluxView?.HasBody() ?? false)
            {
                screenPositionX = MyFluxView.ScreenPosition?.X ?? -1f;
            }

            FSLogger.InfoC("screen position x : %d1", screenPositionX);

            bool ret = true;

            // Example: screenPositionX -1 with an auto-play tab focused makes ret false, so the
            // method returns true and the thumbnail stays.
            if (!isVisible || (screenPositionX < 0f && IsAutoPlayTabTile(CurrentState.FocusedTile)))
            {
                FSLogger.ErrorC("VP is not entirely visible.");
                ret = false;
            }

            FSLogger.InfoC("ShownWithRecentApp: %s1, isAppTerminated: %s2, PortraitMode: %s3",
                FSLogger.GetEnumName(CurrentState.ShownWithRecentApp), isAppTerminated ? "T" : "F", PortraitMode ? "T" : "F");
            return !(ret
                && CurrentState.ShownWithRecentApp == RecentAppSupportType.PortraitEnabled
                && !isAppTerminated && !PortraitMode && !screenController.IsLockState())
                || HomeVideoUtil.IsMuteAutoPlaySound();
        }

        /// <summary>
        /// Switches to the thumbnail when the topmost app exits, but only with portrait-enabled
        /// recent apps and unless an unlocked app's thumbnail is already visible.
        /// </summary>
        private void ApplicationTerminated(object sender, ApplicationTerminatedEventArgs e)
        {
            if (CurrentState.ShownWithRecentApp != RecentAppSupportType.PortraitEnabled
                || (!isAppLocked && IsVSCThumbnailVisible()))
            {
                return;
            }

            if (topmostAppID == e?.ApplicationRunningContext?.ApplicationId)
            {
                FSLogger.ErrorC("Terminated App: %s1", topmostAppID);
                isAppTerminated = true;
                ShowThumbnail();
            }
        }

        /// <summary>
        /// Completes the selection deferred in OnSelected once the linked PID reaches the
        /// foreground.
        /// </summary>
        private void OnAppStateChanged(object sender, AppStateChangeEventArgs e)
        {
            if (e.Pid != recentPID || !isLockedAppSelected || e.State != (int)AppState.Foreground)
            {
                return;
            }
            screenController.OnSelected();
        }

        public void OnChangeValue(Vdb.StringKey key, string value)
        {
        }

        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
        }

        /// <summary>
        /// Reacts only to the "vs_hide" key with a boolean true; any other value or key leaves the
        /// screen as it is.
        /// </summary>
        public void OnChangeValue(string key, object value)
        {
            FSLogger.InfoC("vs_hide. isSetVSC: %s1", isSetVSC ? "T" : "F");
            if (key != "vs_hide")
            {
                return;
            }

            bool isHide = value is bool && (bool)value;
            if (isHide)
            {
                // Tears down the live screen and restarts the controller the same way Destroy
                // does, but keeps the view plugin alive.
                UpdateVSCThumbnailVisible(false);
                DestroyVSC();
                screenController.Dispose();
                screenController.InitInstantOn();
            }
        }

        /// <summary>
        /// Every subscription here is removed in UnregisterEventHandler; the power manager is
        /// created only when none exists.
        /// </summary>
        private void RegisterEventHandler()
        {
            Singleton<Vdb>.GetInstance().RegisterListener("vs_hide", this);

            ApplicationManager.ApplicationTerminated += ApplicationTerminated;
            AppManagerExtension.appStateChanged += OnAppStateChanged;

            CurrentState.FocusChanged += FocusChanged;
            CurrentState.WakeupByChannelKey += WakeupByChannelKey;
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChanged;

            if (powerManager == null)
            {
                powerManager = new FSPowerManager();
                powerManager.SetListener(this);
            }
        }

        /// <summary>
        /// Leaving remote-key input while focused unfocuses the tile, as focus handling works only
        /// with the remote key.
        /// </summary>
        private void InputDeviceChanged()
        {
            FSLogger.InfoC("Input Device Change to %s1 , Focused[%s2]", FSLogger.GetEnumName(Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice), Focused ? "T" : "F");
            if (!Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey() && Focused)
            {
                m_OnUnfocused();
            }
        }

        private void UnregisterEventHandler()
        {
            Singleton<Vdb>.GetInstance().UnregisterListener("vs_hide", this);

            ApplicationManager.ApplicationTerminated -= ApplicationTerminated;
            AppManagerExtension.appStateChanged -= OnAppStateChanged;

            CurrentState.FocusChanged -= FocusChanged;
            CurrentState.WakeupByChannelKey -= WakeupByChannelKey;
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChanged;
            // Dropping the power manager lets the next RegisterEventHandler create a new one.
            if (powerManager != null)
            {
                powerManager.RemoveListener(this);
                powerManager = null;
            }
        }

        /// <summary>
        /// Central focus handler. Focus on an auto-play tab or on this entity's id runs m_OnFocused
        /// only when the tile is visible and power is On; focus anywhere else runs m_OnUnfocused.
        /// </summary>
        private void FocusChanged()
        {
            FSLogger.DebugC("FocusChanged - START");

            if (!Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                FSLogger.InfoC("FocusChanged - END, Ignore the focus event when input device is not RemoteKey");
                return;
            }

            FSLogger.InfoC("Focused tile: %s1 -> %s2", FocusedTile?.ID, CurrentState.FocusedTile?.ID);
            FocusedTile = CurrentState.FocusedTile;
            bool isAutoPlayTab = IsAutoPlayTabTile(CurrentState.FocusedTile);
            FSLogger.InfoC("isAutoPlayTab : %s1 , Foucs TileID : %s2 , isVisible : %s3", isAutoPlayTab ? "T" : "F", CurrentState.FocusedTile?.ID, isVisible ? "T" : "F");
            if (isAutoPlayTab || CurrentState.FocusedTile?.ID == MyEntity?.ID)
            {
                if (!isVisible)
                {
                    FSLogger.InfoC("Recent is not visible.");
                    return;
                }

                if (powerManager?.PowerState() != FSPowerManager.State.On)
                {
                    FSLogger.InfoC("Current Power state is NOT State.On !");
                    return;
                }

                m_OnFocused();
            }
            else
            {
                m_OnUnfocused();
            }

            FSLogger.DebugC("FocusChanged - END");
        }

        /// <summary>
        /// The base records the new visibility first, because FocusChanged reads isVisible.
        /// </summary>
        public override void VisibilityChanged(bool isVisible, bool isEntirely)
        {
            base.VisibilityChanged(isVisible, isEntirely);

            FocusChanged();
        }

        /// <summary>
        /// Turns the thumbnail on, subject to the focus check in UpdateVSCThumbnailVisible.
        /// </summary>
        private void WakeupByChannelKey()
        {
            FSLogger.ErrorC("WakeupByChannelKey - Hide Recent App");
            UpdateVSCThumbnailVisible(true);
        }

        /// <summary>
        /// Only a change from Standby to On re-runs focus handling, since FocusChanged skips
        /// focusing while power is not On.
        /// </summary>
        public void OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous)
        {
            FSLogger.InfoC("OnPowerChange %s1 -> %s2", FSLogger.GetEnumName(previous), FSLogger.GetEnumName(current));
            if (previous == FSPowerManager.State.Standby && current == FSPowerManager.State.On)
            {
                FocusChanged();
            }
        }
    }
}
