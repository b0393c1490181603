/*
 * Builds a popup layout from compiled XAML, left-centers its RootLayout element with rearranging
 * off, and calls ExitXaml on explicit disposal.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Xaml;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Internals;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Prism.CH_Manager
{
    [Tizen.NUI.Xaml.XamlCompilation(Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    [XamlFilePath("XAML/PopupLock.xaml")]
    public partial class PopupLock : RootLayout
    {
        public PopupLock(Layer parent, LayoutTypes type, bool enableDefaultBackground)
                    : base(parent, type, enableDefaultBackground)
        {
            // XAML elements must exist before SetProperties reads them, and subclass setup runs
            // before UpdateLayout.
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
            // The as-cast gives null if the element is missing or not a Layout; the settings then
            // stay unchanged.
            Layout layout = _patternsListP_ListV_01_7ECD34DC.GetElement("RootLayout") as Layout;

            if (layout != null)
            {
                layout.LayoutParam.Align = Aligns.LeftCenter;
                layout.LayoutParam.Rearrange = RearrangeRules.Off;
            }
        }

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            // Stops a repeated Dispose from calling ExitXaml twice.
            if (Disposed)
            {
                return;
            }
            // Implicit disposal skips ExitXaml.
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                ExitXaml();
            }
            base.Dispose(type);
        }

    }
}
