/*
 * Wraps a vertical scroll view for banner lists, filling the root layout and starting fully
 * transparent. The constructor keeps the scroll view's animatable inner layout as bgLayout. When a
 * child is brought on screen, its scroll type is compared with the shared CurrentState. On a
 * change, the new type is recorded and ScrollTypeChanged is raised before the base class does the
 * scrolling.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// ScrollView for Banner type UIList, with Animation
    /// </summary>
    public class OffsetScrollView : BaseScrollView
    {
        /// <summary>
        /// Subscribers receive "bottom", "top" or "offset", and only when the type actually
        /// changes.
        /// </summary>
        internal event Action<string> ScrollTypeChanged = null;

        public OffsetScrollView(Layout rootLayout) : base(rootLayout)
        {
            scrollView = new Tizen.TV.FLUX.Component.ScrollView("C_ScrollViewV_02") { Name = "ScrollView" };
            scrollView.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            scrollView.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;

            ///Scroll Speed Proceduere
            scrollView.FastScrollEnabled = true;

            rootLayout.Add(scrollView);
            // Zero opacity keeps the scroll view invisible until its opacity is raised.
            scrollView.Opacity = 0f;

            // If the inner layout is missing, the error is logged and the constructor returns with
            // bgLayout left unset.
            if (scrollView.GetElement("AnimatableScrollLayout") is Layout _bgLayout)
            {
                this.bgLayout = _bgLayout;
            }
            else
            {
                FSLogger.Exception(new Exception("ScrollView's BGLayout is null"));

                return;
            }            
        }


        public override void RequestChildOnScreen(Layout bg, bool withAnimation)
        {            
            // Only scroll item layouts affect the scroll type. Other layouts go straight to the
            // base call.
            if (bg is Tizen.TV.FLUX.Component.ScrollView.ScrollItemLayout item)
            {
                if (CurrentState.CurrentScrollType != item.ScrollType)
                {
                    // The new type is stored before the event is raised, so handlers already see
                    // the updated CurrentState.
                    CurrentState.CurrentScrollType = item.ScrollType;

                    // Types other than these three still update the state but raise no event.
                    switch (item.ScrollType)
                    {
                        case Tizen.TV.FLUX.Component.ScrollView.ScrollItemLayout.ScrollTypes.Bottom:
                            ScrollTypeChanged?.Invoke("bottom");
                            break;
                        case Tizen.TV.FLUX.Component.ScrollView.ScrollItemLayout.ScrollTypes.Top:
                            ScrollTypeChanged?.Invoke("top");
                            break;
                        case Tizen.TV.FLUX.Component.ScrollView.ScrollItemLayout.ScrollTypes.Offset:
                            ScrollTypeChanged?.Invoke("offset");
                            break;
                    }
                }
            }
            // The base request runs in every case, after any event.
            base.RequestChildOnScreen(bg, withAnimation);
        }
    }
}
