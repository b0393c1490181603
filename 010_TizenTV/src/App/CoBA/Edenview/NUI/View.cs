/*
 * Each preset builds one fixed-size linear layout, stores it in the inherited elements table under
 * the key "1", and maps "RootLayout" to that key so the root can be found by role. The first
 * preset sizes its tile in fixed units, with top padding that depends on portrait mode; the second
 * makes a square tile the size of the folded sidebar.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CNMedia;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.System;
using Tizen.NUI.Components;
using Tizen.TV.Service.ViewPlugin;
using Tizen.NUI.BaseComponents;

using APP = Tizen.TV.Application;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    class TizenLogoTileViewPreset : PresetBase
    {
        public TizenLogoTileViewPreset()
        {
            ElementName["RootLayout"] = "1";

            Layout layout = CreateLayout("1", LayoutTypes.Linear);
            layout.UnitSize = new UnitSize(44, 19);
            layout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            layout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            layout.LayoutParam.Padding.Left = 4;
            // Top padding is 24 in portrait mode and 3 otherwise, read once when the preset is
            // constructed.
            layout.LayoutParam.Padding.Top = CurrentState.PortraitMode ? 24 : 3;
            layout.LayoutParam.Align = Aligns.RightCenter;
        }

        private Layout CreateLayout(string name, LayoutTypes type)
        {
            Layout layout = new Layout(type)
            {
                Name = name,
            };
            // A second call with the same name replaces the earlier entry.
            elements[name] = layout;
            return layout;
        }
    }

    class VendorLogoTileViewPreset : PresetBase
    {
        public VendorLogoTileViewPreset()
        {
            ElementName["RootLayout"] = "1";

            Layout layout = CreateLayout("1", LayoutTypes.Linear);
            layout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            layout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            // Width and height are the same constant, so the tile is square.
            layout.UnitSize = new UnitSize(GUIDef.SIDEBAR_FOLDED_WIDTH, GUIDef.SIDEBAR_FOLDED_WIDTH);
        }

        private Layout CreateLayout(string name, LayoutTypes type)
        {
            Layout layout = new Layout(type)
            {
                Name = name,
            };
            elements[name] = layout;
            return layout;
        }
    }

}
