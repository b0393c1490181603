/*
 * Sets up a launcher pop-up menu whose button list hangs below its parent, sized for portrait or
 * landscape mode. When the parent is an FSNList and a focused height is given, the constructor
 * checks whether the list would run past the window bottom. If so, it flips the list above the
 * parent and stores two raised offsets. The two UpdateMenuLocation methods then switch between
 * those offsets as focus is gained or lost, and do nothing when the list sits below.
 */
using System.Collections.Generic;

using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using ParentOriginView = Tizen.NUI.ParentOrigin;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Class definition of LauncherMenu
    /// </summary>
    internal class LauncherMenu : BaseMenu
    {
        #region Propertys
        protected override int ButtonItemHeight
        {
            get => CurrentState.PortraitMode ? 6 : 10;
        }

        protected override ushort TopPadding
        {
            get => 2;
        }

        protected override ushort LeftPadding
        {
            get => (ushort)(CurrentState.PortraitMode ? 2 : 3);
        }
        #endregion Propertys

        /// <summary>
        /// These negative unit Y offsets are used only when the list is flipped above the parent;
        /// both stay 0 otherwise.
        /// </summary>
        private int iFocusedLocation = 0;
        private int iUnFocusedLocation = 0;

        public LauncherMenu(List<MenuItemData> datas, object parent, float focusedHeight, bool movableMenu = true) : base(datas, parent, movableMenu)
        {
            // With no parent, CreateButtons and all of the placement below are skipped.
            if (parent == null)
                return;

            CurrentType = FocusType.FocusFrame;

            normalSize.Width = (CurrentState.PortraitMode ? 27 : 38);

            defaultFocusIndex = 0; // first index

            // Create button item
            CreateButtons();

            // A BottomCenter origin with a TopCenter pivot hangs the list's top edge from the
            // parent's bottom centre.
            buttonListOption.ParentOrigin = ParentOriginView.BottomCenter;
            buttonListOption.PivotPoint = ParentOriginView.TopCenter;
            buttonListOption.PositionUsesPivotPoint = true;

            if (buttonListOption.GetElement("UIPlate") is UIPlate uiPlate)
            {
                uiPlate.ThemeBackgroundPlaneColorChip = VPGUIConfig.MENU_COLORCHIP;
            }

            if (CurrentState.PortraitMode && buttonListOption.GetElement("ListV") is ListV listV)
            {
                listV.ScrollbarGap = 1;
            }

            buttonListOption.UpdateLayout();

            if (parent is FSNList fsnList && focusedHeight > 0)
            {
                int uiSizeX = DisplayMetrics.Instance.UnitToPixel(buttonListOption.UnitSizeWidth);
                int sideBarWidth = DisplayMetrics.Instance.UnitToPixel(VPGUIConfig.SIDEBAR_FOLDED_WIDTH);
                int windowWidth = DisplayMetrics.Instance.UnitToPixel(VPGUIConfig.WINDOW_WIDTH);

                int menuItemX = 0;
                int menuItemWidth = 0;
                fsnList.GetFocusedItemIndex(out int lineIndex, out int itemIndex);
                if (fsnList.GetLoadedItemView(lineIndex, itemIndex) is TileView menuItem)
                {
                    menuItemX = (int)menuItem.ScreenPosition?.X;
                    menuItemWidth = DisplayMetrics.Instance.UnitToPixel(menuItem.UnitSizeWidth);
                }

                int iParentY = 0;
                int iParentHeight = 0;
                if (parent is View parentItem)
                {
                    iParentY = (int)parentItem.ScreenPosition.Y;
                    iParentHeight = (int)parentItem.SizeHeight;
                }
                FSLogger.InfoC("iParent_height: %f1", f1: iParentHeight);

                // This is the pixel Y of the list's bottom if it were placed below: the parent's
                // centre plus half the focused height, a 1-unit gap, the list height and a 2-unit
                // margin. For example, parent Y 500 px, height 100 px, focusedHeight 20.5 and list
                // height 30 give 550 px plus the pixels of 10+1+30+2 = 43 units.
                int subMenuYPosition = iParentY + (iParentHeight / 2) + DisplayMetrics.Instance.UnitToPixel((int)(focusedHeight / 2) + 1 + buttonListOption.UnitSizeHeight + 2);
                if (subMenuYPosition > DisplayMetrics.Instance.UnitToPixel(VPGUIConfig.WINDOW_UNIT_HEIGHT))
                {
                    // When flipped above with focusedHeight 20 and list height 30, unfocused Y is
                    // -52 and focused Y is -56, so the focused list sits 4 units higher. The
                    // remote-key input check picks which one applies first.
                    iUnFocusedLocation = -1 * ((int)focusedHeight + buttonListOption.UnitSizeHeight + 2);
                    iFocusedLocation = -1 * ((int)focusedHeight + buttonListOption.UnitSizeHeight + 6);
                    buttonListOption.UnitPositionY = Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey() ? iFocusedLocation : iUnFocusedLocation;
                    bIsLocatedOnTop = true;
                }
                else
                {
                    buttonListOption.UnitPositionY = 2;
                    bIsLocatedOnTop = false;
                }
            }
            else if (parent is TileView)
                buttonListOption.UnitPositionY = 1;
        }
        public void UpdateMenuLocationOnFocuseGained()
        {
            // Only a list flipped above the parent moves; the below position of 2 units stays
            // fixed.
            if (bIsLocatedOnTop)
            {
                buttonListOption.UnitPositionY = iFocusedLocation;
            }
        }

        public void UpdateMenuLocationOnFocuseLost()
        {
            if (bIsLocatedOnTop)
            {
                buttonListOption.UnitPositionY = iUnFocusedLocation;
            }
        }
    }
}
