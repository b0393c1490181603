/*
 * Provides an edit-mode list layer for system tiles, where each tile can open a popup menu and
 * enter move mode. ShowMenu asks HasMenu for the items, then builds a SystemMenu in one of two
 * ways. For move mode it uses a single shared "edit mode" entry anchored to the list. Otherwise it
 * uses the tile's own menu data, filtered to depth 1 and positioned on the item view. The menu's
 * MenuReturned callback, CancelMenuMode and the key handler share the inherited `menu` field and
 * the bMenuModeActivated flag. Selecting the edit entry runs MoveMenuOnSelected through
 * EditMenuItem.NotifyOnSelected, which closes the menu and requests a move of the focused tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Service.ViewPlugin.Common;

using Tizen.Tv.App.CoBA.Edenview.ResourceGUI;
using System.Text.Json;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Layer view registered under the "systemeditlist" type, built through Alloc and identified by
    /// a per-instance tag.
    /// </summary>
    class SystemEditNListLayerView : EditModeNListLayerView
    {
        /// <summary>
        /// Layer type key returned by GetLayerType and used when this layer is allocated by type.
        /// </summary>
        public static readonly string TYPE = "systemeditlist";
        /// <summary>
        /// A new FocusState is created on every access, so callers compare the Type values rather
        /// than the instances; page focus is Operation and menu focus is MenuOperation.
        /// </summary>
        protected override FocusState FocusState =>  new FocusState(FocusType.Operation);
        protected override FocusState MenuFocusState =>  new FocusState(FocusType.MenuOperation);
        /// <summary>
        /// One-element list wrapping menuItem; CreateMoveMenu hands this same list instance to
        /// every move-mode menu instead of building a new one.
        /// </summary>
        private List<MenuItemData> editModeMenuItem = null;
        private EditMenuItem menuItem = null;
        private readonly int iMovableMenuWidth = 30;
        /// <summary>
        /// Static, so once one instance reads the ready flag as true, the config lookup in
        /// ItemClick is skipped by every instance for the rest of the process.
        /// </summary>
        private static bool quickSettingReady = false;
        /// <summary>
        /// Subscribes MoveMenuOnSelected to the edit entry; OnDestroy removes the subscription so
        /// the entry no longer calls back into a destroyed view.
        /// </summary>
        public SystemEditNListLayerView(MultiLayerViewModel vm) : base(vm)
        {
            tag = "systemeditlist_" + Serial.ToString();
            menuItem = new EditMenuItem();

            menuItem.NotifyOnSelected += MoveMenuOnSelected;

            editModeMenuItem = new List<MenuItemData>()
            {
                new MenuItemData(menuItem),
            };
        }

        /// <summary>
        /// The description argument is ignored; every call returns a fresh instance bound to the
        /// given view model.
        /// </summary>
        public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC("Alloc");
            return new SystemEditNListLayerView(vm);
        }

        /// <summary>
        /// The list adjustments below are applied after the base setup has run, since they act on
        /// baseList.
        /// </summary>
        public override void CreateViews(Object parent)
        {
            base.CreateViews(parent);
            baseList.EditModeFocusedItemUnitGap = 0;
            if (FSSystemProperty.IsProjector)
            {
                // On projectors the next-arrow touch area is widened by two units in its first two
                // offset components and left at zero in the other two.
                baseList.EditModeArrowNext.TouchAreaOffset = new Offset(
                    DisplayMetrics.Instance.UnitToPixel(2),
                    DisplayMetrics.Instance.UnitToPixel(2),
                    0,
                    0);
            }
            
        }

        /// <summary>
        /// Clears the shared move-menu list and detaches the selection handler before base cleanup,
        /// so a late selection cannot reach this view.
        /// </summary>
        public override void OnDestroy()
        {
            editModeMenuItem?.Clear();
            if (menuItem != null)
            {
                menuItem.NotifyOnSelected -= MoveMenuOnSelected;
                menuItem = null;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// A long press starts a move only while the page or the menu holds focus; a missing tile
        /// view model passes a null tile to RequestMove.
        /// </summary>
        protected override bool LongPressAction(int groupIndex, int itemIndex)
        {
            FSLogger.InfoC(".");
            if (CurrentState.FocusedViewType() == MenuFocusState.Type
                || CurrentState.FocusedViewType() == FocusState.Type)
            {
                var tileVM = vm.GetTileViewModel(groupIndex, itemIndex);
                return RequestMove(tileVM?.Tile, false);
            }
            return false;
        }

        /// <summary>
        /// When the updated tile is the last focused one, no menu mode is active and its open menu
        /// no longer matches, focus is popped so the stale menu is left.
        /// </summary>
        protected override void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            base.OnUpdateItem(groupIndex, itemIndex, tile);
            if (bMenuModeActivated == false)
            {
                if (LastFocusGroupIndex == groupIndex && LastFocusItemIndex == itemIndex)
                {
                    if (NeedUpdateMenuData(LastFocusGroupIndex, LastFocusItemIndex))
                    {
                        if (CurrentState.IsFocused(MenuFocusState.Type) && DisplayedOnScreen)
                        {
                            if (MenuFocusState.Type == FocusType.MenuOperation)
                            {
                                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PopFocus);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true (an update is needed) by default. This covers the cases where the menu is
        /// not focused, the layer is off screen, the item or its loaded view is missing, or the
        /// tile has no menu. False comes only from SystemMenu.NeedUpdateMenu, or when the open menu
        /// is not a SystemMenu.
        /// </summary>
        internal bool NeedUpdateMenuData(int groupIndex, int itemIndex)
        {
            TileViewModel tileVM;
            if (CurrentState.IsFocused(MenuFocusState.Type) && DisplayedOnScreen &&(tileVM = bridge.GetDataItem(groupIndex, itemIndex))!=null)
            {
                if (tileVM != null && tileVM.HasMenuItem())
                {
                    if (baseList.GetLoadedItemView(groupIndex, itemIndex) is TileView itemView
                        && itemView != null)
                    {
                        var tileMenu = tileVM?.CurrentElement?.MenuData;
                        // If no menu is open, there is nothing to compare,
                        // so an update is reported.
                        if (menu == null)
                        {
                            return true;
                        }

                        List<MenuItemData> tilePopType;
                        // Filters the tile's menu to the depth the open menu is showing;
                        // tilePopType stays null for tiles without multi_menu, and the full tile
                        // menu is compared instead.
                        GetCurrentDepthMenu(tileVM?.Tile, tileMenu, out tilePopType, menu.CurrentDepth());

                        // Width and height use the same formulas as ShowMenu, so the comparison is
                        // made against the size the menu was built with.
                        return (menu as SystemMenu)?.NeedUpdateMenu(tilePopType == null ? tileMenu : tilePopType,
                            itemView,
                            ViewPluginWrapper.GetMenuWidth(tileVM),
                            StyleData.FocusedScale * StyleData.ContentHeight) ?? false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// These map the base class's abstract focus kinds onto this layer's page and menu focus
        /// states.
        /// </summary>
        protected override FocusType GetMenuFocusType()
        {
            return MenuFocusState.Type;
        }
        protected override FocusType GetPageFocusType()
        {
            return FocusState.Type;
        }

        internal override string GetLayerType() => TYPE;

        /// <summary>
        /// Before a click, checks once whether quick settings have finished loading. If they have
        /// not, and the tile has no positive select loading time, a "try again later" toast is
        /// requested through the sidebar event. The click still reaches base.ItemClick in every
        /// case, and lookup errors are only logged.
        /// </summary>
        protected override void ItemClick(int groupIndex, int itemIndex)
        {
            try
            {
                if (!quickSettingReady)
                {
                    Tizen.TV.System.Vconf.GetBool("memory/home/quick_setting_load_done", out quickSettingReady);
                    FSLogger.ErrorC("quickSettingReady[%s1]", quickSettingReady ? "Ready" : "NotReady");
                    if (!quickSettingReady)
                    {
                        var tileVm = GetTileViewModel(groupIndex, itemIndex);
                        // A null tile or element counts as loading time 0, so the toast is shown;
                        // a tile with, say, 500 shows its own loading state instead.
                        if ((tileVm?.CurrentElement?.OnSelectLoadingTime ?? 0) <= 0)
                        {
                            ViewEventHandler.GetInstance().SendViewEvent(
                                ViewEvent.EVENT_HIDE_SIDEBAR,
                                new ViewEventArgs("ShowToastPopup",
                                    "TV_SID_HOME_CCDEC_PREPARING_TRY_AGAIN_LATER"));
                        }
                    }
                }
            }
            catch
            {
                FSLogger.ErrorC("Error OnItemClick");
            }
            // Quick-launcher mode is cleared before the base click handling runs.
            CurrentState.IsQuickLauncherMode = false;

            base.ItemClick(groupIndex, itemIndex);
        }

        /// <summary>
        /// Runs when the edit entry is selected. It closes menu mode with a focus pop, then reads
        /// the focused item from the list and requests a move of its tile.
        /// </summary>
        private void MoveMenuOnSelected()
        {
            FSLogger.InfoC("FocusedViewType : %s1", FSLogger.GetEnumName(CurrentState.FocusedViewType()));
            if (CurrentState.FocusedViewType() == MenuFocusState.Type
                || CurrentState.FocusedViewType() == FocusState.Type)
            {
                CancelMenuMode(true);
                baseList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                var tileVM = vm.GetTileViewModel(groupIndex, itemIndex);
                RequestMove(tileVM?.Tile, false);
            }
        }

        /// <summary>
        /// Refreshes the entry title on each call so it reflects the current resource text, and
        /// marks that the move entry is in the menu. It always returns true; after OnDestroy the
        /// list is empty, so the title refresh is skipped.
        /// </summary>
        private bool CreateMoveMenu(out List<MenuItemData> menuItems)
        {
            if (editModeMenuItem?.Count > 0)
            {
                editModeMenuItem[0].Title = ResourceTts.Text(ResourceTts.TextType.EditMode);
            }

            menuItems = editModeMenuItem;
            bHasMoveItemInMenu = true;

            return true;
        }

        /// <summary>
        /// Move mode uses the shared edit-entry list; otherwise the tile's own MenuData is used. A
        /// null or empty list returns false, for example a tile with no menu data, or move mode
        /// after OnDestroy has emptied the list.
        /// </summary>
        protected override bool HasMenu(Tile tile, out List<MenuItemData> menuItems, bool isMovableMenu = true)
        {
            if (isMovableMenu)
            {
                CreateMoveMenu(out menuItems);
            }
            else
            {
                menuItems = tile?.CurrentElement?.MenuData;
            }

            if (menuItems == null || !(menuItems.Count > 0))
            {
                FSLogger.ErrorC("has no menu item!");
                return false;
            }

            FSLogger.DebugC("menuItems count : %d1", menuItems.Count);

            return true;
        }


        /// <summary>
        /// Only flags the menu that is open right now; with no menu open the call has no effect.
        /// </summary>
        public void ShowToastPopup()
        {
            FSLogger.DebugC("ShowToastPopup");
            if (menu != null)
            {
                menu.ShowToastPopup = true;
            }
        }

        /// <summary>
        /// Runs the base handling, checks that a menu exists, disposes any previous menu and builds
        /// a new SystemMenu. Returns false when there are no items or the item view is not loaded.
        /// </summary>
        protected override bool ShowMenu(int groupIndex, int itemIndex, bool isMovableMenu, bool withAni = true)
        {
            FSLogger.InfoC("Enter %d1, %d2", groupIndex, itemIndex);
            base.ShowMenu(groupIndex, itemIndex, isMovableMenu, withAni);

            TileViewModel tileVM = bridge.GetDataItem(groupIndex, itemIndex);
            List<MenuItemData> tileMenu = null;
            if (!HasMenu(tileVM?.Tile, out tileMenu, isMovableMenu))
            {
                return false;
            }

            //Forcibly re-generate the menu layer.
            if (menu != null)
            {
                menu.Dispose();
                menu = null;
            }

            Singleton<Vdb>.GetInstance().SetCustomKey("hide_toast", true);

            TileView itemView = null;
            itemView = baseList.GetLoadedItemView(groupIndex, itemIndex) as TileView;
            // Height is the content height at focused scale; for example, content 100 at scale 1.2
            // gives 120.
            var menuHeight = StyleData.ContentHeight * StyleData.FocusedScale;
            if (isMovableMenu)
            {
                // A move menu cannot be placed without the loaded item view, so menu mode is
                // cancelled with a focus pop and the call fails.
                if (itemView == null)
                {
                    CancelMenuMode(true);
                    return false;
                }

                // Anchored to the whole list rather than the item view. All flags are false except
                // the last, which the tile-menu path below passes as false.
                menu = new SystemMenu(tileMenu, baseList,
                    ViewPluginWrapper.GetMenuWidth(tileVM),
                    menuHeight,
                    false,
                    false,
                    false,
                    true)
                {
                    Destroyed = DisableOutsideTouchEvent,
                    CurrentType = MenuFocusState.Type,
                    SelectedTile = tileVM?.Tile,
                    MenuReturned = (type) =>
                    {
                        // String matching is case-sensitive, so only "down", "Right" and "Left"
                        // take the directional branch. Any other value cancels menu mode with a
                        // focus pop.
                        switch (type)
                        {
                            case "down":
                            case "Right":
                            case "Left":
                                if (bMenuModeActivated)
                                {
                                    // While menu mode stays on, a direction that finds a next
                                    // item's menu clears the selection of the old view and moves
                                    // focus automatically; outside menu mode the menu is just
                                    // hidden.
                                    if (CheckNextItemMenu(type))
                                    {
                                        if (itemView?.Selected ?? false)
                                        {
                                            itemView.Selected = false;
                                        }

                                        TrySetFocus(SetFocusType.AutoFocus);
                                    }
                                }
                                else
                                {
                                    HideMenu();
                                }

                                break;
                            default:
                                CancelMenuMode(true);
                                break;
                        }
                    }
                };

                // Honours the caller's animation choice, then enables outside touch; the menu's
                // Destroyed callback disables it again.
                menu.ShowMenu(withAni);
                EnableOutsideTouchEvent();
            }
            else
            {
                // Tile-menu path: the menu is laid out around the item view, so a missing view
                // ends the call without cancelling menu mode.
                if (itemView == null)
                {
                    FSLogger.ErrorC("itemView is null by GetLoadedItemView");
                    return false;
                }

                // Flags whether the item is the first or last fully visible one; for example,
                // group 0 item 0 being the first visible item sets bIsFirstGroupItem.
                baseList.GetFirstCompleteVisibleItemIndex(out int startGroup, out int startItem);
                baseList.GetLastCompleteVisibleItemIndex(out int lastGroup, out int lastItem);

                bool bIsFirstGroupItem = (groupIndex == startGroup) && (itemIndex == startItem) ? true : false;
                bool bIsLastGroupItem = (groupIndex == lastGroup) && (itemIndex == lastItem) ? true : false;
                // These two tile IDs are passed to the menu as the alphabet-item flag.
                bool bIsAlphabetItem = tileVM?.Tile?.ID == "s/setting.layer.network"
                                    || tileVM?.Tile?.ID == "s/setting.layer.bt_devices";

                List<MenuItemData> newMenu;
                // Depth 1 items when the tile uses multi_menu; otherwise newMenu is null and the
                // full tile menu is used.
                GetCurrentDepthMenu(tileVM?.Tile, tileMenu, out newMenu, 1);

                int menuWidth = ViewPluginWrapper.GetMenuWidth(tileVM);
                // A positive "menu_width" in the tile's extension JSON overrides the default
                // width, so 400 replaces it while 0 or a missing key keeps it. The parser is
                // disposed whether or not parsing succeeded.
                if (tileVM?.CurrentElement?.UiExtensionObject != null)
                {
                    JsonMap root = new JsonMap();
                    if (root.Parse(tileVM.CurrentElement.UiExtensionObject))
                    {
                        if (root.GetValueInt(root.GetNode("menu_width")) > 0)
                        {
                            menuWidth = root.GetValueInt(root.GetNode("menu_width")) ?? menuWidth;
                        }
                    }
                    root.Dispose();
                }

                menu = new SystemMenu(newMenu == null ? tileMenu : newMenu, 
                                        itemView, 
                                        menuWidth, 
                                        menuHeight, 
                                        bIsFirstGroupItem,
                                        bIsLastGroupItem,
                                        bIsAlphabetItem,
                                        false)
                {
                    Destroyed = DisableOutsideTouchEvent,
                    CurrentType = MenuFocusState.Type,
                    SelectedTile = tileVM?.Tile,
                    MenuReturned = (type) =>
                    {
                        switch (type)
                        {
                            // The refresh check runs, but its result is not used here; any other
                            // returned type pops focus.
                            case "NeedUpdateMenu":
                                if (menu != null)
                                {
                                    NeedUpdateMenuData(LastFocusGroupIndex, LastFocusItemIndex);
                                }

                                break;
                            default:
                                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PopFocus);
                                break;
                        }
                    }
                };

                // Always animated, unlike the move path. The focus-transition event is sent before
                // focus moves into the menu.
                menu.ShowMenu(true);
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_DO_FOCUS_TRANSITION, new MenuState(MenuFocusState.Type, tileVM?.Tile));
                menu.TrySetFocus();
                EnableOutsideTouchEvent();
            }

            return true;
        }

        /// <summary>
        /// Acts when menu mode is on, or when cancelled by touch-out even if the flag is already
        /// off. Both operands of the single | are always evaluated. It returns true only when it
        /// did something, which the key handler uses to decide whether to consume the key.
        /// </summary>
        protected override bool CancelMenuMode(bool popFocus, bool withDimOff = true, bool bCancelByTouchOut = false)
        {
            FSLogger.InfoC("MenuDisplayed:%s1", bMenuModeActivated ? "T" : "F");
            if (bMenuModeActivated | bCancelByTouchOut)
            {
                // Order: leave menu range, restore list gestures, clear both menu flags,
                // optionally pop focus and turn dim off, then hide the menu, clear the selection
                // and refresh the indicator.
                SetMenuModeRange(false, withDimOff, false);
                baseList.DispatchGestureEvents = true;
                bMenuModeActivated = false;
                FSLogger.InfoC("MenuDisplayed:%s1", bMenuModeActivated ? "T" : "F");
                CurrentState.MenuDisplayed = false;

                if (popFocus)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PopFocus);
                }

                if (withDimOff)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("Dim","Off"));
                }

                HideMenu();
                UnSelected();
                UpdateIndicator();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Handles key-down only. Key-ups, and any key-down the switch leaves unconsumed via break,
        /// go to CheckKeyUpEvent at the end.
        /// </summary>
        protected override bool OnLayerKeyEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.InfoC("keyname = %s1", e.Key.KeyPressedName);
                string keyname = e.Key.KeyPressedName;
                // A repeated Return while the key is still held is swallowed. Any other key-down
                // stops a pending long press, so a long press cannot fire after the user has moved
                // on.
                if (keyname == "Return" && returnKeyPressed)
                {
                    return true;
                }
                StopLongPressTimer();

                switch (keyname)
                {
                    case "Right":
                        {
                            // Consumed while menu mode is on. The direction flag passed to
                            // AppsKeyProcessing is inverted under RTL, so Right and Left swap
                            // meaning there.
                            if (bMenuModeActivated || AppsKeyProcessing(keyname,
                                    !(SystemProperty.Instance.UIDirection == UIDirection.RTL)))
                                return true; //has long press key action
                        }
                        break;
                    case "Left":
                        {
                            if (bMenuModeActivated || AppsKeyProcessing(keyname,
                                    SystemProperty.Instance.UIDirection == UIDirection.RTL))
                                return true; //has long press key action
                        }
                        break;
                    case "Return":
                        {
                            // FinishMoveMode is tried only if FocusToMenu did not consume the key.
                            if (FocusToMenu()
                                 || FinishMoveMode()
                                )
                                return true;

                            //Run this last.
                            return ProcessKeyReturn();
                        }
                    // Same first two steps as Return, but then clicks the focused item directly
                    // instead of calling ProcessKeyReturn. The key is always consumed.
                    case "KP_Enter":
                        {
                            if (FocusToMenu()
                                || FinishMoveMode())
                                return true;

                            baseList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                            OnItemClick(groupIndex, itemIndex);

                            return true;
                        }
                    // Home, Back and quick-setting first close a menu, then a move; if neither was
                    // active the key falls through to CheckKeyUpEvent.
                    case "XF86Home":
                    case "XF86Back":
                    case "XF86KeyQuickSetting":
                        {
                            if (CancelMenuMode(true) ||
                                CancelMoveMode())
                            {
                                return true;
                            }
                        }
                        break;
                    case "TouchOut":
                        // Passing the touch-out flag forces the cancel path even when menu mode is
                        // already off; move mode is then finished and the event is always
                        // consumed.
                        CancelMenuMode(true, true, true);
                        FinishMoveMode();
                        return true;
                    default:
                        {
                            //"Down", "Up" are processed in base class.
                            return base.OnLayerKeyEvent(source, e);
                        }
                }
            }
            return CheckKeyUpEvent(e);
        }
        /// <summary>
        /// Works only when the tile's extension JSON parses and has multi_menu set to true; items
        /// with no depth count as depth 1. For a depth other than 1 it returns false if no item
        /// matches. Depth 1 always yields a copy, possibly empty, so the tile's own list is never
        /// modified. For items of depth [1,1,2], depth 2 gives one item and depth 3 gives false
        /// with newMenu null.
        /// </summary>
        private bool GetCurrentDepthMenu(Tile tile, List<MenuItemData> menu, out List<MenuItemData> newMenu, int depth = 1)
        {
            var uiObj = new JsonMap();
            newMenu = null;
            if (tile != null && tile?.CurrentElement?.UiExtensionObject != null
                && uiObj.Parse(tile.CurrentElement.UiExtensionObject)
                && (uiObj.CheckValueBool(uiObj.GetNode("multi_menu"), true) ?? false))
            {
                if (menu != null)
                {
                    if (depth != 1)
                    {
                        var list = menu.FindAll((x) => (x?.MenuDepth ?? 1) == depth);
                        if ((list?.Count ?? 0) <= 0)
                        {
                            FSLogger.InfoC("GetCurrentDepthMenu[%d1]", list?.Count ?? 0);
                            uiObj.Dispose();
                            return false;
                        }
                    }

                    newMenu = new List<MenuItemData>(menu);
                    newMenu.RemoveAll((x) => !((x?.MenuDepth ?? 1) == depth));

                    FSLogger.InfoC("menucount[%d1]depth[%d2]", newMenu.Count, depth);
                    uiObj.Dispose();
                    return true;
                }
            }
            uiObj.Dispose();
            return false;
        }

        /// <summary>
        /// Pops focus out of the menu when it is focused on screen; both menu focus kinds take the
        /// same action.
        /// </summary>
        internal void DestroyMenu()
        {
            if (CurrentState.IsFocused(MenuFocusState.Type) && DisplayedOnScreen)
            {
                if (MenuFocusState.Type == FocusType.MenuOperation)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PopFocus);
                }
                else if (MenuFocusState.Type == FocusType.SubMenuOperation)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PopFocus);
                }
            }
        }

        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool controlBridge = false)
        {
            // The menu focus is released before the base rebuilds the views.
            DestroyMenu();
            base.ResetViews(needDefaultFocus, defaultFocus, controlBridge);
        }
    }

    /// <summary>
    /// Its property mirrors the "multi_menu" extension key read in GetCurrentDepthMenu and defaults
    /// to false.
    /// </summary>
    public class SettingItemMenuExtension
    {
        public bool multi_menu { get; set; } = false;
    }

    /// <summary>
    /// Menu entry with the fixed ID "editmode" whose selection is forwarded to its owner through
    /// NotifyOnSelected.
    /// </summary>
    public class EditMenuItem : MenuItem
    {
        public Action NotifyOnSelected { get; set;}

        public EditMenuItem()
        {
            ID = "editmode";
            TitleType = MenuTitleType.Text;
            Title = ResourceTts.Text(ResourceTts.TextType.EditMode);
            SelectLoadingTime = -1;
            Enable = true;
            Visible = true;
            VoiceType = VoiceMenuType.TypeDefault;
            TitleImage = string.Empty;
        }

        /// <summary>
        /// Reloads the title from resources so the entry follows the current text.
        /// </summary>
        public override void Update()
        {
            Title = ResourceTts.Text(ResourceTts.TextType.EditMode);
        }
        /// <summary>
        /// The owner is notified before the base selection handling, so move mode is requested
        /// first; a null callback is skipped.
        /// </summary>
        public override void OnSelected()
        {
            FSLogger.InfoC("OnSelected");
            NotifyOnSelected?.Invoke();
            base.OnSelected();
        }
    }

}
