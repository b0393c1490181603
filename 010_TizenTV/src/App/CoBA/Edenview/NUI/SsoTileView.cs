/*
 * Builds a sidebar tile that shows a 6x6 image over a title and recolors the title as the pointer
 * touches it, hovers over it or leaves it. The constructor wires hover, touch and input-device
 * events to handlers that switch the title's TextColor between the CP_Home_Info_170 preset and
 * explicit color chips. SetFakeColorChip and SetRealColorChip extend the base class's color state.
 * InputDeviceChanged reads that state through isFakeColor when the device switches. BindData
 * records the bound tile's ID.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI {
    internal class SsoTileView : SideBarItemTileView {
        public string TileID {
            get; set;
        } = null;

        public SsoTileView(string type, string presetName = "SidebarItemCircleTileViewPreset") : base(presetName) {
            UnitSize = new UnitSize(GUIDef.SIDEBAR_EXTENDED_WIDTH, 10);
            image.UnitSize = new UnitSize(6, 6);
            image.UpdateLayout();
            // Touch, tap and hover are switched off on the image so the image itself does not
            // react to them.
            image.InputEnabler["Touch"] = false;
            image.InputEnabler["Tap"] = false;
            image.InputEnabler["Hover"] = false;
            title.PointSize = Constant.T24;
            title.UpdateStateProperty(StateUtility.Focused, "TextWeight", "QuavilorOneUI_700");
            title.UpdateStateProperty(StateUtility.Basic, "TextWeight", "QuavilorOneUI_600");
            title.UnitSize = new UnitSize(25, 5);
            title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Info_170";
            
            HoverEvent += OnHoverEvent;

            // Registers with the singleton input-device manager so the title color is recomputed
            // whenever the input device changes.
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChanged;
            TouchEvent += OnTouchEvent;
        }

        /// <summary>
        /// Only primary-button touches matter. A press forces the real color state plus an explicit
        /// CC_Basic2100 chip, a release clears the chip back to the preset, and other states change
        /// nothing. The method returns true in every case, so the touch is reported as consumed.
        /// </summary>
        protected override bool OnTouchEvent(object source, TouchEventArgs e) {
            if (e.Touch.GetMouseButton(0) == MouseButton.Primary) {
                if (e.Touch.GetState(0) == PointStateType.Down) {
                    base.SetRealColorChip();
                    title.ThemeColor["TextColor"].ColorChip = "CC_Basic2100";
                }
                else if (e.Touch.GetState(0) == PointStateType.Up) {
                    title.ThemeColor["TextColor"].ColorChip = null;
                    title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Info_170";
                }
            }
            return true;
        }

        /// <summary>
        /// Restores the title to the preset when the base class is in its real color state, and to
        /// the CC_Basic170 chip when isFakeColor is set.
        /// </summary>
        protected override void InputDeviceChanged() {
            if (!isFakeColor) {
                title.ThemeColor["TextColor"].ColorChip = null;
                title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Info_170";
            }
            else {
                title.ThemeColor["TextColor"].ColorChip = "CC_Basic170";
            }
        }

        /// <summary>
        /// While maintenance mode is on or the page shows its loading state, hover only switches
        /// the tile to its fake color and skips the per-state handling below.
        /// </summary>
        protected override bool OnHoverEvent(object source, HoverEventArgs e) {
            if (GUIDef.MAINTENANCE_MODE || Tizen.TV.Service.ViewPlugin.Page.CurrentState.ShowLoading) {
                base.SetFakeColorChip();
                return false;
            }

            PointStateType stateType = e.Hover.GetState(0);
            FSLogger.InfoC("stateType : %s1", stateType.ToString());
            // Down and Motion share one branch, Leave keeps an explicit CC_Basic170 chip, and
            // Interrupted resets to the preset. Any other state leaves the colors untouched.
            switch (stateType) {
                case PointStateType.Down:
                case PointStateType.Motion:
                    base.SetRealColorChip();
                    title.ThemeColor["TextColor"].ColorChip = "CC_Basic2100";
                    break;

                case PointStateType.Leave:
                    title.ThemeColor["TextColor"].ColorChip = "CC_Basic170";
                    break;

                case PointStateType.Interrupted:
                    title.ThemeColor["TextColor"].ColorChip = null;
                    title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Info_170";
                    break;
            }
            return false;
        }

        public override void SetFakeColorChip() {
            base.SetFakeColorChip();

            if (title != null) {
                title.ThemeColor["TextColor"].ColorChip = "CC_Basic170";
            }
        }

        public override void SetRealColorChip() {
            base.SetRealColorChip();

            if (title != null) {
                title.ThemeColor["TextColor"].ColorChip = null;
                title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Info_170";
            }
        }

        /// <summary>
        /// Does nothing, so page changes leave this tile's colors as the input handlers set them.
        /// </summary>
        public override void PageChanged(string selectedIcon = null, string systemColorPreset = null) {
            
            
        }

        public override void OnFocused(TileViewModel tile, string tts = null) {
            FSLogger.DebugC(Name);
            base.OnFocused(tile, tts);
        }

        /// <summary>
        /// Passes false for selected to the base, whatever the caller gave.
        /// </summary>
        public override void OnUnfocused(TileViewModel tile, bool selected = false) {
            FSLogger.DebugC(Name);
            base.OnUnfocused(tile, false);
        }

        public override void BindData(TileViewModel data) {
            base.BindData(data);
            TileID = data?.Tile?.ID;
        }
    }
}
