/*
 * Hosts a view plugin inside a square, non-focusable tile sized to the folded sidebar width.
 * BindData creates the plugin through the ViewPluginManager singleton once the element type passes
 * verification. It then updates the plugin on every bind and stores it on the view model.
 * DisposeItem destroys the plugin before the base disposal.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;

using Tizen.NUI.BaseComponents;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Edenview.NUI {
    internal class VendorLogoTileView : TileView {
        private Layout rootLayout = null;

        protected ViewPluginBase rootViewPlugin = null;
        protected ViewPluginManager vpManager = null;

        public VendorLogoTileView(string presetName = "VendorLogoTileViewPreset") : base(presetName) {
            UnitSize = new UnitSize(GUIDef.SIDEBAR_FOLDED_WIDTH, GUIDef.SIDEBAR_FOLDED_WIDTH);
            // Gives a 1x1 tile whose view height equals the folded width; that height is also
            // passed to the plugin when it is created.
            Attribute = new TileViewAttribute(1, 1, GUIDef.SIDEBAR_FOLDED_WIDTH);
            
            vpManager = Singleton<ViewPluginManager>.GetInstance();
            Focusable = false;

            rootLayout = GetElement("RootLayout") as Layout;
        }

        public override void DisposeItem() {
            DestoryRootViewPlugin();
            base.DisposeItem();
        }

        public override void BindData(TileViewModel data) {
            FSLogger.DebugC("%s1 %s2", data.Tile.ClassID, data.CurrentElement?.Type);

            base.BindData(data);
            // The plugin is created at most once per tile and reused by later binds. If
            // verification fails, nothing is created and the next bind tries again.
            if (rootViewPlugin == null)
            {
                if (Singleton<ViewPluginManager>.GetInstance().Verification(data.CurrentElement?.Type))
                {
                    FSLogger.DebugC("success ");
                    rootViewPlugin = vpManager.Create(null,
                                                    data.Tile.ViewPluginEntity,
                                                    rootLayout,
                                                    Attribute.ViewHeight,
                                                    Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode);
                }
            }

            if (rootViewPlugin == null) {
                // A missing plugin is logged as an exception rather than thrown, and ViewPlugObj
                // is left unchanged.
                FSLogger.Exception(new global::System.Exception("rootViewPlugin==null"));
            } else {
                vpManager.Update(rootViewPlugin,
                                rootViewPlugin,
                                data.Tile.ViewPluginEntity,
                                Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode);

                data.ViewPlugObj = rootViewPlugin;
            }
        }

        private void DestoryRootViewPlugin() {
            if (rootViewPlugin != null) {
                vpManager.Destroy(rootViewPlugin);
                // Clearing the field lets a later BindData create a fresh plugin.
                rootViewPlugin = null;
            }
        }
    }
}
