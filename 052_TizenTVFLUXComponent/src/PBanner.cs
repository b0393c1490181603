/*
 * Builds a banner preset as a tree of named elements: a vertical root layout holding a banner
 * view, an ad area with a single-line end-aligned text, and a pagination row. The constructor runs
 * Initialize, which records each element's name under a Tag in ElementName so callers can look it
 * up. The pagination comes from this class's own helper, which stores it in elements under its
 * name.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// PBanner provides banner with sponsored icon.
    /// It has the elements having specific roles for customization.
    /// You can access the elements using ElementName property and customize the properties using GetLayout.
    /// </summary>
    /// <example>
    /// <code>
    /// PBanner banner = new PBanner();
    /// banner.GetLayout(banner.ElementName["RootLayout"]).LayoutParam.Align = Aligns.TopLeft;
    /// banner.GetLayout(banner.ElementName["RootLayout"]).LayoutOnFocus.LayoutParam.Align = Aligns.TopRight;
    /// banner.GetComponentArea(banner.ElementName["ADLayout"]).BackgroundColor = Colors.Navy;
    /// banner.GetTextBox(banner.ElementName["SponsoredText"]).BackgroundColor = Colors.White;
    /// </code>
    /// </example>
    public class PBanner : PresetBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PBanner()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Main - Pagination
            ElementName[Tag.RootLayout] = "1";
            // The root stacks its children vertically, aligned top-center, with an item gap of 1.
            Layout rootLayout = CreateLayout("1", LayoutTypes.FlexV);
            rootLayout.LayoutParam.Align = Aligns.TopCenter;
            rootLayout.LayoutParam.ItemGap = 1;

            // BannerView
            ElementName[Tag.BannerView] = "1-1";
            Layout bannerView = CreateLayout("1-1", LayoutTypes.FlexV);
            bannerView.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            // Width fills the parent; height uses the Shared policy, unlike the Fixed ad area and
            // Reserved pagination below.
            bannerView.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;

            // ADLayout
            ElementName[Tag.ADLayout] = "1-2";
            // ADLayout-SponsoredMarkArea
            Component sponsoredMarkArea = CreateComponentArea("1-2");
            sponsoredMarkArea.UnitSizeWidth = 1;
            sponsoredMarkArea.UnitSizeHeight = 4;
            sponsoredMarkArea.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            sponsoredMarkArea.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            // The sponsored mark area is registered under the ad layout name 1-2, fixed at 4 units
            // high while filling the parent's width.
            AddToElementTree("1-2", sponsoredMarkArea, Tag.SponsoredMarkArea);
            // ADLayout-SponsoredText
            TextBox sponsoredText = CreateTextBox(ComponentChip.TextBoxSingleLine_01.Name, ColorChip.Basic180.Name, Constant.T20, NUI.HorizontalAlignment.End);
            sponsoredText.UnitSizeWidth = 1;
            sponsoredText.UnitSizeHeight = 4;
            sponsoredText.OverflowOption = TextOverflowOptions.Truncate;
            // The one text box is passed to AddToElementTree twice with the name 1-2-1, once with
            // the ADText tag and once with SponsoredText.
            AddToElementTree("1-2-1", sponsoredText, Tag.ADText);
            AddToElementTree("1-2-1", sponsoredText, Tag.SponsoredText);

            // Pagination
            ElementName[Tag.Pagination] = "1-3";
            Pagination pagination = CreatePagination("1-3");
            pagination.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            pagination.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
            AddToElementTree("1-3", pagination, Tag.PaginationArea);

        }

        /// <summary>
        /// Creates a Pagination two units high with 2 by 2 dots and stores it in elements under the
        /// given name; PBanner derives from PresetBase, so it carries this copy of the
        /// CreateBannerPagination helper from PBannerBase.
        /// </summary>
        private Pagination CreatePagination(string name)
        {
            var cpc = new Pagination(ComponentChip.Pagination_01.Name)
            {
                Name = name,
                UnitSizeHeight = 2,
                DotSize = new UnitSize(2, 2)
            };
            elements[name] = cpc;
            return cpc;
        }
    }
}
