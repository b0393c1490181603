/*
 * Builds a frame layout from compiled XAML. The constructor loads the markup, applies properties,
 * runs an overridable setup hook and then refreshes the layout; disposal releases the XAML content
 * only when disposal is explicit.
 */
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.UIFW.UIConfig;
using Tizen.NUI.Xaml;
using Tizen.NUI;

namespace Tizen.TV.Prism.CH_Manager
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PIG_Program3_L_Frame_FD338BE3 : Layout
    {
        public PIG_Program3_L_Frame_FD338BE3() : base(LayoutTypes.Frame)
        {
            InitializeComponent();
            SetProperties();
            
            // The hook runs after the markup is loaded, before any subclass constructor body.
            InitializeAppLogic();
            this.UpdateLayout();
        }

            protected virtual void InitializeAppLogic()
            {
            }

            private void SetProperties()
            {
            }

        protected override void Dispose(DisposeTypes type)
        {
            // Repeated disposal returns here.
            if (Disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }

            base.Dispose(type);
        }
    }
}
