/*
 * Shows a horizontal list of account tiles and keeps one AccountMenu attached to whichever tile
 * has focus. Insert, remove, update, reset and focus-change callbacks all call
 * ShowFocusedItemMenu, which recreates the menu for the focused tile or drops it when that tile
 * has no menu items. The menu is only built while the remote key is the active input device, and
 * switching away from it discards the menu. A Down key sets needToFocusToMenu, and an AutoFocus
 * request made while that flag is set passes focus on from the list to the menu.
 */
using Tizen.NUI.BaseComponents;
using System;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using static Tizen.TV.FLUX.Component.Extension.NList.HotKeys;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Page
{        
    internal class AccountNListLayerView : NListBaseLayerView
    {
        public static readonly string TYPE = "accountlist";
        /// <summary>
        /// Tile size in layout units, shared by every instance and copied into the list's UnitSize
        /// when the list is created.
        /// </summary>
        private static UnitSize itemSize = new UnitSize(21, 27);

        /// <summary>
        /// Menu for the currently focused tile. At most one exists at a time, and it is disposed
        /// before any replacement is made.
        /// </summary>
        private AccountMenu menu = null;
        private Layout baseAccountListLayout = null;

        /// <summary>
        /// Set by a Down key and cleared when focus lands on a valid item or when the menu returns.
        /// While it is set, an AutoFocus request goes on to the menu.
        /// </summary>
        private bool needToFocusToMenu = false;

        public AccountNListLayerView(MultiLayerViewModel vm) : base(vm)
        {
            tag = "Accountlist_" + Serial;
        }

        public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC("Alloc");
            return new AccountNListLayerView(vm);
        }

        public override void CreateViews(object parent)
        {
            base.CreateViews(parent);

            // The outer flex row fills the parent, and ShownOnly rearranging means hidden children
            // take no space in it.
            layerBg = new Layout(Tizen.TV.FLUX.Component.LayoutTypes.FlexH)
            {
                Name = "layerBg",
            };
            layerBg.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            layerBg.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            layerBg.LayoutParam.Rearrange = RearrangeRules.ShownOnly;
            layerBg.LayoutParam.ItemGap = 0;
            parentLayout.Add(layerBg);

            baseAccountListLayout = new Layout(Tizen.TV.FLUX.Component.LayoutTypes.FlexH)
            {
                Name = "baseAccountListLayout",
            };
            baseAccountListLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            baseAccountListLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            baseAccountListLayout.LayoutParam.ItemGap = 0;
            baseAccountListLayout.LayoutParam.Align = Aligns.LeftCenter;
            layerBg.Add(baseAccountListLayout);

            // The list pads its left and right sides by ListLeftPadding, and its clipping area
            // reaches 16 units above and below so that scaled focused tiles are not cut off.
            baseList = new FSNList(bridge)
            {
                Name = LogTag + ".accountlist",
                UnitSize = new UnitSize(itemSize.Width, itemSize.Height),
                IsItemForFastScroll = true,
                GroupUnitGap = StyleData.GroupGap,
                ColumnUnitGap = StyleData.ItemGap,
                UnitPadding = new Tizen.NUI.Extents((ushort)StyleData.ListLeftPadding, (ushort)StyleData.ListLeftPadding, 0, 0),
            };
            baseList.ItemFocusScaleValue = StyleData.FocusedScale;
            baseList.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            baseList.ExpandingClippingArea = new Tizen.TV.FLUX.Component.Extension.ClippingArea()
            {
                ExpandingType = "Fixed",
                ClippingUnitArea = new Tizen.NUI.Extents(0, 0, 16, 16),
            };
            baseList.ItemClickEvent += OnItemClickEvent;
            baseList.ListEvent += OnListEvent;
            baseList.KeyEvent += OnKeyEvent;
            baseAccountListLayout.Add(baseList);

            // The subscription is on a singleton, so OnDestroy must remove it, or the manager
            // would keep this view reachable and keep calling into it.
            FSInputDeviceManager.GetInstance().InputDeviceChanged += InputDeviceChanged;

            // The layout is settled before the visibility tracker is created, so the tracker
            // starts from the final geometry.
            layerBg.UpdateLayout();

            baseList.CreateListVisibilityTracker();
        }

        private void InputDeviceChanged()
        {
            // Any input other than the remote key drops the menu. ShowFocusedItemMenu will not
            // rebuild it until the remote key is active again.
            if (FSInputDeviceManager.GetInstance().CheckInputDeviceRemoteKey() == false)
            {
                menu?.HideMenu();
                menu?.Dispose();
                menu = null;
            }
        }

        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            base.OnInsertTile(groupIndex, itemIndex, tile);
            ShowFocusedItemMenu(false);
        }

        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            base.OnRemoveItem(groupIndex, itemIndex);
            ShowFocusedItemMenu(false);
        }

        protected override void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            base.OnUpdateItem(groupIndex, itemIndex, tile);
            ShowFocusedItemMenu(false);
        }

        internal override string GetLayerType()
        {
            return TYPE;
        }

        public override void OnDestroy()
        {
            EraseUtil.DisposeAndErase(ref baseAccountListLayout);

            if (menu != null)
            {
                menu.Dispose();
                menu = null;
            }

            FSInputDeviceManager.GetInstance().InputDeviceChanged -= InputDeviceChanged;

            base.OnDestroy();
        }

        /// <summary>
        /// Returns true when the focused tile has menu items and its view is loaded, even if no
        /// menu was created because the remote key is not active. A missing tile or one without
        /// menu items disposes the current menu. The isMovable argument is not read here.
        /// </summary>
        public override bool ShowFocusedItemMenu(bool isMovable)
        {
            FSLogger.DebugC("");
            if (baseList == null)
            {
                return false;
            }

            // Negative indices from an unfocused list give a null tile from the bridge, and that
            // lands in the dispose branch below.
            baseList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);

            var tile = bridge.GetDataItem(groupIndex, itemIndex);
            if (tile == null || tile.HasMenuItem() == false)
            {
                menu?.Dispose();
                menu = null;
                return false;
            }

            var tileView = baseList.GetLoadedItemView(groupIndex, itemIndex) as TileView;
            if (tileView != null)
            {
                if (FSInputDeviceManager.GetInstance().CheckInputDeviceRemoteKey())
                {
                    CreateMenu(tile, tileView);
                }
                return true;
            }

            return false;
        }

        public void CreateMenu(TileViewModel tile, TileView tileView)
        {
            FSLogger.DebugC("");
            if (menu != null)
            {
                menu.Dispose();
                menu = null;
            }

            // MenuData and Tile are read with null-conditionals, so a tile without a current
            // element passes null into the menu.
            menu = new AccountMenu(tile?.CurrentElement?.MenuData, tileView)
            {
                MenuReturned = (String type) =>
                {
                    // The flag is cleared before TrySetFocus so that the AutoFocus request takes
                    // the plain base path. Otherwise it would hand focus straight back to the menu
                    // that just returned it.
                    needToFocusToMenu = false;
                    TrySetFocus(SetFocusType.AutoFocus);
                },
                SelectedTile = tile?.Tile
            };
            menu.CreateEditIcon();
            // The edit icon changes the tile's content, so the tile is laid out again.
            tileView.UpdateLayout();
        }

        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            base.ResetViews(needDefaultFocus, defaultFocus, withControlBridge);
            ShowFocusedItemMenu(false);
        }

        protected override bool ProcessKeyEvent(object source, View.KeyEventArgs args)
        {
            // The key is only logged here. This handler always returns false and never consumes
            // the key.
            FSLogger.DebugC("[KeyCode] : %d1 [KeyPressedName] : %s1 [KeyState] : %s2 [KeyTime] : %d2", args.Key.KeyCode, (long)args.Key.Time, args.Key.KeyPressedName, FSLogger.GetEnumName(args.Key.State));
            FSNList list = source as FSNList;
            if (list == null)
            {
                FSLogger.ErrorC("key source view is null");
                return false;
            }
                    
            // Down marks the menu as the focus target and asks the menu for focus at once. If no
            // menu exists, the flag still affects the next AutoFocus request.
            if (args.Key.KeyPressedName == "Down")
            {
                needToFocusToMenu = true;
                menu?.TrySetFocus();
            }

            return false;
        }

        public override bool SetFocus(bool defaultFocus, Tile curr, bool withAni)
        {
            return base.SetFocus(defaultFocus, curr, withAni);
        }

        internal override bool TrySetFocus(SetFocusType focusType, int preFocusPositionX = -1)
        {
            FSLogger.InfoC("needToFocusToMenu[%s1]", needToFocusToMenu ? "T" : "F");

            // Focus has to land on the list first. Only when that succeeds is it passed on to the
            // menu, and if the base call fails the menu gets nothing.
            if (needToFocusToMenu && focusType == SetFocusType.AutoFocus)
            {
                if(base.TrySetFocus(focusType, preFocusPositionX))
                {
                    needToFocusToMenu = true;
                    menu?.TrySetFocus();
                    return true;
                }
                return false;
            }
            else
            {
                return base.TrySetFocus(focusType, preFocusPositionX);
            }            
        }


        internal override void ListFocusChange(int groupIndex, int itemIndex)
        {
            FSLogger.DebugC($"group : {groupIndex}, item : {itemIndex}");

            // A negative group or item index means no item is focused, so the menu is disposed
            // instead of rebuilt. For example, (0, 2) rebuilds the menu for the third item, while
            // (-1, -1) removes it.
            if (groupIndex >= 0 && itemIndex >= 0)
            {
                needToFocusToMenu = false;
                ShowFocusedItemMenu(false);
            }
            else
            {
                if (menu != null)
                {
                    menu.Dispose();
                    menu = null;
                }
            }

            base.ListFocusChange(groupIndex, itemIndex);
        }

        public override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            FSLogger.DebugC("");

            // Focus transitions are forwarded to the menu so that it can update its own focus
            // state.
            if (menu != null)
            {
                menu.OnFocusTransition(oldFocus, newFocus, animate);
            }
        }
    }
} // Tizen.TV.Service.ViewPlugin.Page
