/*
 * Runs the app list in edit mode with a LauncherMenu opened on tiles. A long press always raises a
 * menu request event. In select mode, when positions are not fixed, the long press also shows the
 * menu, enters menu mode and requests a move of the pressed tile. ShowMenu builds the menu and
 * routes its direction keys back into list navigation. Any other returned key ends menu, move and
 * select modes together.
 */
using System;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class AppEditNListLayerView : EditModeNListLayerView
    {
        public static readonly string TYPE = "applist";

        public AppEditNListLayerView(MultiLayerViewModel vm) : base(vm)
        {
            tag = "applist_" + Serial;
        }

        public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC("Alloc");
            return new AppEditNListLayerView(vm);
        }

        public override void CreateViews(object parent)
        {
            base.CreateViews(parent);
            // Set after base.CreateViews, because baseList is created there.
            baseList.EditModeFocusedItemUnitGap = 12;
        }


        public override void OnDestroy()
        {
            base.OnDestroy();
        }
        /// <summary>
        /// Reports the select-mode flag kept by the base edit-mode class.
        /// </summary>
        public bool IsSelectedMode()
        {
            return bSelectModeActivated;
        }

        protected override bool LongPressAction(int groupIndex, int itemIndex)
        {
            FSLogger.InfoC("LongPressAction");
            TileViewModel tileViewModel = vm.GetTileViewModel(groupIndex, itemIndex);
            // The request is sent before any mode check, so it goes out even when the long press
            // is not handled. tileViewModel may be null, which sends a null tile.
            ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.RequestMenu, new ScrollViewEventArgs(GetRootTile(), tileViewModel?.Tile, null, null));

            // Returning true claims the long press only in select mode with movable positions. In
            // every other case false lets the caller handle it.
            if (!FixedPosition() && bSelectModeActivated)
            {
                if (ShowFocusedItemMenu(true))
                {
                    // Menu mode starts only when a menu was actually shown for the focused item.
                    StartMenuMode();
                }

                Tile tile = vm.GetTileViewModel(groupIndex, itemIndex)?.Tile;
                RequestMove(tile, false);

                return true;
            }

            return false;
        }

        protected override FocusType GetMenuFocusType()
        {
            return FocusType.LauncherMenu;
        }

        protected override FocusType GetPageFocusType()
        {
            return FocusType.Page;
        }

        protected override bool ShowMenu(int groupIndex, int itemIndex, bool isMovableMenu, bool withAni = true)
        {
            FSLogger.InfoC("Enter %d1, %d2", groupIndex, itemIndex);
            base.ShowMenu(groupIndex, itemIndex, isMovableMenu, withAni);

            Tile tile = bridge.GetDataItem(groupIndex, itemIndex)?.Tile;

            // Returning here when the tile has no menu data leaves any existing menu in place.
            if (HasMenu(tile, out global::System.Collections.Generic.List<MenuItemData> menuData_lst, true) == false)
            {
                return false;
            }

            if (menu != null) { menu.Dispose(); menu = null; }

            TileView itemView = null;

            // From this point on, the old menu has already been disposed, so a null item view
            // leaves no menu at all.
            itemView = baseList.GetLoadedItemView(groupIndex, itemIndex) as TileView;
            if (itemView == null)
            {
                FSLogger.ErrorC("itemView is null by GetLoadedItemView");
                return false;
            }

            // Destroyed is paired with EnableOutsideTouchEvent below, so outside touches are
            // enabled while the menu is shown and disabled when it is destroyed.
            menu = new LauncherMenu(menuData_lst, baseList, StyleData.ContentHeight, true)
            {
                Destroyed = DisableOutsideTouchEvent,
                CurrentType = MenuFocusState.Type,
                OnItemClicked = () =>
                {
                    FinishMoveMode();
                },
                MenuReturned = (String type) =>
                {
                    FSLogger.InfoC("type: %s1", type);
                    switch (type)
                    {
                        case "Up":
                        case "Right":
                        case "Left":
                            // Outside menu mode, any of these three keys simply closes the menu.
                            if (bMenuModeActivated == false)
                            {
                                HideMenu();
                                break;
                            }
                            
                            if (type == "Right")
                            {
                                TrySetFocus(SetFocusType.AutoFocus);
                                // The second argument is true for Right in left-to-right layouts
                                // and for Left in right-to-left ones, so the same key is mirrored
                                // under RTL.
                                AppsKeyProcessing(type, SystemProperty.Instance.UIDirection != UIDirection.RTL);
                            }
                            else if (type == "Left")
                            {
                                TrySetFocus(SetFocusType.AutoFocus);
                                AppsKeyProcessing(type, SystemProperty.Instance.UIDirection == UIDirection.RTL);
                            }
                            else
                            {
                                // Up leaves the menu only when CheckNextItemMenu allows it. The
                                // item view captured when the menu opened is then deselected and
                                // focus returns to the list.
                                if (CheckNextItemMenu(type))
                                {
                                    if (itemView?.Selected ?? false)
                                    {
                                        itemView.Selected = false;
                                    }

                                    TrySetFocus(SetFocusType.AutoFocus);
                                }
                            }
                            break;
                        default:
                            // Any other key, such as Down or back, cancels menu mode, cancels move
                            // mode and finishes select mode, in that order.
                            CancelMenuMode(true, false, false);
                            CancelMoveMode();
                            FinishSelectMode(true, true);
                            break;
                    }
                }
            };
            menu.ShowMenu(withAni);
            EnableOutsideTouchEvent();
            return true;
        }
        internal override string GetLayerType()
        {
            return TYPE;
        }
    }
} // Tizen.TV.Service.ViewPlugin.Page
