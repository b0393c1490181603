/*
 * Builds a single vertical flex layout with no children and sets its name, unit sizes, 2D overlay
 * draw mode and zero-padding centered layout parameters. The constructor creates it, runs two
 * hooks and then lays it out. The root is registered by name in its own name scope and is also
 * held in a public field. On explicit disposal, ExitXaml releases the XAML elements and clears
 * that field.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using SColor = System.Drawing.Color;
using Tizen.TV.FLUX.Component; 
namespace Tizen.TV.Prism.CH_Manager{
    [global::Tizen.NUI.Xaml.XamlFilePath("XAML/Component_L_Frame_F17DDF14.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public class Component_L_Frame_F17DDF14 : Tizen.TV.FLUX.Component.Layout{
        
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout mComponent_L_Frame_F17DDF14;
        
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private global::System.Object eXamlData;
        
        
        ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        /// <summary>
        /// Order matters: properties must be set before the hooks run, and UpdateLayout comes last
        /// so it uses the final sizes.
        /// </summary>
        public Component_L_Frame_F17DDF14() : base(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV)
        {
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            this.UpdateLayout();
        }

        /// <summary>
        /// Empty here; an override runs after setup and before the first layout pass.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }
        private void SetProperties()
        {
        }
        
        /// <summary>
        /// A second Dispose returns at once. Only explicit disposal calls ExitXaml; other types go
        /// straight to the base.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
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
        /// <summary>
        /// Registers this layout under its name and sets StyleId only if it is still null. It then
        /// applies the unit size "48, 43", with the minimum and maximum given as "-99999, 18" and
        /// "-99999, 43".
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            this.___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            var Component_L_Frame_F17DDF14 = this;
            this.IsCreateByXaml = true;
            var nameScope = new Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope(Component_L_Frame_F17DDF14, nameScope);
            ((Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("mComponent_L_Frame_F17DDF14", Component_L_Frame_F17DDF14);
            if (Component_L_Frame_F17DDF14.StyleId == null) Component_L_Frame_F17DDF14.StyleId = "mComponent_L_Frame_F17DDF14";
            this.mComponent_L_Frame_F17DDF14 = Component_L_Frame_F17DDF14;
            Component_L_Frame_F17DDF14.Name = "Component_L_Frame_F17DDF14";
            Component_L_Frame_F17DDF14.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("48, 43");
            Component_L_Frame_F17DDF14.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 18");
            Component_L_Frame_F17DDF14.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, 43");
            Component_L_Frame_F17DDF14.DrawMode = global::Tizen.NUI.DrawModeType.Overlay2D;
            Component_L_Frame_F17DDF14.LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(Tizen.TV.FLUX.Component.LayoutTypes.FlexV){ Align = global::Tizen.TV.FLUX.Component.Aligns.Center, ItemGap = 0, WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved, HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved, ExpandWidthToUIArea = false, MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.NoLimited, Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off, Omission = global::Tizen.TV.FLUX.Component.OmissionRules.Accurately, Padding = new global::Tizen.TV.FLUX.Component.Padding{Top = 0, Right = 0, Bottom = 0, Left = 0}};
        }
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            return null;
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
            ___Info_Of_RemoveEvent___?.Call();
        }
        
        /// <summary>
        /// Runs the empty event-removal hook first, then disposes the XAML elements and nulls both
        /// fields.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            RemoveEventsInXaml();
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
            eXamlData = null;
            mComponent_L_Frame_F17DDF14 = null;
        }
        /// <summary>
        /// Reloads from EXaml using GetEXamlPath and rebinds the field by name.
        /// </summary>
        private void __InitComponentRuntime()
        {
            this.eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<Component_L_Frame_F17DDF14>(this, GetEXamlPath());
            this.mComponent_L_Frame_F17DDF14 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("mComponent_L_Frame_F17DDF14");
        }
        private sealed class ___Type___For___RemoveEvent___
        {
            public ___Type___For___RemoveEvent___()
            {
            }
            
            public void Call()
            {
            }
        }
    }
}
