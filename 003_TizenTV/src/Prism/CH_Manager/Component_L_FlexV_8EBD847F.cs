/*
 * Creates a linear FLUX layout from its compiled XAML and exposes the child layout and image box
 * declared there as public fields. Construction order matters: InitializeComponent loads the XAML
 * and looks up both names, then SetProperties and the virtual InitializeAppLogic run, and
 * UpdateLayout comes last. Component_L_FlexV_8EBD847FEx overrides that hook to set the image box's
 * resource. On explicit disposal ExitXaml releases the XAML elements and clears the fields.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding.Internals;
using Tizen.NUI.Xaml;
using Tizen.NUI.EXaml;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Converters;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Prism.CH_Manager
{
    [XamlFilePath("XAML/Component_L_FlexV_8EBD847F.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class Component_L_FlexV_8EBD847F : Tizen.TV.FLUX.Component.Layout
    {
    
        /// <summary>
        /// Assigned by name lookup in InitializeComponent, so each is null if the XAML has no
        /// element with that name; ExitXaml resets both to null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_3062EA69;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Layout mComponent_L_FlexV_8EBD847F;

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;

        public Component_L_FlexV_8EBD847F() : base(global::Tizen.TV.FLUX.Component.LayoutTypes.Linear)
        {
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            UpdateLayout();
        }

        /// <summary>
        /// Called once by the constructor after the XAML fields are set and before UpdateLayout;
        /// subclasses override it for their own setup.
        /// </summary>
        virtual protected void InitializeAppLogic()
        {
        }
        
        void SetProperties()
        {
        }

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            // Repeated Dispose calls stop here.
            if (Disposed)
            {
                return;
            }

            // The XAML cleanup runs only when disposal is explicit, not from the finalizer.
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                ExitXaml();
            }

            //Release your own unmanaged resources here.
            //You should not access any managed member here except static instance.
            //because the execution order of Finalizes is non-deterministic.

            base.Dispose(type);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(Component_L_FlexV_8EBD847F));
            mComponent_L_FlexV_8EBD847F = this.FindByName<Tizen.TV.FLUX.Component.Layout>("mComponent_L_FlexV_8EBD847F");
            _componentC_ImageBox_01_3062EA69 = this.FindByName<Tizen.TV.FLUX.Component.ImageBox>("_componentC_ImageBox_01_3062EA69");
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            return null;
        }

        private sealed class ___Type___For___RemoveEvent___
        {
            public void Call()
            {
            }
        }

        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___ = new global::Tizen.TV.Prism.CH_Manager.Component_L_FlexV_8EBD847F.___Type___For___RemoveEvent___();

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
            // The nested type's Call does nothing, so this step has no effect.
            ___Info_Of_RemoveEvent___?.Call();
            return;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Detaches XAML events, disposes the XAML elements, and only then drops the references
            // held in the fields.
            this.RemoveEventsInXaml();
            EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;
            mComponent_L_FlexV_8EBD847F= null;
            _componentC_ImageBox_01_3062EA69= null;
        }

        /// <summary>
        /// Alternative loader that reads the EXaml by the relative path from GetEXamlPath, null
        /// here, stores the result in eXamlData and looks up the same two elements.
        /// </summary>
        private void __InitComponentRuntime()
        {
            this.eXamlData = EXamlExtensions.LoadFromEXamlByRelativePath<Component_L_FlexV_8EBD847F>(this, GetEXamlPath());
            this.mComponent_L_FlexV_8EBD847F = this.FindByName<Tizen.TV.FLUX.Component.Layout>("mComponent_L_FlexV_8EBD847F");
            this._componentC_ImageBox_01_3062EA69 = this.FindByName<Tizen.TV.FLUX.Component.ImageBox>("_componentC_ImageBox_01_3062EA69");
        }
    }
}
