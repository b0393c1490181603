/*
 * Drives the full-screen menu view. CreateViews builds stacked root layouts on the window's
 * default layer for category pages, the sidebar with its background and lighting layers, the
 * system page and the partial UI. It hands their inner layouts to a home, a system and a
 * partial-UI controller, which fill them. ChangeMode is the hub: it shows or hides those layers
 * and writes the shared TPage.CurrentState mode. ShowModeStateChange switches AV, key and
 * auto-hide state when moving between full and partial show states, and two one-shot timers defer
 * partial-menu setup and hiding. Nearly every member dereferences fields that stay null until
 * CreateViews runs and are released in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.NUI;
using Tizen.TV.Application;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Newtonsoft.Json.Linq;
using Tizen.TV.UIFW.UIConfig;
using TPage = Tizen.TV.Service.ViewPlugin.Page;
using Common = Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Page view that also listens for config string changes, so OnChange can react once
    /// SetPartialMenuState has registered it for LAST_USED_APP_FOR_PARTIAL.
    /// </summary>
    class FullView : PageViewBase , IConfigStrListener
    {
        /// <summary>
        /// Targets accepted by ChangeMode. Each one ends with a different ShowMode in CurrentState:
        /// Home gives FULLSCREEN_MENU, System gives PartialUI, PartialUI gives
        /// PARTIAL_MENU_LAUNCH_FULLSCREEN_MENU and PartialUIWithHome keeps its own name.
        /// </summary>
        internal enum Type
        {
            Home,
            System,
            PartialUI,
            PartialUIWithHome,
        }

        private FullViewModel vm = null;

        /// <summary>
        /// Set at the end of CreateViews and cleared first in OnDestroy; HandlePartialKey logs an
        /// exception and does nothing while it is false.
        /// </summary>
        private bool viewCreated = false;
        private FSRootLayout categoryRootLayout = null;
        /// <summary>
        /// Holds one 1x1 placeholder image. The first non-cold-boot ChangeShowMode call disposes
        /// both this layout and dummyComponent, and OnDestroy passes them to DisposeAndErase as
        /// well.
        /// </summary>
        private FSRootLayout dummyRootLayout = null;
        private Tizen.TV.FLUX.Component.Layout categoryPageLayout = null;

        private FSRootLayout systemRootLayout = null;
        private Tizen.TV.FLUX.Component.Layout systemPageLayout = null;

        private FSRootLayout sidebarRootLayout = null;
        private Tizen.TV.FLUX.Component.Layout sidebarPageLayout = null;
        /// <summary>
        /// Sidebar background tree: sidebarBGTopLayout holds sidebarBGFixedPositionLayout, which
        /// holds sidebarBGFlexHLayout, which holds sidebarBGExtendedLayout and lightingImageBox.
        /// sidebarBGGaradientLayout separately holds sidebarGradientLayout. ShowSideBar and
        /// HideSideBar move and fade the parts of this tree together.
        /// </summary>
        private Tizen.TV.FLUX.Component.Layout sidebarBGTopLayout = null;
        private Tizen.TV.FLUX.Component.Layout sidebarBGGaradientLayout = null;
        private Tizen.TV.FLUX.Component.Layout sidebarBGFixedPositionLayout = null;
        private Tizen.TV.FLUX.Component.Layout sidebarBGFlexHLayout = null;
        private Tizen.TV.FLUX.Component.Layout sidebarGradientLayout = null;
        private Tizen.TV.FLUX.Component.Layout sidebarBGExtendedLayout = null;
        private LightingImageBox lightingImageBox = null;
        private FSRootLayout partialUIRootLayout = null;
        private Tizen.TV.FLUX.Component.Layout partialUILayout = null;

        private ImageBox dummyComponent = null;

        /// <summary>
        /// The three controllers own the actual page content; this class only decides which of
        /// their layers is visible and forwards events to them.
        /// </summary>
        private HomeController homeController = null;
        private SystemController systemController = null;
        private PartialUIController partialUIController = null;
        private OnSelectLoadingView onSelectLoadingView = null;
        private PowerOnKnoxLogoView powerOnKnoxLogoView = null;

        /// <summary>
        /// spreadAnimation is shared by sidebar spread and fold, so each of those calls stops and
        /// clears it first. appearAnimation and disappearAnimation are created lazily by the
        /// immersive banner methods. The two hide animations only fade; their Finished handlers
        /// call Hide.
        /// </summary>
        private FluxAnimation spreadAnimation = null;
        private FluxAnimation appearAnimation = null;
        private FluxAnimation disappearAnimation = null;
        private FluxAnimation sidebarHideAnimation = null;
        private FluxAnimation categoryHideAnimation = null;

        /// <summary>
        /// partialMenuStateTimer delays SetPartialMenuState after leaving a full show state, and
        /// hideTimer delays HideRootLayout when hiding from a full show state.
        /// </summary>
        private Timer partialMenuStateTimer = null;
        private Timer hideTimer = null;

        /// <summary>
        /// True until the first OnShow or HandlePartialKey. While it is true, HandlePartialKey
        /// launches an app with an entry-point bundle instead of raising this window.
        /// </summary>
        private bool appControlBySystemKey = true;

        /// <summary>
        /// Lighting image scales: half height while the sidebar is folded, full height while it is
        /// spread.
        /// </summary>
        private readonly Vector3 sidebarRayScale05 = new Vector3(1.0f, 0.5f, 1.0f);
        private readonly Vector3 sidebarRayScale1 = new Vector3(1.0f, 1.0f, 1.0f);

        public FullView(FullViewModel vm)
        {
            this.vm = vm;

            // 700 ms on low and mid performance models, 600 ms on the rest.
            partialMenuStateTimer = new Timer(GUIDef.LOW_PERF_MODEL || GUIDef.MID_PERF_MODEL ? 700U : 600U);
            partialMenuStateTimer.Tick += (source, e) =>
            {
                SetPartialMenuState();
                // Returning false ends the timer after this tick, so each Start runs
                // SetPartialMenuState at most once.
                return false;
            };

            // 100 ms grace period that OnShow, SwitchPage, focus requests and other entry points
            // cancel with Stop before the layers are hidden.
            hideTimer = new Timer(100);
            hideTimer.Tick += (source, e) =>
            {
                HideRootLayout();
                return false;
            };

            // A panel mute lets pending partial-menu setup run immediately instead of waiting for
            // the timer; see PanelMuteInvoked.
            Singleton<FSAVMuteControl>.GetInstance().PanelMute += PanelMuteInvoked;

            PresetController.RegisterColorChipTable(GUIDef.HOME_COLORTABLE);
            // Hides the power-on logo when focus moves away from its tile; OnDestroy removes this
            // subscription.
            TPage.CurrentState.FocusChanged += CheckKnoxLogoView;
        }

        private void CheckKnoxLogoView()
        {
            FSLogger.DebugC("FocusChanged - START");
            // The tile that keeps the logo visible differs between the Android TV flag build and
            // the others.
            var knoxTileId = GUIDef.ANDROID_TV_FLAG ?
                    "d/media.page.category@foryou23" :
                    "d/ug.tab@ForYou";
            // Because of the null-conditional, having no focused tile at all also counts as
            // leaving the logo tile and hides a visible logo.
            if (powerOnKnoxLogoView != null &&
                    powerOnKnoxLogoView.Visible &&
                    TPage.CurrentState.FocusedTile?.ID != knoxTileId)
            {
                HidePowerOnKnoxLogo();
            }
            FSLogger.DebugC("FocusChanged - END");
        }

        /// <summary>
        /// Runs once the partial menu has settled. It releases the video connection and the
        /// exclusive AV session and reapplies the resolution. It then registers for the last-used
        /// partial app key, so OnChange can later re-enable settings, and puts the system
        /// controller in partial mode.
        /// </summary>
        private void SetPartialMenuState()
        {
            Singleton<Common.TVServiceController>.GetInstance().ConnectToVideo(false, false);
            Singleton<Common.TVServiceController>.GetInstance().TvsExclusiveAVSession(false);
            Singleton<FSAVMuteControl>.GetInstance().ReapplyResolution(true);

            // Registration is one-shot: OnChange unregisters itself, so every partial entry
            // registers again here.
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.LAST_USED_APP_FOR_PARTIAL, this);
            systemController.SetPartialMode();

            // The window hint for the TV service state is reset to "0" unless the previous
            // full-screen app is the TV viewer.
            if (Singleton<Common.TVServiceController>.GetInstance().PreviousFullScreenApp != "org.tizen.tv-viewer")
            {
                TPage.CurrentState.WindowHintTvsState = "0";
            }

            // Only when this window lacks focus and the menu app is in the background is the named
            // package paused. Any exception from the running-context query is logged and
            // swallowed.
            if (!TPage.CurrentState.WindowFocused)
            {
                try
                {
                    using (var context = new ApplicationRunningContext("org.tizen.menu"))
                    {
                        if (context.State == ApplicationRunningContext.AppState.Background)
                        {
                            AppManagerExtension.PauseApp("com.quavilor.tv.csfs");
                        }
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.Error(ex);
                }
            }
        }

        /// <summary>
        /// If the partial-menu timer is still pending, it is stopped and the spread animation is
        /// jumped to its final state and cleared. SetPartialMenuState then runs right away, so it
        /// is never left waiting or run twice. If the timer already fired, nothing happens.
        /// </summary>
        private void PanelMuteInvoked()
        {
            if (partialMenuStateTimer.IsRunning())
            {
                partialMenuStateTimer.Stop();
                spreadAnimation.Stop(Animation.EndActions.StopFinal);
                spreadAnimation.Clear();
                SetPartialMenuState();
            }
        }

        /// <summary>
        /// Final stage of OnHide, run directly or after hideTimer. It hides every root layer
        /// without animation, hides all three controllers and folds the sidebar without animation.
        /// </summary>
        private void HideRootLayout()
        {
            ChangeSidebarOpacity(false, false);
            ChangeCategoryOpacity(false, false);
            systemRootLayout.Hide();
            partialUIRootLayout.Hide();

            systemController.OnHide();
            homeController.OnHide();                    //Instead doing in ChangeMode
            partialUIController.OnHide();
            HideSideBar(false);
        }

        public void OnItemClick(Tile tile)
        {
            homeController.OnItemClick(tile);
        }

        /// <summary>
        /// Entry for the partial-menu key. The default sidebar row is requested even before the
        /// viewCreated check, but only when in PartialUI mode with no selected page tile.
        /// </summary>
        public void HandlePartialKey(string entryPoint, TPage.ShowMode mode)
        {
            FSLogger.ErrorC("handle partial key");

            if (mode == TPage.ShowMode.PartialUI &&
                    TPage.CurrentStateManager.SelectedPageTile == null)
            {
                TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.ChangeRow,
                        Singleton<ViewPluginDataController>.GetInstance().GetSidebarDefaultFocus());
            }

            if (!viewCreated)
            {
                FSLogger.Exception(new Exception("FullView is not exist!!"));
                return;
            }

            // Cancels any pending hide so the layers hidden below are not hidden again by the
            // timer.
            hideTimer.Stop();
            // Coming from a non-partial show state, the sidebar and category are hidden at once so
            // the partial menu does not appear over them.
            if (TPage.CurrentState.GetShowModeState(TPage.CurrentState.CurrentMode) !=
                    TPage.ShowModeState.Partial)
            {
                ChangeCategoryOpacity(false, false);
                ChangeSidebarOpacity(false, false);
                HideSideBar(false, false);
            }

            // Mode and show state are written before the possible launch below, so the next OnShow
            // switches on the partial mode.
            TPage.CurrentState.CurrentMode = mode;
            TPage.CurrentState.CurrentShowState = "partial_menu";
            // First call only: the flag is cleared and an app launch carrying the entry point is
            // used instead of raising the window; the call returns right after.
            if (appControlBySystemKey)
            {
                appControlBySystemKey = false;
                using (new CheckTime("Launch for Exit BG State"))
                {
                    var bundle = new Dictionary<string, string>()
                    {
                        {"entry_point", entryPoint}
                    };
                    AppLauncher.LaunchApp("com.quavilor.tv.csfs", bundle);
                }
                return;
            }

            // Later calls bring this window forward, let it take focus and route key events to it.
            Window.Instance.SetAcceptFocus(true);
            Window.Instance.Raise();
            Window.Instance.Activate();
            TVWindow.ReceiveKeyEvent(Window.Instance);
        }

        /// <summary>
        /// Forwards view-model list changes to the home controller. Only item updates do more,
        /// refreshing the sidebar fold background and lighting when the updated tile shares a
        /// ClassID with the current page tile.
        /// </summary>
        public override void OnNotify(PageViewModelEventArgs args)
        {
            FSLogger.DebugC("OnNotify %s1", args.ToString());
            switch (args.Type)
            {
                case PageEventArgs.PageEventType.ViewModelUpdateItem:
                    {
                        homeController.OnUpdateItem(args.GroupIndex, args.ItemIndex, args.Tile);

                        var tile = args.Tile?.Tile;
                        if ((vm.GetCurrentTile() != null) && (tile != null) &&
                                (vm.GetCurrentTile().ClassID == tile.ClassID))
                        {
                            // state changed tile is parent tile.
                            if (tile.CurrentElement?.UiExtension != null)
                            {
                                var uiExtension = tile.CurrentElement.UiExtension.ToObject<SideBarUtil.SideBarExtension>();
                                if (uiExtension != null)
                                {
                                    // The image is assigned only when it is non-empty and differs
                                    // from the current one, so the same background is not
                                    // reloaded.
                                    if (!string.IsNullOrEmpty(uiExtension.sidebar_fold_bg) &&
                                        sidebarGradientLayout.BackgroundImage != uiExtension.sidebar_fold_bg)
                                    {
                                        sidebarGradientLayout.BackgroundImage = uiExtension.sidebar_fold_bg;
                                    }

                                    // Lighting is reinitialised for both orientations, with the
                                    // current PortraitMode choosing which one applies.
                                    lightingImageBox.Init(uiExtension.lighting_url, uiExtension.lighting_url_portrait, TPage.CurrentState.PortraitMode);
                                }
                            }
                        }
                    }
                    break;

                case PageEventArgs.PageEventType.ViewModelRemoveItem:
                    homeController.OnRemoveItem(args.GroupIndex, args.ItemIndex);
                    break;

                case PageEventArgs.PageEventType.ViewModelInsertItem:
                    homeController.OnInsertTile(args.GroupIndex, args.ItemIndex, args.Tile);
                    break;

                case PageEventArgs.PageEventType.ViewModelReset:
                    homeController.ResetViews();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Applies a page theme from a JSON string using System.Text.Json; null or empty input
        /// returns without changes. It registers the color chip table and system icon presets, then
        /// sets backgrounds, notifies the home controller and reloads lighting.
        /// </summary>
        internal void PageChanged(string sendData)
        {
            if (string.IsNullOrEmpty(sendData))
            {
                return;
            }

            var uiExtension = global::System.Text.Json.JsonSerializer.Deserialize<SideBarUtil.SideBarExtension>(sendData);
            if (uiExtension != null)
            {
                PresetController.RegisterColorChipTable(uiExtension.color_table);
                PresetController.RegisterSystemIconColorPreSet(
                    uiExtension.sidebar_system_colorpreset,
                    uiExtension.sidebar_system_color_normal,
                    uiExtension.sidebar_system_color_selected,
                    uiExtension.sidebar_system_color_disabled);
                SetBGColor(uiExtension);
                homeController.PageChanged(uiExtension);
                lightingImageBox.Init(uiExtension.lighting_url, uiExtension.lighting_url_portrait, TPage.CurrentState.PortraitMode);
            }
        }

        /// <summary>
        /// Same theme application as the string overload, but converts a Newtonsoft JObject; a null
        /// object or a null conversion result does nothing.
        /// </summary>
        internal void PageChanged(JObject uiExtension)
        {
           if (uiExtension != null)
            {
                var ext = uiExtension.ToObject<SideBarUtil.SideBarExtension>();
                if (ext != null)
                {
                    PresetController.RegisterColorChipTable(ext.color_table);
                    PresetController.RegisterSystemIconColorPreSet(
                        ext.sidebar_system_colorpreset,
                        ext.sidebar_system_color_normal,
                        ext.sidebar_system_color_selected,
                        ext.sidebar_system_color_disabled);
                    SetBGColor(ext);
                    homeController.PageChanged(ext);
                    lightingImageBox.Init(ext.lighting_url, ext.lighting_url_portrait, TPage.CurrentState.PortraitMode);
                }
            }
        }

        /// <summary>
        /// Only under the lite-memory option does pausing drop every page held by the three
        /// controllers; otherwise pausing frees nothing here.
        /// </summary>
        public void OnPause()
        {
            if (GUIDef.LITE_MEMORY_SUPPORT)
            {
                DestroyAllCategory();
            }
        }

        private void DestroyAllCategory()
        {
            homeController.DestroyAllPage();
            systemController.DestroyAllPage();
            partialUIController.DestroyAllPage();
        }

        /// <summary>
        /// Central mode switch. currentMode is captured before any change because
        /// ShowModeStateChange and the later show-state checks compare the old mode with the new
        /// one. With force set, System and PartialUI hide the sidebar and category even when the
        /// old state was not Full.
        /// </summary>
        public void ChangeMode(Type type, bool withAni = true, bool force = false)
        {
            var currentMode = TPage.CurrentState.CurrentMode;
            FSLogger.DebugC("ChangeMode = %s1 -> %s2", FSLogger.GetEnumName(currentMode), FSLogger.GetEnumName(type));

            switch (type)
            {
                case Type.Home:
                    {
                        // Home cancels pending partial setup and hides the partial UI while
                        // CurrentMode still holds the old partial mode, which HidePartialUI needs.
                        // It then runs the full-state transition and shows the sidebar, category
                        // and system layers.
                        partialMenuStateTimer.Stop();
                        HidePartialUI();
                        ShowModeStateChange(TPage.ShowMode.FULLSCREEN_MENU, currentMode);
                        TPage.CurrentState.CurrentMode = TPage.ShowMode.FULLSCREEN_MENU;

                        KeyRegistrant.GetInstance().UnregisterExitKey();

                        ChangeSidebarOpacity(true, withAni);
                        ChangeCategoryOpacity(true, withAni);
                        systemRootLayout.Show();
                        homeController.OnShow(withAni, false);
                    }
                    break;

                case Type.System:
                    {
                        // System hides the home layers only when forced or leaving a Full state.
                        // The system controller is reinitialised when coming from Full, but only
                        // switched to partial mode when coming from Partial; both checks use the
                        // captured old mode.
                        TPage.CurrentState.DisableAutoUpdateVideoGeometry = false;

                        if (force || (TPage.CurrentState.GetShowModeState(currentMode) == TPage.ShowModeState.Full))
                        {
                            ChangeCategoryOpacity(false, withAni);
                            ChangeSidebarOpacity(false, withAni);
                            // The fold animates only when the view is already shown, and it passes
                            // focusToSystem as true for the category dimming.
                            HideSideBar(withAni && TPage.CurrentState.Shown, true);
                        }
                        HidePartialUI();
                        systemRootLayout.Show();

                        ShowModeStateChange(TPage.ShowMode.PartialUI, currentMode);
                        TPage.CurrentState.CurrentMode = TPage.ShowMode.PartialUI;
                        if (TPage.CurrentState.GetShowModeState(currentMode) == TPage.ShowModeState.Full)
                        {
                            systemController.InitState();
                        }
                        if (TPage.CurrentState.GetShowModeState(currentMode) == TPage.ShowModeState.Partial)
                        {
                            systemController.SetPartialMode();
                        }
                    }
                    break;

                case Type.PartialUI:
                    {
                        TPage.CurrentState.DisableAutoUpdateVideoGeometry = false;
                        TPage.CurrentState.FirstFocus = true;

                        // PartialUI hides the sidebar and category without animation whatever
                        // withAni is, and only the fold may animate.
                        if (force || (TPage.CurrentState.GetShowModeState(currentMode) == TPage.ShowModeState.Full))
                        {
                            ChangeCategoryOpacity(false, false);
                            ChangeSidebarOpacity(false, false);
                            HideSideBar(withAni && TPage.CurrentState.Shown, false);
                        }

                        // Transition work runs before the mode is stored, with the toast popup
                        // closed in between.
                        ShowModeStateChange(TPage.ShowMode.PARTIAL_MENU_LAUNCH_FULLSCREEN_MENU, currentMode);
                        Singleton.Resolve<WidgetManager>().HideImageToastPopup();
                        TPage.CurrentState.CurrentMode = TPage.ShowMode.PARTIAL_MENU_LAUNCH_FULLSCREEN_MENU;

                        systemRootLayout.Hide();
                        partialUIRootLayout.Show();

                        partialUIController.OnShow(true, false);
                    }
                    break;

                // PartialUIWithHome leaves the home layers as they are and skips
                // ShowModeStateChange. It registers the exit key itself, overlays the partial UI
                // and cancels any move mode in progress.
                case Type.PartialUIWithHome:
                    {
                        TPage.CurrentState.DisableAutoUpdateVideoGeometry = false;
                        TPage.CurrentState.FirstFocus = true;

                        KeyRegistrant.GetInstance().RegisterExitKey();
                        TPage.CurrentState.CurrentMode = TPage.ShowMode.PartialUIWithHome;

                        partialUIRootLayout.Show();
                        partialUIController.OnShow(true, false);
                        CancelMoveMode();
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The partial layer is always hidden, but its controller's OnHide runs only while
        /// CurrentMode is one of the two partial-UI modes. Callers must therefore call this before
        /// overwriting CurrentMode.
        /// </summary>
        internal void HidePartialUI()
        {
            partialUIRootLayout.Hide();
            if ((TPage.CurrentState.CurrentMode == TPage.ShowMode.PARTIAL_MENU_LAUNCH_FULLSCREEN_MENU) ||
                (TPage.CurrentState.CurrentMode == TPage.ShowMode.PartialUIWithHome))
            {
                partialUIController.OnHide();
            }
        }

        /// <summary>
        /// Side effects of crossing between show states. Partial to Full takes the exclusive AV
        /// session, mutes AV with retries, disables settings items, turns off PIP and turns auto
        /// hide off. Full to a non-Full state leaves full home, restarts the partial-menu timer,
        /// registers the exit key and turns auto hide on. Other pairs do nothing, except the
        /// floating-page case below.
        /// </summary>
        private void ShowModeStateChange(TPage.ShowMode postMode, TPage.ShowMode currentMode)
        {
            if (TPage.CurrentState.GetShowModeState(postMode) == TPage.ShowModeState.Full)
            {
                if (TPage.CurrentState.GetShowModeState(currentMode) == TPage.ShowModeState.Partial)
                {
                    Singleton<Common.TVServiceController>.GetInstance().TvsExclusiveAVSession(true);
                    if (TPage.CurrentState.WindowFocused)
                    {
                        Singleton<Common.TVServiceController>.GetInstance().TrySetPanelMuteOnResume();
                    }

                    // The show state becomes "partial" only when the Android TV flag is off and
                    // the view was shown with full recent-app support; every other case gives
                    // "full".
                    TPage.CurrentState.CurrentShowState = GUIDef.ANDROID_TV_FLAG || TPage.CurrentState.ShownWithRecentApp != TPage.RecentAppSupportType.Full ?
                        "full" : "partial";
                    TPage.CurrentState.CurrentMode = postMode;

                    ManageSettings.DisableItems();
                    if (TPage.CurrentState.WindowFocused)
                    {
                        // The AV event registration is redone only when the window has focus; the
                        // trailing comment refers to resuming.
                        Singleton<FSAVMuteControl>.GetInstance().ResigterEventForAvoc(false, false);    //For resume case
                    }
                    // One mute now plus up to three delayed repeats; see RetryMuteAV.
                    RetryMuteAV(3);
                    GUIDef.SetAutoHide(false);
                    FSVconfSetting.TurnOffPIP();
                }

                // Checked whenever the target is Full, whatever the old state was, as long as the
                // floating page holds focus.
                if (currentMode == TPage.ShowMode.PartialUIWithHome &&
                    TPage.CurrentState.FocusedViewType() == TPage.FocusType.FloatingPage)
                {
                    // change mode by osd_status command(ex. key up)
                    TPage.CurrentState.CurrentMode = postMode;
                    GUIDef.SetAutoHide(false);
                }
            }
            else
            {
                if (TPage.CurrentState.GetShowModeState(currentMode) == TPage.ShowModeState.Full)
                {
                    Singleton<FSAVMuteControl>.GetInstance().ExitFullHome(false);

                    // Stop before Start restarts the full delay, so a repeated transition does not
                    // fire SetPartialMenuState early.
                    partialMenuStateTimer.Stop();
                    partialMenuStateTimer.Start();

                    TPage.CurrentState.CurrentShowState = "partial_menu";
                    TPage.CurrentState.CurrentMode = postMode;

                    KeyRegistrant.GetInstance().RegisterExitKey();
                    GUIDef.SetAutoHide(true);
                }
            }
        }

        /// <summary>
        /// Mutes once on the calling thread, then a background task waits 100 ms and loops. Each
        /// pass sleeps 100 ms, and while the mode is still FULLSCREEN_MENU it counts retry down and
        /// mutes again if the full-screen view has focus; any other mode ends the loop. With retry
        /// 3 the checks land about 200, 300 and 400 ms after the call.
        /// </summary>
        private void RetryMuteAV(int retry)
        {
            Singleton<Common.TVServiceController>.GetInstance().MuteAV(1);
            global::System.Threading.Tasks.Task.Run(() =>
            {
                global::System.Threading.Thread.Sleep(100);
                while (retry > 0)
                {
                    global::System.Threading.Thread.Sleep(100);
                    FSLogger.InfoC("retry[%d1] curMode=%s1, curFocusType=%s2", retry, FSLogger.GetEnumName(TPage.CurrentState.CurrentMode), FSLogger.GetEnumName(TPage.CurrentState.FocusedViewType()));
                    if (TPage.CurrentState.CurrentMode == TPage.ShowMode.FULLSCREEN_MENU)
                    {
                        if (TPage.CurrentState.IsFocused(TPage.FocusType.FullScreen))
                        {
                            Singleton<Common.TVServiceController>.GetInstance().MuteAV(1);
                        }
                        retry--;
                    }
                    else
                    {
                        FSLogger.InfoC("Finished.");
                        break;
                    }
                }
            });
        }

        public void LowMemory(bool lowMemory)
        {
            homeController.LowMemory(lowMemory);
        }

        /// <summary>
        /// Focus handler for the home list. A system tile shows the system page and hides the
        /// floating page. Otherwise the system page is hidden, and a category focus in tab mode
        /// opens that item without animation. A floating-page focus shows the floating page for
        /// that index, and any other focus hides it.
        /// </summary>
        private void ListFocusChanged(int groupindex, int itemIndex)
        {
            if (vm.FocusOnSystemTile())
            {
                FSLogger.DebugC("FocusOnSystemTile");
                systemController.FocusedTile = vm.GetFocusedTile();
                systemController.OnShow(true, false);
                homeController.FloatingPageVisible(false);
            }
            else
            {
                systemController.OnHide();
                if (vm.FocusOnCategory() && GUIDef.CATEGORY_TAB_MODE)
                {
                    homeController.FloatingPageVisible(false);
                    homeController.OnItemClick(groupindex, itemIndex, false);
                }
                else if (vm.FocusOnFloatingPage())
                {
                    homeController.FloatingPageVisible(true, groupindex, itemIndex);
                }
                else
                {
                    homeController.FloatingPageVisible(false);
                }
            }
        }

        /// <summary>
        /// Each chip or image is applied only when it is non-empty and differs from the current
        /// value. A chip missing from the color chip table falls back to the fixed default chip.
        /// </summary>
        private void SetBGColor(SideBarUtil.SideBarExtension extension)
        {
            FSLogger.InfoC("bgColor[%s1]SpreadColor[%s2]sidebar[%s3]", extension.bg_colorchip, extension.sidebar_colorchip);

            if (!string.IsNullOrEmpty(extension.sidebar_colorchip) &&
                sidebarBGExtendedLayout.ThemeBackgroundColorChip != extension.sidebar_colorchip)
            {
                sidebarBGExtendedLayout.ThemeBackgroundColorChip = ColorChipTable.Instance.ExistColorChip(extension.sidebar_colorchip) ? extension.sidebar_colorchip : "CC_BG1298";
            }

            if (!string.IsNullOrEmpty(extension.sidebar_fold_bg) &&
                sidebarGradientLayout.BackgroundImage != extension.sidebar_fold_bg)
            {
                sidebarGradientLayout.BackgroundImage = extension.sidebar_fold_bg;
            }

            if (!string.IsNullOrEmpty(extension.bg_colorchip) &&
                categoryRootLayout.ThemeBackgroundColorChip != extension.bg_colorchip)
            {
                categoryRootLayout.ThemeBackgroundColorChip = ColorChipTable.Instance.ExistColorChip(extension.bg_colorchip) ? extension.bg_colorchip : "CC_BG1298";
            }
        }

        /// <summary>
        /// Builds the layer tree. Layouts must exist before the controllers receive them, and the
        /// animations before HideSideBar runs. Each later RaiseToTop puts that root above those
        /// raised before it, so the partial UI ends above the system page, which is above the
        /// sidebar.
        /// </summary>
        public override void CreateViews(object parent)
        {
            categoryRootLayout = new FSRootLayout(Window.Instance.GetDefaultLayer(), LayoutTypes.Linear)
            {
                Name = "categoryRootLayout",
            };
            categoryRootLayout.LayoutParam.ItemGap = 0;

            dummyRootLayout = new FSRootLayout(Window.Instance.GetDefaultLayer(), LayoutTypes.Linear)
            {
                Name = "dummyRootLayout",
            };
            dummyRootLayout.LayoutParam.ItemGap = 0;

            // The dummy root holds a single 1x1 image and is laid out once; ChangeShowMode
            // disposes both later.
            dummyComponent = new ImageBox();
            dummyComponent.UnitSize = new UnitSize(1, 1);
            dummyRootLayout.Add(dummyComponent);
            dummyRootLayout.UpdateLayout();

            categoryPageLayout = new Tizen.TV.FLUX.Component.Layout(LayoutTypes.FlexV)
            {
                Name = "categoryPageLayout",
            };
            categoryPageLayout.LayoutParam.Rearrange = RearrangeRules.Center;
            categoryPageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            categoryPageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            categoryPageLayout.LayoutParam.ExpandWidthToUIArea = true;
            categoryPageLayout.LayoutParam.ItemGap = 0;

            categoryRootLayout.Add(categoryPageLayout);

            // Clipped to its bounding box and sized to the whole window, so sliding background
            // layers are cut at the window edge.
            sidebarRootLayout = new FSRootLayout(Window.Instance.GetDefaultLayer(), LayoutTypes.FlexV)
            {
                Name = "sidebarRootLayout",
                ClippingMode = Tizen.NUI.ClippingModeType.ClipToBoundingBox,
                UnitSize = new UnitSize(GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT)
            };
            sidebarRootLayout.RaiseToTop();

            sidebarPageLayout = new Tizen.TV.FLUX.Component.Layout(LayoutTypes.Frame)
            {
                Name = "sidebarPageLayout",
            };
            sidebarPageLayout.LayoutParam.Rearrange = RearrangeRules.Center;
            sidebarPageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarPageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarPageLayout.LayoutParam.ExpandWidthToUIArea = true;
            sidebarRootLayout.Add(sidebarPageLayout);

            // The gradient holder is added and then lowered to the bottom, below the page layout.
            // sidebarBGTopLayout is added and lowered after it, so it ends lowest of the three.
            sidebarBGGaradientLayout = new Tizen.TV.FLUX.Component.Layout(LayoutTypes.Frame)
            {
                Name = "sidebarBGTopLayout",
            };
            sidebarBGGaradientLayout.LayoutParam.Rearrange = RearrangeRules.Center;
            sidebarBGGaradientLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGGaradientLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGGaradientLayout.LayoutParam.ExpandWidthToUIArea = true;
            sidebarRootLayout.Add(sidebarBGGaradientLayout);
            sidebarBGGaradientLayout.LowerToBottom();

            sidebarGradientLayout = new Tizen.TV.FLUX.Component.Layout(LayoutTypes.Frame)
            {
                Name = "sidebarPageSubLayout",
                UnitSize = new UnitSize(GUIDef.SIDEBAR_FOLDED_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT)
            };
            sidebarGradientLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarGradientLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGGaradientLayout.Add(sidebarGradientLayout);

            sidebarBGTopLayout = new Tizen.TV.FLUX.Component.Layout(LayoutTypes.Frame)
            {
                Name = "sidebarBGTopLayout",
            };
            sidebarBGTopLayout.LayoutParam.Rearrange = RearrangeRules.Center;
            sidebarBGTopLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGTopLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGTopLayout.LayoutParam.ExpandWidthToUIArea = true;
            sidebarRootLayout.Add(sidebarBGTopLayout);
            sidebarBGTopLayout.LowerToBottom();

            sidebarBGFixedPositionLayout = new Tizen.TV.FLUX.Component.Layout(LayoutTypes.Frame)
            {
                Name = "sidebarBGFixedPositionLayout",
                UnitSize = new UnitSize(GUIDef.SIDEBAR_FOLDED_WIDTH + 1, GUIDef.WINDOW_UNIT_HEIGHT)
            };
            sidebarBGFixedPositionLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGFixedPositionLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGTopLayout.Add(sidebarBGFixedPositionLayout);

            sidebarBGFlexHLayout = new Tizen.TV.FLUX.Component.Layout(LayoutTypes.Frame)
            {
                Name = "sidebarBGFlexHLayout",
                UnitSize = new UnitSize(GUIDef.SIDEBAR_EXTENDED_WIDTH + 1, GUIDef.WINDOW_UNIT_HEIGHT)
            };
            sidebarBGFlexHLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGFlexHLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGFlexHLayout.LayoutParam.ItemGap = 0;
            sidebarBGFlexHLayout.LayoutParam.Align = Aligns.LeftCenter;
            // Anchors the flex layout on the opening side before it is attached; UIDirection
            // changes call this again through UpdateLayoutPosition.
            SidebarAnimationLayoutAlign();

            sidebarBGFixedPositionLayout.Add(sidebarBGFlexHLayout);

            // Starts fully transparent; ShowSideBar fades it in and HideSideBar fades it out.
            sidebarBGExtendedLayout = new Tizen.TV.FLUX.Component.Layout(LayoutTypes.Frame)
            {
                Name = "sidebarBGFoldedLayout",
                UnitSize = new UnitSize(GUIDef.SIDEBAR_EXTENDED_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT),
                Opacity = 0.0f
            };
            sidebarBGExtendedLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGExtendedLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGExtendedLayout.LayoutParam.Padding.Left = GUIDef.SIDEBAR_EXTENDED_WIDTH;
            sidebarBGFlexHLayout.Add(sidebarBGExtendedLayout);

            lightingImageBox = new LightingImageBox()
            {
                Name = "lightingImageBox",
                UnitSize = new UnitSize(1, GUIDef.WINDOW_UNIT_HEIGHT)
            };
            lightingImageBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            lightingImageBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            // Starts at the folded half-height scale, matching the folded sidebar.
            lightingImageBox.Scale = sidebarRayScale05;
            sidebarBGFlexHLayout.Add(lightingImageBox);

            sidebarBGFlexHLayout.UpdateLayout();

            systemRootLayout = new FSRootLayout(Window.Instance.GetDefaultLayer(), LayoutTypes.Linear)
            {
                Name = "systemRootLayout",
                UnitSize = new UnitSize(GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT)
            };
            systemRootLayout.LayoutParam.Margin.LeftMargin = 0;
            systemRootLayout.LayoutParam.Margin.RightMargin = 0;
            systemRootLayout.LayoutParam.ItemGap = 0;
            systemRootLayout.UpdateLayout();
            systemRootLayout.RaiseToTop();

            systemPageLayout = new Tizen.TV.FLUX.Component.Layout(LayoutTypes.Frame)
            {
                Name = "systemPageLayout",
                ClippingMode = Tizen.NUI.ClippingModeType.ClipToBoundingBox
            };
            systemPageLayout.LayoutParam.Rearrange = RearrangeRules.Center;
            systemPageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            systemPageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            systemPageLayout.LayoutParam.ExpandWidthToUIArea = true;
            systemPageLayout.LayoutParam.Align = Aligns.LeftCenter;
            systemPageLayout.LayoutParam.EnableRTL = false;
            systemPageLayout.LayoutParam.ItemGap = 0;

            systemRootLayout.Add(systemPageLayout);
            systemRootLayout.UpdateLayout();

            // Home gets both the category and the sidebar page layouts; its ListFocusChanged event
            // drives system page and floating page visibility.
            homeController = new HomeController();
            homeController.CreateController(vm, categoryPageLayout, sidebarPageLayout);
            homeController.ListFocusChanged += ListFocusChanged;

            systemController = new SystemController();
            systemController.CreateController(vm, systemPageLayout);

            // All three are created with 500 ms. Finishing the spread triggers a relayout of the
            // category pages.
            sidebarHideAnimation = new FluxAnimation(500);
            sidebarHideAnimation.Finished += SidebarHideAnimationFinished;
            categoryHideAnimation = new FluxAnimation(500);
            categoryHideAnimation.Finished += CategoryHideAnimationFinished;
            spreadAnimation = new FluxAnimation(500);
            spreadAnimation.Finished += OnSpreadAniFinished;

            // Folds the sidebar without animation; it returns right after dimming if the home
            // controller reports titles already hidden.
            HideSideBar(false, false);
            // Rotation and direction changes are observed on the sidebar root only, while relayout
            // events come from all three roots and are told apart by Name in UpdateRootLayout.
            sidebarRootLayout.UIDirectionChangedEvent += UIDirectionChangedEvent;
            sidebarRootLayout.PortraitHandler += OnAngleChanged;
            sidebarRootLayout.LandscapeHandler += OnAngleChanged;
            sidebarRootLayout.UpdateLayoutEventHandler += UpdateRootLayout;

            systemRootLayout.UIDirectionChangedEvent += UIDirectionChangedEvent;
            systemRootLayout.UpdateLayoutEventHandler += UpdateRootLayout;

            partialUIRootLayout = new FSRootLayout(Window.Instance.GetDefaultLayer(), LayoutTypes.Linear)
            {
                Name = "partialUIRootLayout",
                UnitSize = new UnitSize(GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT)
            };
            partialUIRootLayout.LayoutParam.Margin.LeftMargin = 0;
            partialUIRootLayout.LayoutParam.Margin.RightMargin = 0;
            partialUIRootLayout.LayoutParam.ItemGap = 0;
            partialUIRootLayout.UpdateLayout();
            partialUIRootLayout.UpdateLayoutEventHandler += UpdateRootLayout;
            partialUIRootLayout.RaiseToTop();

            partialUILayout = new Tizen.TV.FLUX.Component.Layout(LayoutTypes.Frame)
            {
                Name = "partialUILayout",
                ClippingMode = Tizen.NUI.ClippingModeType.ClipToBoundingBox
            };
            partialUILayout.LayoutParam.Rearrange = RearrangeRules.Center;
            partialUILayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            partialUILayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            partialUILayout.LayoutParam.ExpandWidthToUIArea = true;
            partialUILayout.LayoutParam.Align = Aligns.LeftCenter;
            partialUILayout.LayoutParam.EnableRTL = false;
            partialUILayout.LayoutParam.ItemGap = 0;

            partialUIRootLayout.Add(partialUILayout);
            partialUILayout.UpdateLayout();

            partialUIController = new PartialUIController();
            partialUIController.CreateController(vm, partialUILayout);
            partialUIController.HidePartialUIEvent += HidePartialUIEvent;

            onSelectLoadingView = new OnSelectLoadingView(Window.Instance.GetDefaultLayer());
            powerOnKnoxLogoView = new PowerOnKnoxLogoView(Window.Instance.GetDefaultLayer());

            systemRootLayout.UpdateLayout();
            partialUIRootLayout.UpdateLayout();
            sidebarRootLayout.UpdateLayout();
            categoryRootLayout.UpdateLayout();

            // Portrait mode is derived from the current window width before anything is shown.
            CheckPortraitMode();

            // viewCreated is set before the final hides, and every layer starts hidden until
            // OnShow or ChangeShowMode reveals it.
            viewCreated = true;
            ChangeSidebarOpacity(false, false);
            ChangeCategoryOpacity(false, false);
            systemRootLayout.Hide();
            partialUIRootLayout.Hide();
        }

        /// <summary>
        /// The hide animation only fades to 0; the layer's Hide happens here once the fade ends.
        /// </summary>
        private void SidebarHideAnimationFinished(object sender, EventArgs e)
        {
            FSLogger.InfoC("SidebarRootLayout Hide");
            sidebarRootLayout.Hide();
        }

        private void CategoryHideAnimationFinished(object sender, EventArgs e)
        {
            FSLogger.InfoC("categoryRootLayout Hide");
            categoryRootLayout.Hide();
        }

        /// <summary>
        /// Anchors the background flex layout on the side the sidebar opens from: the right edge
        /// and pivot for LTR, the left for RTL.
        /// </summary>
        private void SidebarAnimationLayoutAlign()
        {
            if (SystemProperty.Instance.UIDirection == UIDirection.LTR)
            {
                sidebarBGFlexHLayout.ParentOrigin = Tizen.NUI.ParentOrigin.CenterRight;
                sidebarBGFlexHLayout.PivotPoint = Tizen.NUI.PivotPoint.CenterRight;
                sidebarBGFlexHLayout.PositionUsesPivotPoint = true;
            }
            else
            {
                sidebarBGFlexHLayout.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                sidebarBGFlexHLayout.PivotPoint = Tizen.NUI.PivotPoint.CenterLeft;
                sidebarBGFlexHLayout.PositionUsesPivotPoint = true;
            }
        }

        /// <summary>
        /// Raised by the partial-UI controller when it closes; returns to Home with animation.
        /// </summary>
        private void HidePartialUIEvent()
        {
            ChangeMode(Type.Home, true, false);
        }

        /// <summary>
        /// The window size is reset before CheckPortraitMode reads the width. Open OSD menus are
        /// closed and lighting is reloaded for the new orientation.
        /// </summary>
        private void OnAngleChanged(object sender, EventArgs e)
        {
            TPage.CurrentState.DisableAutoUpdateVideoGeometry = false;
            GUIDef.ResetWindowSize();
            CheckPortraitMode();
            TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.CloseOSDMenu, null);

            lightingImageBox.SetLightingResource(TPage.CurrentState.PortraitMode);
            FSLogger.InfoC("CurrentState.PortraitMode  = %s1, GUIDef.WINDOW_UNIT_WIDTH = %d1 GUIDef.WINDOW_UNIT_HEIGHT = %d2", GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT, TPage.CurrentState.PortraitMode ? "T" : "F");
        }

        private void UIDirectionChangedEvent(object sender, FluxView.DirectionChangedEventArgs e)
        {
            TPage.CurrentState.DisableAutoUpdateVideoGeometry = false;
            UpdateLayoutPosition();
        }

        /// <summary>
        /// Reapplies spread offsets for the current direction. With titles shown, the category and
        /// background move by the spread width and the system page by the extended width, all
        /// negated for RTL; with titles hidden everything returns to 0.
        /// </summary>
        private void UpdateLayoutPosition()
        {
            SidebarAnimationLayoutAlign();
            if (SystemProperty.Instance.UIDirection == UIDirection.LTR)
            {
                if (homeController.ShowTitle)
                {
                    categoryPageLayout.UnitPositionX = GUIDef.SIDEBAR_SPREAD_WIDTH;
                    systemPageLayout.UnitPositionX = GUIDef.SIDEBAR_EXTENDED_WIDTH;
                    sidebarBGFlexHLayout.UnitPositionX = GUIDef.SIDEBAR_SPREAD_WIDTH;
                }
                else
                {
                    categoryPageLayout.UnitPositionX = 0;
                    systemPageLayout.UnitPositionX = 0;
                    sidebarBGFlexHLayout.UnitPositionX = 0;
                }
            }
            else
            {
                if (homeController.ShowTitle)
                {
                    categoryPageLayout.UnitPositionX = -GUIDef.SIDEBAR_SPREAD_WIDTH;
                    systemPageLayout.UnitPositionX = -GUIDef.SIDEBAR_EXTENDED_WIDTH;
                    sidebarBGFlexHLayout.UnitPositionX = -GUIDef.SIDEBAR_SPREAD_WIDTH;
                }
                else
                {
                    categoryPageLayout.UnitPositionX = 0;
                    systemPageLayout.UnitPositionX = 0;
                    sidebarBGFlexHLayout.UnitPositionX = 0;
                }
            }
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public override Tile GetFocusedTile()
        {
            return null;
        }

        /// <summary>
        /// Both timers are cleared first. From a Full show state the hide waits 100 ms on
        /// hideTimer, so a quick OnShow, focus request or SwitchPage can cancel it; any other state
        /// hides at once.
        /// </summary>
        public override void OnHide()
        {
            partialMenuStateTimer.Stop();
            hideTimer.Stop();

            if (TPage.CurrentState.GetShowModeState(TPage.CurrentState.CurrentMode) == TPage.ShowModeState.Full)
            {
                hideTimer.Start();
            }
            else
            {
                HideRootLayout();
            }
            Singleton.Resolve<WidgetManager>().HideImageToastPopup(); // already affected by root's opacity and visible properities
        }

        public void RequestPreloading(bool start, bool forced)
        {
            vm.RequestPreloading(start, forced);
        }

        public void ShowToastPopupState()
        {
            systemController?.ShowToastPopupState();
        }

        /// <summary>
        /// wasOnTimer records a pending hide or a shown sidebar. In that case the spread offsets
        /// are kept; otherwise the three layouts return to offset 0 after the mode switch.
        /// </summary>
        public override void OnShow(bool withAni = true)
        {
            bool wasOnTimer = false;
            if (hideTimer.IsRunning() ||
                TPage.CurrentState.SidedbarState == TPage.SidebarState.Shown)
            {
                FSLogger.InfoC("Cancel hiding the sidebar!");
                wasOnTimer = true;
            }
            // Timers are stopped before the mode switch so a pending hide or partial setup cannot
            // undo this show.
            partialMenuStateTimer.Stop();
            hideTimer.Stop();

            // Preloading is requested with start false every time the view shows.
            RequestPreloading(false, false);
            FSLogger.InfoC("OnShow - CurrentState.CurrentMode -> %s1", FSLogger.GetEnumName(TPage.CurrentState.CurrentMode));
            // Restores the layers for the mode recorded in CurrentState. The partial modes pass
            // force so the home layers are hidden regardless of the previous show state.
            switch (TPage.CurrentState.CurrentMode)
            {
                case TPage.ShowMode.PartialUI:
                case TPage.ShowMode.PARTIAL_MENU_LAUNCH_SYSTEM_MENU:
                    systemRootLayout.Show();
                    ChangeMode(Type.System, true, true);
                    break;
                case TPage.ShowMode.PARTIAL_MENU_LAUNCH_FULLSCREEN_MENU:
                    partialUILayout.Show();
                    ChangeMode(Type.PartialUI, true, true);
                    break;
                case TPage.ShowMode.PartialUIWithHome:
                    partialUILayout.Show();
                    ChangeMode(Type.PartialUIWithHome, true, true);
                    break;
                default:
                    ChangeMode(Type.Home, true, false); //also sets Type of backmode
                    break;
            }

            if (!wasOnTimer)
            {
                categoryPageLayout.UnitPositionX = 0;
                systemPageLayout.UnitPositionX = 0;
                sidebarBGFlexHLayout.UnitPositionX = 0;
            }

            // for sync toast with sidebar, HomeController.SetFocusToPage are moved into ChangeMode (for remove flicking)
            appControlBySystemKey = false;
        }

        /// <summary>
        /// Ignored when the input is not from the remote key and the home controller reports the
        /// sidebar hidden. Otherwise the sidebar is spread and the view switched to Home only with
        /// a focused window or an explicit tile, and then that tile gets sidebar focus.
        /// </summary>
        public void SetFocusToSideBar(string focusTile = null, bool withAni = true)
        {
            if (!Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey() &&
                !homeController.isShownSidebar)
            {
                // ignore from GlobalServiceFramework
                FSLogger.InfoC("Ignore, Sidebar is hidden");
                return;
            }

            hideTimer.Stop();

            if (TPage.CurrentState.WindowFocused || (focusTile != null))
            {
                ShowSideBar(withAni && TPage.CurrentState.Shown);
                ChangeMode(Type.Home, withAni, false);
                homeController.SetFocusToSideBar(focusTile);    //Instead of OnShow in ChangeMode(Type.Home or Type.PartialUIWithHome...)
            }
        }

        /// <summary>
        /// Relayouts the category pages once the spread or fold has finished moving them.
        /// </summary>
        private void OnSpreadAniFinished(object sender, EventArgs e)
        {
            categoryPageLayout.UpdateLayout();
        }

        /// <summary>
        /// Spreads the sidebar. Dimming is applied even when it is already spread, and ShowTitle
        /// prevents a repeated slide. In LTR the category and background slide to
        /// SIDEBAR_SPREAD_WIDTH and the system page to SIDEBAR_EXTENDED_WIDTH over 500 ms, while
        /// the extended background fades in within 100 ms, the lighting grows from 0.5 to 1
        /// vertically and the fold gradient fades out. RTL uses the negated widths.
        /// </summary>
        private void ShowSideBar(bool withAni = true)
        {
            FSLogger.DebugC("withAni=%s1 showTitle status=%s2", withAni ? "T" : "F", homeController.ShowTitle ? "T" : "F");
            homeController.SetCategoryDim(true, withAni);
            if (homeController.ShowTitle)
            {
                return;
            }

            // The preview source is stopped only when the view was not shown with recent apps.
            if (TPage.CurrentState.ShownWithRecentApp == TPage.RecentAppSupportType.None)
            {
                Singleton<Common.TVServiceController>.GetInstance().StopPreviewSource();
            }
            spreadAnimation.Stop();
            spreadAnimation.Clear();

            homeController.ShowTitle = true;

            int categoryEndPosition   = SystemProperty.Instance.UIDirection == UIDirection.LTR ?  GUIDef.SIDEBAR_SPREAD_WIDTH  : -GUIDef.SIDEBAR_SPREAD_WIDTH;
            int extendedEndPosition   = SystemProperty.Instance.UIDirection == UIDirection.LTR ?  GUIDef.SIDEBAR_EXTENDED_WIDTH : -GUIDef.SIDEBAR_EXTENDED_WIDTH;

            // Without animation, or before the view is shown, the same end values are set
            // directly.
            if (withAni && TPage.CurrentState.Shown)
            {
                spreadAnimation.AnimateTo(categoryPageLayout, "UnitPositionX", categoryEndPosition, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                spreadAnimation.AnimateTo(systemPageLayout, "UnitPositionX", extendedEndPosition, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                spreadAnimation.AnimateTo(sidebarBGFlexHLayout, "UnitPositionX", categoryEndPosition, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                spreadAnimation.AnimateTo(sidebarBGExtendedLayout, "Opacity", 1.0f, 0, 100, null);
                spreadAnimation.AnimateTo(lightingImageBox, "Scale", sidebarRayScale1, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                spreadAnimation.AnimateTo(sidebarGradientLayout, "Opacity", 0.0f, 0, 100, null);

                spreadAnimation.Play();
            }
            else
            {
                categoryPageLayout.UnitPositionX        = categoryEndPosition;
                systemPageLayout.UnitPositionX          = extendedEndPosition;
                sidebarBGFlexHLayout.UnitPositionX      = categoryEndPosition;
                sidebarBGExtendedLayout.Opacity         = 1.0f;
                lightingImageBox.Scale                  = sidebarRayScale1;
                sidebarGradientLayout.Opacity           = 0.0f;
            }
            homeController.ShowTitles(withAni && TPage.CurrentState.Shown);

            // Records the spread state that OnShow reads through SidedbarState and sends the open
            // event.
            TPage.CurrentState.AutoPlayTimeForTV = TPage.CurrentState.AutoPlayType.ListFocus;
            TPage.CurrentState.SidedbarState = TPage.SidebarState.Shown;
            GUIDef.SendBpiEvent(BPIEvent.BPIEVENT_AVINPUT_CATEGORYMODE_LAUNCH);
        }

        public void ShowSystemPage()
        {
            systemController.OnShow(true, false);
        }

        /// <summary>
        /// Treats the tile two levels above focusTile as the system page tile. The system
        /// controller is shown before FocusTo so focus can land in its list. On failure focus
        /// returns to the page unless in maintenance mode; on success a focus transition is
        /// announced and the mode becomes System.
        /// </summary>
        public void SetFocusToSystem(bool defaultFocus = false, TPage.Tile focusTile = null, bool withAni = true)
        {
            hideTimer.Stop();
            Window.Instance.SetAcceptFocus(true);

            TPage.Tile systemTile = TPage.NewPageModel.GetInstance().GetParent(focusTile, 2);
            FSLogger.InfoC("SetFocusToSystem: defaultFocus %s1, focusTileID: %s2, parentTileId: %s3", defaultFocus ? "T" : "F", focusTile?.ID, systemTile?.ID);
            if (systemTile != null)
            {
                systemController.FocusedTile = systemTile;
            }
            // for proper focus in SetFocusToSystemList/SetFocusToListItem (instead of, next-line's FocusTo->SetFocusToListItem)
            systemController.OnShow(true, false);
            if (!systemController.FocusTo(focusTile))
            {
                FSLogger.InfoC("Fail SetFocusToSystem");
                if (!GUIDef.MAINTENANCE_MODE)
                {
                    TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.EVENT_SET_FOCUS_TO_PAGE, false);
                }
            }
            else
            {
                FSLogger.InfoC("Success SetFocusToSystem");
                TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.EVENT_DO_FOCUS_TRANSITION, new TPage.FocusState(TPage.FocusType.SystemPage));
                ChangeMode(Type.System, withAni, false);
            }
        }

        public void SetFocusToPartialUI(bool defaultFocus = false, TPage.Tile focusTile = null, bool withAni = true)
        {
            hideTimer.Stop();
            Window.Instance.SetAcceptFocus(true);

            // Shown before focusing, as the trailing comment notes, and the focus type is captured
            // before the attempt.
            partialUIController.OnShow(true, false);    //invalidate tile == null for first focus & LAUNCH_SYSTEM_MENU
            TPage.FocusType currentFocus = TPage.CurrentState.FocusedViewType();

            TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.CloseOSDMenu, null);
            // On failure the fallback depends on the focus captured earlier. Partial page and full
            // screen send false, other focus types send true only when no page tile is selected,
            // and false otherwise.
            if (!partialUIController.FocusTo(defaultFocus, focusTile))
            {
                FSLogger.InfoC("Fail SetFocusToPartialUI [ReturnFocus:%s1]", FSLogger.GetEnumName(currentFocus));
                switch (currentFocus)
                {
                    case TPage.FocusType.PartialPage:
                    case TPage.FocusType.FullScreen:
                        TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.EVENT_SET_FOCUS_TO_PAGE, false);
                        break;
                    default:
                        if (TPage.CurrentStateManager.SelectedPageTile == null)
                        {
                            TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true);
                        }
                        else
                        {
                            TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.EVENT_SET_FOCUS_TO_PAGE, false);
                        }
                        break;
                }
            }
            else
            {
                FSLogger.InfoC("Success SetFocusToPartialUI");
                // From the full menu, or already with home, the partial UI overlays home; any
                // other mode takes the partial-only mode.
                if ((TPage.CurrentState.CurrentMode == TPage.ShowMode.FULLSCREEN_MENU) ||
                    (TPage.CurrentState.CurrentMode == TPage.ShowMode.PartialUIWithHome))
                {
                    ChangeMode(Type.PartialUIWithHome, withAni, false);
                }
                else
                {
                    ChangeMode(Type.PartialUI, withAni, false);
                }
                // Popup handling is posted through FSEventManager instead of being called inline.
                FSEventManager.Send<FSEventManager.Object>(o =>
                {
                    partialUIController.HandlePopUpCase();
                });
            }
        }

        /// <summary>
        /// Cold boot makes the sidebar and category transparent and hides the system and partial
        /// roots. Later calls dispose the dummy layer and reveal, without animation, only the
        /// layers that match the current mode.
        /// </summary>
        public void ChangeShowMode(bool coldBootMode)
        {
            FSLogger.InfoC("[%s1]-%s2", coldBootMode ? "T" : "F", FSLogger.GetEnumName(TPage.CurrentState.CurrentMode));

            if (coldBootMode)
            {
                sidebarRootLayout.Opacity = 0.0f;
                categoryRootLayout.Opacity = 0.0f;
                systemRootLayout.Hide();
                partialUIRootLayout.Hide();
            }
            else
            {
                Common.EraseUtil.DisposeAndErase(ref dummyComponent);
                Common.EraseUtil.DisposeAndErase(ref dummyRootLayout);

                switch (TPage.CurrentState.CurrentMode)
                {
                    case TPage.ShowMode.FULLSCREEN_MENU:
                        ChangeSidebarOpacity(true, false);
                        ChangeCategoryOpacity(true, false);
                        break;
                    case TPage.ShowMode.PARTIAL_MENU_LAUNCH_FULLSCREEN_MENU:
                        partialUIRootLayout.Show();
                        break;
                    case TPage.ShowMode.PartialUIWithHome:
                        partialUIRootLayout.Show();
                        ChangeSidebarOpacity(true, false);
                        ChangeCategoryOpacity(true, false);
                        break;
                    case TPage.ShowMode.PartialUI:
                    case TPage.ShowMode.PARTIAL_MENU_LAUNCH_SYSTEM_MENU:
                        systemRootLayout.Show();
                        break;
                }
            }
        }

        /// <summary>
        /// Fades the sidebar page and both background layers to 0 after the home controller hides
        /// the sidebar. Any appear animation is cleared first so the two never fight.
        /// </summary>
        public void StartImmersiveBanner()
        {
            FSLogger.DebugC("");
            homeController.HideSidebar();

            appearAnimation?.Clear();

            if (disappearAnimation == null)
            {
                disappearAnimation = new FluxAnimation(500);
            }
            disappearAnimation.Clear();
            disappearAnimation.AnimateTo(sidebarPageLayout, "Opacity", 0, null);
            disappearAnimation.AnimateTo(sidebarBGTopLayout, "Opacity", 0, null);
            disappearAnimation.AnimateTo(sidebarBGGaradientLayout, "Opacity", 0, null);
            disappearAnimation.Play();
        }

        /// <summary>
        /// Fades the same three layers back to 1. The home controller shows the sidebar again only
        /// when this fade finishes, in OnAppearAnimationFinished.
        /// </summary>
        public void StopImmersiveBanner()
        {
            FSLogger.DebugC("");
            disappearAnimation?.Clear();

            if (appearAnimation == null)
            {
                appearAnimation = new FluxAnimation(500);
                appearAnimation.Finished += OnAppearAnimationFinished;
            }
            appearAnimation.Clear();
            appearAnimation.AnimateTo(sidebarPageLayout, "Opacity", 1.0f, null);
            appearAnimation.AnimateTo(sidebarBGTopLayout, "Opacity", 1.0f, null);
            appearAnimation.AnimateTo(sidebarBGGaradientLayout, "Opacity", 1.0f, null);
            appearAnimation.Play();
        }

        private void OnAppearAnimationFinished(object sender, EventArgs e)
        {
            FSLogger.DebugC("");
            homeController.ShowSidebar();
        }

        /// <summary>
        /// A new call stops and clears any fade still running. Hiding with animation only fades
        /// opacity to 0, with timing arguments 200 and 450, and leaves Hide to
        /// SidebarHideAnimationFinished. Showing, or hiding without animation, sets visibility and
        /// opacity at once.
        /// </summary>
        private void ChangeSidebarOpacity(bool onShow, bool withAni = true)
        {
            sidebarHideAnimation.Stop();
            sidebarHideAnimation.Clear();

            FSLogger.InfoC("SidebarRootLayout [%s1][%s2]", onShow ? "show" : "Hide", onShow == false && withAni == true ? "withAni" : "withoutAni");
            if (withAni && !onShow)
            {
                sidebarHideAnimation.AnimateTo(sidebarRootLayout, "Opacity", 0.0f, 200, 450, null);
                sidebarHideAnimation.Play();
            }
            else
            {
                if (onShow)
                {
                    sidebarRootLayout.Show();
                }
                else
                {
                    sidebarRootLayout.Hide();
                }
                sidebarRootLayout.Opacity = onShow ? 1.0f : 0.0f;
            }
        }

        /// <summary>
        /// Same pattern as ChangeSidebarOpacity for the category root, with timing arguments 100
        /// and 450 for the fade.
        /// </summary>
        private void ChangeCategoryOpacity(bool onShow, bool withAni = true)
        {
            categoryHideAnimation.Stop();
            categoryHideAnimation.Clear();

            FSLogger.InfoC("categoryRootLayout [%s1][%s2]", onShow ? "show" : "Hide", onShow == false && withAni == true ? "withAni" : "withoutAni");
            if (withAni && !onShow)
            {
                categoryHideAnimation.AnimateTo(categoryRootLayout, "Opacity", 0.0f, 100, 450, null);
                categoryHideAnimation.Play();
            }
            else
            {
                if (onShow)
                {
                    categoryRootLayout.Show();
                }
                else
                {
                    categoryRootLayout.Hide();
                }
                categoryRootLayout.Opacity = onShow ? 1.0f : 0.0f;
            }
        }

        public void ShowLauncherToastPopup(PopupToast popup)
        {
            homeController.ShowLauncherToastPopup(popup);
        }

        /// <summary>
        /// Maintenance mode only sends the row and selection events for the media and source tiles.
        /// Otherwise it switches to Home, hides the system page and sidebar, and closes OSD menus.
        /// It then picks the requested tile, or falls back by focus type: Default gives the tab's
        /// default focus tile with toRow, or else the tab tile, and Main gives the view model's
        /// default tile. Any other type stays null.
        /// </summary>
        public void SetFocusToPage(TPage.SetFocusToPageType focustype = TPage.SetFocusToPageType.Default, string focusTileID = null, bool withAni = true, bool toRow = false)
        {
            FSLogger.InfoC("FocusType[%s1] focusTileID[%s2]", FSLogger.GetEnumName(focustype), focusTileID);
            if (GUIDef.MAINTENANCE_MODE)
            {
                TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.ChangeRow, GUIDef.MEDIA_TILE_ID);
                TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.SelectOnMain, GUIDef.SOURCE_TILE_ID);
                return;
            }

            hideTimer.Stop();
            ChangeMode(Type.Home, withAni, false);

            systemController.OnHide();

            HideSideBar(withAni);
            homeController.HidePageLoading();
            TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.CloseOSDMenu, null);

            Window.Instance.SetAcceptFocus(true);

            var tile = vm.GetTile(focusTileID);
            if (tile == null)
            {
                if (focustype == TPage.SetFocusToPageType.Default)
                {
                    if (toRow)
                    {
                        tile = vm.CurrentTabDefaultFocusTile();
                    }
                    else
                    {
                        tile = vm.CurrentTabTile();
                    }
                }
                else if (focustype == TPage.SetFocusToPageType.Main)
                {
                    tile = vm.DefaultFocusTile(false);
                }
            }

            FSLogger.InfoC("found layer=%s1", tile?.ID);

            // Video is connected when the selected page is anything other than the media tile.
            if (!string.IsNullOrEmpty(TPage.CurrentStateManager.SelectedPageTile?.ID) &&
                TPage.CurrentStateManager.SelectedPageTile.ID != GUIDef.MEDIA_TILE_ID)
            {
                Singleton<Common.TVServiceController>.GetInstance().ConnectToVideo(false, true);
            }

            // Only the Default and Main types reset the home controller's state before autofocus.
            if (focustype == TPage.SetFocusToPageType.Default || focustype == TPage.SetFocusToPageType.Main)
            {
                homeController.InitState();
            }

            homeController.AutoFocus(tile, withAni);
            homeController.SetFocusToPage(systemController.HasSystemPage());

            // The power-on logo is shown only on instant-on or cold boot, and only when the
            // current page's UI extension parses and its show_knox_logo check returns true.
            var jsonMap = new JsonMap();
            if (vm.GetCurrentTile()?.CurrentElement?.UiExtensionObject != null &&
                jsonMap.Parse(vm.GetCurrentTile().CurrentElement.UiExtensionObject))
            {
                if (jsonMap.CheckValueBool(jsonMap.GetNode("show_knox_logo"), true) == true &&
                        (TPage.CurrentState.IsInstantOn || TPage.CurrentState.IsColdBoot))
                {
                    ShowPowerOnKnoxLogo();
                }
            }

            // Both boot flags are cleared on every call, so the logo check succeeds at most once
            // per boot or instant-on.
            TPage.CurrentState.IsInstantOn = false;
            TPage.CurrentState.IsColdBoot = false;
            jsonMap.Dispose();
        }

        /// <summary>
        /// Reverse of ShowSideBar. It dims off, returns early when titles are already hidden,
        /// slides everything back to 0 and fades the extended background out with timing arguments
        /// 300 and 500. It shrinks the lighting to half height and brings the fold gradient back,
        /// then stores Hiding rather than a hidden state.
        /// </summary>
        public void HideSideBar(bool withAni = true, bool focusToSystem = false)
        {
            FSLogger.DebugC("withAni=%s1 showTitle status=%s2", withAni ? "T" : "F", homeController.ShowTitle ? "T" : "F");
            homeController.SetCategoryDim(false, withAni, focusToSystem);
            if (!homeController.ShowTitle)
            {
                return;
            }
            spreadAnimation.Stop();
            spreadAnimation.Clear();

            homeController.ShowTitle = false;

            if (withAni && TPage.CurrentState.Shown)
            {
                spreadAnimation.AnimateTo(categoryPageLayout, "UnitPositionX", 0, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                spreadAnimation.AnimateTo(systemPageLayout, "UnitPositionX", 0, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                spreadAnimation.AnimateTo(sidebarBGFlexHLayout, "UnitPositionX", 0, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                spreadAnimation.AnimateTo(sidebarBGExtendedLayout, "Opacity", 0, 300, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                spreadAnimation.AnimateTo(lightingImageBox, "Scale", sidebarRayScale05, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                spreadAnimation.AnimateTo(sidebarGradientLayout, "Opacity", 1.0f, 0, 100, null);

                spreadAnimation.Play();
            }
            else
            {
                categoryPageLayout.UnitPositionX        = 0;
                systemPageLayout.UnitPositionX          = 0;
                sidebarBGFlexHLayout.UnitPositionX      = 0;
                sidebarBGExtendedLayout.Opacity         = 0;
                lightingImageBox.Scale                  = sidebarRayScale05;
                sidebarGradientLayout.Opacity           = 1.0f;
            }

            homeController.HideTitles(withAni && TPage.CurrentState.Shown);

            TPage.CurrentState.SidedbarState = TPage.SidebarState.Hiding;
            GUIDef.SendBpiEvent(BPIEvent.BPIEVENT_AVINPUT_CATEGORYMODE_CLOSE);
        }

        internal void SwitchPage(string pageID, bool requestLoadPageforEdit = false, bool callByResume = false)
        {
            FSLogger.ErrorC("SwitchPage - Start[%s1]", pageID);
            hideTimer.Stop();
            // Same page in full menu: nothing is switched. Only the floating page and the focused
            // tile are corrected, and for edit requests page loading is still reported as
            // complete.
            if ((TPage.CurrentState.CurrentMode == TPage.ShowMode.FULLSCREEN_MENU) &&
                (pageID == vm.GetCurrentTile()?.ID))
            {
                if (GUIDef.FLOATING_PAGE_VISIBLE)
                {
                    homeController.FloatingPageVisible(false);
                    TPage.ViewEventHandler.GetInstance().SendViewEvent(TPage.ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true);
                }
                if (vm.GetFocusedTile() != null && pageID != vm.GetFocusedTile()?.ID) {
                    FSLogger.InfoC("set focused tile %s1", pageID);
                    vm.SetFocusedTile(vm.GetCurrentTile());
                }

                FSLogger.DebugC("Skip SwitchPage.");
                if (requestLoadPageforEdit)
                {
                    FSEventManager.Send<FSEventManager.Object>(o => { TPage.CurrentState.PageLoadingCompletedInvoke(); });
                }
            }
            else
            {
                // Otherwise switch to Home and hand the page's tile to the home controller; an
                // unknown ID passes null. callByResume hides the home controller first.
                ChangeMode(Type.Home, true, false); //also sets Type of backmode
                if (callByResume) homeController.OnHide();

                var tileViewModel = vm.GetTileViewModel(pageID);
                homeController.SwitchPage(tileViewModel?.Tile, requestLoadPageforEdit);
                FSLogger.ErrorC("SwitchPage - END[%s1]", pageID);
            }
        }

        public void ShowOnSelectLoading(TPage.Tile tile)
        {
            onSelectLoadingView.Show(tile);
        }

        public void HideOnSelectLoading()
        {
            onSelectLoadingView.Hide();
        }

        public void ShowPowerOnKnoxLogo()
        {
            powerOnKnoxLogoView?.Show();
        }

        public void HidePowerOnKnoxLogo()
        {
            powerOnKnoxLogoView?.Hide();
        }

        public void PageInitState(bool withTab)
        {
            homeController.InitState(withTab);
        }

        /// <summary>
        /// Moves only tiles whose page can be resolved from the leaf, hiding the system page first;
        /// otherwise it logs and returns false.
        /// </summary>
        public override bool RequestMove(TPage.Tile tile, bool timeout = false)
        {
            hideTimer.Stop();

            TPage.Tile pageTile = vm.GetPageByLeaf(tile);
            if (pageTile != null)
            {
                systemController.OnHide();
                return homeController.RequestMove(tile, timeout);
            }
            else
            {
                FSLogger.ErrorC("Cannot found %s1's Category Tile!!", tile?.ID);
                return false;
            }
        }

        /// <summary>
        /// Routes by current mode: the two system partial modes go to the system controller, the
        /// full menu to home, and the two partial-UI modes to the partial UI. Any other mode
        /// returns false.
        /// </summary>
        public override bool RequestMenu(TPage.Tile tile)
        {
            hideTimer.Stop();
            FSLogger.DebugC("ID = %s1", tile?.ID);
            if ((TPage.CurrentState.CurrentMode == TPage.ShowMode.PartialUI) ||
                (TPage.CurrentState.CurrentMode == TPage.ShowMode.PARTIAL_MENU_LAUNCH_SYSTEM_MENU))
            {
                return systemController.RequestMenu(tile);
            }
            else if (TPage.CurrentState.CurrentMode == TPage.ShowMode.FULLSCREEN_MENU)
            {
                return homeController.RequestMenu(tile);
            }
            else if ((TPage.CurrentState.CurrentMode == TPage.ShowMode.PARTIAL_MENU_LAUNCH_FULLSCREEN_MENU) ||
                     (TPage.CurrentState.CurrentMode == TPage.ShowMode.PartialUIWithHome))
            {
                return partialUIController.RequestMenu(tile);
            }
            return false;
        }

        /// <summary>
        /// The system controller is asked only when home had nothing to cancel, because ||
        /// short-circuits.
        /// </summary>
        public override bool CancelMoveMode()
        {
            hideTimer.Stop();
            return homeController.CancelMoveMode() || systemController.CancelMoveMode();
        }

        public void OnDimStateChanged(bool isDim)
        {
            homeController.OnDimStateChanged(isDim);
        }

        #region Implement of PageViewBase
        public override void Start()
        {
        }

        /// <summary>
        /// Every controller receives every transition, in the order partial UI, system, home.
        /// </summary>
        public override void OnFocusTransition(TPage.FocusState oldFocus, TPage.FocusState newFocus, bool animate)
        {
            partialUIController.OnFocusTransition(oldFocus, newFocus, animate);
            systemController.OnFocusTransition(oldFocus, newFocus, animate);
            homeController.OnFocusTransition(oldFocus, newFocus, animate);
        }

        public override void Stop(bool keepVM)
        {
        }

        /// <summary>
        /// Teardown order: controllers, the loading view, the logo view after its focus handler is
        /// removed, then event handlers, animations, root layouts taken off the default layer
        /// before disposal, inner layouts and hideTimer. Methods that use these fields must not be
        /// called afterwards.
        /// </summary>
        public override void OnDestroy()
        {
            viewCreated = false;
            homeController.OnDestroy();
            homeController = null;
            onSelectLoadingView.DestroyItems();
            onSelectLoadingView = null;
            TPage.CurrentState.FocusChanged -= CheckKnoxLogoView;
            powerOnKnoxLogoView.DestroyItems();
            powerOnKnoxLogoView = null;
            systemController.OnDestroy();
            systemController = null;
            partialUIController.OnDestroy();
            partialUIController = null;

            sidebarRootLayout.UIDirectionChangedEvent -= UIDirectionChangedEvent;
            systemRootLayout.UIDirectionChangedEvent -= UIDirectionChangedEvent;
            sidebarRootLayout.LandscapeHandler -= OnAngleChanged;
            sidebarRootLayout.PortraitHandler -= OnAngleChanged;
            sidebarRootLayout.UpdateLayoutEventHandler -= UpdateRootLayout;
            systemRootLayout.UpdateLayoutEventHandler -= UpdateRootLayout;
            partialUIRootLayout.UpdateLayoutEventHandler -= UpdateRootLayout;
            spreadAnimation.Finished -= OnSpreadAniFinished;
            Common.EraseUtil.DisposeAndEraseAni(ref spreadAnimation);
            sidebarHideAnimation.Finished -= SidebarHideAnimationFinished;
            Common.EraseUtil.DisposeAndEraseAni(ref sidebarHideAnimation);
            categoryHideAnimation.Finished -= CategoryHideAnimationFinished;
            Common.EraseUtil.DisposeAndEraseAni(ref categoryHideAnimation);

            Window.Instance.GetDefaultLayer().Remove(categoryRootLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref categoryRootLayout);
            Window.Instance.GetDefaultLayer().Remove(partialUIRootLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref partialUIRootLayout);
            Window.Instance.GetDefaultLayer().Remove(systemRootLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref systemRootLayout);
            Window.Instance.GetDefaultLayer().Remove(sidebarRootLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref sidebarRootLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref systemPageLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref sidebarPageLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref sidebarBGTopLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref sidebarBGFixedPositionLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref sidebarBGFlexHLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref sidebarGradientLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref sidebarBGGaradientLayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref sidebarBGExtendedLayout);
            Common.EraseUtil.DisposeAndErase(ref lightingImageBox);
            Common.EraseUtil.DisposeAndEraseLayout(ref partialUILayout);
            Common.EraseUtil.DisposeAndEraseLayout(ref categoryPageLayout);
            Common.EraseUtil.DisposeAndEraseTimer(ref hideTimer);

            Common.EraseUtil.DisposeAndErase(ref dummyComponent);
            Common.EraseUtil.DisposeAndErase(ref dummyRootLayout);

            if (appearAnimation != null)
            {
                appearAnimation.Finished -= OnAppearAnimationFinished;
                Common.EraseUtil.DisposeAndEraseAni(ref appearAnimation);
            }
            Common.EraseUtil.DisposeAndEraseAni(ref disappearAnimation);
        }

        /// <summary>
        /// Always declines, without changing focus.
        /// </summary>
        public override bool SetFocus(bool defaultFocus, TPage.Tile curr, bool withAni)
        {
            return false;
        }

        public override void OnStateChanged(string state, object param1, object param2 = null)
        {
        }
        #endregion

        public void OnHighContrastChanged()
        {
            homeController.OnHighContrastChanged();
            systemController.OnHighContrastChanged();
            partialUIController.OnHighContrastChanged();
        }

        public void OnMoveModeChanged(bool start)
        {
            HideSideBar(true);
            homeController.OnMoveModeChanged(start);
        }

        public void OnEnlargeChanged()
        {
            homeController.OnEnlargeChanged();
            systemController.OnEnlargeChanged();
            partialUIController.OnEnlargeChanged();
        }

        /// <summary>
        /// Portrait when the window is narrower than 136 units: 135 gives portrait, 136 or more
        /// gives landscape.
        /// </summary>
        private void CheckPortraitMode()
        {
            if (GUIDef.WINDOW_UNIT_WIDTH < 136)
            {
                TPage.CurrentState.PortraitMode = true;
            }
            else
            {
                TPage.CurrentState.PortraitMode = false;
            }
            FSLogger.DebugC("CurrentState.PortraitMode = %s1", TPage.CurrentState.PortraitMode ? "T" : "F");
        }

        /// <summary>
        /// Dispatches relayout by the sender's Name, so the names set in CreateViews must match
        /// these literals. Any FluxView sender, known name or not, ends with UpdateLayoutPosition;
        /// other sender types do nothing.
        /// </summary>
        private void UpdateRootLayout(object sender, EventArgs e)
        {
            FluxView fluxView = sender as FluxView;
            if (fluxView != null)
            {
                string rootLayoutName = fluxView.Name;
                FSLogger.InfoC("UpdateRootLayout %s1", rootLayoutName);
                if (rootLayoutName == "sidebarRootLayout")
                {
                    TPage.CurrentState.AngleChangedInvoke();
                    homeController.OnAngleChanged();
                }
                else if (rootLayoutName == "systemRootLayout")
                {
                    Singleton.Resolve<WidgetManager>().HideImageToastPopup();
                    systemController.OnAngleChanged();
                }
                else if (rootLayoutName == "partialUIRootLayout")
                {
                    partialUIController.OnAngleChanged();
                }
                UpdateLayoutPosition();
            }
        }

        public void DestroyFloatingPage()
        {
            homeController.FloatingPageVisible(false);
        }

        /// <summary>
        /// Acts once the last partial app becomes anything other than this package. It unregisters
        /// itself, so SetPartialMenuState must register again, and re-enables settings items unless
        /// the show state is "full".
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            if ((key == FSConfigAdapter.StrKey.LAST_USED_APP_FOR_PARTIAL) &&
                (changedValue != Globals.PACKAGE_ID))
            {
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.LAST_USED_APP_FOR_PARTIAL, this);
                if (TPage.CurrentState.CurrentShowState != "full")
                {
                    FSLogger.InfoC("");
                    ManageSettings.EnableItems();
                }
            }
        }
    }
}
