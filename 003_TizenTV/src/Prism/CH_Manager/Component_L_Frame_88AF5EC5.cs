/*
 * Builds a frame-type layout from compiled XAML, applies property setup and an overridable
 * app-logic hook, then refreshes the layout, and tears down XAML state on explicit disposal.
 */
using System.Runtime;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Xaml;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Prism.CH_Manager {
    [Tizen.NUI.Xaml.XamlCompilation(Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public partial class Component_L_Frame_88AF5EC5: Layout {

        public Component_L_Frame_88AF5EC5() : base(LayoutTypes.Frame) {
            InitializeComponent();

            SetProperties();
            // Runs after the XAML tree exists, so an override can reach it; the base version does
            // nothing.
            InitializeAppLogic();
            this.UpdateLayout();

        }

        protected virtual void InitializeAppLogic() {
        }

        void SetProperties()
        {
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            // Only explicit disposal calls ExitXaml; other disposal types go straight to the base.
            if (type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }

            base.Dispose(type);
        }
}
}
