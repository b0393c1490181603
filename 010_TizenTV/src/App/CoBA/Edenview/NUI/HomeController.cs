/*
 * Builds and drives the home screen's side bar: a vertical category list with a logo strip above
 * it and an optional vendor logo below it, placed in the side-bar background layout, while a
 * CategoryController owns the page content in the content background layout. CreateController must
 * run first; it builds the view tree, wires the list's click, key and list events, and feeds the
 * list through a SideBarListBridge whose callbacks read tiles from the shared FullViewModel. Data
 * changes arrive through ResetViews, OnInsertTile, OnUpdateItem and OnRemoveItem, and each one
 * refreshes item visuals and recomputes the gap below the first group. The focused side-bar
 * position is kept in lastFocusGroupIndex and lastFocusItemIndex, reported through
 * ListFocusChanged and view events, and restored when focus comes back. Most lifecycle calls, such
 * as show, hide, dim, rotation and move mode, are passed on to the CategoryController.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using NUIUtility = Tizen.NUI.Utility;
using System.Linq;
using Tizen.Applications;

using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.FLUX;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Application;
using Tizen.TV.System;
using static Tizen.Tv.App.CoBA.Edenview.NUI.SideBarUtil;
using Tizen.TV.Service.ViewPlugin;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Page controller for the side bar, which switches between a folded width and an extended
    /// width. ShowTitle records the state that was requested, and bShowTile records the width that
    /// ShowTitles or HideTitles last applied.
    /// </summary>
    internal class HomeController : PageControllerBase
    {
        /// <summary>
        /// When true, the side bar is treated as extended. Insert, update and reset then use the
        /// focused item visual instead of the normal one, a mouse press on the side bar is not
        /// turned into a focus request, and a FloatingPage click opens the page instead of moving
        /// focus to the side bar.
        /// </summary>
        internal bool ShowTitle { get; set; } = false; //initial state
        /// <summary>
        /// While false, item clicks are ignored, and list events are ignored unless the current
        /// input device is a remote. ShowSidebar and HideSidebar set it.
        /// </summary>
        internal bool isShownSidebar { get; set; } = true;
       

        internal event Action<string> SetBGColorChip;
        internal event Action<int, int> ListFocusChanged;

        private TapGestureDetector tapGestureDetector;

        /// <summary>
        /// Adapter that supplies the list with tile data. Its GetTileViewModelByComponent,
        /// GetTotalItemCount and GetFocusedItemIndex callbacks are bound to methods of this class
        /// in CreateController.
        /// </summary>
        private SideBarListBridge bridge = null;
        private SideBarListV baseList = null;
        private Layout sideBarLayout = null;
        private Layout sidebarBGLayout = null;
        private Layout contentBGLayout = null;
        private Layout dimLayout = null;
        private Layout sidebarBGFrame = null;
        private Layout categoryLayout = null;
        private Layout vendorImageLayout = null;
        private Layout tizenLogoLayout = null;
        private TizenLogoTileView tizenLogoTileView = null;
        private TileView vendorTileView = null;
        private FullViewModel parentVM = null;
        private CategoryController categoryController = null;

        /// <summary>
        /// Last focused side-bar position as group and item index. SetFocusToSideBarItem restores
        /// it and OnCallback reuses it. OnInsertTile and OnRemoveItem shift it so it still points
        /// at the same tile within its group.
        /// </summary>
        private int lastFocusGroupIndex = 0;
        private int lastFocusItemIndex = 0;
        /// <summary>
        /// Built on the first Hide call and reused on later calls.
        /// </summary>
        private FluxAnimation hideAnimation = null;
        /// <summary>
        /// Whether the list currently holds focus. It guards ListFocusGained and ListFocusLost so
        /// that each runs once per transition.
        /// </summary>
        private bool focused = false;
        /// <summary>
        /// Set to true by ShowTitles and false by HideTitles, so that OnAngleChanged can reapply
        /// the matching width after a rotation.
        /// </summary>
        private bool bShowTile = false;
        /// <summary>
        /// Stays false until the first page load, or until the first SwitchPage call with a null
        /// tile. Until then OnItemClick loads the page with its first-load arguments.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// Colour preset from the most recent PageChanged call. SetSystemColorPreset applies it to
        /// items that are inserted later.
        /// </summary>
        private string lastSystemColorPreset = null;

        public HomeController()
        {
        }

        /// <summary>
        /// Builds the side-bar view tree inside secendParent and hands parent to a new
        /// CategoryController for the page content. The order matters: the bridge must exist before
        /// UpdateGroupGap reads it, and the list must be added before the vendor layout so that the
        /// vendor logo sits below it.
        /// </summary>
        internal override void CreateController(ListViewModel vm, object parent, object secendParent)
        {
            this.parentVM = vm as FullViewModel;
            this.contentBGLayout = parent as Layout;
            this.sidebarBGLayout = secendParent as Layout;
            // If any argument has the wrong type, the method logs and returns with every view
            // field still null. The other methods dereference these fields without checks, so a
            // successful call is a precondition for all of them.
            if (parentVM == null || sidebarBGLayout == null || contentBGLayout == null)
            {
                FSLogger.Exception(new Exception("parentVM == null || sidebarBGLayout == null || contentBGLayout == null !!!!"));
                return;
            }

            // The outer side-bar column starts at the folded width. ShowTitles, HideTitles and
            // OnAngleChanged later change UnitSizeWidth.
            sideBarLayout = new Layout(LayoutTypes.Linear)
            {
                Name = "sideBarLayout",
                UnitSize = new UnitSize(GUIDef.SIDEBAR_FOLDED_WIDTH, GUIDef.WINDOW_HEIGHT),
            };
            sideBarLayout.LayoutParam.ItemGap = 0;
            sideBarLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            sideBarLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            // Mouse presses on the side bar are turned into a focus request by
            // TouchDummyLayoutTouchEvent.
            sideBarLayout.TouchEvent += TouchDummyLayoutTouchEvent;
            sideBarLayout.LeaveRequired = true;
            sidebarBGLayout.Add(sideBarLayout);
            // Raised above the other children of the background layout so that the side bar draws
            // on top.
            sideBarLayout.RaiseToTop();

            // The frame stacks the logo strip and the category column in the same area at the
            // extended width.
            sidebarBGFrame = new Layout(LayoutTypes.Frame)
            {
                Name = "sidebarBGFrame",
                UnitSize = new UnitSize(GUIDef.SIDEBAR_EXTENDED_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT),
            };


            sidebarBGFrame.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGFrame.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            sidebarBGFrame.LayoutParam.ItemGap = 0;
            sideBarLayout.Add(sidebarBGFrame);

            // Fixed-height strip that holds the logo tile created by ShowTizenLogo.
            this.tizenLogoLayout = new Layout(LayoutTypes.Frame)
            {
                UnitSize = new UnitSize(GUIDef.SIDEBAR_EXTENDED_WIDTH, 19),
                Focusable = false,
            };
            tizenLogoLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            tizenLogoLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            sidebarBGFrame.Add(tizenLogoLayout);

            categoryLayout = new Layout(LayoutTypes.Linear)
            {
                UnitSize = new UnitSize(GUIDef.SIDEBAR_EXTENDED_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT),
            };
            categoryLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            categoryLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            categoryLayout.LayoutParam.ItemGap = 0;
            sidebarBGFrame.Add(categoryLayout);

            // The list starts folded. ShowTitles widens it to SIDEBAR_EXTENDED_WIDTH, and
            // UpdateListMargin sets its top margin for the current platform and orientation.
            baseList = new SideBarListV(name: "Category");
            baseList.UnitSize = new UnitSize(GUIDef.SIDEBAR_FOLDED_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT);
            // ShowTitles sets 14 and HideTitles sets 4.
            baseList.UnitPositionX = 4;// This is changed when expanded.
            UpdateListMargin();

            baseList.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;
            baseList.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            // Gesture events are not dispatched from the list. Touch on the side bar is handled by
            // sideBarLayout's own touch handler.
            baseList.DispatchGestureEvents = false;

            baseList.ItemClickEvent += OnItemClickEvent;
            baseList.KeyEvent += OnKeyEvent;
            baseList.ListEvent += OnListEvent;

            categoryLayout.Add(baseList);

            // The bridge starts with empty lists. ResetViews supplies the real data and group
            // lists later.
            bridge = new SideBarListBridge(new List<List<TileViewModel>>(), new List<TileViewModel>())
            {
                GetTileViewModelByComponent = GetTileViewModelByComponent,
                GetTotalItemCount = GetTotalItemCount,
                GetFocusedItemIndex = GetFocusedItemIndex
            };
            baseList.SetBridge(bridge);

            // DummyForVendorLogo
            this.vendorImageLayout = new Layout
            {
                UnitSize = new UnitSize(GUIDef.SIDEBAR_FOLDED_WIDTH, GUIDef.SIDEBAR_FOLDED_WIDTH),
                Focusable = false,
            };
            vendorImageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            vendorImageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            // Because the parent layout is linear, the vendor logo layout sits after the list.
            // OnAngleChanged subtracts its height from the list height.
            categoryLayout.Add(vendorImageLayout);

            // Gets no second parent and places the page content in contentBGLayout.
            categoryController = new CategoryController();
            categoryController.CreateController(parentVM, contentBGLayout, null);

            sidebarBGLayout.UpdateLayout();

            // Runs after sidebarBGLayout.UpdateLayout so that loaded item views have their sizes.
            // If the bridge has no groups yet, it returns without changes.
            UpdateGroupGap();
            categoryLayout.UpdateLayout();
            // Both subscriptions are removed in OnDestroy.
            parentVM.VendorLogoChangedEventHandler += OnVendorLogoChangedEventHandler;
            AppContextExtension.FullscreenApplicationChanged += OnFullscreenApplicationChanged;
        }

        /// <summary>
        /// A primary mouse button press on the folded side bar asks for focus to move to the side
        /// bar and consumes the event. Any other case, including when titles are shown, returns
        /// false so the touch continues to other handlers.
        /// </summary>
        private bool TouchDummyLayoutTouchEvent(object source, View.TouchEventArgs e)
        {
            FSLogger.InfoC("TouchDummyLayoutTouchEvent");

            if (e.Touch.GetMouseButton(0) == MouseButton.Primary)//Handle MouseEvent
            {
                if (!this.ShowTitle)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, new ViewEventArgs(null));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the list's GroupGap so that the first group plus the gap fills DefaultListHeight,
        /// which pushes any later group to the bottom. Only loaded item views of group 0 are
        /// measured. A SystemTileView adds its height plus RowGap, and a SideBarItemTileView adds
        /// only its height.
        /// </summary>
        private void UpdateGroupGap()
        {
            // With no groups there is nothing to measure, so the current gap is kept.
            if (bridge.GetGroupCount() < 1)
            {
                return;
            }

            int groupHeight = 0;
            for (int i = 0; i < bridge.GetItemCount(0); i++)
            {
                SystemTileView systemTileView = baseList.GetLoadedItemView(0, i) as SystemTileView;
                if (systemTileView != null)
                {
                    groupHeight += systemTileView.UnitSizeHeight + baseList.RowGap;
                }
                else
                {
                    SideBarItemTileView itemTileView = baseList.GetLoadedItemView(0, i) as SideBarItemTileView;
                    if (itemTileView != null)
                    {
                        groupHeight += itemTileView.UnitSizeHeight;
                    }
                }
            }

            int upperMargin = 0;
            int defaultListHeight = DefaultListHeight();
            // For example, with a default height of 1000, two SystemTileViews of height 100, a
            // RowGap of 10 and one SideBarItemTileView of height 80, groupHeight is 110 + 110 + 80
            // = 300, so groupGap is 700. If groupHeight is larger than the height, the result is
            // negative and is clamped to 0 below.
            int groupGap = defaultListHeight - groupHeight - upperMargin;

            FSLogger.DebugC("GroupHeight = %d1, groupGap = %d2", groupHeight, groupGap);
            // The list is laid out again only when the clamped gap actually changes.
            if (baseList.GroupGap != (groupGap > 0 ? groupGap : 0))
            {
                baseList.GroupGap = groupGap > 0 ? groupGap : 0;
                baseList.UpdateLayout();
            }
        }
        /// <summary>
        /// Window height for the current orientation minus a fixed offset. The offset depends on
        /// the ANDROID_TV_FLAG build flag and on portrait mode.
        /// </summary>
        private int DefaultListHeight()
        {
            if (GUIDef.ANDROID_TV_FLAG)
            {
                return CurrentState.PortraitMode ? WindowSizeUtil.GetWindowSize(true).Height - 67 : WindowSizeUtil.GetWindowSize(false).Height - 45;
            }
            else
            {
                return CurrentState.PortraitMode ? WindowSizeUtil.GetWindowSize(true).Height - 85 : WindowSizeUtil.GetWindowSize(false).Height - 56;
            }
        }

        /// <summary>
        /// Moves list focus to the remembered side-bar item, but only when the side bar owns focus
        /// and the window is focused. If the remembered position has no loaded SideBarItemTileView,
        /// for example because it points at a system item, the position of the view model's focused
        /// tile is used instead, and (0,0) is used when that has no position. The remembered
        /// indices are updated to match.
        /// </summary>
        private bool SetFocusToSideBarItem()
        {
            if (CurrentState.IsFocused(FocusType.SideBar) == false || CurrentState.WindowFocused == false)
            {
                FSLogger.ErrorC("Fail to focus to items of side bar.");
                return false;
            }

            FSLogger.DebugC("lastFocusGroupIndex = %d1, lastFocusItemIndex = %d2", lastFocusGroupIndex, lastFocusItemIndex);
            SideBarItemTileView itemView = baseList.GetLoadedItemView(lastFocusGroupIndex, lastFocusItemIndex) as SideBarItemTileView;
            if (itemView != null)
            {
                baseList.SetFocusTo(lastFocusGroupIndex, lastFocusItemIndex);
            }
            else
            {
                //Focus On System Item

                ListViewModel.Position position = parentVM.GetPosition(parentVM.GetFocusedTile());
                if (position != null)
                {
                    lastFocusGroupIndex = position.Group;
                    lastFocusItemIndex = position.Item;
                }
                else
                {
                    lastFocusGroupIndex = 0;
                    lastFocusItemIndex = 0;
                }

                baseList.SetFocusTo(lastFocusGroupIndex, lastFocusItemIndex);
                FSLogger.DebugC("new - lastFocusGroupIndex = %d1, lastFocusItemIndex = %d2", lastFocusGroupIndex, lastFocusItemIndex);
            }

            return false;
        }

        /// <summary>
        /// Pushes a changed tile into the bridge and redraws its loaded view with the visual that
        /// matches ShowTitle. The tile's Tile, or null, is passed to the category controller. The
        /// gap is recomputed because the item's height may have changed.
        /// </summary>
        public void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.DebugC("Update item groupIndex=%d1 itemIndex=%d2", groupIndex, itemIndex);
            bridge.Update(groupIndex, itemIndex, tile, true);
            if (ShowTitle)
            {
                (baseList.GetLoadedItemView(groupIndex, itemIndex) as SideBarItemTileView)?.UpdateFocusedVisual(false);
            }
            else
            {
                (baseList.GetLoadedItemView(groupIndex, itemIndex) as SideBarItemTileView)?.UpdateNormalVisual(false);
            }

            categoryController.UpdateCategory(tile?.Tile);
            FSLogger.DebugC("Update item done");
            UpdateGroupGap();
        }
        /// <summary>
        /// Inserts a tile into the bridge, then reapplies the extended or folded state to every
        /// loaded item so that the new view matches the others.
        /// </summary>
        public void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.DebugC("Insert item groupIndex=%d1 itemIndex=%d2", groupIndex, itemIndex);
            bridge.InsertItem(groupIndex, itemIndex, tile, false);

            // ShowTitles and HideTitles also reset the list and column widths, not only the item
            // visuals.
            if (ShowTitle)
            {
                ShowTitles(false);
            }
            else
            {
                HideTitles(false);
            }

            UpdateGroupGap();

            // Gives the new item the colour preset from the last PageChanged call.
            SetSystemColorPreset(groupIndex, itemIndex);

            // This keeps the remembered focus on the same tile. For example, focus at (0,3) with
            // an insert at (0,1) becomes (0,4). An insert at the focused index itself, or in
            // another group, leaves the indices unchanged.
            if (lastFocusGroupIndex == groupIndex && lastFocusItemIndex > itemIndex)
            {
                FSLogger.InfoC("move focus %d1 ->%d2", lastFocusItemIndex, lastFocusItemIndex + 1);
                lastFocusItemIndex += 1;
            }
        }

        /// <summary>
        /// Removes a tile from the bridge and recomputes the gap.
        /// </summary>
        public void OnRemoveItem(int groupIndex, int itemIndex)
        {
            FSLogger.DebugC("Remove item groupIndex=%d1 itemIndex=%d2", groupIndex, itemIndex);
            bridge.Remove(groupIndex, itemIndex, true, true);

            UpdateGroupGap();

            // For example, focus at (0,3) with a removal at (0,1) becomes (0,2). Removing the
            // focused index itself leaves the indices unchanged, so they then refer to the next
            // tile.
            if (lastFocusGroupIndex == groupIndex && lastFocusItemIndex > itemIndex)
            {
                FSLogger.InfoC("move focus %d1 ->%d2", lastFocusItemIndex, lastFocusItemIndex - 1);
                lastFocusItemIndex -= 1;
            }
        }

        /// <summary>
        /// List item callback. It is dropped while isShownSidebar is false. "Click" runs the item
        /// action directly. "Execute" and "LongPressExecute" first record touch as the last input
        /// type and then run the same action. Other event types are ignored.
        /// </summary>
        private void OnItemClickEvent(object sender, ListBase.ItemClickEventArgs e)
        {
            FSLogger.DebugC("OnItemClickEvent Group = %d1, item = %d2, e.type = %s1", e.GroupIndex, e.ItemIndex, e.Type);
            if (!isShownSidebar)
            {
                FSLogger.DebugC("Ignore, Sidebar is hidden");
            }
            else
            {
                if (e.Type == "Click")
                {
                    OnItemClick(e.GroupIndex, e.ItemIndex);
                }
                else if (e.Type == "Execute" || e.Type == "LongPressExecute")
                {
                    KeyChecker.GetInstance().LastInputRemoteType = RemoteType.Touch;
                    OnItemClick(e.GroupIndex, e.ItemIndex);
                }
            }
        }

        internal override void OnMoveModeChanged(bool start)
        {
            categoryController.OnMoveModeChanged(start);
        }

        /// <summary>
        /// Overlays the side bar with a dim layer while dimmed and removes it when undimmed. The
        /// dim state is always passed on to the category controller.
        /// </summary>
        internal override void OnDimStateChanged(bool isDim)
        {
            FSLogger.ErrorC("isDim: %s1", isDim ? "T" : "F" );

            if (isDim)
            {
                // The overlay is created only once, so repeated dim calls do not stack layers.
                if (dimLayout == null && sideBarLayout != null)
                {
                    dimLayout = new Layout(LayoutTypes.Frame)
                    {
                        Name = "HC_dimLayout",
                        ThemeBackgroundColorChip = "CC_Dim50",
                        UnitSize = sideBarLayout.UnitSize,
                        PositionUsesPivotPoint = true,
                        ParentOrigin = ParentOrigin.Center,
                        PivotPoint = PivotPoint.Center
                    };

                    dimLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    dimLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                    sideBarLayout.Add(dimLayout);
                    dimLayout?.RaiseToTop();
                    dimLayout.UpdateLayout();

                    dimLayout.HoverEvent += DimLayout_HoverEvent;
                    dimLayout.TouchEvent += DimLayout_TouchEvent;
                    // The overlay's touch handler returns true, which swallows touches. Turning
                    // off dispatch keeps touches from reaching the side-bar items underneath.
                    dimLayout.DispatchTouchEvents = false;

                    if (tapGestureDetector == null)
                    {
                        tapGestureDetector = new TapGestureDetector();
                        tapGestureDetector.Detected += TapGestureDetectorDetected;
                    }

                    // The detector is created once and attached to the new overlay. It is detached
                    // and disposed when the dim ends.
                    tapGestureDetector?.Attach(dimLayout);
                }
            }
            else
            {
                // Handlers are removed before the detector and the layer are disposed.
                // DisposeAndErase sets dimLayout to null, so the next dim call builds a new one.
                if (dimLayout != null)
                {
                    dimLayout.HoverEvent -= DimLayout_HoverEvent;
                    dimLayout.TouchEvent -= DimLayout_TouchEvent;
                    if (tapGestureDetector != null)
                    {
                        tapGestureDetector.Detected -= TapGestureDetectorDetected;
                        tapGestureDetector.Dispose();
                        tapGestureDetector = null;
                    }
                    EraseUtil.DisposeAndErase(ref dimLayout);
                }
            }
            categoryController.OnDimStateChanged(isDim);
        }

        private bool DimLayout_TouchEvent(object source, View.TouchEventArgs e)
        {
            return true;
        }

        private bool DimLayout_HoverEvent(object source, View.HoverEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Reloads the whole side bar from the view model's current data and group lists. It then
        /// reapplies the extended or folded state, recomputes the gap, and shows or removes the
        /// vendor and logo tiles depending on whether the view model supplies them. The parameters
        /// are not used in this body.
        /// </summary>
        public void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null)
        {
            FSLogger.DebugC("ResetViews data=%s1", TileUtils.Describe(parentVM.GetDataList()));
            var data = parentVM.GetDataList();
            var group = parentVM.GetGroupList();

            bridge.Reset(data, group);
            if (ShowTitle)
            {
                ShowTitles(false);
            }
            else
            {
                HideTitles(false);
            }
            UpdateGroupGap();

            UpdateVendorLogo();
            UpdateTizenLogo();
        }

        /// <summary>
        /// Initialises the IPC proxy for the app ID of the selected page tile, shows the category
        /// content, requests a pillar-box background for the selected category, and shows the side
        /// bar through the category controller.
        /// </summary>
        internal override void OnShow(bool withAni = true, bool init = false)
        {
            string currAppID = Singleton<ViewPluginDataController>.GetInstance().GetAppID(CurrentStateManager.SelectedPageTile);
            Singleton<IPCManager>.GetInstance().ProxyInit(currAppID);
            categoryController.OnShow(withAni, false);

            SetPillarBox(CurrentStateManager.SelectedPageTile?.ID);
            categoryController.ShowSideBar();
        }
        internal override void LowMemory(bool lowMemory)
        {
            categoryController.LowMemory(lowMemory);
        }
        internal override void OnHide()
        {
            categoryController.OnHide();
        }

        /// <summary>
        /// Shows the floating page for the tile at the given position when show is true and that
        /// tile's Type is the floating-page type. Every other case, including show being false,
        /// destroys the floating page.
        /// </summary>
        public void FloatingPageVisible(bool show, int groupIndex = 0, int itemIndex = 0)
        {
            if (show)
            {
                TileViewModel focusedTile = parentVM.GetTileViewModel(groupIndex, itemIndex);
                if (!String.IsNullOrWhiteSpace(focusedTile?.Type) && focusedTile.Type == GUIDef.FLOATING_PAGE_TYPE)
                {
                    categoryController.LoadFloatingPage(focusedTile.Tile);                    
                    return;
                }
            }

            categoryController.DestroyFloatingPage();            
        }

        public void OnItemClick(Tile tile)
        {
            categoryController.OnItemClick(tile);
        }

        /// <summary>
        /// Runs the action of the side-bar item at the given position, chosen by the tile's Type.
        /// If the position has no view model or the Type is blank, the click is logged and dropped.
        /// requestLoadPageforEdit only changes how the default branch loads the page.
        /// </summary>
        public void OnItemClick(int groupIndex, int itemIndex, bool requestLoadPageforEdit = false)
        {
            global::BoostingControl.GetInstance().BoostRequestByKey(0, false);
            
            TileViewModel data = parentVM.GetTileViewModel(groupIndex, itemIndex);
            if (String.IsNullOrWhiteSpace(data?.Type))
            {
                FSLogger.ErrorC("Type is null");
                return;
            }

            // A null Tile or ID counts as not being the media category.
            bool isMediaCategory = (data.Tile?.ID ?? string.Empty) == GUIDef.MEDIA_TILE_ID;

            FSLogger.DebugC("Type = %s1", data.Type);
            switch (data.Type)
            {
                case "SysGlobalFunc":
                case "MediaFunc":
                case "GlobalFunc":
                case "SsoMenuTopPreview":
                    // In maintenance mode, function-type tiles do nothing.
                    if (GUIDef.MAINTENANCE_MODE)
                    {
                        return;
                    }
                    parentVM.OnItemClick(groupIndex, itemIndex);
                    // The select loading is shown only when the current element reports a loading
                    // time above 0.
                    int SetSelectTime = data.CurrentElement?.OnSelectLoadingTime ?? 0;
                    if (SetSelectTime > 0)
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SHOW_ONSELECT_LOADING, new ViewEventArgs(data.Tile, SetSelectTime));
                    break;
                // Clicks on multi-layer tiles are deliberately ignored.
                case "SysMultiLayer":
                    break;
                // While folded, the first click only moves focus to the side bar. Once titles are
                // shown, a click opens the page and moves focus into it.
                case "FloatingPage":
                    if (!ShowTitle)
                    {
                        FSLogger.InfoC("ViewEvent.FocusToSideBar");
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, new ViewEventArgs(null));
                    }
                    else
                    {
                        FSLogger.InfoC("parentVM.OnItemClick");
                        parentVM.OnItemClick(groupIndex, itemIndex);
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, new ViewEventArgs(null));
                    }
                    break;
				// On Android TV builds with the kids_mode vconf value set to "1", password
				// verification runs first and OnCallback finishes the click. Otherwise the click
				// goes to the view model and focus moves to the system area.
				case "SystemTileView":                
                    if (GUIDef.ANDROID_TV_FLAG)
                    {
                        if (Vconf.GetString("db/cnmedia/kids_mode") == "1")
                        {
                            ShowPasswordVerificationWidget();
                        }
                        else
                        {
                            parentVM.OnItemClick(groupIndex, itemIndex);
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SYSTEM, new ViewEventArgs(null));
                        }
                    }
                    else
                    {
                        parentVM.OnItemClick(groupIndex, itemIndex);
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SYSTEM, new ViewEventArgs(null));
                    }

				break;
                // Page tiles and any unknown type switch the page content. The steps are: update
                // the recent-app state for media, set the pillar box if the screen is shown,
                // notify the view model, clear the TVS window hint unless this is media, switch
                // the category, and then load the page.
                case "ExtPageLayer":
                default:

                    if (GUIDef.MAINTENANCE_MODE)
                    {
                        return;
                    }
                    UpdateShownWithRecentApp(isMediaCategory);
                     
                    if (CurrentState.Shown)
                    { 
                        SetPillarBox(data.Tile?.ID);
                    }

                    parentVM.OnItemClick(groupIndex, itemIndex);

                    if (!isMediaCategory) 
                    {
                        CurrentState.WindowHintTvsState = "0";
                    }

                    categoryController.Switch(data.Tile);

                    // The first load, and any load requested for edit, calls LoadPage(false, true)
                    // and marks initialisation done. Later loads pass false as the first argument
                    // while the device power state is Standby, and true otherwise.
                    if (isInitialized && !requestLoadPageforEdit)
                    {
                        FSPowerManager powerManager = new FSPowerManager();
                        categoryController.LoadPage(powerManager.PowerState() == FSPowerManager.State.Standby ? false : true, false);
                    }
                    else
                    {
                        isInitialized = true;
                        categoryController.LoadPage(false, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Starts the password verification service only when the service manager reports it ready.
        /// Before the call it sets a custom "hide_toast" key. The service is invoked with a fixed
        /// callback ID and returns through OnCallback. If the service is not ready, it only logs an
        /// error.
        /// </summary>
        private void ShowPasswordVerificationWidget()
        {
            if (Singleton<Tizen.TV.Service.CoBA.Core.ServiceManager>.GetInstance().IsServiceReady("CNShowPasswordVerificationWidget"))
            {
                Singleton<Vdb>.GetInstance().SetCustomKey("hide_toast", true);

                Singleton<Tizen.TV.Service.CoBA.Core.ServiceManager>.GetInstance().InvokeService("CNShowPasswordVerificationWidget",
                        new Dictionary<string, string>(){{"callbackId", "FocusToSystem"}}, OnCallback);
            }
            else
            {
                FSLogger.Error("launch CNShowPasswordVerificationWidget service is not ready");
            }
        }

        /// <summary>
        /// Completion callback of the password widget. The argument is ignored. It clicks the
        /// remembered side-bar position and moves focus to the system area, which finishes the
        /// click that was held back in OnItemClick or FocusToPage.
        /// </summary>
        public void OnCallback(object obj)
        {
            parentVM.OnItemClick(lastFocusGroupIndex, lastFocusItemIndex);
            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SYSTEM, new ViewEventArgs(null));
        }

        /// <summary>
        /// Asks the pillar-box application for a background that matches one of three category tile
        /// IDs. Nothing happens when the platform feature value is 0 or when the ID, including
        /// null, is not one of those three.
        /// </summary>
        private void  SetPillarBox(string id)
        {
            int pillarSupport = Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/appfw.aul_extension.pillarbox_resolution");
            if (pillarSupport == 0)
            {
                return;
            }

            string type = null;

            switch (id)
            {
                case "d/game.category":
                    type = "home-game";
                    break;
                case "d/work.category":
                    type = "home-work";
                    break;
                case "d/media.category":
                    type = "home-media";
                    break;
                default:
                    break;
            }

            if (type != null)
            {
                AppControl appControl = new AppControl()
                {
                    ApplicationId = "com.quavilor.tv.pillarbox"
                };

                appControl.ExtraData.Add("BGType", type);
                // Extra launch flag sent with the request, which the pillar-box application
                // receives together with BGType.
                appControl.ExtraData.Add("__NO_RAISE_WINDOW", "enable");

                try
                {
                    // The launch is sent asynchronously with no reply callback. Synchronous
                    // failures are logged rather than passed on.
                    AppControl.SendLaunchRequestAsync(appControl, null);
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("%s1", e?.Message);
                }
            }
        }

        /// <summary>
        /// Sets CurrentState.ShownWithRecentApp from RecentAppManager, but only for the media
        /// category while the state is still NotSupported. It also requires a stored recent app ID,
        /// the app currently running, and the manager's policy equal to Na. In every other case the
        /// state is left as it was.
        /// </summary>
        private void UpdateShownWithRecentApp(bool isMediaCategory)
        {
            if (CurrentState.ShownWithRecentApp != RecentAppSupportType.NotSupported || !isMediaCategory)
                return;
			
			string recentAppId = Tizen.TV.System.Vconf.GetString("memory/eden/recent_app_id");
             if (!string.IsNullOrEmpty(recentAppId))
            {
                //To check the recent app is actually running on background 
                var isRunning = CommonApp.IsRunning(recentAppId);

                //For debugging
                FSLogger.InfoC("RecentApp: %s1 isRunning: %s2", recentAppId, isRunning? "T" : "F");

                var recentAppInfoStatus = RecentAppManager.GetInstance().GetPolicy();
                if (recentAppInfoStatus != RecentAppManager.Policy.Na)
                {
                    FSLogger.InfoC("Not supported model. Policy: {%s1}", FSLogger.GetEnumName(recentAppInfoStatus));
                }
                else if (isRunning == false)
                {
                    FSLogger.InfoC("Not running now");
                }
                else
                    CurrentState.ShownWithRecentApp = RecentAppManager.GetInstance().GetRecentAppInfo(ref recentAppId, false);
            }
            
        }


        /// <summary>
        /// Auto focus is handled by the category controller, and its result is returned.
        /// </summary>
        internal override bool AutoFocus(Tile tile, bool withAni)
        {
            return categoryController.AutoFocus(tile, withAni);
        }

        /// <summary>
        /// Key handler for the side-bar list, which acts only on key-down. It records whether the
        /// key came from a device whose name starts with "Smart". The listed keys either move focus
        /// out of the side bar or close the floating page. A return value of true consumes the key,
        /// and false lets it pass to other handlers.
        /// </summary>
        private bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.DebugC("Key=%s1", e.Key.KeyPressedName);
                if (e.Key.DeviceName.StartsWith("Smart"))
                {
                    KeyChecker.GetInstance().LastInputRemoteType = RemoteType.Smart;
                }
                else
                {
                    KeyChecker.GetInstance().LastInputRemoteType = RemoteType.Normal;
                }
                switch (e.Key.KeyPressedName)
                {
                    case "Up":
                    case "Donw":
                        return true;
                    case "Left":
                    case "Right":
                        // Wheel-generated left and right events are not consumed here. A real
                        // arrow press refreshes the recent-app state for media, hides the side
                        // bar, and moves focus toward the page through FocusToPage.
                        if (!e.Key.IsWheelEvent())
                        {
                            bool isMediaCategory = CurrentStateManager.SelectedPageTile?.ID == GUIDef.MEDIA_TILE_ID;
                            UpdateShownWithRecentApp(isMediaCategory);

                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("BreakEventManager", "False"));
                            return FocusToPage(e.Key.KeyPressedName);
                        }
                        break;
                    // Back, Home, Menu and Quick Setting keys act only while the side bar owns
                    // focus. Each closes a visible floating page first. Back and Home also hide
                    // the image toast and move focus to the page.
                    case "XF86Back":
                        if (CurrentState.IsFocused(FocusType.SideBar))
                        {
                            Singleton.Resolve<WidgetManager>().HideImageToastPopup();
                            if (GUIDef.FLOATING_PAGE_VISIBLE)
                            {
                                FloatingPageVisible(false);
                            }
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, new ViewEventArgs(null));
                            return true;
                        }
                        break;
                    case "XF86Home":
                        if (CurrentState.IsFocused(FocusType.SideBar))
                        {
                            Singleton.Resolve<WidgetManager>().HideImageToastPopup();
                            if (GUIDef.FLOATING_PAGE_VISIBLE)
                            {
                                FloatingPageVisible(false);
                            }
                            // Unlike Back, Home passes true instead of empty event args when
                            // moving focus to the page.
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true);
                            return true;
                        }
                        break;
                    // Keeps focus in the side bar but targets the settings tile.
                    case "XF86AndroidMenu":
                        if (CurrentState.IsFocused(FocusType.SideBar))
                        {
                            if (GUIDef.FLOATING_PAGE_VISIBLE)
                            {
                                FloatingPageVisible(false);
                            }
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, GUIDef.SETTING_TILE_ID);
                            return true;
                        }
                        break;
                    case "XF86KeyQuickSetting":
                        if (CurrentState.IsFocused(FocusType.SideBar))
                        {
                            if (GUIDef.FLOATING_PAGE_VISIBLE)
                            {
                                FloatingPageVisible(false);
                            }
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_KEY, new ViewEventArgs("quicksetting_key", null));

                            return true;
                        }
                        break;
                    case "XF86Display":
                        if (CurrentState.IsFocused(FocusType.SideBar))
                        {
                            if (GUIDef.FLOATING_PAGE_VISIBLE)
                            {
                                FloatingPageVisible(false);
                            }
                            // Closes the floating page but returns false, so the Display key still
                            // reaches other handlers.
                            return false;
                        }
                        break;
                }
            }
            return false;
        }

        internal override bool RequestMove(Tile tile, bool timeout)
        {
            return categoryController.RequestMove(tile, timeout);
        }

        internal override bool CancelMoveMode()
        {
            return categoryController.CancelMoveMode();
        }

        internal override bool RequestMenu(Tile tile)
        {
            return categoryController.RequestMenu(tile);
        }

        /// <summary>
        /// Moves focus out of the side bar when the arrow points toward the content: Left in
        /// right-to-left layouts and Right in left-to-right layouts. It always returns true, so the
        /// opposite arrow is also consumed without effect.
        /// </summary>
        private bool FocusToPage(string key)
        {
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL && key == "Left" || //rtl
                SystemProperty.Instance.UIDirection == UIDirection.LTR && key == "Right")//ltr
            {
                if (parentVM.FocusOnSystemTile() == true)
                {
                    // In maintenance mode, a system tile with no children keeps focus where it is.
                    if (GUIDef.MAINTENANCE_MODE && (NewPageModel.GetInstance().GetChildren(parentVM.GetFocusedTile())?.Count ?? 0) <= 0)
                    {
                        return true;
                    }

                    int groupIndex = 0;
                    int itemIndex = 0;
                    // When nothing is focused the list reports -1, and the view model click is
                    // then skipped while focus still moves to the system area.
                    baseList.GetFocusedItemIndex(out groupIndex, out itemIndex);

                    // This follows the same kids-mode check as the SystemTileView click. The
                    // password widget's OnCallback finishes the move.
                    if (GUIDef.ANDROID_TV_FLAG && Vconf.GetString("db/cnmedia/kids_mode") == "1")
                    {
                        ShowPasswordVerificationWidget();
                    }
                    else
                    {
                        if (groupIndex != -1 && itemIndex != -1)
                        {
                            parentVM.OnItemClick(groupIndex, itemIndex);
                        }
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SYSTEM, new ViewEventArgs(null));
                    }
                }
                else
                {
                    // Non-system tiles hand focus to the page content.
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, new ViewEventArgs(null));
                }
            }

            return true;
        }


        internal override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            categoryController.OnFocusTransition(oldFocus, newFocus, animate);
        }

        /// <summary>
        /// Gives the window input focus, moves the focus state to the side bar, sends the
        /// hide-side-bar event with "600" as its value, and clears the focused tile. It then
        /// restores list focus on the remembered item.
        /// </summary>
        public void SetFocusToSideBar()
        {
            Window.Instance.SetAcceptFocus(true);
            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_DO_FOCUS_TRANSITION, new FocusState(FocusType.SideBar));
            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("BreakEventManager", "600"));
            CurrentState.FocusedTile = null;
            SetFocusToSideBarItem();

            // The TVS window hint is cleared unless the current AV source is TV.
            if (!IsSetTVSource())
            {
                CurrentState.WindowHintTvsState = "0";
            }
        }
        /// <summary>
        /// Focuses the side-bar item for the given tile ID. While a floating page is visible, its
        /// parent tile ID replaces the argument. A null or empty ID falls back to the parameterless
        /// overload. If the tile has no loaded view, only the focus transition is sent.
        /// </summary>
        public void SetFocusToSideBar(string focusTile)
        {
            if (GUIDef.FLOATING_PAGE_VISIBLE)
            {
                focusTile = categoryController?.GetFloatingPage()?.GetParentTile()?.ID;
            }
            FSLogger.DebugC("focusTile = %s1", focusTile ?? "null");

            if (!String.IsNullOrEmpty(focusTile))
            {
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_DO_FOCUS_TRANSITION, new FocusState(FocusType.SideBar));
                ListViewModel.Position position = parentVM.GetPosition(parentVM.GetTile(focusTile));
                if (position != null && baseList.GetLoadedItemView(position.Group, position.Item) != null)
                {
                    lastFocusGroupIndex = position.Group;
                    lastFocusItemIndex = position.Item;
                    FSLogger.DebugC("lastFocusGroupIndex = %d1, lastFocusItemIndex = %d2", lastFocusGroupIndex, lastFocusItemIndex);

                    baseList.SetFocusTo(lastFocusGroupIndex, lastFocusItemIndex);

                    TileViewModel item = parentVM.GetTileViewModel(lastFocusGroupIndex, lastFocusItemIndex);
                    if (item == null || item.Tile == null)
                    {
                        FSLogger.ErrorC("Not found ViewModel by index (group=%d1, item=%d2)", lastFocusGroupIndex, lastFocusItemIndex);
                    }
                    else
                    {
                        FSLogger.DebugC("Focused Tile = %s1", item.Tile.ID);
                        parentVM.SetFocusedTile(item.Tile);
                        // The event is invoked directly, so at least one subscriber must be
                        // attached by the time this runs.
                        ListFocusChanged(lastFocusGroupIndex, lastFocusItemIndex);
                    }
                }
            }
            else
            {
                SetFocusToSideBar();
            }
        }

        /// <summary>
        /// When focus leaves for the page itself (not the menu), the selected page tile's position
        /// is remembered. The next SetFocusToSideBarItem then returns focus to that tile instead of
        /// the previously browsed one.
        /// </summary>
        public void SetFocusToPage(bool focusToMenu)
        {
            if (focusToMenu == false && CurrentStateManager.SelectedPageTile != null)
            {
                ListViewModel.Position position = parentVM.GetPosition(CurrentStateManager.SelectedPageTile);
                if (position != null)
                {
                    lastFocusGroupIndex = position.Group;
                    lastFocusItemIndex = position.Item;
                }
            }
        }

        internal override void OnHighContrastChanged()
        {
            categoryController.OnHighContrastChanged();
        }

        /// <summary>
        /// Selects a page as if its side-bar item had been focused and clicked. A null tile is
        /// replaced by the view model's default focus tile only on the first call; later null calls
        /// are logged and ignored. A tile without a loaded side-bar view is skipped silently.
        /// </summary>
        public void SwitchPage(Tile tile, bool requestLoadPageforEdit = false)
        {
            if (tile == null)
            {
                FSLogger.Debug($"isInitialized = {isInitialized}");
                if (isInitialized == false)
                {
                    isInitialized = true;
                    tile = parentVM.DefaultFocusTile(true);
                }

                if (tile == null)
                {
                    FSLogger.ErrorC("tile is null");
                    return;
                }
            }

            FSLogger.DebugC("tile = %s1", tile.ID);

            ListViewModel.Position position = parentVM.GetPosition(tile);
            if (position != null && baseList.GetLoadedItemView(position.Group, position.Item) != null)
            {
                FSLogger.DebugC("%s1", position.ToString());
                ListFocusChange(position.Group, position.Item);
                OnItemClick(position.Group, position.Item, requestLoadPageforEdit);
            }
            FSLogger.DebugC("end...");
        }

        /// <summary>
        /// Top margin of the list. The value depends on the Android TV build flag and on portrait
        /// mode, and it matches the offsets used in DefaultListHeight.
        /// </summary>
        private void UpdateListMargin()
        {
            if (GUIDef.ANDROID_TV_FLAG)
            {
                baseList.UnitMargin = CurrentState.PortraitMode ? new Extents(0, 0, 21, 0) : new Extents(0, 0, 7, 0);
            }
            else
            {
                baseList.UnitMargin = CurrentState.PortraitMode ? new Extents(0, 0, 39, 0) : new Extents(0, 0, 18, 0);
            }
        }
        /// <summary>
        /// Reapplies the orientation-dependent geometry after a rotation. That covers the logo
        /// padding, the list margin, the list height minus the vendor logo area, and the width that
        /// bShowTile remembers. The gap is then recomputed and both layouts are refreshed, after
        /// the category controller has handled the rotation.
        /// </summary>
        internal override void OnAngleChanged()
        {
            tizenLogoTileView?.UpdateTopPadding();

            UpdateListMargin();

            baseList.UnitSizeHeight = GUIDef.WINDOW_UNIT_HEIGHT - vendorImageLayout.UnitSizeHeight;
            if (bShowTile)
            {
                baseList.UnitSizeWidth = GUIDef.SIDEBAR_EXTENDED_WIDTH;
                sideBarLayout.UnitSizeWidth = GUIDef.SIDEBAR_EXTENDED_WIDTH;
            }
            else
            {
                baseList.UnitSizeWidth = GUIDef.SIDEBAR_FOLDED_WIDTH;
                sideBarLayout.UnitSizeWidth = GUIDef.SIDEBAR_FOLDED_WIDTH;
            }
            UpdateGroupGap();
            categoryController.OnAngleChanged();
            sideBarLayout.UpdateLayout();
            sidebarBGLayout.UpdateLayout();
        }

        internal override void OnEnlargeChanged()
        {
            categoryController.OnEnlargeChanged();
        }

        /// <summary>
        /// Bridge callback. It maps a list child component back to its group and item index, then
        /// returns the view model tile at that position.
        /// </summary>
        internal TileViewModel GetTileViewModelByComponent(Tizen.TV.FLUX.Component.Component component)
        {
            int groupIndex = 0;
            int itemIndex = 0;
            baseList.GetChildIndex(component, out groupIndex, out itemIndex);

            return parentVM.GetTileViewModel(groupIndex, itemIndex);
        }

        internal int GetTotalItemCount()
        {
            return parentVM.GetTotalCount();
        }

        /// <summary>
        /// Bridge callback. It counts the loaded items that come before the given component,
        /// skipping CompositeTileView entries. For example, loaded items [A, Composite, B, C] with
        /// component C give 2. If the component is not found, it returns the number of
        /// non-composite loaded items.
        /// </summary>
        internal int GetFocusedItemIndex(Tizen.TV.FLUX.Component.Component component)
        {
            int index = 0;
            foreach (ListBase.Item loadedItem in baseList.GetLoadedItems())
            {
                if (loadedItem.ItemView.Equals(component))
                {
                    break;
                }
                else if (!(loadedItem.ItemView is CompositeTileView))
                {
                    index++;
                }
            }

            return index;
        }

        /// <summary>
        /// Expands the side bar. Every loaded side-bar item gets its focused visual, the list and
        /// outer column take the extended width with the list offset to 14, and the logo is shown.
        /// </summary>
        internal void ShowTitles(bool withAni)
        {
            FSLogger.InfoC("ShowTitles");

            for (int i = 0; i < bridge.GetGroupCount(); i++)
            {
                for (int j = 0; j < bridge.GetItemCount(i); j++)
                {
                    (baseList.GetLoadedItemView(i, j) as SideBarItemTileView)?.UpdateFocusedVisual(withAni);
                }
            }
            baseList.UnitSizeWidth = GUIDef.SIDEBAR_EXTENDED_WIDTH;
            baseList.UnitPositionX = 14;
            sideBarLayout.UnitSizeWidth = GUIDef.SIDEBAR_EXTENDED_WIDTH;
            tizenLogoTileView?.ShowLogo();
            categoryLayout.UpdateLayout();
            bShowTile = true;
        }

        /// <summary>
        /// Folds the side bar, reversing ShowTitles: normal item visuals, the folded width, list
        /// offset 4, and the logo hidden.
        /// </summary>
        internal void HideTitles(bool withAni)
        {
            FSLogger.InfoC("HideTitles");
            for (int i = 0; i < bridge.GetGroupCount(); i++)
            {
                for (int j = 0; j < bridge.GetItemCount(i); j++)
                {
                    (baseList.GetLoadedItemView(i, j) as SideBarItemTileView)?.UpdateNormalVisual(withAni);
                }
            }
            baseList.UnitSizeWidth = GUIDef.SIDEBAR_FOLDED_WIDTH;
            baseList.UnitPositionX = 4;
            sideBarLayout.UnitSizeWidth = GUIDef.SIDEBAR_FOLDED_WIDTH;
            tizenLogoTileView?.HideLogo();
            categoryLayout.UpdateLayout();
            bShowTile = false;
        }

        public void ShowLauncherToastPopup(PopupToast popup)
        {
            categoryController.ShowLauncherToastPopup(popup);
        }

        /// <summary>
        /// Re-enables item clicks and list events. No view changes are made here.
        /// </summary>
        internal void ShowSidebar()
        {
            FSLogger.InfoC("");
            isShownSidebar = true;
        }

        /// <summary>
        /// Blocks item clicks and non-remote list events, then asks the category controller to hide
        /// its side-bar state.
        /// </summary>
        internal void HideSidebar()
        {
            FSLogger.InfoC("");
            isShownSidebar = false;
            categoryController.HideSideBar();
        }

        /// <summary>
        /// Fades the whole side-bar background layout to opacity 0 over 500 ms. The animation is
        /// built once, and each call stops it and plays it again from the start.
        /// </summary>
        internal void Hide()
        {
            FSLogger.DebugC("");
            if (hideAnimation == null)
            {
                hideAnimation = new FluxAnimation(500);
                hideAnimation.AnimateTo(sidebarBGLayout, "Opacity", 0, 0, 500, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
            }
            hideAnimation.Stop();

            hideAnimation.Play();
        }

        /// <summary>
        /// Handles list focus events. e.data must be an object array whose second element is the
        /// item component. e.param must hold the from group, from item, to group and to item
        /// indices, in that order. Events are dropped while the side bar is hidden, unless the
        /// input device is a remote.
        /// </summary>
        protected virtual void OnListEvent(object sender, ListBase.ListEventArgs e)
        {
            FSLogger.DebugC("OnLinearEvent EventType = %s1", FSLogger.GetEnumName(e.EventType));
            Tizen.TV.FLUX.Component.Component component = ((object[])e.data)[1] as Tizen.TV.FLUX.Component.Component;
            int fromGroup = e.param[0];
            int fromItem = e.param[1];
            int toGroup = e.param[2];
            int toItem = e.param[3];

            if (!Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey() && !isShownSidebar)
            {
                FSLogger.InfoC("Ignore, Sidebar is hidden.");
            }
            else switch (e.EventType)
                {
                    case ListBase.ListEventType.ItemFocused:
                        FSLogger.DebugC("from: %d1, %d2 -> to: %d3, %d4", fromGroup, fromItem, toGroup, toItem);
                        // A valid target with a component counts as a focus change. A -1 index or
                        // a missing component is treated as focus leaving the list.
                        if (toGroup != -1 && toItem != -1 && component != null)
                        {
                            ListFocusChange(toGroup, toItem);
                        }
                        else
                        {
                            if (focused)
                            {
                                ListFocusLost();
                            }
                        }
                        break;
                    case ListBase.ListEventType.ItemFocusCleared:
                        if (focused)
                        {
                            ListFocusLost();
                        }
                        break;
                    case ListBase.ListEventType.ItemFocusGained:
                        if (!focused)
                        {
                            ListFocusGained();
                        }
                        break;
                    default:
                        break;
                }
        }

        /// <summary>
        /// Clears the focused flag and sets the bridge's FirstFocus flag again.
        /// </summary>
        internal void ListFocusLost()
        {
            focused = false;
            bridge.FirstFocus = true;
        }

        internal void ListFocusGained()
        {
            focused = true;
        }
        internal void SetCategoryDim(bool isDim, bool withAni, bool focusToSystem = false)
        {
            categoryController?.SetDim(isDim, withAni, focusToSystem);
        }
        /// <summary>
        /// Records a new focused side-bar item. It switches the focus state to the side bar, marks
        /// the list as focused, remembers the indices, and makes the item's tile the view model's
        /// focused tile, then raises ListFocusChanged. If there is no tile at that position, the
        /// indices are still stored but the view model and the event are left unchanged.
        /// </summary>
        internal void ListFocusChange(int groupIndex, int itemIndex)
        {
            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_DO_FOCUS_TRANSITION, new FocusState(FocusType.SideBar));

            if (!focused)
            {
                ListFocusGained();
            }

            lastFocusGroupIndex = groupIndex;
            lastFocusItemIndex = itemIndex;
            TileViewModel data = parentVM.GetTileViewModel(groupIndex, itemIndex);
            if (data == null || data.Tile == null)
            {
                FSLogger.ErrorC("Not found ViewModel by index (group=%d1 item=%d2)", groupIndex, itemIndex);
            }
            else
            {
                FSLogger.DebugC("Focused Tile = %s1", data.Tile.ID);
                parentVM.SetFocusedTile(data.Tile);
                ListFocusChanged(groupIndex, itemIndex);
            }
        }
        internal void DestroyAllPage()
        {
        }

        /// <summary>
        /// Undoes the subscriptions made in CreateController and disposes the dim layer, the logo
        /// tiles and their layouts, the background frame, the hide animation and the tap detector.
        /// DisposeAndErase also sets each field to null.
        /// </summary>
        internal override void OnDestroy()
        {
            parentVM.VendorLogoChangedEventHandler -= OnVendorLogoChangedEventHandler;
            AppContextExtension.FullscreenApplicationChanged -= OnFullscreenApplicationChanged;

            EraseUtil.DisposeAndErase(ref dimLayout);

            DestroyVendorLogo();
            DestroyTizenLogo();
            EraseUtil.DisposeAndErase(ref vendorImageLayout);

            EraseUtil.DisposeAndErase(ref sidebarBGFrame);

            EraseUtil.DisposeAndEraseAni(ref hideAnimation);

            if (tapGestureDetector != null)
            {
                tapGestureDetector.Detected -= TapGestureDetectorDetected;
                tapGestureDetector.Dispose();
                tapGestureDetector = null;
            }
        }

        private void TapGestureDetectorDetected(object source, TapGestureDetector.DetectedEventArgs e)
        {
            if (e.TapGesture?.Source == Gesture.SourceType.Mouse)
            {
            }
        }
        /// <summary>
        /// Applies the page's selected icon and side-bar colour preset to every loaded side-bar
        /// item. The preset is kept so that items inserted later get the same colour.
        /// </summary>
        internal void PageChanged(SideBarExtension extension)
        {
            for (int i = 0; i < bridge.GetGroupCount(); i++)
            {
                for (int j = 0; j < bridge.GetItemCount(i); j++)
                {
                    (baseList.GetLoadedItemView(i, j) as SideBarItemTileView)?.PageChanged(extension.selected_icon, extension.sidebar_system_colorpreset);
                }
            }
            lastSystemColorPreset = extension.sidebar_system_colorpreset;
        }

        internal void HidePageLoading()
        {
            categoryController.HideLoading();
        }

        internal void InitState(bool withTab = true)
        {
            categoryController.InitState(withTab);
        }

        /// <summary>
        /// Negative indices are ignored. Only the colour preset is applied, with no icon.
        /// </summary>
        private void SetSystemColorPreset(int groupIndex, int itemIndex)
        {
            if (groupIndex < 0 || itemIndex < 0)
            {
                return;
            }

            (baseList.GetLoadedItemView(groupIndex, itemIndex) as SideBarItemTileView)?.PageChanged(null, lastSystemColorPreset);
        }

        /// <summary>
        /// The vendor logo tile is created once inside vendorImageLayout, and later calls only bind
        /// new data to it.
        /// </summary>
        private void ShowVendorLogo(TileViewModel data)
        {
            if (vendorTileView == null)
            {
                vendorTileView = new VendorLogoTileView("VendorLogoTileViewPreset");
                vendorImageLayout.Add(vendorTileView);
            }

            (vendorTileView as VendorLogoTileView)?.BindData(data);
        }

        private void DestroyVendorLogo()
        {
            if (vendorTileView != null)
            {
                vendorTileView.DisposeItem();
                vendorTileView = null;
            }
        }
        /// <summary>
        /// Shows the view model's vendor logo tile, or removes the view when the view model has
        /// none. This also runs on every vendor-logo change event.
        /// </summary>
        private void UpdateVendorLogo()
        {
            TileViewModel vendorLogoTile = parentVM.GetVendorLogo();
            if (vendorLogoTile == null)
            {
                DestroyVendorLogo();
                return;
            }

            ShowVendorLogo(vendorLogoTile);
        }

        /// <summary>
        /// Same lazy creation as the vendor logo, inside the fixed-height logo strip.
        /// </summary>
        private void ShowTizenLogo(TileViewModel data)
        {
            if (tizenLogoTileView == null)
            {
                tizenLogoTileView = new TizenLogoTileView("TizenLogoTileViewPreset");
                tizenLogoLayout.Add(tizenLogoTileView);
            }

            tizenLogoTileView.BindData(data);
        }

        private void DestroyTizenLogo()
        {
            if (tizenLogoTileView != null)
            {
                tizenLogoTileView.DisposeItem();
                tizenLogoTileView = null;
            }
        }
        /// <summary>
        /// Shows the view model's logo tile, or removes the view when the view model has none.
        /// </summary>
        private void UpdateTizenLogo()
        {
            TileViewModel tizenLogoTile = parentVM.GetTizenLogo();
            if (tizenLogoTile == null)
            {
                DestroyTizenLogo();
                return;
            }
            ShowTizenLogo(tizenLogoTile);
        }

        private void OnVendorLogoChangedEventHandler(object sender, FullViewModel.SpecialTVMChangedEventArgs e)
        {
            FSLogger.DebugC("logo changed event %s1", FSLogger.GetEnumName(e.EventType));
            UpdateVendorLogo();
        }


        /// <summary>
        /// Runs only while the current mode's show state is hidden and a recent app ID is stored.
        /// If the new fullscreen app is neither that recent app nor one fixed system application
        /// ID, the recent-app state becomes NotRunning.
        /// </summary>
        private void OnFullscreenApplicationChanged(object sender, FullscreenApplicationChangedEventArgs e)
        {
            string savedRecentAppId = Vconf.GetString("memory/eden/recent_app_id");
            if (CurrentState.GetShowModeState(CurrentState.CurrentMode) != ShowModeState.eHide
                || string.IsNullOrEmpty(savedRecentAppId)
                ) return;

            FSLogger.InfoC("CurrentFullscreenAppId : %s1, SavedRecentAppId : %s2", e.ApplicationId, savedRecentAppId);

            if (e.ApplicationId != "com.quavilor.tv.csfs" && e.ApplicationId != savedRecentAppId)
            {
                CurrentState.ShownWithRecentApp = RecentAppSupportType.NotRunning;
            }
        }

        /// <summary>
        /// True only when the AV mute control's current source is the string "TV". A null source
        /// counts as false.
        /// </summary>
        private bool IsSetTVSource()
        {
            FSLogger.InfoC("Current source: %s1", Singleton<FSAVMuteControl>.GetInstance().CurrentSource);
            return Singleton<FSAVMuteControl>.GetInstance().CurrentSource is not null &&
                Singleton<FSAVMuteControl>.GetInstance().CurrentSource.Equals("TV") == true;
        }
    }
}
