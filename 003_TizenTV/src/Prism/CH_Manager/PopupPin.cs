/*
 * Builds a popup view on a RootLayout. The constructor passes the parent layer, layout type and
 * background flag to the base, builds the element tree, runs two hooks and lays out. Dispose tears
 * the tree down only on explicit disposal.
 */
using Tizen.TV.FLUX.Component;
using Layer = Tizen.NUI.Layer;
namespace Tizen.TV.Prism.CH_Manager
{
    [global::Tizen.NUI.Xaml.XamlFilePath("XAML/PopupPin.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public partial class PopupPin : RootLayout
    {
        public PopupPin(Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            UpdateLayout();
        }

        protected virtual void InitializeAppLogic()
        {
        }

        private void SetProperties()
        {
        }

        protected override void Dispose(global::Tizen.NUI.DisposeTypes type)
        {
            // Repeat calls return here, so ExitXaml and base disposal run at most once.
            if (Disposed)
            {
                return;
            }

            if (type == global::Tizen.NUI.DisposeTypes.Explicit)
            {
                ExitXaml();
            }

            base.Dispose(type);
        }
    }
}
