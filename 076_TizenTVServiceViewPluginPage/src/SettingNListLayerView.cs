/*
 * Drives a settings list and its pop-up item menu: pressing Down on a focused tile with menu data
 * builds a SystemMenu beside that tile, and the view keeps at most one such menu in its field. The
 * menu is closed by popping focus when the menu focus type is active and the view is on screen.
 * Closing is triggered by any model change that can shift or alter the focused position, by reset,
 * by a touch-out key and by destroy; hiding hides the menu instead. Item clicks also decide
 * whether the TV's remembered input source is kept or reset to undefined.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Data;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Broadcast.TVService.Types;
using Component = Tizen.TV.FLUX.Component.Component;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class SettingNListLayerView : CommonNListLayerView
    {
        public new static readonly string TYPE = "systemlist";

        protected override FocusState FocusState => new FocusState(FocusType.SystemPage);
        protected override FocusState MenuFocusState => new FocusState(FocusType.SystemMenu);

        protected override bool UpdateItemsByRotation
        {
            get { return true; }
        }

        /// <summary>
        /// The single open menu; CreateMenu disposes the previous one before building a new one.
        /// </summary>
        private SystemMenu menu = null;

        public SettingNListLayerView(MultiLayerViewModel vm) : base(vm, null)
        {
            tag = "SettingNList_" + Serial;
        }

        new public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC();
            return new SettingNListLayerView(vm);
        }

        internal override void ListFocusGained()
        {
            base.ListFocusGained();
        }

        /// <summary>
        /// byHide is not forwarded; the base always receives false.
        /// </summary>
        internal override void ListFocusLost(bool byHide = false)
        {
            base.ListFocusLost(false);
        }

        public override void OnDestroy()
        {
            // The partial-page subclass passes false to the view model's show-interval setting,
            // and every other instance passes true, both with -1.
            if (this is PartialUINListLayerView)
            {
                vm.SetShowInterval(false, -1);
            }
            else
            {
                vm.SetShowInterval(true, -1);
            }
            // The menu is closed first so its focus and on-screen checks run before the base
            // teardown.
            DestroyMenu();
            base.OnDestroy();
        }

        protected override void UpdateLayerStyleData()
        {
            base.UpdateLayerStyleData();
        }

        internal override string GetLayerType()
        {
            return TYPE;
        }

        /// <summary>
        /// Returns true only when a new menu was built; ProcessKeyEvent passes this back as its key
        /// result.
        /// </summary>
        public override bool ShowFocusedItemMenu(bool isMovableMenu)
        {
            int group, item;
            baseList.GetFocusedItemIndex(out group, out item);

            TileViewModel tile = bridge.GetDataItem(group, item);
            if (tile == null || !tile.HasMenuItem())
            {
                return false;
            }

            bool showMenuOnFocus = false;

            // The tile's UI extension JSON may set show_menu_on_focus. If parsing fails or the
            // value comes back null, the flag stays false.
            if (tile?.CurrentElement?.UiExtensionObject != null)
            {
                JsonMap extensionMap = new JsonMap();
                if (extensionMap.Parse(tile?.CurrentElement?.UiExtensionObject))
                {
                    showMenuOnFocus = extensionMap.GetValueBool(extensionMap.GetNode("show_menu_on_focus")) ?? false;
                }
                extensionMap.Dispose();
            }

            //create or de-focus menu
            if (showMenuOnFocus)
            {
                // With the flag set, the first menu entry is selected directly and no menu is
                // built, so the method still returns false.
                tile.CurrentElement?.MenuData?[0]?.Selected();
            }
            else
            {
                if (tile.CurrentElement?.MenuData != null && tile.CurrentElement?.MenuData.Count > 0)
                {
                    // The menu is built only when the tile's view is currently loaded as a
                    // TileView.
                    TileView tileView = baseList.GetLoadedItemView(group, item) as TileView;
                    if (tileView != null)
                    {
                        CreateMenu(tile, tileView, ViewPluginWrapper.GetMenuWidth(tile));
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false only when the menu focus type is active, the view is on screen, the tile
        /// has a loaded view and menu items, and the open menu reports that no update is needed.
        /// Every other path returns true, which OnUpdateItem takes as the cue to close the menu.
        /// </summary>
        internal bool NeedUpdateMenuData(int groupIndex, int itemIndex)
        {
            FSLogger.InfoC();
            if (CurrentState.IsFocused(MenuFocusState.Type) && DisplayedOnScreen)
            {
                TileViewModel data = bridge.GetDataItem(groupIndex, itemIndex);
                if (data != null)
                {
                    TileView view;

                    if (data != null && data.HasMenuItem() && (view = baseList.GetLoadedItemView(groupIndex, itemIndex) as TileView) != null)
                    {
                        var menuData = data?.CurrentElement?.MenuData;

                        if ((menuData == null || menuData.Count <= 0) && menu == null)
                        {
                            // No change
                            return true;
                        }

                        FSLogger.InfoC("listCount : %d1", menuData?.Count ?? 0);

                        // Width and height are derived the same way as in CreateMenu, so the open
                        // menu is checked against the geometry a new menu would get.
                        return menu?.NeedUpdateMenu(menuData, view, ViewPluginWrapper.GetMenuWidth(data), StyleData.FocusedScale * StyleData.ContentHeight) ?? true;
                    }
                }
            }
            return true;
        }

        internal void CreateMenu(TileViewModel tile, TileView tileView, int width)
        {
            FSLogger.DebugC("Enter!");

            var menuData = tile?.CurrentElement?.MenuData;
            // With no menu data, the call returns before the existing menu is disposed, leaving it
            // open.
            if (menuData == null || menuData.Count <= 0)
            {
                return;
            }

            if (menu != null)
            {
                menu.Dispose();
                menu = null;
            }

            int focusGroup, focusItem;
            baseList.GetFocusedItemIndex(out focusGroup, out focusItem);
            int firstGroup, firstItem;
            baseList.GetFirstCompleteVisibleItemIndex(out firstGroup, out firstItem);
            int lastGroup, lastItem;
            baseList.GetLastCompleteVisibleItemIndex(out lastGroup, out lastItem);

            // Example: if the completely visible range runs from group 0 item 3 to group 0 item 7,
            // focus on item 3 gives isFirstItem true and focus on item 7 gives isLastItem true.
            // Both are true when only the focused item is completely visible.
            bool isFirstItem = focusGroup == firstGroup && focusItem == firstItem;
            bool isLastItem = focusGroup == lastGroup && focusItem == lastItem;

            menu = new SystemMenu(
                menuData,
                tileView,
                width,
                StyleData.ContentHeight * StyleData.FocusedScale,
                isFirstItem,
                isLastItem)
            {
                Destroyed = DisableOutsideTouchEvent,
                CurrentType = MenuFocusState.Type,
                SelectedTile = tile.Tile,
                MenuReturned = (string type) => { ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PopFocus, null); },
                OnItemClicked = () => {
                    // Clicking a menu entry clears the Selected state of the list item at the last
                    // focus indices.
                    Component targetView = baseList.GetLoadedItemView(LastFocusGroupIndex, LastFocusItemIndex);
                    if (targetView != null) {
                        if (targetView.Selected) {
                            targetView.Selected = false;
                        }
                    }
                }
            };

            // The menu is shown before the focus transition event is sent and before it takes focus, so the
            // event describes a visible menu. Outside touches are enabled last and turned off
            // again through Destroyed.
            menu.ShowMenu();
            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_DO_FOCUS_TRANSITION, new MenuState(MenuFocusState.Type, tile.Tile));
            menu.TrySetFocus();
            EnableOutsideTouchEvent();

            FSLogger.DebugC("Done!");
        }

        /// <summary>
        /// Closing only sends a PopFocus view event, and only while the menu focus type is focused
        /// and the view is on screen; the menu object itself is not disposed here.
        /// </summary>
        internal void DestroyMenu()
        {
            if (CurrentState.IsFocused(MenuFocusState.Type) && DisplayedOnScreen)
            {
                // Both recognised menu focus types send the same event; any other type sends
                // nothing.
                if (MenuFocusState.Type == FocusType.SystemMenu)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PopFocus, null);
                }
                else if (MenuFocusState.Type == FocusType.PartialMenu)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PopFocus, null);
                }
            }
        }

        public override void OnHide()
        {
            // The open menu is hidden first, then the last-focused item's Selected state is
            // cleared, as OnItemClicked also does.
            menu?.HideMenu(false);
            Component targetView = baseList.GetLoadedItemView(LastFocusGroupIndex, LastFocusItemIndex);
            if (targetView != null) {
                if (targetView.Selected) {
                    targetView.Selected = false;
                }
            }
            base.OnHide();
        }

        protected override bool ProcessKeyEvent(object source, View.KeyEventArgs args)
        {
            FSLogger.DebugC(
                "[KeyCode] : %d1 [KeyPressedName] : %s1 [KeyState] : %s2 [KeyTime] : %d2",
                args.Key.KeyCode, args.Key.KeyPressedName, FSLogger.GetEnumName(args.Key.State), args.Key.Time);

            // Only keys arriving from an FSNList are handled; other sources are logged and
            // refused.
            var fsView = source as FSNList;
            if (fsView == null)
            {
                FSLogger.ErrorC("key source view is null");
                return false;
            }

            if (args.Key.KeyPressedName == "Down")
            {
                return ShowFocusedItemMenu(false);
            }
            // A TouchOut closes the menu but still returns false, so the key stays unconsumed.
            if (args.Key.KeyPressedName == "TouchOut") {
                DestroyMenu();
            }

            return false;
        }

        protected override void ItemClick(int groupIndex, int itemIndex)
        {
            base.ItemClick(groupIndex, itemIndex);
            // After the base click, a known current source is kept only when the clicked tile is
            // that same input. Example: with a source whose name starts with HDMI, an HDMI-layer
            // tile whose InstanceID starts with that exact name keeps it. USB_C is kept only by
            // the usb_c layer tile and DisplayPort only by the displayport tile; anything else,
            // including a missing tile, resets the source to Undefined.
            if (Singleton<TVServiceController>.GetInstance().CurrentSource != Source.Undefined)
            {
                string curSourceInfo = Singleton<TVServiceController>.GetInstance().CurrentSource.ToString();
                bool bResetSourceInfo = true;
                // This local shadows the view model field of the same name for the rest of the
                // block.
                TileViewModel vm = GetTileViewModel(groupIndex, itemIndex);
                if (vm != null && vm.Tile != null)
                {
                    FSLogger.InfoC("ID=%s1, source=%s2", vm.Tile.ID, curSourceInfo);
                    if (vm.Tile.ClassID == "s/source.layer.hdmi" && curSourceInfo.StartsWith("HDMI"))
                    {
                        if (!string.IsNullOrEmpty(vm.Tile.InstanceID) && vm.Tile.InstanceID.StartsWith(curSourceInfo))
                            bResetSourceInfo = false;
                    }
                    else if (vm.Tile.ClassID == "s/source.layer.usb_c" && curSourceInfo.Equals("USB_C")) { bResetSourceInfo = false; }
                    else if (vm.Tile.ClassID == "s/source.layer.displayport" && curSourceInfo.Equals("DisplayPort")) { bResetSourceInfo = false; }
                }
                if (bResetSourceInfo) { Singleton<TVServiceController>.GetInstance().CurrentSource = Source.Undefined; }
                else { FSLogger.InfoC("Keep source info for reapply resolution"); }
            }
        }

        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            base.OnInsertTile(groupIndex, itemIndex, tile, false);
            // An insertion at or before the focused position shifts it, so the menu is closed.
            // Example: with focus at group 1 item 4, inserting at group 1 item 2 or anywhere in
            // group 0 closes it, while inserting in group 2 does not.
            if (LastFocusGroupIndex > groupIndex || (LastFocusGroupIndex == groupIndex && LastFocusItemIndex >= itemIndex))
            {
                DestroyMenu();
            }
        }

        protected override void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            base.OnUpdateItem(groupIndex, itemIndex, tile);
            // Only an update of the focused item can change the menu's content, and the menu stays
            // open only when NeedUpdateMenuData returns false.
            if (LastFocusGroupIndex == groupIndex && LastFocusItemIndex == itemIndex)
            {
                // focused item
                if (NeedUpdateMenuData(LastFocusGroupIndex, LastFocusItemIndex))
                {
                    DestroyMenu();
                }
            }
        }

        protected override void OnInsertGroup(int groupIndex, TileViewModel tile)
        {
            base.OnInsertGroup(groupIndex, tile);
            // Any group change at or before the focused group can shift or replace the focused
            // tile.
            if (LastFocusGroupIndex >= groupIndex)
            {
                DestroyMenu();
            }
        }

        protected override void OnRemoveGroup(int groupIndex)
        {
            base.OnRemoveGroup(groupIndex);
            if (LastFocusGroupIndex >= groupIndex)
            {
                DestroyMenu();
            }
        }

        protected override void OnUpdateGroup(int groupIndex, TileViewModel tile)
        {
            base.OnUpdateGroup(groupIndex, tile);
            if (LastFocusGroupIndex >= groupIndex)
            {
                DestroyMenu();
            }
        }

        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            base.OnRemoveItem(groupIndex, itemIndex);
            // Same rule as insertion: a removal at or before the focused position closes the menu.
            if (LastFocusGroupIndex > groupIndex || (LastFocusGroupIndex == groupIndex && LastFocusItemIndex >= itemIndex))
            {
                DestroyMenu();
            }
        }

        // model properties are all cleared and re-designed.
        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            // Closing happens before the base reset, while the old focus still applies.
            DestroyMenu();
            base.ResetViews(needDefaultFocus, defaultFocus, withControlBridge);
        }

        public override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate = true)
        {
            // Only the open menu is notified; the base implementation is not called.
            menu?.OnFocusTransition(oldFocus, newFocus, animate);
        }
    }
}
