/*
 * Provides the base for popup-style views, which share one transparent, full-window linear layout
 * that wraps a subclass's content and is registered with the window manager. A subclass calls
 * CreateBaseLayout from Create. Show then marks the view active, shows the layout and disables
 * EPOP through interop. Destroy reverses this, and re-enables EPOP only when a layout exists.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using System.Collections.Generic;

namespace Tizen.TV.App.DemoPlayer
{
    class DemoViewBase : DemoTimer
    {
        private Layout BaseLayout = null;
        /// <summary>
        /// Show sets this and Destroy clears it, even when no layout was created; DemoViewManager
        /// checks it to avoid opening a view twice.
        /// </summary>
        public bool Activated { get; private set; } = false;

        public DemoViewBase() : base()
        {
        }

        public virtual bool Create()
        {
            DemoLog.Info("");
            return true;
        }
        public virtual bool Show(int UserData = 0)
        {
            DemoLog.Info("");

            Activated = true;

            BaseLayout?.UpdateLayout();
            BaseLayout?.Show();

            Interop.DemoAppContextManager.DisableEPOP();

            return true;
        }
        public virtual void Destroy()
        {
            DemoLog.Info("");

            Activated = false;
            // Because of this guard, a second Destroy only clears Activated, and EnableEPOP runs
            // once for each layout that is removed.
            if (null != BaseLayout)
            {
                Interop.DemoAppContextManager.EnableEPOP();

                DemoWindowManager.GetInstance().RemoveChildLayout(BaseLayout);
                BaseLayout?.Hide();
                BaseLayout.Dispose();
                BaseLayout = null;
            }
        }

        /// <summary>
        /// AlignMode positions the child inside a layout that fills the window. Without this call,
        /// Show and Destroy skip all layout work.
        /// </summary>
        protected bool CreateBaseLayout(Tizen.NUI.BaseComponents.View ChildLayout, Aligns AlignMode = Aligns.TopRight)
        {
            DemoLog.Info("");
            BaseLayout = new Layout(LayoutTypes.Linear)
            {
                Name = "BaseLayout"
            };
            BaseLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            BaseLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            BaseLayout.LayoutParam.Rearrange = RearrangeRules.Horizontal;
            BaseLayout.LayoutParam.ExpandWidthToUIArea = true;
            BaseLayout.LayoutParam.ItemGap = 0;
            BaseLayout.BackgroundColor = Tizen.NUI.Color.Transparent;
            BaseLayout.LayoutParam.Align = AlignMode;
            BaseLayout.Add(ChildLayout);

            DemoWindowManager.GetInstance().AddChildLayout(BaseLayout);

            return true;
        }

        protected void RemoveChildView(Tizen.NUI.BaseComponents.View ChildLayout)
        {
            // BaseLayout must exist; called before CreateBaseLayout, this throws a
            // NullReferenceException.
            BaseLayout.Remove(ChildLayout);
        }

        protected string GetImageResourcePath(string ImageName)
        {
            return ResourceUtility.GetResourcePath(DemoCommon.DEMO_PACKAGE_NAME, ImageName);
        }
    }
}
