using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset "P_FullBanner_01" of a full banner: a root ("1") holding the banner layout ("1-1",
    /// "FullBannerLayout") of the banner view ("1-1-1"), the left and right arrows ("1-1-2", "1-1-3") and the
    /// pagination ("1-2"); a floating header is made on demand.
    /// </summary>
    public class PFullBanner01 : PBannerBase
    {
        public PFullBanner01() : base()
        {
            var rootLayout = new Layout(LayoutTypes.Frame) { Name = "RootLayout" };
            AddToElementTree("1", rootLayout, "RootLayout");

            var fullBannerLayout = new Layout(LayoutTypes.Frame) { Name = "FullBannerLayout" };
            fullBannerLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            fullBannerLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-1", fullBannerLayout, "FullBannerLayout");

            var bannerView = new Layout(LayoutTypes.Frame) { Name = "BannerView" };
            bannerView.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bannerView.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-1-1", bannerView, "BannerView");

            AddToElementTree("1-1-2", new TouchableArrow() { Name = "ArrowLeft" }, "ArrowLeft");
            AddToElementTree("1-1-3", new TouchableArrow() { Name = "ArrowRight" }, "ArrowRight");

            var pagination = CreateBannerPagination("Pagination");
            AddToElementTree("1-2", pagination, "Pagination");
        }

        /// <summary>A header of a header preset, kept under its name (the caller places it).</summary>
        internal Header CreateHeader(string name, string presetName)
        {
            var header = new Header(presetName) { Name = name };
            elements[name] = header;
            return header;
        }
    }
}
