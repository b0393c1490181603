/*
 * Declares this frame's fields for its named child elements and loaded data, and wires up
 * construction and teardown. The constructor builds the tree, then runs SetProperties and the
 * InitializeAppLogic hook, and calls UpdateLayout last. Dispose calls ExitXaml only for explicit
 * disposal.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.App.ChannelList.ChannelManagerTextResources;
using Tizen.TV.NUI.VideoWindowControl;
using View = Tizen.NUI.BaseComponents.View;

namespace Tizen.TV.Prism.CH_Manager
{
    [global::Tizen.NUI.Xaml.XamlFilePathAttribute("XAML/Component_L_Frame_679650BF.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilationAttribute(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public partial class Component_L_Frame_679650BF : Layout
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout mComponent_L_Frame_679650BF;

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_FlexV_B5E952B3;

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public ImageBox _componentC_ImageBox_01_66A15145;

        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;

        /// <summary>
        /// The Absolute base layout type matches the root layout parameter set in
        /// InitializeComponent. The tree must exist before SetProperties and the subclass hook run,
        /// and UpdateLayout comes after both.
        /// </summary>
        public Component_L_Frame_679650BF() : base(LayoutTypes.Absolute)
        {
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            UpdateLayout();
        }


        /// <summary>
        /// This is an override point for subclasses, and it runs after the named fields are already
        /// assigned.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {

        }

       


        void SetProperties()
        {



        }

        protected override void Dispose(DisposeTypes type)
        {
            // This guard stops a second Dispose from calling ExitXaml again on already-cleared
            // fields.
            if (Disposed) return;
            // Only explicit disposal clears the element tree here; other dispose types go straight
            // to the base.
            if (DisposeTypes.Explicit == type)
            {
                ExitXaml();
            }
            base.Dispose(type);
        }
    }
}
