using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// The sidebar tile's look: a row ("RootLayout") of the icon area, whose image (element "image" at "1-1-1-1",
    /// made by <see cref="CreateImage"/>) sits in a box of the folded sidebar's width, and the title area
    /// ("titleLayout") with its title text ("title").
    /// </summary>
    internal class SideBarItemTileViewPreset : PresetBase
    {
        public SideBarItemTileViewPreset()
        {
            Layout root = new Layout(LayoutTypes.Linear) { Name = "RootLayout" };
            root.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            root.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            AddToElementTree("1", root, "RootLayout");

            Layout iconArea = new Layout(LayoutTypes.Frame) { Name = "iconArea" };
            iconArea.UnitSize = new UnitSize(GUIDef.SIDEBAR_FOLDED_WIDTH, GUIDef.SIDEBAR_FOLDED_WIDTH);
            AddToElementTree("1-1", iconArea, "iconArea");

            Layout iconBox = new Layout(LayoutTypes.Frame) { Name = "iconBox" };
            iconBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            iconBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            iconBox.LayoutParam.Align = Aligns.Center;
            AddToElementTree("1-1-1", iconBox, "iconBox");

            CreateImage();

            Layout titleLayout = new Layout(LayoutTypes.FlexV) { Name = "titleLayout" };
            titleLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            titleLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            titleLayout.LayoutParam.Align = Aligns.LeftCenter;
            AddToElementTree("1-2", titleLayout, "titleLayout");

            TextBox title = new TextBox("C_TextBoxSingleLine_01") { Name = "title" };
            title.UnitSize = new UnitSize(GUIDef.SIDEBAR_SPREAD_WIDTH - 5, 4);
            AddToElementTree("1-2-1", title, "title");
        }

        /// <summary>The tile's icon: a 6x6 image tile, registered as "image".</summary>
        protected virtual void CreateImage()
        {
            ImageTileBasic image = new ImageTileBasic("C_ImageTileBasic_01");
            image.Name = "ImageTileBasic01";
            image.Focusable = false;
            image.UnitSize = new UnitSize(6, 6);
            AddToElementTree("1-1-1-1", image, "image");
        }
    }
}
