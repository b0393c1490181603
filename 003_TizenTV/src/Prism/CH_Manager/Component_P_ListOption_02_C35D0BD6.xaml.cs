/*
 * A ListOption view for "P_ListOption_02" whose layout comes from compiled XAML; the constructor
 * loads the markup, runs an overridable hook and lays itself out, and disposal exits the XAML
 * state before the base teardown.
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
    [XamlFilePath("XAML/Component_P_ListOption_02_C35D0BD6.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Component_P_ListOption_02_C35D0BD6 : ListOption
    {
        public Component_P_ListOption_02_C35D0BD6() : base("P_ListOption_02")
        {
            InitializeComponent();

            SetProperties();

            // Runs after the view is built and configured, so an override sees the loaded
            // elements.
            InitializeAppLogic();

            this.UpdateLayout();
        }

        protected virtual void InitializeAppLogic(){}

        void SetProperties(){}

        protected override void Dispose(DisposeTypes type)
        {
            // Stops a repeated Dispose from running ExitXaml or the base teardown again.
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
