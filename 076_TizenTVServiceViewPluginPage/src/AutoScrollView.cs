/*
 * Builds a vertical scroll view that fills the given root layout and starts fully transparent,
 * then nests a vertical flex layout inside it as the scrollable background. Destroy releases that
 * inner layout before the base teardown runs.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin.Common;
using ParentOriginView = Tizen.NUI.ParentOrigin;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class AutoScrollView : BaseScrollView
    {
        public AutoScrollView(Layout rootLayout) : base(rootLayout)
        {
            scrollView = new ScrollView("Vertical")
            {
                Name = "ScrollView",
            };
            scrollView.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            scrollView.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            scrollView.FastScrollEnabled = true;
            scrollView.UpdateLayout();
            rootLayout.Add(scrollView);
            // This is set after the view is added to rootLayout. The view takes part in layout but
            // stays invisible until its Opacity is raised.
            scrollView.Opacity = 0;

            bgLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "scrollBgLayout",
                UnitSizeHeight = 24,
            };
            bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            bgLayout.LayoutParam.ItemGap = 0;
            bgLayout.LayoutParam.Padding.Left = 0;
            bgLayout.LayoutParam.Align = Aligns.LeftCenter;
            bgLayout.UpdateLayout();
            scrollView.Add(bgLayout);
        }

        public override void Destroy()
        {
            // The field is passed by ref so the helper can reset it, and this runs before
            // base.Destroy.
            EraseUtil.DisposeAndEraseLayout(ref bgLayout);
            base.Destroy();
        }
    }
}
