/*
 * Builds a sidebar tile whose 5x5 image can shrink to 0.8 scale when unfocused and return to full
 * size when focused. Hover and color-state handlers recolor the title, and in maintenance mode
 * they also recolor the image overlay. The type string given to the constructor decides two
 * things: exactly "SystemTileView" turns the scale effect off, and a type starting with "Global"
 * lets maintenance mode cut hover short. UpdateNormalVisual and UpdateFocusedVisual share one
 * lazily created animation, which DisposeItem releases. BindData runs the optional SetPosition
 * callback and records the tile ID.
 */
using System;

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
    internal class SystemTileView : SideBarItemTileView {
        /// <summary>
        /// Scale of the image when the tile is not focused: x and y shrink to 80 percent and z
        /// stays 1.
        /// </summary>
        public static readonly Vector3 SCALE_NORMAL = new Vector3(0.8f, 0.8f, 1.0f);
        public static readonly Vector3 SCALE_FOCUSED = new Vector3(1.0f, 1.0f, 1.0f);
        /// <summary>
        /// Optional callback that BindData invokes after the base binding when it is set.
        /// </summary>
        public Action SetPosition = null;

        public string TileID {
            get; set;
        } = null;

        /// <summary>
        /// Created on first use by either visual update, reused afterwards and released in
        /// DisposeItem.
        /// </summary>
        private FluxAnimation scaleAni;
        private bool useScaleDown = false;
        private string strSystemTileType = null;

        public SystemTileView(string type, string presetName = "SideBarItemTileViewPreset") : base(presetName) {
            strSystemTileType = type;
            UnitSize = new UnitSize(GUIDef.SIDEBAR_EXTENDED_WIDTH, 9);
            image.UnitSize = new UnitSize(5, 5);
            // Any other type, for example one beginning with Global, starts the image at
            // SCALE_NORMAL so the first unfocused state needs no animation.
            if (type.Equals("SystemTileView")) {
                useScaleDown = false;
            } else {
                useScaleDown = true;
                image.Scale = SCALE_NORMAL;
            }

            title.PointSize = Constant.T24;
            title.UnitSize = new UnitSize(25, 5);
            title.UpdateStateProperty(StateUtility.Focused, "TextWeight", "QuavilorOneUI_700");
            title.UpdateStateProperty(StateUtility.Basic, "TextWeight", "QuavilorOneUI_600");
            title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Info_170";

            HoverEvent += OnHoverEvent;
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChanged;
        }

        protected override void InputDeviceChanged() {
            if (!isFakeColor) {
                title.ThemeColor["TextColor"].ColorChip = null;
                title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Info_170";
            }
            else {
                title.ThemeColor["TextColor"].ColorChip = "CC_Basic170";
            }
        }

        protected override bool OnHoverEvent(object source, HoverEventArgs e) {
            // Hover goes straight to the fake color state when the page is loading, or when
            // maintenance mode is on and the type starts with Global. For example, a type of
            // "SystemTileView" in maintenance mode still reaches the state switch below.
            if ((GUIDef.MAINTENANCE_MODE && !string.IsNullOrEmpty(strSystemTileType) && strSystemTileType.StartsWith("Global"))
                    || Tizen.TV.Service.ViewPlugin.Page.CurrentState.ShowLoading) {
                base.SetFakeColorChip();
                return false;
            }

            PointStateType stateType = e.Hover.GetState(0);
            FSLogger.InfoC("stateType : %s1", stateType.ToString());

            // In maintenance mode the image overlay follows the title: it takes the explicit chip
            // on Down or Motion and goes back to the CP_Home_Info_170 preset on Leave and
            // Interrupted.
            switch (stateType) {
                case PointStateType.Down:
                case PointStateType.Motion:
                    base.SetRealColorChip();
                    title.ThemeColor["TextColor"].ColorChip = "CC_Basic2100";

                    if (GUIDef.MAINTENANCE_MODE) {
                        image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic2100";
                    }
                    break;

                case PointStateType.Leave:
                    title.ThemeColor["TextColor"].ColorChip = "CC_Basic170";
                    if (GUIDef.MAINTENANCE_MODE) {
                        image.ThemeColor["OverlayColor"].ColorChip = null;
                        image.ThemeColor["OverlayColor"].ColorPreset = "CP_Home_Info_170";
                    }
                    break;

                case PointStateType.Interrupted:
                    title.ThemeColor["TextColor"].ColorChip = null;
                    title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Info_170";
                    
                    if (GUIDef.MAINTENANCE_MODE) {
                        image.ThemeColor["OverlayColor"].ColorChip = null;
                        image.ThemeColor["OverlayColor"].ColorPreset = "CP_Home_Info_170";
                    }
                    break;
            }
            return false;
        }
        
        public override void SetFakeColorChip() {
            base.SetFakeColorChip();

            if (title != null) {
                title.ThemeColor["TextColor"].ColorChip = "CC_Basic170";
            }

            // The overlay is recolored here only when VPGUIConfig.MAINTENANCE_MODE is set.
            // Otherwise the image keeps whatever PageChanged last applied.
            if (VPGUIConfig.MAINTENANCE_MODE) {
                if (image != null) {
                    image.ThemeColor["OverlayColor"].ColorChip = "CC_Basic170";
                }
            }
        }
        
        public override void SetRealColorChip() {
            base.SetRealColorChip();

            if (title != null) {
                title.ThemeColor["TextColor"].ColorChip = null;
                title.ThemeColor["TextColor"].ColorPreset = "CP_Home_Info_170";
            }

            if (VPGUIConfig.MAINTENANCE_MODE) {
                if (image != null) {
                    image.ThemeColor["OverlayColor"].ColorChip = null;
                    image.ThemeColor["OverlayColor"].ColorPreset = "CP_Home_Info_170";
                }
            }
        }

        public override void PageChanged(string selectedIcon = null, string systemColorPreset = null) {
            // Applies the page's system color preset to the image overlay only when one is given.
            // A null or empty preset leaves the overlay unchanged, and selectedIcon is not used.
            if (image != null && !string.IsNullOrEmpty(systemColorPreset)) {
                image.ThemeColor["OverlayColor"].ColorChip = null;
                image.ThemeColor["OverlayColor"].ColorPreset = systemColorPreset;
            }
        }

        public override void UpdateNormalVisual(bool withAni) {
            if (useScaleDown) {
                if (scaleAni == null) {
                    scaleAni = new FluxAnimation() { DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_FLUX_BASIC };
                }
                // Stopping and clearing before AnimateTo drops any running focus animation on the
                // shared object, so the image heads only to SCALE_NORMAL. Without animation the
                // scale is set at once.
                if (withAni) {
                    scaleAni.Stop();
                    scaleAni.Clear();
                    scaleAni.AnimateTo(image, "Scale", SCALE_NORMAL);
                    scaleAni.Play();
                }
                else {
                    image.Scale = SCALE_NORMAL;
                }
            }
            base.UpdateNormalVisual(withAni);
        }

        /// <summary>
        /// Mirrors UpdateNormalVisual but targets SCALE_FOCUSED. Because both methods use scaleAni,
        /// a quick focus change interrupts the shrink instead of running both animations.
        /// </summary>
        public override void UpdateFocusedVisual(bool withAni) {
            if (useScaleDown) {
                if (scaleAni == null) {
                    scaleAni = new FluxAnimation() { DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_FLUX_BASIC };
                }
                if (withAni) {
                    scaleAni.Stop();
                    scaleAni.Clear();
                    scaleAni.AnimateTo(image, "Scale", SCALE_FOCUSED);
                    scaleAni.Play();
                }
                else {
                    image.Scale = SCALE_FOCUSED;
                }
            }

            base.UpdateFocusedVisual(withAni);
        }

        public override void OnFocused(TileViewModel tile, string tts = null) {
            FSLogger.DebugC(Name);
            base.OnFocused(tile, tts);
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false) {
            FSLogger.DebugC(Name);
            // Passes false for selected to the base regardless of the argument.
            base.OnUnfocused(tile, false);
        }

        public override void BindData(TileViewModel data) {
            base.BindData(data);
            // SetPosition runs after the base binding and before TileID is updated.
            SetPosition?.Invoke();
            TileID = data?.Tile?.ID;
        }

        public override void DisposeItem() {
            FSLogger.DebugC("DisposeItem");
            // Releases the scale animation before the base class disposes the rest of the item.
            EraseUtil.DisposeAndEraseAni(ref scaleAni);
            base.DisposeItem();
        }
    }
}
