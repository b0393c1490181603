/*
 * Drives the colors of one sidebar category tile. Touch, hover, focus, input-device and
 * page-change callbacks all write the title's text chip and the icon's overlay chip. They use
 * CC_Basic2100 while the tile is pressed, hovered or remote-focused, and CC_Basic1100 or the
 * CP_Home_Basic_1100 preset otherwise, so the last callback to run decides the color. Most overlay
 * writes apply only while the focused icon is shown with overlay on, so PageChanged's icon choice
 * gates them. The constructor hooks the input-device singleton, and DisposeItem must run to unhook
 * it.
 */
using System;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.Tv.App.CoBA.Edenview.ResourceGUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class CategoryTileView : SideBarItemTileView
    {
        /// <summary>
        /// True from hover Down or Motion until Leave or Interrupted; SetRealColorChip checks it so
        /// that a refresh does not pull the overlay back to CC_Basic1100 under the pointer.
        /// </summary>
        private bool bHovered = false;
        /// <summary>
        /// The FSInputDeviceManager singleton holds the handler added here, so it keeps firing for
        /// this tile until DisposeItem removes it.
        /// </summary>
        public CategoryTileView(string presetName = "SideBarItemTileViewPreset") : base(presetName)
        {
            title.PointSize = Constant.T28;
            title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Basic_1100";
            HoverEvent += OnHoverEvent;
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChanged;
            TouchEvent += OnTouchEvent;
        }
        /// <summary>
        /// Only primary-button touches count. Down applies the base real colors and then the
        /// highlight chip, and Up restores CC_Basic1100. Other states change nothing, but true is
        /// returned in every case.
        /// </summary>
        protected override bool OnTouchEvent(object source, View.TouchEventArgs e)
        {
            if (e.Touch.GetMouseButton(0) == MouseButton.Primary)
            {
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    base.SetRealColorChip();
                    // The same guard appears in every path: the overlay is left alone while
                    // PageChanged's selected icon is shown or overlay is off.
                    if (image != null && ImageResourceUrl == focusedIconURL && isIconOverlay)
                    {
                        image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic2100";
                    }
                    title.ThemeColor["TextColor"].ColorChip = "CC_Basic2100";
                }
                else if (e.Touch.GetState(0) == PointStateType.Up)
                {
                    if (image != null && ImageResourceUrl == focusedIconURL && isIconOverlay)
                    {
                        image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic1100";
                    }
                    title.ThemeColor["TextColor"].ColorChip = "CC_Basic1100";
                }
            }
            return true;
        }
        public override void DisposeItem()
        {
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChanged;
            base.DisposeItem();
        }

        /// <summary>
        /// With the remote, the overlay follows Focused, and the title returns to its preset, or to
        /// CC_Basic1100 while fake colors are on. With a pointer, only a focused tile's overlay
        /// drops to CC_Basic1100, and the title is left as is.
        /// </summary>
        protected override void InputDeviceChanged()
        {
            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                FSLogger.InfoC("keyboard");
                if (Focused)
                {
                    FSLogger.InfoC("Focused");
                    if (image != null && ImageResourceUrl == focusedIconURL && isIconOverlay)
                    {
                        image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic2100";
                    }
                }
                else
                {
                    FSLogger.InfoC("UNFocused");
                    if (image != null && ImageResourceUrl == focusedIconURL && isIconOverlay)
                    {
                        image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic1100";
                    }
                }
                if (!isFakeColor)
                {
                    title.ThemeColor["TextColor"].ColorChip = null;
                    title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Basic_1100";
                }
                else
                {
                    title.ThemeColor["TextColor"].ColorChip = "CC_Basic1100";
                }
            }
            else
            {
                FSLogger.InfoC("Mouse");
                if (Focused)
                    if (image != null && ImageResourceUrl == focusedIconURL && isIconOverlay)
                    {
                        image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic1100";
                    }
            }
        }

        /// <summary>
        /// While maintenance mode or loading is active, hover only forces fake colors and bHovered
        /// stays unchanged. Only the first point's state is read, and returning false leaves the
        /// event unconsumed.
        /// </summary>
        protected override bool OnHoverEvent(object source, View.HoverEventArgs e)
        {
            if (GUIDef.MAINTENANCE_MODE || Tizen.TV.Service.ViewPlugin.Page.CurrentState.ShowLoading)
            {
                base.SetFakeColorChip();
                return false;
            }

            var stateType = e.Hover.GetState(0);
            FSLogger.InfoC("stateType : %s1", stateType.ToString());
            switch (stateType)
            {
                case PointStateType.Down:
                case PointStateType.Motion:
                    {
                        base.SetRealColorChip();
                        if (image != null && ImageResourceUrl == focusedIconURL && isIconOverlay)
                        {
                            image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic2100";
                        }
                        title.ThemeColor["TextColor"].ColorChip = "CC_Basic2100";
                        bHovered = true;
                        break;
                    }
                case PointStateType.Leave:
                    {
                        if (image != null && ImageResourceUrl == focusedIconURL && isIconOverlay)
                        {
                            image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic1100";
                        }
                        title.ThemeColor["TextColor"].ColorChip = "CC_Basic1100";
                        bHovered = false;
                        break;
                    }
                // Unlike Leave, the overlay reset here depends only on bHovered, and the title
                // goes back to its preset instead of a chip.
                case PointStateType.Interrupted:
                    {
                        if (bHovered)
                        {
                            image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic1100";
                        }
                        title.ThemeColor["TextColor"].ColorChip = null;
                        title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Basic_1100";
                        bHovered = false;
                        break;
                    }
            }
            return false;
        }
        /// <summary>
        /// When this tile's ID matches the selected page tile and selectedIcon is non-empty,
        /// selectedIconURL is shown with overlay CC_Basic1100. For example, tileID "home", selected
        /// ID "home" and selectedIcon "x" give selectedIconURL, while a null selectedIcon gives
        /// focusedIconURL. A null image skips the URL change too.
        /// </summary>
        public override void PageChanged(string selectedIcon = null, string systemColorPreset = null)
        {
            if (image == null)
                return;

            if (!string.IsNullOrEmpty(tileID) && tileID.Equals(CurrentStateManager.SelectedPageTile?.ID) && !string.IsNullOrEmpty(selectedIcon))
            {
                ImageResourceUrl = selectedIconURL;
                image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic1100";
            }
            else
            {
                ImageResourceUrl = focusedIconURL;
            }
        }

        /// <summary>
        /// After the base call, puts the overlay and the title on CC_Basic1100 without the
        /// focused-icon and overlay checks that other paths use.
        /// </summary>
        public override void SetFakeColorChip()
        {
            base.SetFakeColorChip();
            if (image != null)
            {
                image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic1100";
            }
            if (title != null)
            {
                title.ThemeColor["TextColor"].ColorChip = "CC_Basic1100";
            }
        }

        /// <summary>
        /// The overlay becomes CC_Basic2100 only for a remote-focused tile that shows the focused
        /// icon with overlay on. Otherwise it becomes CC_Basic1100, unless a hover is active, in
        /// which case the hover color stays. The title always returns to its preset.
        /// </summary>
        public override void SetRealColorChip()
        {
            base.SetRealColorChip();
            if (image != null)
            {
                if (ImageResourceUrl == focusedIconURL && isIconOverlay && Focused && Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
                {
                    image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic2100";
                }
                else
                {
                    if (!bHovered)
                    {
                        image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic1100";
                    }
                }
            }
            if (title != null)
            {
                title.ThemeColor["TextColor"].ColorChip = null;
                title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Basic_1100";
            }
        }

        /// <summary>
        /// Highlights the overlay on remote focus unless fake colors are on; the title is not
        /// touched here.
        /// </summary>
        public override void OnFocused(TileViewModel tile, string tts = null)
        {
            FSLogger.DebugC(Name);
            base.OnFocused(tile, tts);
            if (!isFakeColor)
            {
                if (ImageResourceUrl == focusedIconURL && isIconOverlay && Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
                {
                    image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic2100";
                }
            }
        }

        /// <summary>
        /// The selected argument is ignored and false is passed to the base. The overlay drops to
        /// CC_Basic1100 while the focused icon is shown.
        /// </summary>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            FSLogger.DebugC ( Name );
            base.OnUnfocused ( tile, false );
            if ( ImageResourceUrl == focusedIconURL && isIconOverlay )
            {
                image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic1100";
            }
        }

        /// <summary>
        /// Every category tile spans GUIDef.SIDEBAR_EXTENDED_WIDTH by 12 units, set before the base
        /// binding runs.
        /// </summary>
        public override void BindData(TileViewModel data)
        {
            UnitSize = new UnitSize(GUIDef.SIDEBAR_EXTENDED_WIDTH, 12);
            base.BindData(data);
        }
    }
}
