/*
 * Builds the P_TimePicker_01 time picker. The constructor applies the generated XAML settings,
 * runs the empty SetProperties and the overridable InitializeAppLogic, then forces a layout pass.
 * An explicit Dispose tears down the XAML elements before the base disposal.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Xaml;
using Tizen.NUI.Binding.Internals;
using Tizen.NUI.EXaml;
using Tizen.NUI.Binding.Xaml;
using Tizen.TV.UIFW.UIConfig;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

 namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_P_TimePicker_01_8520B0E6 : global::Tizen.TV.FLUX.Component.TimePicker  //P_TimePicker_01
    {
        public Component_P_TimePicker_01_8520B0E6() : base("P_TimePicker_01") {
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            ((Tizen.NUI.BaseComponents.View)this).UpdateLayout();
        }
        /// <summary>
        /// Empty here; an override runs after InitializeComponent has set size, focus and theme
        /// colour, and before UpdateLayout.
        /// </summary>
        protected virtual void InitializeAppLogic() {}
        void SetProperties() {}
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
