/*
 * Builds a non-focusable 44x19 tile that holds two initially transparent image boxes in its
 * RootLayout and fades the second one in or out on demand. BindData sets that image from the bound
 * element's unfocused icon and creates the opacity animation that ShowLogo and HideLogo reuse, so
 * those two expect BindData to have run first. UpdateTopPadding shifts the layout down in portrait
 * mode.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Edenview.NUI {
    internal class TizenLogoTileView : TileView {
        private Layout rootLayout = null;
        private ImageBox licenseIcon = null;
        private ImageBox tizenIcon = null;
        private FluxAnimation opacityAni = null;

        public TizenLogoTileView(string presetName = "TizenLogoTileViewPreset") : base(presetName) {
            UnitSize = new UnitSize(44, 19);
            Attribute = new TileViewAttribute(1, 1, 0);
            Focusable = false;

            rootLayout = GetElement("RootLayout") as Layout;

            licenseIcon = new ImageBox() {
                UnitSize = new UnitSize(15, 5),
                Focusable = false,
                Opacity = 0,
            };

            tizenIcon = new ImageBox() {
                UnitSize = new UnitSize(23, 5),
                Focusable = false,
                Opacity = 0,
            };
            
            rootLayout.Add(licenseIcon);
            rootLayout.Add(tizenIcon);
        }

        public override void DisposeItem() {
            EraseUtil.DisposeAndEraseAni(ref opacityAni);
            base.DisposeItem();
        }

        public override void BindData(TileViewModel data) {
            FSLogger.DebugC("%s1 %s2", data.Tile.ClassID, data.CurrentElement?.Type);
            base.BindData(data);

            if(tizenIcon != null) {
                tizenIcon.ResourceUrl = data.CurrentElement?.UnfocusedIcon; 
            }

            UpdateLayout();
            opacityAni = new FluxAnimation();
        }

        public void ShowLogo() {
            if (tizenIcon == null) {
                return;
            }

            // Stopping and clearing first drops any pending hide before the fade to full opacity
            // starts.
            opacityAni.Stop();
            opacityAni.Clear();

            opacityAni.AnimateTo(tizenIcon, "Opacity", 1f, 150, 300);
            opacityAni.Play();
        }

        public void HideLogo() {
            if (tizenIcon == null) {
                return;
            }

            opacityAni.Stop();
            opacityAni.Clear();

            // Fades to 0 with its own timing arguments after clearing any fade-in still running.
            opacityAni.AnimateTo(tizenIcon, "Opacity", 0f, 0, 100);
            opacityAni.Play();
        }

        public void UpdateTopPadding() {
            // Portrait mode gives a top padding of 24 and landscape gives 3. The layout is
            // recomputed right away so the change shows.
            rootLayout.LayoutParam.Padding.Top = Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode ? 24 : 3;
            rootLayout.UpdateLayout();
        }
    }
}
