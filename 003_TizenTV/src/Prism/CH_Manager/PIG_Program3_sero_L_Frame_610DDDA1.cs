/*
 * Builds a fixed-size frame layout in code. Its first child is a media component, whose
 * additional-info area is a vertical flex layout holding a cropped image box. Its second child is
 * a horizontal flex layout with a themed background. The media component and the image box both
 * get their URL from the same resource name through a XAML markup extension. Explicit disposal
 * calls ExitXaml, which runs the remove-event hook, disposes the XAML elements and clears the
 * element fields.
 */
using System;
using System.Reflection;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVWindowControl;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using Tizen.CoreBase;
using Tizen.TV.FLUX;
using Tizen.TV.Service.Settings;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Xaml;
using Tizen.NUI.EXaml;
namespace Tizen.TV.Prism.CH_Manager
{
    [XamlFilePath("XAML/PIG_Program3_sero_L_Frame_610DDDA1.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class PIG_Program3_sero_L_Frame_610DDDA1 : Tizen.TV.FLUX.Component.Layout
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Layout mPIG_Program3_sero_L_Frame_610DDDA1;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.MediaComponent _componentC_Media_01_5386E682;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Layout _additionalInfoAreaL_FlexV_E9FF06B4;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.ImageBox _itemC_ImageBox_01_2479B485;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Layout _componentL_FlexH_CD36CB53;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private global::System.Object eXamlData;
        PIG_Program3_sero_L_Frame_610DDDA1.___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        /// <summary>
        /// The order matters: the tree is built before InitializeAppLogic, so an override can reach
        /// the element fields. UpdateLayout runs last, so it also covers any changes made there.
        /// </summary>
        public PIG_Program3_sero_L_Frame_610DDDA1() : base(Tizen.TV.FLUX.Component.LayoutTypes.Frame)
        {
            this.InitializeComponent();
            this.SetProperties();
            this.InitializeAppLogic();

            this.UpdateLayout();
        }
        /// <summary>
        ///  Method for Custom Application Logic
        /// </summary>
        protected virtual void InitializeAppLogic()
        {}
        private void SetProperties()
        {}
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            // Returns early once disposed, so repeated Dispose calls neither rerun ExitXaml nor
            // reach the base class again.
            if (this.Disposed)
            {
                return;
            }
            // Only explicit disposal releases the XAML elements; other dispose types go straight
            // to the base class.
            if (type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }
            base.Dispose(type);
        }
        /// <summary>
        /// The image box is added to the vertical area before that area becomes the media
        /// component's AdditionalInfo. Each target array lists an element followed by its
        /// ancestors, innermost first.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
            mPIG_Program3_sero_L_Frame_610DDDA1 = this;
            mPIG_Program3_sero_L_Frame_610DDDA1.Name = "PIG_Program3_sero_L_Frame_610DDDA1";
            mPIG_Program3_sero_L_Frame_610DDDA1.UnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("135, 76");
            mPIG_Program3_sero_L_Frame_610DDDA1.MinimumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            mPIG_Program3_sero_L_Frame_610DDDA1.MaximumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            var layoutParam1 = new Tizen.TV.FLUX.Component.RootLayoutParam(Tizen.TV.FLUX.Component.LayoutTypes.Frame);
            layoutParam1.Align = Tizen.TV.FLUX.Component.Aligns.TopLeft;
            layoutParam1.ItemGap = 0;
            layoutParam1.WidthResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            layoutParam1.HeightResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            layoutParam1.ExpandWidthToUIArea = false;
            layoutParam1.MarginAreaPolicy = Tizen.TV.FLUX.Component.MarginAreaPolicy.None;
            layoutParam1.Rearrange = Tizen.TV.FLUX.Component.RearrangeRules.Off;
            layoutParam1.Omission = Tizen.TV.FLUX.Component.OmissionRules.None;
            var padding1 = new Tizen.TV.FLUX.Component.Padding();
            padding1.Top = 0;
            padding1.Right = 0;
            padding1.Bottom = 0;
            padding1.Left = 0;
            layoutParam1.Padding = padding1;
            mPIG_Program3_sero_L_Frame_610DDDA1.LayoutParam = layoutParam1;
            _componentC_Media_01_5386E682 = new Tizen.TV.FLUX.Component.MediaComponent("C_Media_01");
            _componentC_Media_01_5386E682.Name = "_componentC_Media_01_5386E682";
            _componentC_Media_01_5386E682.UnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("135, 76");
            _componentC_Media_01_5386E682.MinimumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _componentC_Media_01_5386E682.MaximumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            {
                var resourceHost = new Tizen.TV.UIFW.UIConfig.XamlResourceUtility();
                resourceHost.FileName = "i_img_sw_error";
                resourceHost.IsAppResource = false;
                var provideValueTarget = new Tizen.NUI.Xaml.XamlServiceProvider ();
                var serviceProvider = provideValueTarget;

                var target = new object[] { _componentC_Media_01_5386E682, mPIG_Program3_sero_L_Frame_610DDDA1 };
                var valueTargetProvider = new SimpleValueTargetProvider (target, Tizen.TV.FLUX.Component.MediaComponent.AlternativeResourceURLProperty);
                provideValueTarget.Add (typeof(IProvideValueTarget), valueTargetProvider);
                provideValueTarget.Add (typeof(IReferenceProvider), valueTargetProvider);
                var namespaceResolver = new Tizen.NUI.Xaml.XmlNamespaceResolver ();
                namespaceResolver.Add ("", "http://tizen.org/Tizen.NUI/2018/XAML");
                namespaceResolver.Add ("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
                namespaceResolver.Add ("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
                namespaceResolver.Add ("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
                namespaceResolver.Add ("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
                namespaceResolver.Add ("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
                namespaceResolver.Add ("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
                namespaceResolver.Add ("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
                namespaceResolver.Add ("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
                namespaceResolver.Add ("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                provideValueTarget.Add (typeof(IXamlTypeResolver), new Tizen.NUI.Xaml.XamlTypeResolver (namespaceResolver, typeof(PIG_Program3_sero_L_Frame_610DDDA1).GetTypeInfo().Assembly));
                provideValueTarget.Add (typeof(IXmlLineInfoProvider), new Tizen.NUI.Xaml.XmlLineInfoProvider (new XmlLineInfo (16, 164)));
                string alternativeResourceURL = ((IMarkupExtension<string>)resourceHost).ProvideValue(serviceProvider);
                _componentC_Media_01_5386E682.AlternativeResourceURL = alternativeResourceURL;
            }
            var layoutItemParam2 = new Tizen.TV.FLUX.Component.LayoutItemParam();
            layoutItemParam2.WidthResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            layoutItemParam2.HeightResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            _componentC_Media_01_5386E682.LayoutParam = layoutItemParam2;
            _additionalInfoAreaL_FlexV_E9FF06B4 = new Tizen.TV.FLUX.Component.Layout(Tizen.TV.FLUX.Component.LayoutTypes.FlexV);
            _additionalInfoAreaL_FlexV_E9FF06B4.Name = "_additionalInfoAreaL_FlexV_E9FF06B4";
            _additionalInfoAreaL_FlexV_E9FF06B4.UnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("135, 76");
            _additionalInfoAreaL_FlexV_E9FF06B4.MinimumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            _additionalInfoAreaL_FlexV_E9FF06B4.MaximumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            var layoutParam3 = new Tizen.TV.FLUX.Component.RootLayoutParam(Tizen.TV.FLUX.Component.LayoutTypes.FlexV);
            layoutParam3.Align = Tizen.TV.FLUX.Component.Aligns.TopCenter;
            layoutParam3.ItemGap = 0;
            layoutParam3.WidthResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            layoutParam3.HeightResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            layoutParam3.ExpandWidthToUIArea = false;
            layoutParam3.MarginAreaPolicy = Tizen.TV.FLUX.Component.MarginAreaPolicy.None;
            layoutParam3.Rearrange = Tizen.TV.FLUX.Component.RearrangeRules.Off;
            layoutParam3.Omission = Tizen.TV.FLUX.Component.OmissionRules.None;
            var padding2 = new Tizen.TV.FLUX.Component.Padding();
            padding2.Top = 0;
            padding2.Right = 0;
            padding2.Bottom = 0;
            padding2.Left = 0;
            layoutParam3.Padding = padding2;
            _additionalInfoAreaL_FlexV_E9FF06B4.LayoutParam = layoutParam3;
            _itemC_ImageBox_01_2479B485 = new Tizen.TV.FLUX.Component.ImageBox();
            _itemC_ImageBox_01_2479B485.Name = "_itemC_ImageBox_01_2479B485";
            _itemC_ImageBox_01_2479B485.UnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("135, 76");
            _itemC_ImageBox_01_2479B485.MinimumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            _itemC_ImageBox_01_2479B485.MaximumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
            {
                var resourceHost = new Tizen.TV.UIFW.UIConfig.XamlResourceUtility();
                resourceHost.FileName = "i_img_sw_error";
                resourceHost.IsAppResource = false;
                var provideValueTarget = new Tizen.NUI.Xaml.XamlServiceProvider ();
                var serviceProvider = provideValueTarget;

                var target = new object[] { _itemC_ImageBox_01_2479B485, _additionalInfoAreaL_FlexV_E9FF06B4, _componentC_Media_01_5386E682, mPIG_Program3_sero_L_Frame_610DDDA1 };
                var valueTargetProvider = new SimpleValueTargetProvider (target, Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
                provideValueTarget.Add (typeof(IProvideValueTarget), valueTargetProvider);
                provideValueTarget.Add (typeof(IReferenceProvider), valueTargetProvider);
                var namespaceResolver = new Tizen.NUI.Xaml.XmlNamespaceResolver ();
                namespaceResolver.Add ("", "http://tizen.org/Tizen.NUI/2018/XAML");
                namespaceResolver.Add ("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
                namespaceResolver.Add ("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
                namespaceResolver.Add ("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
                namespaceResolver.Add ("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
                namespaceResolver.Add ("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
                namespaceResolver.Add ("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
                namespaceResolver.Add ("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
                namespaceResolver.Add ("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
                namespaceResolver.Add ("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                provideValueTarget.Add (typeof(IXamlTypeResolver), new Tizen.NUI.Xaml.XamlTypeResolver (namespaceResolver, typeof(PIG_Program3_sero_L_Frame_610DDDA1).GetTypeInfo().Assembly));
                provideValueTarget.Add (typeof(IXmlLineInfoProvider), new Tizen.NUI.Xaml.XmlLineInfoProvider (new XmlLineInfo (38, 160)));
                string resourceUrl = ((IMarkupExtension<string>)resourceHost).ProvideValue(serviceProvider);
                _itemC_ImageBox_01_2479B485.ResourceUrl = resourceUrl;
            }
            _itemC_ImageBox_01_2479B485.ScaleType = Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Crop;
            _itemC_ImageBox_01_2479B485.CropToMask = true;
            var layoutItemParam4 = new Tizen.TV.FLUX.Component.LayoutItemParam();
            layoutItemParam4.WidthResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            layoutItemParam4.HeightResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            _itemC_ImageBox_01_2479B485.LayoutParam = layoutItemParam4;
            _additionalInfoAreaL_FlexV_E9FF06B4.Add (_itemC_ImageBox_01_2479B485);
            _componentC_Media_01_5386E682.AdditionalInfo = _additionalInfoAreaL_FlexV_E9FF06B4;
            mPIG_Program3_sero_L_Frame_610DDDA1.Add (_componentC_Media_01_5386E682);
            _componentL_FlexH_CD36CB53 = new Tizen.TV.FLUX.Component.Layout(Tizen.TV.FLUX.Component.LayoutTypes.FlexH);
            _componentL_FlexH_CD36CB53.Name = "_componentL_FlexH_CD36CB53";
            _componentL_FlexH_CD36CB53.UnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("135, 76");
            _componentL_FlexH_CD36CB53.MinimumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            _componentL_FlexH_CD36CB53.MaximumUnitSize = (Tizen.TV.FLUX.UnitSize)new Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
            _componentL_FlexH_CD36CB53.ThemeBackgroundColorChip = "CC_Basic2100";
            var layoutParam5 = new Tizen.TV.FLUX.Component.RootLayoutParam(Tizen.TV.FLUX.Component.LayoutTypes.FlexH);
            layoutParam5.Align = Tizen.TV.FLUX.Component.Aligns.TopCenter;
            layoutParam5.ItemGap = 0;
            layoutParam5.WidthResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            layoutParam5.HeightResizePolicy = Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            layoutParam5.ExpandWidthToUIArea = false;
            layoutParam5.MarginAreaPolicy = Tizen.TV.FLUX.Component.MarginAreaPolicy.None;
            layoutParam5.Rearrange = Tizen.TV.FLUX.Component.RearrangeRules.Off;
            layoutParam5.Omission = Tizen.TV.FLUX.Component.OmissionRules.None;
            var padding3 = new Tizen.TV.FLUX.Component.Padding();
            padding3.Top = 0;
            padding3.Right = 0;
            padding3.Bottom = 0;
            padding3.Left = 0;
            layoutParam5.Padding = padding3;
            _componentL_FlexH_CD36CB53.LayoutParam = layoutParam5;
            mPIG_Program3_sero_L_Frame_610DDDA1.Add (_componentL_FlexH_CD36CB53);
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            // Returning null means no EXaml file is named.
            return null;
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]

        private void RemoveEventsInXaml()
        {
            // The null-conditional call does nothing if InitializeComponent has not yet created
            // the holder.
            ___Info_Of_RemoveEvent___?.Call();
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            // Events are removed before the elements are disposed. The fields are nulled
            // afterwards, so nothing reaches the disposed elements through them.
            this.RemoveEventsInXaml();
            this.DisposeXamlElements();
            eXamlData = null;
            mPIG_Program3_sero_L_Frame_610DDDA1 = null;
            _componentC_Media_01_5386E682 = null;
            _additionalInfoAreaL_FlexV_E9FF06B4 = null;
            _itemC_ImageBox_01_2479B485 = null;
            _componentL_FlexH_CD36CB53 = null;
        }
        /// <summary>
        /// Loads the tree from EXaml instead of building it in code, then rebinds each field with
        /// FindByName, using the same Name strings that InitializeComponent assigns.
        /// </summary>
        void __InitComponentRuntime()
        {
            eXamlData = this.LoadFromEXamlByRelativePath<PIG_Program3_sero_L_Frame_610DDDA1>(GetEXamlPath());
            mPIG_Program3_sero_L_Frame_610DDDA1 = this.FindByName<Tizen.TV.FLUX.Component.Layout>("mPIG_Program3_sero_L_Frame_610DDDA1");
            _componentC_Media_01_5386E682 = this.FindByName<Tizen.TV.FLUX.Component.MediaComponent>("_componentC_Media_01_5386E682");
            _additionalInfoAreaL_FlexV_E9FF06B4 = this.FindByName<Tizen.TV.FLUX.Component.Layout>("_additionalInfoAreaL_FlexV_E9FF06B4");
            _itemC_ImageBox_01_2479B485 = this.FindByName<Tizen.TV.FLUX.Component.ImageBox>("_itemC_ImageBox_01_2479B485");
            _componentL_FlexH_CD36CB53 = this.FindByName<Tizen.TV.FLUX.Component.Layout>("_componentL_FlexH_CD36CB53");
        }

        /// <summary>
        /// Holder for the remove-event hook. Its Call body is empty, so RemoveEventsInXaml has no
        /// effect here.
        /// </summary>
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
