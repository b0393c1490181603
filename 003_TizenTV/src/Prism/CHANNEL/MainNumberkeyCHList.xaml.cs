/*
 * Builds a TV overlay view whose tree is a vertical flex layout that fills the parent and aligns
 * its content bottom-right. That layout holds a horizontal wrap layout, which holds a frame
 * stacking three children in order: a background image box, a vertical layout holding a
 * single-line text box, and an empty frame. The constructor builds the tree and then updates the
 * layout. Explicit disposal calls ExitXaml, which disposes the elements and clears every field
 * that refers to them. __InitComponentRuntime fills the same fields by name lookup instead, after
 * loading from the path GetEXamlPath returns.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI.Xaml;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using _Element = Tizen.NUI.Binding.Element;
using _View = Tizen.NUI.BaseComponents.View;
using Window = Tizen.NUI.Window;
namespace Tizen.TV.Prism.CHANNEL { 
    [Tizen.NUI.Xaml.XamlFilePath("XAML/MainNumberkeyCHList.xaml")]
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public class MainNumberkeyCHList : global::Tizen.TV.FLUX.Component.RootLayout {
        
        /// <summary>
        /// Refers to this instance itself: InitializeComponent assigns it from `this`, and ExitXaml
        /// sets it back to null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.RootLayout mMainNumberkeyCHList;
        /// <summary>
        /// Outermost child: fills the parent in both directions, aligns bottom-right and has a
        /// right padding of 3.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_6B82A77C;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _layoutsL_FlexH_7DF83A8A;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _layoutsL_Frame_A87DB7D7;
        /// <summary>
        /// Draws the number_key_bg.svg app resource scaled to fill. It is added to the frame before
        /// the text layout, so it is the first of the frame's three children.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_CD05C6C4;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_CFCFB588;
        /// <summary>
        /// Shows a single line at point size 72, aligned to the end horizontally and centred
        /// vertically. An InitializeAppLogic override can reach it through this field to change its
        /// Text.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_EFD52173;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _componentL_Frame_FC96C972;
        /// <summary>
        /// Holds whatever LoadFromEXamlByRelativePath returns in __InitComponentRuntime; ExitXaml
        /// sets it to null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;
        /// <summary>
        /// Created at the start of InitializeComponent. Its Call method has an empty body, so
        /// RemoveEventsInXaml changes nothing in this class.
        /// </summary>
        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        
        /// <summary>
        /// The layer, layout type and background flag go straight to the RootLayout base
        /// constructor.
        /// </summary>
        public MainNumberkeyCHList(Layer parent, global::Tizen.TV.FLUX.Component.LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            // The tree is built first, so the fields above are set before SetProperties and
            // InitializeAppLogic can use them.
            InitializeComponent();
            SetProperties();
            // Because this virtual call is made from this constructor, a derived class's override
            // runs before that derived class's own constructor body.
            InitializeAppLogic();
            // Runs last, so any changes made by the InitializeAppLogic hook are included in the
            // layout pass.
            this.UpdateLayout();
        }
        
        /// <summary>
        /// this method provides the ability to implement application logic, and to modify user interface on this component.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
            
        }
        
        /// <summary>
        /// Set properties defined in the XAML file.
        /// </summary>
        private void SetProperties()
        {
        }

        /// <summary>
        /// this method is a callback that is called when View is disposed, and
        /// it overrides the View.Dispose() method to do what must
        /// be done when an instance of View is destroyed from the memory. 
        /// So generally, after an instance of View is disposed, the instance and
        /// all its child View that are created in this View are all disposed and
        /// removed from the memory. This method can be overridden by an inherited class to
        /// Dispose the resources that are being used in it.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            // Returns at once on a second Dispose call, so ExitXaml and the base disposal each run
            // at most once.
            if (this.Disposed) return;
            // Only explicit disposal tears down the tree; any other dispose type goes straight to
            // the base call.
            if (type == DisposeTypes.Explicit) 
            {
                ExitXaml();
            }
            // Called after ExitXaml, so the child elements are disposed and the fields are cleared
            // before the base class finishes.
            base.Dispose(type);
        }
        
        /// <summary>
        /// It is an auto-generated method.
        /// It registers all components in a XAML file and some properties of the components.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent()
        {
            ___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___ ();
            global::Tizen.TV.FLUX.Component.RootLayout TChannel_MainNumberkeyCHList;
            global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_6B82A77C;
            global::Tizen.TV.FLUX.Component.Layout _layoutsL_FlexH_7DF83A8A;
            global::Tizen.TV.FLUX.Component.Layout _layoutsL_Frame_A87DB7D7;
            global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_CD05C6C4;
            global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_CFCFB588;
            global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_EFD52173;
            global::Tizen.TV.FLUX.Component.Layout _componentL_Frame_FC96C972;
            TChannel_MainNumberkeyCHList = this;
            _componentL_FlexV_6B82A77C = new global::Tizen.TV.FLUX.Component.Layout (global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV);
            _componentL_FlexV_6B82A77C.IsCreateByXaml = true;
            _layoutsL_FlexH_7DF83A8A = new global::Tizen.TV.FLUX.Component.Layout (global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH);
            _layoutsL_FlexH_7DF83A8A.IsCreateByXaml = true;
            _layoutsL_Frame_A87DB7D7 = new global::Tizen.TV.FLUX.Component.Layout (global::Tizen.TV.FLUX.Component.LayoutTypes.Frame);
            _layoutsL_Frame_A87DB7D7.IsCreateByXaml = true;
            _componentC_ImageBox_01_CD05C6C4 = new global::Tizen.TV.FLUX.Component.ImageBox ();
            _componentC_ImageBox_01_CD05C6C4.IsCreateByXaml = true;
            _componentL_FlexV_CFCFB588 = new global::Tizen.TV.FLUX.Component.Layout (global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV);
            _componentL_FlexV_CFCFB588.IsCreateByXaml = true;
            _componentC_TextBoxSingleLine_01_EFD52173 = new global::Tizen.TV.FLUX.Component.TextBox ("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_EFD52173.IsCreateByXaml = true;
            _componentL_Frame_FC96C972 = new global::Tizen.TV.FLUX.Component.Layout (global::Tizen.TV.FLUX.Component.LayoutTypes.Frame);
            _componentL_Frame_FC96C972.IsCreateByXaml = true;
            TChannel_MainNumberkeyCHList.IsCreateByXaml = true;
            var __nameScope = new global::Tizen.NUI.Binding.Internals.NameScope ();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope (TChannel_MainNumberkeyCHList, __nameScope);
            __nameScope.RegisterName ("mMainNumberkeyCHList", TChannel_MainNumberkeyCHList);
            if (TChannel_MainNumberkeyCHList.StyleId == null) TChannel_MainNumberkeyCHList.StyleId = "mMainNumberkeyCHList";
            __nameScope.RegisterName ("_componentL_FlexV_6B82A77C", _componentL_FlexV_6B82A77C);
            if (_componentL_FlexV_6B82A77C.StyleId == null) _componentL_FlexV_6B82A77C.StyleId = "_componentL_FlexV_6B82A77C";
            __nameScope.RegisterName ("_layoutsL_FlexH_7DF83A8A", _layoutsL_FlexH_7DF83A8A);
            if (_layoutsL_FlexH_7DF83A8A.StyleId == null) _layoutsL_FlexH_7DF83A8A.StyleId = "_layoutsL_FlexH_7DF83A8A";
            __nameScope.RegisterName ("_layoutsL_Frame_A87DB7D7", _layoutsL_Frame_A87DB7D7);
            if (_layoutsL_Frame_A87DB7D7.StyleId == null) _layoutsL_Frame_A87DB7D7.StyleId = "_layoutsL_Frame_A87DB7D7";
            __nameScope.RegisterName ("_componentC_ImageBox_01_CD05C6C4", _componentC_ImageBox_01_CD05C6C4);
            if (_componentC_ImageBox_01_CD05C6C4.StyleId == null) _componentC_ImageBox_01_CD05C6C4.StyleId = "_componentC_ImageBox_01_CD05C6C4";
            __nameScope.RegisterName ("_componentL_FlexV_CFCFB588", _componentL_FlexV_CFCFB588);
            if (_componentL_FlexV_CFCFB588.StyleId == null) _componentL_FlexV_CFCFB588.StyleId = "_componentL_FlexV_CFCFB588";
            __nameScope.RegisterName ("_componentC_TextBoxSingleLine_01_EFD52173", _componentC_TextBoxSingleLine_01_EFD52173);
            if (_componentC_TextBoxSingleLine_01_EFD52173.StyleId == null) _componentC_TextBoxSingleLine_01_EFD52173.StyleId = "_componentC_TextBoxSingleLine_01_EFD52173";
            __nameScope.RegisterName ("_componentL_Frame_FC96C972", _componentL_Frame_FC96C972);
            if (_componentL_Frame_FC96C972.StyleId == null) _componentL_Frame_FC96C972.StyleId = "_componentL_Frame_FC96C972";
            this.mMainNumberkeyCHList = TChannel_MainNumberkeyCHList;
            this._componentL_FlexV_6B82A77C = _componentL_FlexV_6B82A77C;
            this._layoutsL_FlexH_7DF83A8A = _layoutsL_FlexH_7DF83A8A;
            this._layoutsL_Frame_A87DB7D7 = _layoutsL_Frame_A87DB7D7;
            this._componentC_ImageBox_01_CD05C6C4 = _componentC_ImageBox_01_CD05C6C4;
            this._componentL_FlexV_CFCFB588 = _componentL_FlexV_CFCFB588;
            this._componentC_TextBoxSingleLine_01_EFD52173 = _componentC_TextBoxSingleLine_01_EFD52173;
            this._componentL_Frame_FC96C972 = _componentL_Frame_FC96C972;
            TChannel_MainNumberkeyCHList.Name = "MainNumberkeyCHList";
            _componentL_FlexV_6B82A77C.Name = "_componentL_FlexV_6B82A77C";
            _componentL_FlexV_6B82A77C.UnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("240, 135");
            _componentL_FlexV_6B82A77C.MinimumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("-99999, 0");
            _componentL_FlexV_6B82A77C.MaximumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("-99999, 0");
            var _componentL_FlexV_6B82A77C_LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam (global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV);
            _componentL_FlexV_6B82A77C_LayoutParam.Align = global::Tizen.TV.FLUX.Component.Aligns.BottomRight;
            _componentL_FlexV_6B82A77C_LayoutParam.ItemGap = 0;
            _componentL_FlexV_6B82A77C_LayoutParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            _componentL_FlexV_6B82A77C_LayoutParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
            _componentL_FlexV_6B82A77C_LayoutParam.ExpandWidthToUIArea = true;
            _componentL_FlexV_6B82A77C_LayoutParam.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea;
            _componentL_FlexV_6B82A77C_LayoutParam.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off;
            _componentL_FlexV_6B82A77C_LayoutParam.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            global::Tizen.TV.FLUX.Component.Padding _componentL_FlexV_6B82A77C_LayoutParam_Padding = new global::Tizen.TV.FLUX.Component.Padding ();
            _componentL_FlexV_6B82A77C_LayoutParam_Padding.Top = 0;
            _componentL_FlexV_6B82A77C_LayoutParam_Padding.Right = 3;
            _componentL_FlexV_6B82A77C_LayoutParam_Padding.Bottom = 0;
            _componentL_FlexV_6B82A77C_LayoutParam_Padding.Left = 0;
            _componentL_FlexV_6B82A77C_LayoutParam.Padding = _componentL_FlexV_6B82A77C_LayoutParam_Padding;
            _componentL_FlexV_6B82A77C.LayoutParam = _componentL_FlexV_6B82A77C_LayoutParam;
            _layoutsL_FlexH_7DF83A8A.Name = "_layoutsL_FlexH_7DF83A8A";
            _layoutsL_FlexH_7DF83A8A.UnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("73, 33");
            _layoutsL_FlexH_7DF83A8A.MinimumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("-99999, -99999");
            _layoutsL_FlexH_7DF83A8A.MaximumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("-99999, -99999");
            var _layoutsL_FlexH_7DF83A8A_LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam (global::Tizen.TV.FLUX.Component.LayoutTypes.FlexH);
            _layoutsL_FlexH_7DF83A8A_LayoutParam.Align = global::Tizen.TV.FLUX.Component.Aligns.BottomRight;
            _layoutsL_FlexH_7DF83A8A_LayoutParam.ItemGap = 0;
            _layoutsL_FlexH_7DF83A8A_LayoutParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap;
            _layoutsL_FlexH_7DF83A8A_LayoutParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap;
            _layoutsL_FlexH_7DF83A8A_LayoutParam.ExpandWidthToUIArea = false;
            _layoutsL_FlexH_7DF83A8A_LayoutParam.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea;
            _layoutsL_FlexH_7DF83A8A_LayoutParam.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off;
            _layoutsL_FlexH_7DF83A8A_LayoutParam.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            global::Tizen.TV.FLUX.Component.Padding _layoutsL_FlexH_7DF83A8A_LayoutParam_Padding = new global::Tizen.TV.FLUX.Component.Padding ();
            _layoutsL_FlexH_7DF83A8A_LayoutParam_Padding.Top = 0;
            _layoutsL_FlexH_7DF83A8A_LayoutParam_Padding.Right = 0;
            _layoutsL_FlexH_7DF83A8A_LayoutParam_Padding.Bottom = 0;
            _layoutsL_FlexH_7DF83A8A_LayoutParam_Padding.Left = 0;
            _layoutsL_FlexH_7DF83A8A_LayoutParam.Padding = _layoutsL_FlexH_7DF83A8A_LayoutParam_Padding;
            _layoutsL_FlexH_7DF83A8A.LayoutParam = _layoutsL_FlexH_7DF83A8A_LayoutParam;
            _layoutsL_Frame_A87DB7D7.Name = "_layoutsL_Frame_A87DB7D7";
            _layoutsL_Frame_A87DB7D7.UnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("73, 33");
            _layoutsL_Frame_A87DB7D7.MinimumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("-99999, -99999");
            _layoutsL_Frame_A87DB7D7.MaximumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("-99999, -99999");
            var _layoutsL_Frame_A87DB7D7_LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam (global::Tizen.TV.FLUX.Component.LayoutTypes.Frame);
            _layoutsL_Frame_A87DB7D7_LayoutParam.Align = global::Tizen.TV.FLUX.Component.Aligns.BottomRight;
            _layoutsL_Frame_A87DB7D7_LayoutParam.ItemGap = 0;
            _layoutsL_Frame_A87DB7D7_LayoutParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap;
            _layoutsL_Frame_A87DB7D7_LayoutParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap;
            _layoutsL_Frame_A87DB7D7_LayoutParam.Weight = 1;
            _layoutsL_Frame_A87DB7D7_LayoutParam.ExpandWidthToUIArea = false;
            _layoutsL_Frame_A87DB7D7_LayoutParam.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea;
            _layoutsL_Frame_A87DB7D7_LayoutParam.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off;
            _layoutsL_Frame_A87DB7D7_LayoutParam.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            global::Tizen.TV.FLUX.Component.Padding _layoutsL_Frame_A87DB7D7_LayoutParam_Padding = new global::Tizen.TV.FLUX.Component.Padding ();
            _layoutsL_Frame_A87DB7D7_LayoutParam_Padding.Top = 0;
            _layoutsL_Frame_A87DB7D7_LayoutParam_Padding.Right = 0;
            _layoutsL_Frame_A87DB7D7_LayoutParam_Padding.Bottom = 0;
            _layoutsL_Frame_A87DB7D7_LayoutParam_Padding.Left = 0;
            _layoutsL_Frame_A87DB7D7_LayoutParam.Padding = _layoutsL_Frame_A87DB7D7_LayoutParam_Padding;
            _layoutsL_Frame_A87DB7D7.LayoutParam = _layoutsL_Frame_A87DB7D7_LayoutParam;
            _componentC_ImageBox_01_CD05C6C4.Name = "_componentC_ImageBox_01_CD05C6C4";
            _componentC_ImageBox_01_CD05C6C4.UnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("73, 33");
            _componentC_ImageBox_01_CD05C6C4.MinimumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("0, 0");
            _componentC_ImageBox_01_CD05C6C4.MaximumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("0, 0");
            global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility __XamlResourceUtility_0 = new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility ();
            __XamlResourceUtility_0.FileName = "number_key_bg.svg";
            __XamlResourceUtility_0.IsAppResource = true;
            global::Tizen.NUI.Xaml.XamlServiceProvider __XamlServiceProvider_1 = new global::Tizen.NUI.Xaml.XamlServiceProvider ();
            global::Tizen.NUI.Xaml.XamlServiceProvider __XamlServiceProvider_0 = __XamlServiceProvider_1;
            var __SimpleValueTargetProvider_0 = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider (new object[]{_componentC_ImageBox_01_CD05C6C4, _layoutsL_Frame_A87DB7D7, _layoutsL_FlexH_7DF83A8A, _componentL_FlexV_6B82A77C, TChannel_MainNumberkeyCHList}, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
            __XamlServiceProvider_0.Add (typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), __SimpleValueTargetProvider_0);
            __XamlServiceProvider_1.Add (typeof(global::Tizen.NUI.Xaml.IReferenceProvider), __SimpleValueTargetProvider_0);
            global::Tizen.NUI.Xaml.XamlServiceProvider __XamlServiceProvider_2 = __XamlServiceProvider_1;
            global::Tizen.NUI.Xaml.XmlNamespaceResolver __XmlNamespaceResolver_0 = new global::Tizen.NUI.Xaml.XmlNamespaceResolver ();
            __XmlNamespaceResolver_0.Add ("", "http://tizen.org/Tizen.NUI/2018/XAML");
            __XmlNamespaceResolver_0.Add ("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
            __XmlNamespaceResolver_0.Add ("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
            __XmlNamespaceResolver_0.Add ("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
            __XmlNamespaceResolver_0.Add ("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
            __XmlNamespaceResolver_0.Add ("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
            __XmlNamespaceResolver_0.Add ("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
            __XmlNamespaceResolver_0.Add ("l", "clr-namespace:Tizen.TV.Prism.CHANNEL");
            __XmlNamespaceResolver_0.Add ("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
            __XmlNamespaceResolver_0.Add ("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XamlServiceProvider_2.Add (typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver (__XmlNamespaceResolver_0, typeof(global::Tizen.TV.Prism.CHANNEL.MainNumberkeyCHList).GetTypeInfo ().Assembly));
            __XamlServiceProvider_1.Add (typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider (new global::Tizen.NUI.Xaml.XmlLineInfo (45, 169)));
            string __Resource0 = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)__XamlResourceUtility_0).ProvideValue (__XamlServiceProvider_1);
            _componentC_ImageBox_01_CD05C6C4.ResourceUrl = __Resource0;
            _componentC_ImageBox_01_CD05C6C4.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fill;
            var _componentC_ImageBox_01_CD05C6C4_LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam ();
            _componentC_ImageBox_01_CD05C6C4_LayoutParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap;
            _componentC_ImageBox_01_CD05C6C4_LayoutParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap;
            _componentC_ImageBox_01_CD05C6C4_LayoutParam.Weight = 0;
            _componentC_ImageBox_01_CD05C6C4.LayoutParam = _componentC_ImageBox_01_CD05C6C4_LayoutParam;
            _layoutsL_Frame_A87DB7D7.Add (_componentC_ImageBox_01_CD05C6C4);
            _componentL_FlexV_CFCFB588.Name = "_componentL_FlexV_CFCFB588";
            _componentL_FlexV_CFCFB588.UnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("73, 33");
            _componentL_FlexV_CFCFB588.MinimumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("-99999, 33");
            _componentL_FlexV_CFCFB588.MaximumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("-99999, 33");
            var _componentL_FlexV_CFCFB588_LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam (global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV);
            _componentL_FlexV_CFCFB588_LayoutParam.Align = global::Tizen.TV.FLUX.Component.Aligns.Center;
            _componentL_FlexV_CFCFB588_LayoutParam.ItemGap = 1;
            _componentL_FlexV_CFCFB588_LayoutParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap;
            _componentL_FlexV_CFCFB588_LayoutParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
            _componentL_FlexV_CFCFB588_LayoutParam.ExpandWidthToUIArea = false;
            _componentL_FlexV_CFCFB588_LayoutParam.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea;
            _componentL_FlexV_CFCFB588_LayoutParam.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off;
            _componentL_FlexV_CFCFB588_LayoutParam.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            global::Tizen.TV.FLUX.Component.Padding _componentL_FlexV_CFCFB588_LayoutParam_Padding = new global::Tizen.TV.FLUX.Component.Padding ();
            _componentL_FlexV_CFCFB588_LayoutParam_Padding.Top = 3;
            _componentL_FlexV_CFCFB588_LayoutParam_Padding.Right = 4;
            _componentL_FlexV_CFCFB588_LayoutParam_Padding.Bottom = 3;
            _componentL_FlexV_CFCFB588_LayoutParam_Padding.Left = 4;
            _componentL_FlexV_CFCFB588_LayoutParam.Padding = _componentL_FlexV_CFCFB588_LayoutParam_Padding;
            _componentL_FlexV_CFCFB588.LayoutParam = _componentL_FlexV_CFCFB588_LayoutParam;
            _componentC_TextBoxSingleLine_01_EFD52173.Name = "_componentC_TextBoxSingleLine_01_EFD52173";
            _componentC_TextBoxSingleLine_01_EFD52173.UnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("65, 13");
            _componentC_TextBoxSingleLine_01_EFD52173.MinimumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("0, 0");
            _componentC_TextBoxSingleLine_01_EFD52173.MaximumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("0, 0");
            _componentC_TextBoxSingleLine_01_EFD52173.Text = "8888-888";
            _componentC_TextBoxSingleLine_01_EFD52173.PointSize = 72;
            _componentC_TextBoxSingleLine_01_EFD52173.TextWeight = "QuavilorOneUI_400";
            _componentC_TextBoxSingleLine_01_EFD52173.HorizontalAlign = Tizen.NUI.HorizontalAlignment.End;
            _componentC_TextBoxSingleLine_01_EFD52173.VerticalAlign = Tizen.NUI.VerticalAlignment.Center;
            _componentC_TextBoxSingleLine_01_EFD52173.OverflowOption = 1;
            var _componentC_TextBoxSingleLine_01_EFD52173_LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam ();
            _componentC_TextBoxSingleLine_01_EFD52173_LayoutParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap;
            _componentC_TextBoxSingleLine_01_EFD52173_LayoutParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap;
            _componentC_TextBoxSingleLine_01_EFD52173_LayoutParam.Weight = 1;
            _componentC_TextBoxSingleLine_01_EFD52173_LayoutParam.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            _componentC_TextBoxSingleLine_01_EFD52173.LayoutParam = _componentC_TextBoxSingleLine_01_EFD52173_LayoutParam;
            global::Tizen.NUI.Extents _componentC_TextBoxSingleLine_01_EFD52173_UnitPadding = new global::Tizen.NUI.Extents ();
            _componentC_TextBoxSingleLine_01_EFD52173_UnitPadding.Start = (ushort)(0);
            _componentC_TextBoxSingleLine_01_EFD52173_UnitPadding.End = (ushort)(0);
            _componentC_TextBoxSingleLine_01_EFD52173_UnitPadding.Top = (ushort)(0);
            _componentC_TextBoxSingleLine_01_EFD52173_UnitPadding.Bottom = (ushort)(0);
            _componentC_TextBoxSingleLine_01_EFD52173.UnitPadding = _componentC_TextBoxSingleLine_01_EFD52173_UnitPadding;
            _componentL_FlexV_CFCFB588.Add (_componentC_TextBoxSingleLine_01_EFD52173);
            _layoutsL_Frame_A87DB7D7.Add (_componentL_FlexV_CFCFB588);
            _componentL_Frame_FC96C972.Name = "_componentL_Frame_FC96C972";
            _componentL_Frame_FC96C972.UnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("73, 33");
            _componentL_Frame_FC96C972.MinimumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("-99999, -99999");
            _componentL_Frame_FC96C972.MaximumUnitSize = (UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter ().ConvertFromInvariantString ("-99999, -99999");
            var _componentL_Frame_FC96C972_LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam (global::Tizen.TV.FLUX.Component.LayoutTypes.Frame);
            _componentL_Frame_FC96C972_LayoutParam.Align = global::Tizen.TV.FLUX.Component.Aligns.BottomRight;
            _componentL_Frame_FC96C972_LayoutParam.ItemGap = 0;
            _componentL_Frame_FC96C972_LayoutParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap;
            _componentL_Frame_FC96C972_LayoutParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Wrap;
            _componentL_Frame_FC96C972_LayoutParam.ExpandWidthToUIArea = false;
            _componentL_Frame_FC96C972_LayoutParam.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.VariableMarginSizeBasedOnLayoutArea;
            _componentL_Frame_FC96C972_LayoutParam.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off;
            _componentL_Frame_FC96C972_LayoutParam.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None;
            global::Tizen.TV.FLUX.Component.Padding _componentL_Frame_FC96C972_LayoutParam_Padding = new global::Tizen.TV.FLUX.Component.Padding ();
            _componentL_Frame_FC96C972_LayoutParam_Padding.Top = 0;
            _componentL_Frame_FC96C972_LayoutParam_Padding.Right = 0;
            _componentL_Frame_FC96C972_LayoutParam_Padding.Bottom = 0;
            _componentL_Frame_FC96C972_LayoutParam_Padding.Left = 0;
            _componentL_Frame_FC96C972_LayoutParam.Padding = _componentL_Frame_FC96C972_LayoutParam_Padding;
            _componentL_Frame_FC96C972.LayoutParam = _componentL_Frame_FC96C972_LayoutParam;
            _layoutsL_Frame_A87DB7D7.Add (_componentL_Frame_FC96C972);
            _layoutsL_FlexH_7DF83A8A.Add (_layoutsL_Frame_A87DB7D7);
            _componentL_FlexV_6B82A77C.Add (_layoutsL_FlexH_7DF83A8A);
            TChannel_MainNumberkeyCHList.Add (_componentL_FlexV_6B82A77C);
            
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private string GetEXamlPath()
        {
            // Returns null, and __InitComponentRuntime passes this value unchanged to
            // LoadFromEXamlByRelativePath.
            return null;
        }
       
        /// <summary>
        /// It is an auto-generated method.
        /// Remove all events that are registered via ExitXaml method.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void RemoveEventsInXaml()
        {
            // The null check covers a call made before InitializeComponent has created the holder.
            if (___Info_Of_RemoveEvent___ != null) ___Info_Of_RemoveEvent___.Call ();
        }
        
        /// <summary>
        /// It is an auto-generated method.
        /// It removes a mapping from the page script to elements in the .xaml file, and reset all variables to default.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        internal void ExitXaml()
        {
            RemoveEventsInXaml ();
            // Disposes this view's elements while the fields below still refer to them.
            global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements (this);
            eXamlData = null;
            // Clearing each field drops this view's references to the disposed children.
            this.mMainNumberkeyCHList = null;
            this._componentL_FlexV_6B82A77C = null;
            this._layoutsL_FlexH_7DF83A8A = null;
            this._layoutsL_Frame_A87DB7D7 = null;
            this._componentC_ImageBox_01_CD05C6C4 = null;
            this._componentL_FlexV_CFCFB588 = null;
            this._componentC_TextBoxSingleLine_01_EFD52173 = null;
            this._componentL_Frame_FC96C972 = null;
            
        }
        
        /// <summary>
        /// It is an auto-generated method.
        /// It binds runtime variables to the components.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Loads first, because the FindByName lookups below rely on the names being registered
            // in the loaded tree.
            eXamlData = global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<MainNumberkeyCHList>(this, GetEXamlPath());
            // Each lookup uses the same name string under which InitializeComponent registers that
            // element.
            mMainNumberkeyCHList = this.FindByName<global::Tizen.TV.FLUX.Component.RootLayout>("mMainNumberkeyCHList");
            _componentL_FlexV_6B82A77C = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_FlexV_6B82A77C");
            _layoutsL_FlexH_7DF83A8A = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layoutsL_FlexH_7DF83A8A");
            _layoutsL_Frame_A87DB7D7 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_layoutsL_Frame_A87DB7D7");
            _componentC_ImageBox_01_CD05C6C4 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>("_componentC_ImageBox_01_CD05C6C4");
            _componentL_FlexV_CFCFB588 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_FlexV_CFCFB588");
            _componentC_TextBoxSingleLine_01_EFD52173 = this.FindByName<global::Tizen.TV.FLUX.Component.TextBox>("_componentC_TextBoxSingleLine_01_EFD52173");
            _componentL_Frame_FC96C972 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_componentL_Frame_FC96C972");
            
        }

        private sealed class ___Type___For___RemoveEvent___
        {
            public void Call()
            {
            }
        }
    }
}
