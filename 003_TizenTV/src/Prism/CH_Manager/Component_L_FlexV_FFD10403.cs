/*
 * Builds a linearly laid-out component by filling in its content, applying properties, running an
 * overridable logic hook and then updating the layout, in that order. Explicit disposal also calls
 * ExitXaml before the base cleanup.
 */
namespace Tizen.TV.Prism.CH_Manager
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.ComponentModel;
    using global::Tizen.NUI;
    using global::Tizen.NUI.Binding;
    using global::Tizen.TV.FLUX;
    using global::Tizen.TV.FLUX.Component;
    using GLOBAL_TYPE = Tizen.TV.Prism.CH_Manager;

    public partial class Component_L_FlexV_FFD10403 : global::Tizen.TV.FLUX.Component.Layout
    {
        public Component_L_FlexV_FFD10403() : base(LayoutTypes.Linear)
        {
            this.InitializeComponent();

            this.SetProperties();

            // Empty here, so a subclass override runs after content and properties exist but
            // before the layout update.
            this.InitializeAppLogic();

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
            // Once Disposed is true, the call returns without running ExitXaml or base.Dispose
            // again.
            if (Disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                this.ExitXaml();
            }

            base.Dispose(type);
        }
    }
}
