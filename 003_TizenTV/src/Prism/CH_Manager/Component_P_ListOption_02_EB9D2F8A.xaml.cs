/*
 * A list-option component whose layout comes from a XAML file, with "P_ListOption_02" passed to
 * its base type. The constructor loads the XAML, finds the named element, runs two hooks that are
 * empty here, and then updates the layout. Explicit disposal removes XAML events and elements and
 * clears the stored references before the base disposes. The Disposed check turns repeat calls
 * into no-ops.
 */
namespace Tizen.TV.Prism.CH_Manager
{
    [global::Tizen.NUI.Xaml.XamlFilePath("XAML/Component_P_ListOption_02_EB9D2F8A.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public class Component_P_ListOption_02_EB9D2F8A : global::Tizen.TV.FLUX.Component.ListOption
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ListOption mComponent_P_ListOption_02_EB9D2F8A;

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object? eXamlData;

#pragma warning disable 0169
        private global::Tizen.TV.Prism.CH_Manager.Component_P_ListOption_02_EB9D2F8A.___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
#pragma warning restore 0169

        /// <summary>
        /// Loading comes first so the named field is already set when InitializeAppLogic runs.
        /// </summary>
        public Component_P_ListOption_02_EB9D2F8A() : base("P_ListOption_02")
        {
            InitializeComponent();

            SetProperties();

            InitializeAppLogic();
            this.UpdateLayout();
        }

        /// <summary>
        /// An override runs from the base constructor, before the derived class's own constructor
        /// body.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {

        }

        private void SetProperties()
        {

        }

        /// <summary>
        /// ExitXaml runs only for Explicit disposal; other dispose types go straight to the base.
        /// </summary>
        protected override void Dispose(global::Tizen.NUI.DisposeTypes type)
        {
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

        /// <summary>
        /// The removal-event holder is created before loading, and FindByName runs after it,
        /// because the name exists only once the XAML is loaded.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
			___Info_Of_RemoveEvent___ = new global::Tizen.TV.Prism.CH_Manager.Component_P_ListOption_02_EB9D2F8A.___Type___For___RemoveEvent___();
            global::Tizen.NUI.Xaml.Extensions.LoadFromXaml(this, typeof(global::Tizen.TV.Prism.CH_Manager.Component_P_ListOption_02_EB9D2F8A));
			mComponent_P_ListOption_02_EB9D2F8A = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListOption>(this, "mComponent_P_ListOption_02_EB9D2F8A");
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string? GetEXamlPath()
        {
            return null;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
			// If the holder is null, nothing happens.
			___Info_Of_RemoveEvent___?.Call();
		}

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Events are removed before the elements are disposed, and the references are then set
            // to null.
            RemoveEventsInXaml();
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);

            eXamlData = null;
            mComponent_P_ListOption_02_EB9D2F8A = null;
        }

        private void __InitComponentRuntime()
        {
            // The relative path comes from GetEXamlPath, which returns null here.
            eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<global::Tizen.TV.Prism.CH_Manager.Component_P_ListOption_02_EB9D2F8A>(this, GetEXamlPath());
            mComponent_P_ListOption_02_EB9D2F8A = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<global::Tizen.TV.FLUX.Component.ListOption>(this, "mComponent_P_ListOption_02_EB9D2F8A");
        }

       #pragma warning disable 0169
        private sealed class ___Type___For___RemoveEvent___
        {
            public void Call ()
            {
            }
        }
       #pragma warning restore 0169
    }

}
