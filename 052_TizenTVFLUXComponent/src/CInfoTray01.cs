using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// This Info Tray is Default Item counts 1.  according to add more than 1 image item, it's average item sizes are changing depending on total items.
    /// </summary>
    public class CInfoTray01 : InfoTrayPreset
    {
        /// <summary>
        /// C_InfoTray_01
        /// </summary>
        public CInfoTray01()
        {
            Initialize();
        }

        private void Initialize()
        {
            // A horizontal flex row that wraps its content, so the tray widens with each image
            // added (4 units per image).
            RootLayout = new Layout(LayoutTypes.FlexH);
            RootLayout.LayoutParam.Align = Aligns.Center;
            RootLayout.UnitSizeHeight = 4;
            RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            RootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            AddToElementTree("1", RootLayout, "RootLayout");
        }
    }
}
