/*
 * Creates a P_TimePicker_01 time picker whose look comes from its generated InitializeComponent.
 * Construction then calls SetProperties and the virtual InitializeAppLogic, and finishes with
 * UpdateLayout.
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
    public partial class Component_P_TimePicker_01_8D693631 : global::Tizen.TV.FLUX.Component.TimePicker  //P_TimePicker_01
    {
        public Component_P_TimePicker_01_8D693631() : base("P_TimePicker_01") {
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            ((Tizen.NUI.BaseComponents.View)this).UpdateLayout();
        }
        protected virtual void InitializeAppLogic() {}
        void SetProperties() {}
        /// <summary>
        /// Returns at once if already disposed. Only an explicit dispose calls ExitXaml; any other
        /// dispose type goes straight to the base.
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
