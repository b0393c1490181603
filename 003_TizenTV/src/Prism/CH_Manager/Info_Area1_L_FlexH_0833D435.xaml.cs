/*
 * Builds a horizontal flex layout from compiled XAML, running its setup steps in a fixed order
 * when constructed and tearing down the XAML content only on explicit disposal.
 */
using global::Tizen.NUI;
using global::Tizen.NUI.BaseComponents;
using global::Tizen.NUI.Binding;
using global::Tizen.NUI.Xaml;
using global::System.Collections;
using global::System.ComponentModel;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using Component = Tizen.TV.FLUX.Component.Component;
namespace Tizen.TV.Prism.CH_Manager
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Info_Area1_L_FlexH_0833D435 : Layout
    {
        public Info_Area1_L_FlexH_0833D435() : base(LayoutTypes.FlexH)
        {
            InitializeComponent();
            SetProperties();
            // Being virtual and called from the constructor, a subclass override runs before that
            // subclass's own constructor body.
            InitializeAppLogic();
            UpdateLayout();
        }
        protected virtual void InitializeAppLogic()
        {
        }
        private void SetProperties()
        {
        }
        protected override void Dispose(DisposeTypes type)
        {
            // An early return keeps a repeated Dispose from calling ExitXaml twice.
            if (Disposed)
            {
                return;
            }
            // ExitXaml runs only on explicit disposal, not on finalizer-driven cleanup.
            if(type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }
            base.Dispose(type);
        }
    }
}
