using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component.Extension
{
    /*
    Element Tree
         1 - RootLayout
         1-1 - MainRoot
         1-1-1 - ClipRoot
         1-1-1-1 - ListArea
         1-1-1-1-X - ListItems
         1-2 - ADText
         1-3 - Pagination
    */

    /// <summary>
    /// Preset "P_NBasicBanner_01" of the basic banner: the clipped list area of the banner items, the
    /// advertisement text over the banner's top right corner and the page dots (one a banner item).
    /// </summary>
    internal class PNBasicBanner01 : NListPresetBase
    {
        /// <summary>The advertisement text; NBasicBanner places it by the focused item's width.</summary>
        internal TextBox ADText;

        public PNBasicBanner01()
        {
            Initialize();
        }

        private void Initialize()
        {
            RootLayout = new Layout(LayoutTypes.Frame);
            AddToElementTree("1", RootLayout, nameof(RootLayout));
            {
                MainRoot = new ComponentBase
                {
                    LayoutParam =
                    {
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                    },
                };
                AddToElementTree("1-1", MainRoot, nameof(MainRoot));
                {
                    // Banner items scrolled past the banner are hidden by the clip.
                    ClipRoot = new ComponentBase()
                    {
                        ClippingMode = ClippingModeType.ClipToBoundingBox
                    };
                    AddToElementTree("1-1-1", ClipRoot, nameof(ClipRoot));
                    {
                        ListArea = new ComponentBase();
                        AddToElementTree("1-1-1-1", ListArea, nameof(ListArea));
                    }
                }

                ADText = new TextBox();
                AddToElementTree("1-2", ADText, nameof(ADText));

                Pagination = new Pagination();
                AddToElementTree("1-3", Pagination, nameof(Pagination));
            }
        }
    }
}
