/*
 * Sets up a system pop-up menu whose button list opens above its parent, with a width clamped to a
 * minimum that depends on whether the menu is movable. Over an FSNList the list is lifted by half
 * the focused height. Over a TileView it is raised 3 units, and for a first or last tile it is
 * shifted sideways in opposite directions, mirrored for right-to-left layout. NeedUpdateMenu
 * reports whether the menu must be rebuilt; when it can be kept, it reapplies the same placement
 * before deferring to the base check.
 */
using System.Collections.Generic;

using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using ParentOriginView = Tizen.NUI.ParentOrigin;
using SystemProperty = Tizen.TV.FLUX.SystemProperty;
using UIDirection = Tizen.TV.FLUX.UIDirection;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Class definition of SystemMenu
    /// </summary>
    internal class SystemMenu : BaseMenu
    {
        readonly int minWidthSize_NonMovable = 38;
        readonly int minWidthSize_Movable = 30;
        int minWidthSize = 0;

        public SystemMenu(List<MenuItemData> datas, object parent, int width, float focusedHeight, bool isFirstTile = false, bool isLastTile = false, bool isDeviceTile = false, bool movableMenu = false)
            : base(datas, parent, movableMenu)
        {
            if (parent == null)
                return;

            CurrentType = FocusType.UIPlate;
            minWidthSize = movableMenu ? minWidthSize_Movable : minWidthSize_NonMovable;
            // Widths below the minimum are raised to it: width 25 on a movable menu becomes 30,
            // while 40 stays 40.
            normalSize.Width = width > minWidthSize ? width : minWidthSize;
            defaultFocusIndex = 0; // first index

            this.isFirstTile = isFirstTile;
            this.isLastTile = isLastTile;
            this.isDeviceTile = isDeviceTile;
            // A device tile caps the height at maxHeightSize and replaces the clamped width with
            // deviceWidthSize.
            if(isDeviceTile)
            {
                menuItemList = new List<MenuItemView>();
                normalSize.Height = normalSize.Height > maxHeightSize ? maxHeightSize : normalSize.Height;
                normalSize.Width = deviceWidthSize;
            }

            // Create button item
            CreateButtons();

            // A TopCenter origin with a BottomCenter pivot places the list's bottom edge on the
            // parent's top centre.
            buttonListOption.ParentOrigin = ParentOriginView.TopCenter;
            buttonListOption.PivotPoint = ParentOriginView.BottomCenter;
            buttonListOption.PositionUsesPivotPoint = true;

            if (buttonListOption.GetElement("UIPlate") is UIPlate uiPlate)
            {
                uiPlate.ThemeBackgroundPlaneColorChip = VPGUIConfig.MENU_COLORCHIP_DEFAULT;
            }

            buttonListOption.UpdateLayout();

            // Over an FSNList, focusedHeight 21 gives (int)10.5 = 10, so the list is placed at Y =
            // -13.
            if (parent is FSNList fsnList && focusedHeight > 0)
                buttonListOption.UnitPositionY = -((int)(focusedHeight / 2) + 3);
            else if (parent is TileView tileView)
            {
                buttonListOption.UnitPositionY = -3;

                // This uses integer halves: list width 38 and tile width 20 give 19 - (10 + 4) = 5
                // units of shift.
                int xMovePosition = ((buttonListOption.UnitSizeWidth + 1) / 2) - (((tileView.UnitSizeWidth + 1) / 2) + 4);
                // Only the first and last tiles are shifted. The sign flips between them and flips
                // again under RTL, and middle tiles stay centred.
                if (isFirstTile)
                {
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        buttonListOption.UnitPositionX = -xMovePosition;
                    }
                    else
                    {
                        buttonListOption.UnitPositionX = xMovePosition;
                    }
                }
                else if (isLastTile)
                {
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        buttonListOption.UnitPositionX = xMovePosition;
                    }
                    else
                    {
                        buttonListOption.UnitPositionX = -xMovePosition;
                    }
                }
            }
        }

        public bool NeedUpdateMenu(List<MenuItemData> datas, object parent, int width, float focusedHeight)
        {
            FSLogger.InfoC("");
            // A true result means a rebuild is needed. That happens with no parent, a different
            // parent or no data, or, for non-device tiles, a width that clamps to something other
            // than the current width.
            if (parent == null || this.parent != parent || datas == null)
            {
                return true;
            }
            else if(!(isDeviceTile) && normalSize.Width != (width > minWidthSize ? width : minWidthSize))
            {
                FSLogger.InfoC("not device tile");
                return true;
            }

            // The menu is kept, so it is repositioned with the constructor's rules for the new
            // focused height and tile.
            if (parent is FSNList fsnList && focusedHeight > 0)
            {
                buttonListOption.UnitPositionY = -((int)(focusedHeight / 2) + 3);
            }
            else if (parent is TileView tileView)
            {
                buttonListOption.UnitPositionY = -3;

                int xMovePosition = ((buttonListOption.UnitSizeWidth + 1) / 2) - (((tileView.UnitSizeWidth + 1) / 2) + 4);
                if (isFirstTile)
                {
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        buttonListOption.UnitPositionX = -xMovePosition;
                    }
                    else
                    {
                        buttonListOption.UnitPositionX = xMovePosition;
                    }
                }
                else if (isLastTile)
                {
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        buttonListOption.UnitPositionX = xMovePosition;
                    }
                    else
                    {
                        buttonListOption.UnitPositionX = -xMovePosition;
                    }
                }
            }

            // The final answer comes from the base overload, which receives only the item data.
            return NeedUpdateMenu(datas);
        }
    }
}
