/*
 * Builds the same "P_ListOption_02" list option from its own compiled XAML: markup is loaded, then
 * a virtual logic hook runs before layout, and explicit disposal exits the XAML state before the
 * base cleanup.
 */
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Components;
using Tizen.NUI.Xaml;

namespace Tizen.TV.Prism.CH_Manager
{
    [XamlFilePath("XAML/Component_P_ListOption_02_DD1388CD.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Component_P_ListOption_02_DD1388CD : ListOption
    {
        public Component_P_ListOption_02_DD1388CD() : base("P_ListOption_02")
        {
            InitializeComponent();

            SetProperties();

            // Subclasses override this hook; it runs only after InitializeComponent and
            // SetProperties.
            InitializeAppLogic();

            this.UpdateLayout();
        }

        protected virtual void InitializeAppLogic(){}

        void SetProperties(){}

        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                // Only explicit disposal calls ExitXaml; other dispose types go straight to the
                // base.
                ExitXaml();
            }

            base.Dispose(type);
        }
    }
}
