/*
 * Builds a component with absolute positioning, using the same constructor order and disposal path
 * as the linear variant: content, properties, logic hook, then the layout update.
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

    public partial class Component_L_Frame_445C483F : global::Tizen.TV.FLUX.Component.Layout
    {
        public Component_L_Frame_445C483F() : base(LayoutTypes.Absolute)
        {
            this.InitializeComponent();

            this.SetProperties();

            this.InitializeAppLogic();

            // Comes last so that anything the hook above changes is included in the layout.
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
            if (Disposed)
            {
                return;
            }

            // ExitXaml runs only on explicit disposal; other dispose types go straight to
            // base.Dispose.
            if (type == DisposeTypes.Explicit)
            {
                this.ExitXaml();
            }

            base.Dispose(type);
        }
    }
}
