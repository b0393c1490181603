/*
 * Constructs the floating frame as a Frame-type Layout, then runs the generated
 * InitializeComponent, the empty SetProperties and the overridable InitializeAppLogic before a
 * forced layout update. Explicit disposal calls ExitXaml first.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Xaml;
using Tizen.NUI.Binding.Internals;
using Tizen.NUI.EXaml;
using Tizen.NUI.Binding.Xaml;
using Tizen.TV.UIFW.UIConfig;

 namespace Tizen.TV.Prism.CH_Manager
{
    public partial class floating1_L_Frame_7F443B9F : Layout  //Layout(LayoutType.BOX)
    {
        public floating1_L_Frame_7F443B9F() : base(LayoutTypes.Frame) {
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            ((Tizen.NUI.BaseComponents.View)this).UpdateLayout();
        }
        protected virtual void InitializeAppLogic() {}
        void SetProperties() {}
        /// <summary>
        /// The Disposed check returns early, so a frame that is already disposed does not run
        /// ExitXaml again.
        /// </summary>
        protected override void Dispose(DisposeTypes type) {
            if (this.Disposed) {
                return;
            }
            if (type == DisposeTypes.Explicit) {
                this.ExitXaml();
            }
            base.Dispose(type);
        }
    }
}
