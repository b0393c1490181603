/*
 * Builds a banner preset with the same element tree as PBanner: a vertical root, a banner view, an
 * ad area with a single-line text and a pagination row. It derives from PBannerBase and gets its
 * pagination from the shared CreateBannerPagination helper. It differs from PBanner in pinning the
 * text box to the top right corner of its parent.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// PButtonBanner01 provides banner with ad icon.
    /// It has the elements having specific roles for customization.
    /// You can access the elements using ElementName property and customize the properties using GetLayout.
    /// </summary>
    /// <example>
    /// <code>
    /// PButtonBanner01 banner = new PButtonBanner01();
    /// banner.GetLayout(banner.ElementName["RootLayout"]).LayoutParam.Align = Aligns.TopLeft;
    /// banner.GetLayout(banner.ElementName["RootLayout"]).LayoutOnFocus.LayoutParam.Align = Aligns.TopRight;
    /// banner.GetComponentArea(banner.ElementName["ADLayout"]).BackgroundColor = Colors.Navy;
    /// banner.GetTextBox(banner.ElementName["ADText"]).BackgroundColor = Colors.White;
    /// </code>
    /// </example>
    public class PButtonBanner01 : PBannerBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PButtonBanner01()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Main - Pagination
            ElementName[Tag.RootLayout] = "1";
            // Items stack vertically, aligned top-center, with an item gap of 1.
            Layout rootLayout = CreateLayout("1", LayoutTypes.FlexV);
            rootLayout.LayoutParam.Align = Aligns.TopCenter;
            rootLayout.LayoutParam.ItemGap = 1;

            // BannerView
            ElementName[Tag.BannerView] = "1-1";
            Layout bannerView = CreateLayout("1-1", LayoutTypes.FlexV);
            bannerView.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bannerView.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;

            // ADLayout
            ElementName[Tag.ADLayout] = "1-2";
            // ADLayout-SponsoredMarkArea
            Component sponsoredMarkArea = CreateComponentArea("1-2");
            sponsoredMarkArea.UnitSizeWidth = 1;
            sponsoredMarkArea.UnitSizeHeight = 4;
            sponsoredMarkArea.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            sponsoredMarkArea.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            // The mark area is fixed at 4 units high while its width fills the parent.
            AddToElementTree("1-2", sponsoredMarkArea, Tag.SponsoredMarkArea);
            // ADLayout-SponsoredText
            TextBox sponsoredText = CreateTextBox(ComponentChip.TextBoxSingleLine_01.Name, ColorChip.Basic180.Name, Constant.T20, NUI.HorizontalAlignment.End);
            // With PositionUsesPivotPoint on and both parent origin and pivot at the top right,
            // the text box's top-right corner sits on its parent's top-right corner, which
            // together with End alignment keeps the text flush right.
            sponsoredText.PositionUsesPivotPoint = true;
            sponsoredText.ParentOrigin = ParentOrigin.TopRight;
            sponsoredText.PivotPoint = ParentOrigin.TopRight;
            sponsoredText.UnitSizeWidth = 1;
            sponsoredText.UnitSizeHeight = 4;
            sponsoredText.OverflowOption = TextOverflowOptions.Truncate;
            // The text box is added twice with the name 1-2-1, under the ADText and the
            // SponsoredText tags.
            AddToElementTree("1-2-1", sponsoredText, Tag.ADText);
            AddToElementTree("1-2-1", sponsoredText, Tag.SponsoredText);


            // Pagination
            ElementName[Tag.Pagination] = "1-3";
            // The base helper stores the pagination in elements under 1-3 before its Reserved
            // height policy is set and it is added to the tree.
            Pagination pagination = CreateBannerPagination("1-3");
            pagination.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            pagination.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
            AddToElementTree("1-3", pagination, Tag.PaginationArea);
        }
    }
}
