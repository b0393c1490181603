/*
 * Hosts one lazily created page view inside a vertical flex layout placed in a background
 * container, and shows or hides it according to the KeepView flag of the system tile returned by
 * the parent view model. Lifecycle, focus, move-mode, dim, low-memory and accessibility
 * notifications are forwarded to that page; angle, high-contrast and enlarge changes that arrive
 * while the page is missing or hidden are deferred and replayed on the next show. Key handling
 * keeps focus on the page and, in light home, swallows Back and Exit until some application other
 * than this package is reported as the fullscreen app. That discovery is persisted as a marker
 * file, and a config listener watches for it in the meantime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Applications;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.VoiceInteraction;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Application;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Page controller for the system page, also registered as a string-config listener for the
    /// fullscreen application ID.
    /// </summary>
    internal class SystemController : PageControllerBase, IConfigStrListener
    {
        /// <summary>
        /// Source of the system tile; must be a FullViewModel for the controller to work.
        /// </summary>
        private FullViewModel parentVM = null;
        /// <summary>
        /// Single page instance, created on first show and reused until DestroyAllPage sets it back
        /// to null.
        /// </summary>
        private PageView page = null;

        private Layout bgLayout = null;//scene's container

        /// <summary>
        /// True from the end of a successful ChangeSystemPage until OnHide; gates AutoFocus,
        /// partial mode and immediate accessibility forwarding.
        /// </summary>
        private bool isShown = false;
        public Tile FocusedTile { get; set; } = null;

        /// <summary>
        /// Set when the angle changes before a page exists; ChangeSystemPage replays the change
        /// once and clears it.
        /// </summary>
        private bool skipAngleChanged = false;
        /// <summary>
        /// Set when either high contrast or enlarge changes while hidden; both are replayed
        /// together on the next show, even if only one changed.
        /// </summary>
        private bool skip_HC_EL_Change = false;

        private Layout menuLayout = null; //root layout model
        /// <summary>
        /// While false, Back and Exit are consumed in light home; once true it never returns to
        /// false in this class.
        /// </summary>
        private bool hasAnotherFullScreenApp = false;
        /// <summary>
        /// Records that the listener was registered, so OnDestroy only unregisters after a
        /// registration.
        /// </summary>
        private bool regstConfigStrChanged = false;
        /// <summary>
        /// An existing marker file means another fullscreen app was already seen, so creation skips
        /// the listener and the check.
        /// </summary>
        private static readonly string FULLSCREEN_CEHCK_FILE_PATH = "/tmp/firstscreen_fullscreencheck";

        public SystemController() : base()
        {
        }

        /// <summary>
        /// Requires a FullViewModel and a Layout parent; if either cast fails, it logs and returns
        /// without building the menu layout or registering anything.
        /// </summary>
        internal override void CreateController(
         ListViewModel vm,
         object parent,
         object secendParent = null)
        {
            parentVM = vm as FullViewModel;
            bgLayout = parent as Layout;
            if (parentVM == null || bgLayout == null)
            {
                FSLogger.Exception(new Exception("parentVM == null || bgLayout == null !!!!"));
                return;
            }

            // Zero item gap, parent-filling height and RTL mirroring make the page fill the
            // container vertically and flip in right-to-left UIs.
            menuLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "systemLayout",
                UnitSize = GUIDef.MENU_UNIT_SIZE,
            };
            menuLayout.LayoutParam.ItemGap = 0;
            menuLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            menuLayout.LayoutParam.EnableRTL = true;

            //on background view instance
            menuLayout.KeyEvent += OnKeyEvent;

            // The check is armed only in light home and only when no marker file exists; otherwise
            // another fullscreen app is assumed already present.
            if (FSSystemProperty.IsLightHome && !File.Exists(FULLSCREEN_CEHCK_FILE_PATH))
            {
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.CONFIG_STR_FULLSCREEN_APPID, this);
                regstConfigStrChanged = true;
                hasAnotherFullScreenApp = false;
            }
            else
            {
                hasAnotherFullScreenApp = true;
            }

            bgLayout.Add(menuLayout);
            bgLayout.UpdateLayout();
        }

        /// <summary>
        /// Only acts while shown with focus on the system page or a plugin: it hides the toast,
        /// clears focus, reports the selected page tile (possibly null) as hidden and asks for
        /// focus on the page. Returns whether it acted, which decides if the key is consumed.
        /// </summary>
        private bool SetFocusToPage()
        {
            if (CurrentState.Shown && (CurrentState.IsFocused(FocusType.SystemPage) || CurrentState.IsFocused(FocusType.PLUGIN)))
            {
                Singleton.Resolve<WidgetManager>().HideImageToastPopup();
                FocusManager.Instance.ClearFocus();
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.TilePageHided, CurrentStateManager.SelectedPageTile?.ID);
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true to consume the key; key-up and other states are ignored and passed on.
        /// </summary>
        private bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.State != Key.StateType.Down) return false;

            FSLogger.DebugC("OnKeyEvent.ContentView Key : %s1", e.Key.KeyPressedName);

            switch (e.Key.KeyPressedName)
            {
                // In light home, before another fullscreen app is known, the current fullscreen
                // app ID is checked; a blank ID or this package's own ID swallows the key, while
                // another app sets the flag and lets the key through.
                case "XF86Back":
                case "XF86Exit":
                    if (FSSystemProperty.IsLightHome && !hasAnotherFullScreenApp)
                    {
                        var appId = AppContextExtension.GetFullscreenApplicationId();
                        if (!CheckFullScreenApp(appId))
                        {
                            FSLogger.ErrorC("CheckFullScreenApp == false");
                            return true;
                        }
                    }
                    break;

                // In maintenance mode Home leaves partial mode and focuses the source tile;
                // otherwise focus returns to the page when possible.
                case "XF86Home":
                    if (GUIDef.MAINTENANCE_MODE)
                    {
                        page?.OnPartialChanged(false);
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.FocusToPlugin, GUIDef.SOURCE_TILE_ID);
                        return true;
                    }

                    return SetFocusToPage();

                // With the system page focused and a selected tile (or maintenance mode), the
                // forward arrow moves focus to the plugin: Right in LTR, Left in RTL. The opposite
                // arrow is consumed without action.
                case "Right":
                case "Left":
                    FSLogger.InfoC("[%s1] : FocusType.SystemPage[%s2] FocusedTile[%s3]", e.Key.KeyPressedName, CurrentState.IsFocused(FocusType.SystemPage) ? "true" : "false", FocusedTile?.ID);
                    if (CurrentState.IsFocused(FocusType.SystemPage) && (CurrentStateManager.SelectedPageTile != null || GUIDef.MAINTENANCE_MODE))
                    {
                        if ((SystemProperty.Instance.UIDirection == UIDirection.LTR && e.Key.KeyPressedName == "Right")
                            || (SystemProperty.Instance.UIDirection == UIDirection.RTL && e.Key.KeyPressedName == "Left"))
                        {
                            page?.OnPartialChanged(false);
                            CurrentState.ShownWithRecentApp = RecentAppSupportType.FOCUSED;
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.FocusToPlugin,
                                new ViewEventArgs(FocusedTile?.ID, IsAboveComponent: true));
                        }

                        return true;
                    }
                    break;

                // Vertical navigation is always consumed, so it never leaves this layout.
                case "Up":
                case "Down":
                    return true;

                default:
                    break;
            }
            return false;
        }

        public void ShowToastPopupState()
        {
            page?.ShowToastPopupState();
        }

        /// <summary>
        /// withAni is ignored; this loads the same system tile as OnShow.
        /// </summary>
        internal void LoadPage(bool withAni = true)
        {
            ChangeSystemPage(parentVM.GetSystemTile());
        }

        /// <summary>
        /// Reads the "color_table" node from the tile's UI extension JSON and registers it only
        /// when non-blank; the JsonMap is disposed whether or not parsing succeeds.
        /// </summary>
        private void RegisterSystemColorTable(Tile focusedTile)
        {
            string colorTable = "";
            if (focusedTile?.CurrentElement?.UiExtensionObject != null)
            {
                JsonMap uiExtObj = new JsonMap();
                if (uiExtObj.Parse(focusedTile.CurrentElement.UiExtensionObject))
                {
                    colorTable = uiExtObj.GetValueStr(uiExtObj.GetNode("color_table"));
                }

                uiExtObj.Dispose();
            }

            if (!string.IsNullOrWhiteSpace(colorTable))
            {
                PresetController.RegisterColorChipTable(colorTable);
            }
        }

        /// <summary>
        /// A null tile, a null element or KeepView false all hide the page instead of showing it.
        /// </summary>
        internal void ChangeSystemPage(Tile rootTile)
        {
            if (rootTile?.CurrentElement?.KeepView != true)
            {
                OnHide();
                return;
            }

            if(rootTile.CurrentElement == null)
            {
                FSLogger.DebugC("Focus to %s1 id=%s2, keep_view= null", rootTile.CurrentElement?.Title, rootTile.ID);
            }
            else
            {
                FSLogger.DebugC("Focus to %s1 id=%s2, keep_view=%s3", rootTile.CurrentElement?.Title, rootTile.ID, rootTile.CurrentElement.KeepView ? "T" : "F");
            }

            RegisterSystemColorTable(rootTile);

            // If CreateView fails, page is reset to null so the next call tries again; the calls
            // below are null-conditional for that case.
            if (page == null)
            {
                page = new PageView();
                if (page.CreateView(menuLayout, rootTile) == false)
                {
                    page = null;
                }
            }

            page?.Start();
            page?.OnShow(true);
            page?.CurrentFocusTile(FocusedTile);

            // Replays an angle change that arrived while no page existed.
            if (skipAngleChanged)
            {
                page?.OnAngleChanged(GUIDef.MENU_UNIT_SIZE);
                skipAngleChanged = false;
            }

            // Replays accessibility changes that arrived while hidden, in high-contrast then
            // enlarge order.
            if (skip_HC_EL_Change)
            {
                page?.OnHighContrastChanged();
                page?.OnEnlargeChanged();
                skip_HC_EL_Change = false;
            }

            // Raises the container above its siblings so the shown page is on top.
            bgLayout.RaiseToTop();
            isShown = true;
        }
        /// <summary>
        /// Returns the second child of the tile, or null when it has fewer than two; with three
        /// children, index 1 is returned.
        /// </summary>
        private Tile DefaultFocusTile(Tile tile)
        {
            IReadOnlyList<Tile> tmpTiles = NewPageModel.GetInstance().GetChildren(tile);
            if (tmpTiles.Count > 1)
            {
                FSLogger.DebugC(tmpTiles[1].ID);
                return tmpTiles[1];
            }
            return null;
        }

        /// <summary>
        /// A non-null target first resets page state. In maintenance mode focus fails when
        /// FocusedTile has no children (a null list counts as zero). Otherwise the page sets focus
        /// with the third argument true.
        /// </summary>
        internal bool FocusTo(Tile tile)
        {
            if (tile != null)
            {
                InitState();
            }

            if (GUIDef.MAINTENANCE_MODE && (NewPageModel.GetInstance().GetChildren(FocusedTile)?.Count ?? 0) <= 0)
            {
                return false;
            }

            return page?.SetFocus(CurrentState.IsFocused(FocusType.SideBar), tile, true) ?? false;
        }

        internal bool HasSystemPage()
        {
            return isShown;
        }

        /// <summary>
        /// Unlike FocusTo, it needs the page to be shown and passes false as the third SetFocus
        /// argument; withAni is not used.
        /// </summary>
        internal override bool AutoFocus(Tile focusLayer = null, bool withAni = true)
        {
            if (page != null && isShown)
            {
                if (page.SetFocus(CurrentState.IsFocused(FocusType.SideBar), focusLayer, false))
                {
                    return true;
                }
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
        /// The arguments are only logged; showing depends on the system tile's KeepView flag.
        /// </summary>
        internal override void OnShow(bool withAni = true, bool init = false)
        {
            FSLogger.DebugC("withAni:%s1, init:%s2", withAni ? "T" : "F", init ? "T" : "F");

            ChangeSystemPage(parentVM.GetSystemTile());
        }

        /// <summary>
        /// Keeps the page instance for reuse; only DestroyAllPage releases it.
        /// </summary>
        internal override void OnHide()
        {
            page?.OnHide(false);
            page?.OnPartialChanged(false);
            isShown = false;
        }

        /// <summary>
        /// Only while shown: initializes the IPC proxy for the system tile's app ID before
        /// switching the page into partial mode.
        /// </summary>
        internal void SetPartialMode()
        {
            if (isShown)
            {
                string appId = Singleton<ViewPluginDataController>.GetInstance().GetAppID(parentVM.GetSystemTile());
                Singleton<IPCManager>.GetInstance().ProxyInit(appId);

                page?.OnPartialChanged(true);
            }
        }

        internal override void OnHighContrastChanged()
        {
            if (isShown)
            {
                page?.OnHighContrastChanged();
            }
            else
            {
                skip_HC_EL_Change = true;
            }
        }
        internal override void OnEnlargeChanged()
        {
            if (isShown)
            {
                page?.OnEnlargeChanged();
            }
            else
            {
                skip_HC_EL_Change = true;
            }
        }

        /// <summary>
        /// The layout unit size is always updated; the page is notified now or on its next show.
        /// </summary>
        internal override void OnAngleChanged()
        {
            menuLayout.UnitSize = GUIDef.MENU_UNIT_SIZE;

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
        /// Unregisters the fullscreen listener when it was registered, then tears the page down.
        /// </summary>
        internal override void OnDestroy()
        {
            if(regstConfigStrChanged)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.CONFIG_STR_FULLSCREEN_APPID, this);
            }

            DestroyAllPage();
        }

        /// <summary>
        /// Hide, stop and destroy in that order, then null the reference so the next
        /// ChangeSystemPage builds a new page.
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

        internal override void LowMemory(bool lowMemory)
        {
            page?.LowMemory(lowMemory);
        }

        internal override void OnMoveModeChanged(bool start)
        {
            page?.OnMoveModeChanged(start);
        }

        /// <summary>
        /// These forwarders return false when no page exists.
        /// </summary>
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
        /// An app counts as another fullscreen app only if its ID is non-blank and differs from
        /// this package; then the flag is set, the marker file is written and the listener is
        /// unregistered. The return value is the flag, so a blank ID returns its current value.
        /// </summary>
        private bool CheckFullScreenApp(string appID)
        {
            if (!String.IsNullOrWhiteSpace(appID) && appID != Globals.PACKAGE_ID)
            {
                hasAnotherFullScreenApp = true;
                CreateCheckFullScreenFile(FULLSCREEN_CEHCK_FILE_PATH);

                if(regstConfigStrChanged)
                {
                    FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.CONFIG_STR_FULLSCREEN_APPID, this);
                }
            }
            return hasAnotherFullScreenApp;
        }
        /// <summary>
        /// Creates an empty file if it does not exist yet; any exception is logged, not thrown.
        /// </summary>
        public void CreateCheckFullScreenFile(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    return;
                }
                FSLogger.CheckTimeC(filename);
                using (BinaryWriter writer = new BinaryWriter(File.Open(filename, FileMode.Create)))
                {
                }
                FSLogger.InfoC("%s1 is generated", filename);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
            return;
        }
        /// <summary>
        /// Config callback: only the fullscreen app key is handled, and only while no other
        /// fullscreen app has been found.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            if (key == FSConfigAdapter.StrKey.CONFIG_STR_FULLSCREEN_APPID)
            {
                FSLogger.InfoC("fullscreen_app:%s1", changedValue);

                if (!hasAnotherFullScreenApp)
                {
                    CheckFullScreenApp(changedValue);
                }
            }

        }
    }

    /// <summary>
    /// Contract every page controller implements for creation, focus, visibility, accessibility,
    /// move mode, dimming and teardown.
    /// </summary>
    internal abstract class PageControllerBase
    {
        internal abstract void CreateController(ListViewModel vm, object parent, object secendParent = null);
        internal abstract bool AutoFocus(Tile focusTile = null, bool withAni = true);
        internal abstract void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate);
        internal abstract void OnShow(bool withAni = true, bool init = false);
        internal abstract void OnHide();
        internal abstract void LowMemory(bool lowMemory);
        internal abstract void OnHighContrastChanged();
        internal abstract void OnEnlargeChanged();
        internal abstract void OnAngleChanged();
        internal abstract void OnMoveModeChanged(bool start);
        internal abstract bool RequestMove(Tile focusTile = null, bool timeout = false);
        internal abstract bool RequestMenu(Tile tile);
        internal abstract bool CancelMoveMode();
        internal abstract void OnDestroy();
        internal abstract void OnDimStateChanged(bool isDim);
    }
}
