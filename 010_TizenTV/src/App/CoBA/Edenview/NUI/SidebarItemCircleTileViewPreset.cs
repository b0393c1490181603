/*
 * Builds the sidebar tile's image as a 6×6-unit ImageTileBasic with its background shadows off,
 * and registers it as "image". SideBarItemTileView looks it up under that name and writes icon
 * URLs to its background plate.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class SidebarItemCircleTileViewPreset : SideBarItemTileViewPreset
    {
        protected override void CreateImage()
        {
            ImageTileBasic image = new ImageTileBasic("C_ImageTileBasic_03");
            image.Name = ("ImageTileBasic03");
            image.Focusable = false;
            image.UnitSize = new UnitSize(6, 6);

            UIPlate plate = image.GetElement("Background") as UIPlate;
            if (plate != null)
            {
                plate.Shadow2Enable = false;
                plate.Shadow1Enable = false;
            }

            image.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
            image.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;

            AddToElementTree("1-1-1-1", image, "image");
        }
    }
}
