/*
 * Builds a vertical flex layout component. The constructor creates its children, applies
 * properties, runs an overridable logic hook, and then recomputes the layout.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class Component_L_FlexV_643335E5 : Tizen.TV.FLUX.Component.Layout
    {
        public Component_L_FlexV_643335E5() : base(LayoutTypes.FlexV) 
        {
            InitializeComponent();
            SetProperties();
            // This runs after the children exist, so overrides can use them. Because it is
            // virtual, an override runs before any subclass constructor body.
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
            if (Disposed)
            {
                return;
            }
            // ExitXaml runs only on explicit disposal, not during finalization.
            if (type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }
            base.Dispose(type);
        }
    }
}
