using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Base of the page scroll views: a scroll view (made by the subclass) under the root layout, with the layout
    /// that holds the page content (<see cref="bgLayout"/>).
    /// </summary>
    public class BaseScrollView
    {
        protected Layout rootLayout = null;
        protected ScrollView scrollView = null;
        protected Layout bgLayout = null;

        public BaseScrollView(Layout rootLayout)
        {
            this.rootLayout = rootLayout;
        }

        public ScrollView GetScrollView()
        {
            return scrollView;
        }

        public Layout GetBGLayout()
        {
            return bgLayout;
        }

        /// <summary>
        /// Scrolls the content so the child's top is at the top of the scroll view.
        /// </summary>
        public virtual void RequestChildOnScreen(Layout bg, bool withAnimation)
        {
            if (bg != null && bgLayout != null)
            {
                bgLayout.PositionY = -bg.PositionY;
            }
        }

        public virtual void Destroy()
        {
            EraseUtil.DisposeAndErase(ref scrollView);
        }
    }
}
