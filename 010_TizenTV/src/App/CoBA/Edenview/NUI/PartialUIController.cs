/*
 * Hosts one partial-screen page inside a background layout that a FullViewModel supplies, and
 * decides when that page is shown, refreshed, focused and hidden. CreateController builds a
 * full-size linear layout and hooks key input, the PartialscreenAppId config listener and the view
 * model's partial UI change event. OnShow loads or reuses a single PageView on the view model's
 * partial UI tile, raises the background, pauses the quick launch app and starts watching app
 * state. Hiding runs through HidePartialUI, which either sends view events or raises
 * HidePartialUIEvent. Angle changes that arrive before a page exists are held in a flag and
 * applied on the next LoadPage, and OnDestroy undoes what CreateController set up.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Application;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.System;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.Tracer;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Implements IConfigStrListener so that OnChange receives PartialscreenAppId updates once
    /// CreateController has registered this instance.
    /// </summary>
    internal class PartialUIController : PageControllerBase, IConfigStrListener
    {
        /// <summary>
        /// Source of the partial UI tile (GetPartialUITVM) and of change notifications; stays null
        /// if CreateController's cast fails.
        /// </summary>
        private FullViewModel parentVM = null;
        /// <summary>
        /// The only PageView. LoadPage creates it lazily, and DestroyAllPage and OnDestroy set it
        /// back to null, which is why most forwarding calls use null-conditional access.
        /// </summary>
        private PageView page = null;
        private Layout bgLayout = null;
        /// <summary>
        /// True from the first OnShow until OnHide. It keeps the app pause and the subscription to
        /// one per show, and it gates HidePartialUI, HasSystemPage and the high contrast and
        /// enlarge forwarding.
        /// </summary>
        private bool isShown = false;
        private Layout partialUILayout;
        /// <summary>
        /// Only its ID is read here, as the payload of the ACTION_BACK event sent by HidePartialUI.
        /// </summary>
        public Tile FocusedTile { get; set; } = null;

        /// <summary>
        /// Set when OnAngleChanged runs with no page; LoadPage then applies MENU_UNIT_SIZE once and
        /// clears it.
        /// </summary>
        private bool skipAngleChanged = false;

        /// <summary>
        /// Raised by HidePartialUI when called with SetFocus false, from app foregrounding or a
        /// config change, in place of sending view events.
        /// </summary>
        internal event Action HidePartialUIEvent = null;

        public PartialUIController() { }

        /// <summary>
        /// Both casts must succeed. If either fails, the method logs and returns without building
        /// the layout or subscribing to anything.
        /// </summary>
        internal override void CreateController(ListViewModel vm, object parent, object secendParent = null)
        {
            parentVM = vm as FullViewModel;
	
			bgLayout = parent as Layout;

			if (parentVM == null || bgLayout == null)
            {
                FSLogger.Exception(new Exception("parentVM == null || bgLayout == null !!!!"));
                return;
            }

            // Sized to the window unit grid and filled to the parent; EnableRTL mirrors the linear
            // arrangement for right-to-left locales.
            this.partialUILayout = new Layout(LayoutTypes.Linear)
            {
                Name = "partialUILayout",
                UnitSize = new UnitSize(GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT),
            };
            partialUILayout.LayoutParam.ItemGap = 0;
            partialUILayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            partialUILayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            partialUILayout.LayoutParam.EnableRTL = true;
            // Key events reach OnKeyEvent only through this layout.
            partialUILayout.KeyEvent += OnKeyEvent;

            // Paired with UnregisterConfigStrChanged in OnDestroy.
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.PartialscreenAppId, this);
            parentVM.PartialUIChangedEventHandler += PartialUIChangedEventHandler;
            bgLayout.Add(partialUILayout);
            bgLayout.UpdateLayout();
        }

        private void PartialUIChangedEventHandler(object sender, FullViewModel.SpecialTVMChangedEventArgs e)
        {
            // Added is ignored. Changed refreshes the existing page with the current tile and does
            // nothing while no page exists. Deleted tears the page down.
            switch (e.EventType)
            {
                case FullViewModel.ChangedEventType.Added:
                    break;
                case FullViewModel.ChangedEventType.Changed:
                    page?.Update(parentVM.GetPartialUITVM()?.Tile);
                    break;
                case FullViewModel.ChangedEventType.Deleted:
                    DestroyAllPage();
                    break;
            }
        }

        /// <summary>
        /// Hides, stops and destroys in that order, then clears the reference so the next LoadPage
        /// builds a fresh PageView; isShown is left as it is.
        /// </summary>
        internal void DestroyAllPage()
        {
            if (page != null)
            {
                page.OnHide(false);
                page.Stop(false);
                page.DestroyView();
                page = null;
            }
        }

        /// <summary>
        /// Returning true consumes the key. Only key-down is examined, so key-up always returns
        /// false.
        /// </summary>
        private bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.Debug($"OnKeyEvent.partialLauncherLayout Key : {e.Key.KeyPressedName}");

                switch (e.Key.KeyPressedName)
                {
                    case "XF86Home":
                    case "XF86Exit":
                        // Home and Exit act only while the UI is shown and focus sits in the
                        // partial page or partial menu; otherwise the key passes through.
                        if (CurrentState.Shown && (CurrentState.IsFocused(FocusType.PartialPage) || CurrentState.IsFocused(FocusType.PartialMenu)))
                        {
                            // In Multiview, Home selects the currently selected page tile for
                            // multiview and hides the partial UI. Exit goes to HidePartialUI,
                            // which returns false unless the mode is PartialUI.
                            if (CurrentState.CurrentMode == ShowMode.Multiview && e.Key.KeyPressedName == "XF86Home")
                            {
                                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.TILE_MULTIVIEW_SELECT, CurrentStateManager.SelectedPageTile?.ID);
                                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PARTIAL_HIDE, true);
                                return true;
                            }
                            else
                                return HidePartialUI();
                        }
                        break;
                    case "XF86Back":
                        // Back acts only when focus is in the partial page, and menu focus is not
                        // enough here, unlike Home and Exit.
                        if (CurrentState.Shown && CurrentState.IsFocused(FocusType.PartialPage))
                        {
                            if (CurrentState.CurrentMode == ShowMode.PartialUI)
                            {
                                // Close QS component menu
                                if (CurrentState.IsQuickLauncherMode && CurrentState.PARTIAL_UI_TYPE == "multiview_key")
                                {
                                    // Switching the type to quick_setting and focusing the
                                    // multiview setting tile steps back one level without hiding.
                                    // If the tile lookup returns null, control falls through to
                                    // HidePartialUI.
                                    CurrentState.PARTIAL_UI_TYPE = "quick_setting";
                                    var tempTile = NewPageModel.GetInstance().GetTile("s/setting.layer.multiview", "s/setting.layer", GUIDef.PARTIAL_UI_LAUNCHER_ID, 3);
                                    if (tempTile != null)
                                    {
                                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PARTIALUI, new ViewEventArgs(false, tempTile));
                                        return true;
                                    }
                                }

                                return HidePartialUI();
                            }
                            else if (CurrentState.CurrentMode == ShowMode.Multiview &&
                                AppControlConverter.CallerApplicationId == GUIDef.SIDEBAR_PROCESS)
                            {
                                // With the sidebar process as caller, only the multiview_key type
                                // is handled here; any other type lets Back pass through.
                                if (CurrentState.PARTIAL_UI_TYPE != "multiview_key")
                                    return false;

                                // Close multiview
                                if (CurrentState.IsQuickLauncherMode)
                                {
                                    CurrentState.PARTIAL_UI_TYPE = "quick_setting";
                                    var tempTile = NewPageModel.GetInstance().GetTile("s/setting.layer.multiview", "s/setting.layer", GUIDef.PARTIAL_UI_LAUNCHER_ID, 3);

                                    if(tempTile != null)
                                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PARTIALUI, new ViewEventArgs(false, tempTile));
                                }
                                else
                                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.MULTIVIEW_HIDE, false);

                                // Returns true even when the tile lookup fails and no focus event
                                // is sent.
                                return true;
                            }
                        }
                        break;
                    case "Right":
                    case "Left":
                    case "Up":
                    case "Down":
                        // Arrow keys are always consumed on key-down, so focus movement does not
                        // leave this layout through them.
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates the page on the first call only. If CreateView fails, page becomes null again
        /// and the following null-conditional calls are skipped. Start, OnShow and focus run on
        /// every call, including for a reused page.
        /// </summary>
        internal void LoadPage(Tile rootTile)
        {
            if (rootTile == null)
            {
                FSLogger.Error($"PartialUI's root is null");
                return;
            }

            if (page == null)
            {
                page = new PageView();
                if (!page.CreateView(this.partialUILayout, rootTile))
                {
                    FSLogger.Error($"Fail to create PartialUI page");
                    page = null;
                }
            }
            page?.Start();
            page?.OnShow(true);
            page?.CurrentFocusTile(GetFocusedTile());

            if(skipAngleChanged)
            {
                page?.OnAngleChanged(GUIDef.MENU_UNIT_SIZE);
                skipAngleChanged = false;
            }
        }

        /// <summary>
        /// Maps PARTIAL_UI_TYPE to a child tile under PARTIAL_UI_LAUNCHER_ID; for example
        /// "quick_source" gives the SOURCE_TILE_ID tile. A null or unknown type is logged and
        /// yields null.
        /// </summary>
        private Tile GetFocusedTile()
        {
            FSLogger.Info($"PARTIAL_UI_TYPE : {CurrentState.PARTIAL_UI_TYPE ?? "NULL"}");

            switch (CurrentState.PARTIAL_UI_TYPE)
            {
                case "quick_setting":
                    return NewPageModel.GetInstance().GetTile(GUIDef.SETTING_TILE_ID, GUIDef.PARTIAL_UI_LAUNCHER_ID);
                case "quick_source":
                    return NewPageModel.GetInstance().GetTile(GUIDef.SOURCE_TILE_ID, GUIDef.PARTIAL_UI_LAUNCHER_ID);
                case "multiview_key":
                    return NewPageModel.GetInstance().GetTile(GUIDef.MULTIVIEW_TILE_ID, GUIDef.PARTIAL_UI_LAUNCHER_ID);
                default:
                    FSLogger.Error($"Invalid Partial UI Type, {CurrentState.PARTIAL_UI_TYPE}");
                    break;
            }

            return null;
        }

        /// <summary>
        /// Returns the second child, so children [A, B, C] give B; with fewer than two children it
        /// returns null.
        /// </summary>
        private Tile DefaultFocusTile(Tile tile)
        {
            var childList = NewPageModel.GetInstance().GetChildren(tile);
            if (childList.Count > 1)
            {
                FSLogger.Debug(childList[1].ID);
                return childList[1];
            }

            return null;
        }

        /// <summary>
        /// A non-null tile first resets the page state so focus starts cleanly, while a null tile
        /// keeps the existing state. Returns false when no page exists.
        /// </summary>
        internal bool FocusTo(bool defaultFocus, Tile tile)
        {
            if(tile != null) // if you want to reset focus, must init partial ui state
                InitState();

            return page?.SetFocus(defaultFocus, tile, true) ?? false;
        }

        internal bool HasSystemPage()
        {
            return isShown;
        }


        internal override bool AutoFocus(Tile focusLayer = null, bool withAni = true)
        {
            if (page != null && isShown)
            {
                // Default focus is requested only when nothing currently holds focus
                // (FocusType.None).
                if (page.SetFocus(CurrentState.IsFocused(FocusType.None) ? true : false, focusLayer, false))
                    return true;
            }

            return false;
        }

        internal void InitState()
        {
            page?.InitState(false);
        }

        internal override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            page?.OnFocusTransition(oldFocus, newFocus, animate);
        }

        /// <summary>
        /// Reloads the page on every call, raises the background above its siblings, and on the
        /// first show only pauses the quick launch app and subscribes to app state, so repeated
        /// calls do not subscribe twice.
        /// </summary>
        internal override void OnShow(bool withAni = true, bool init = false)
        {
            FSLogger.Info($"withAni:{(withAni ? "T" : "F")}, init:{(init ? "T" : "F")}");

            LoadPage(parentVM.GetPartialUITVM()?.Tile);
            bgLayout.RaiseToTop();
            if (!isShown)
            {
                AppManagerExtension.PauseApp(GUIDef.QUICK_LAUNCH_APPID);
                AppManagerExtension.appStateChanged += OnAppStateChanged;
                isShown = true;
            }
        }

        /// <summary>
        /// Hides without setting focus when the quick launch app comes to the foreground, which
        /// raises HidePartialUIEvent. Any exception, for example from resolving the pid, is
        /// swallowed.
        /// </summary>
        private void OnAppStateChanged(object sender, AppStateChangeEventArgs e)
        {
            if (e == null || !isShown)
                return;

            try
            {
                if (ApplicationManager.GetAppId(e.Pid) == GUIDef.QUICK_LAUNCH_APPID)
                {
                    FSLogger.Info($"AppStateChanged {(int)e.State}");
                    if ((AppState)e.State == AppState.Foreground)
                        HidePartialUI(true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the popup only on MLED models while the FTE value is 0, and returns true when it
        /// does. The Close button hides the widget and writes 1, so later calls return false.
        /// </summary>
        public bool HandlePopUpCase()
        {
            if (!GUIDef.IsMLEDModel)
            {
                FSLogger.Info($"Not MLED model");
                return false;
            }
            else if (!IsFTEStatus())
            {
                FSLogger.Info("Not FTE Status");
                return false;
            }
            else
            {
                FSLogger.Info("Show Toast popup.");

                MessageBox confirm = new MessageBox(ResourceGUI.ResourceTts.Text(ResourceGUI.ResourceTts.TextType.APPS_SIDE_VIEW_TITLE),
                                                   ResourceGUI.ResourceTts.Text(ResourceGUI.ResourceTts.TextType.GUIDE_POPUP_MSG_CSFS_ASK_AND_ANSWER),
                                                   new List<MessageBox.Button>
                                                   {
                                                       new MessageBox.Button(ResourceGUI.ResourceTts.Text(ResourceGUI.ResourceTts.TextType.Close),
                                                       () =>
                                                       {
                                                          FSLogger.Info("Close is selected. Set FTE Status to 1");
                                                          Singleton.Resolve<WidgetManager>().HideWidget();
                                                          Vconf.SetInt(GUIDef.FTE_KEY, 1);
                                                       })
                                                   }, 0, DimType.Default);

                confirm.SetImage(Tizen.TV.UIFW.UIConfig.ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "popup_img.png"));
                Singleton.Resolve<WidgetManager>().ShowMessageBox(confirm);
                return true;
            }
        }

        /// <summary>
        /// True only when the stored FTE value is exactly 0.
        /// </summary>
        private bool IsFTEStatus()
        {
            Vconf.GetInt(GUIDef.FTE_KEY, out int val);
            return val == 0;
        }

        /// <summary>
        /// The page is told to hide whether or not isShown is set. The unsubscribe from app state
        /// is posted through FSEventManager at Mid priority instead of running inline.
        /// </summary>
        internal override void OnHide()
        {
            page?.OnHide(false);
            page?.OnPartialChanged(false);
            if (isShown)
            {
                isShown = false;
                FSEventManager.Send<FSEventManager.Object>((FSEventManager.Object o) =>
                {
                    AppManagerExtension.appStateChanged -= OnAppStateChanged;
                }, null, FSEventManager.Priority.Mid);
            }
        }

        internal override void OnHighContrastChanged()
        {
            if (isShown)
            {
                page?.OnHighContrastChanged();
            }
        }

        internal override void OnEnlargeChanged()
        {
            if (isShown)
            {
                page?.OnEnlargeChanged();
            }
        }

        /// <summary>
        /// Resizes the layout to the menu unit size. Without a page, the flag defers the page
        /// update to the next LoadPage.
        /// </summary>
        internal override void OnAngleChanged()
        {
            partialUILayout.UnitSize = GUIDef.MENU_UNIT_SIZE;
            if (page != null)
            {
                page.OnAngleChanged(GUIDef.MENU_UNIT_SIZE);
            }
            else
            {
                skipAngleChanged = true;
            }
        }

        /// <summary>
        /// Runs the same page teardown as DestroyAllPage, then disposes the layout through a ref
        /// argument, and removes the handlers added in CreateController.
        /// </summary>
        internal override void OnDestroy()
        {
            if (page != null)
            {
                page.OnHide(false);
                page.Stop(false);
                page.DestroyView();
                page = null;
            }
            EraseUtil.DisposeAndEraseLayout(ref partialUILayout);

            if(parentVM != null)
            {
                parentVM.PartialUIChangedEventHandler -= PartialUIChangedEventHandler;
            }
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.PartialscreenAppId, this);
        }

        internal override void LowMemory(bool lowMemory)
        {
            page?.LowMemory(lowMemory);
        }

        internal override void OnMoveModeChanged(bool start)
        {
            page?.OnMoveModeChanged(start);
        }

        internal override bool RequestMove(Tile focusTile = null, bool timeout = false)
        {
            return page?.RequestMove(focusTile, timeout) ?? false;
        }

        internal override bool RequestMenu(Tile tile)
        {
            return page?.RequestMenu(tile) ?? false;
        }

        internal override bool CancelMoveMode()
        {
            return page?.CancelMoveMode() ?? false;
        }

        internal override void OnDimStateChanged(bool isDim)
        {
            page?.OnDimStateChanged(isDim);
        }

        /// <summary>
        /// Any non-blank PartialscreenAppId hides the partial UI without setting focus; a null,
        /// empty or whitespace value is ignored.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            if (key == FSConfigAdapter.StrKey.PartialscreenAppId)
            {
                FSLogger.Info($"PartialscreenAppId:{changedValue}");
                if(!String.IsNullOrWhiteSpace(changedValue))
                    HidePartialUI(false);
            }
        }
        /// <summary>
        /// Acts only when this controller is shown, the mode is PartialUI and CurrentState.Shown is
        /// true; otherwise it returns false. With SetFocus and an expanded sidebar, it notifies the
        /// page, clears the recent-app flag and sends ACTION_BACK with the focused tile's ID; with
        /// the sidebar not expanded it sends PARTIAL_HIDE.
        /// </summary>
        private bool HidePartialUI(bool SetFocus = true)
        {
            if (isShown && CurrentState.CurrentMode == ShowMode.PartialUI && CurrentState.Shown)
            {
                if (SetFocus)
                {
                    if (CurrentState.SidedbarState == SidebarState.Expand)
                    {
                        page?.OnPartialChanged(false);
                        CurrentState.ShownWithRecentApp = RecentAppSupportType.None;
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.ACTION_BACK, new ViewEventArgs(FocusedTile?.ID, true));
                    }
                    else
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PARTIAL_HIDE, false);
                }
                else
                    HidePartialUIEvent?.Invoke();

                return true;
            }
            return false;
        }
    }
}
