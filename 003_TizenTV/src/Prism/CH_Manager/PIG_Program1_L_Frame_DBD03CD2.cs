/*
 * Builds a fixed-size frame layout that holds one media component, whose additional-info area is a
 * vertical flex layout containing a cropped image box. The media's alternative URL and the image's
 * URL resolve from the same resource file name. The constructor builds the child tree, runs the
 * empty SetProperties hook and the overridable InitializeAppLogic hook, then calls UpdateLayout.
 * Explicit disposal releases the XAML elements and clears the child fields before base disposal.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Internals;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.EXaml;
using Tizen.NUI.Xaml;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Prism.CH_Manager
{
	[XamlFilePath("XAML/PIG_Program1_L_Frame_DBD03CD2.xaml")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public class PIG_Program1_L_Frame_DBD03CD2 : global::Tizen.TV.FLUX.Component.Layout
	{
		/// <summary>
		/// InitializeComponent assigns this instance itself to this field.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]public global::Tizen.TV.FLUX.Component.Layout mPIG_Program1_L_Frame_DBD03CD2;
		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]public global::Tizen.TV.FLUX.Component.MediaComponent _componentC_Media_01_0D13D276;
		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]public global::Tizen.TV.FLUX.Component.Layout _additionalInfoAreaL_FlexV_2C1200C0;
		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]public global::Tizen.TV.FLUX.Component.ImageBox _itemC_ImageBox_01_57D51D78;
		/// <summary>
		/// Only __InitComponentRuntime sets this, and ExitXaml clears it.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]private object eXamlData;
		public PIG_Program1_L_Frame_DBD03CD2() :
				base(global::Tizen.TV.FLUX.Component.LayoutTypes.Frame)
		{
			InitializeComponent();
			SetProperties();
			// This virtual call runs a derived override before the derived constructor's own body
			// runs.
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
			// Returning early here keeps a repeated Dispose from running ExitXaml a second time.
			if(Disposed)
			{
				return;
			}
			else if (type == DisposeTypes.Explicit)
			{
				// Called by User
				ExitXaml();
			}
			// Base disposal runs for both explicit and implicit disposal.
			base.Dispose(type);
		}

		/// <summary>
		/// Creates the three children and registers each one under its field name in a new name
		/// scope, setting StyleId only when it is null. It then sets sizes, layout params and URLs,
		/// and nests the image in the flex area, the flex area as the media's AdditionalInfo, and
		/// the media under this frame.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		private void InitializeComponent()
		{
			___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
			global::Tizen.TV.FLUX.Component.LayoutTypes __ctorArgOf_mPIG_Program1_L_Frame_DBD03CD2 = global::Tizen.TV.FLUX.Component.LayoutTypes.Frame;
			global::Tizen.TV.FLUX.Component.LayoutTypes __ctorArgOf__LayoutParam__mPIG_Program1_L_Frame_DBD03CD2 = global::Tizen.TV.FLUX.Component.LayoutTypes.Frame;
			global::Tizen.TV.FLUX.Component.Padding __setterArgOf__LayoutParam__mPIG_Program1_L_Frame_DBD03CD2_Padding = new global::Tizen.TV.FLUX.Component.Padding ();
			global::Tizen.TV.FLUX.Component.RootLayoutParam __LayoutParamOf_mPIG_Program1_L_Frame_DBD03CD2 = new global::Tizen.TV.FLUX.Component.RootLayoutParam (__ctorArgOf__LayoutParam__mPIG_Program1_L_Frame_DBD03CD2);
			global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility __setterArgOf__C_Media_01_0D13D276_AlternativeResourceURL = new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility ();
			string __ctorArgOf__C_Media_01_0D13D276 = "C_Media_01";
			global::Tizen.TV.FLUX.Component.LayoutItemParam __setterArgOf__LayoutParam__C_Media_01_0D13D276 = new global::Tizen.TV.FLUX.Component.LayoutItemParam ();
			global::Tizen.TV.FLUX.Component.LayoutTypes __ctorArgOf__additionalInfoAreaL_FlexV_2C1200C0 = global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV;
			global::Tizen.TV.FLUX.Component.LayoutTypes __ctorArgOf__LayoutParam__additionalInfoAreaL_FlexV_2C1200C0 = global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV;
			global::Tizen.TV.FLUX.Component.Padding __setterArgOf__LayoutParam__additionalInfoAreaL_FlexV_2C1200C0_Padding = new global::Tizen.TV.FLUX.Component.Padding ();
			global::Tizen.TV.FLUX.Component.RootLayoutParam __LayoutParamOf__additionalInfoAreaL_FlexV_2C1200C0 = new global::Tizen.TV.FLUX.Component.RootLayoutParam (__ctorArgOf__LayoutParam__additionalInfoAreaL_FlexV_2C1200C0);
			global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility __setterArgOf__itemComp__ImageBox_01_57D51D78_ResourceUrl = new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility ();
			global::Tizen.TV.FLUX.Component.LayoutItemParam __setterArgOf__LayoutParam__itemComp__ImageBox_01_57D51D78 = new global::Tizen.TV.FLUX.Component.LayoutItemParam ();
			global::Tizen.TV.FLUX.Component.ImageBox __ctorArgOf__itemComp__ImageBox_01_57D51D78;
			__ctorArgOf__itemComp__ImageBox_01_57D51D78 = new global::Tizen.TV.FLUX.Component.ImageBox ();
			__ctorArgOf__itemComp__ImageBox_01_57D51D78.IsCreateByXaml = true;
			global::Tizen.TV.FLUX.Component.Layout __ctorArgOf__componentC0__layout_item_2C1200C0;
			__ctorArgOf__componentC0__layout_item_2C1200C0 = new global::Tizen.TV.FLUX.Component.Layout (__ctorArgOf__additionalInfoAreaL_FlexV_2C1200C0);
			__ctorArgOf__componentC0__layout_item_2C1200C0.IsCreateByXaml = true;
			global::Tizen.TV.FLUX.Component.MediaComponent __ctorArgOf__componentC0__component_0D13D276;
			__ctorArgOf__componentC0__component_0D13D276 = new global::Tizen.TV.FLUX.Component.MediaComponent (__ctorArgOf__C_Media_01_0D13D276);
			__ctorArgOf__componentC0__component_0D13D276.IsCreateByXaml = true;
			global::Tizen.TV.Prism.CH_Manager.PIG_Program1_L_Frame_DBD03CD2 __parentOf_componentC0__component_0D13D276 = this;
			__parentOf_componentC0__component_0D13D276.IsCreateByXaml = true;
			INameScope __rootElement = new NameScope();
			NameScope.SetNameScope (__parentOf_componentC0__component_0D13D276, __rootElement);
			__rootElement.RegisterName("mPIG_Program1_L_Frame_DBD03CD2", __parentOf_componentC0__component_0D13D276);
			if ((__parentOf_componentC0__component_0D13D276.StyleId == null))
				__parentOf_componentC0__component_0D13D276.StyleId = "mPIG_Program1_L_Frame_DBD03CD2";
			__rootElement.RegisterName("_componentC_Media_01_0D13D276", __ctorArgOf__componentC0__component_0D13D276);
			if ((__ctorArgOf__componentC0__component_0D13D276.StyleId == null))
				__ctorArgOf__componentC0__component_0D13D276.StyleId = "_componentC_Media_01_0D13D276";
			__rootElement.RegisterName("_additionalInfoAreaL_FlexV_2C1200C0", __ctorArgOf__componentC0__layout_item_2C1200C0);
			if ((__ctorArgOf__componentC0__layout_item_2C1200C0.StyleId == null))
				__ctorArgOf__componentC0__layout_item_2C1200C0.StyleId = "_additionalInfoAreaL_FlexV_2C1200C0";
			__rootElement.RegisterName("_itemC_ImageBox_01_57D51D78", __ctorArgOf__itemComp__ImageBox_01_57D51D78);
			if ((__ctorArgOf__itemComp__ImageBox_01_57D51D78.StyleId == null))
				__ctorArgOf__itemComp__ImageBox_01_57D51D78.StyleId = "_itemC_ImageBox_01_57D51D78";
			mPIG_Program1_L_Frame_DBD03CD2 = __parentOf_componentC0__component_0D13D276;
			_componentC_Media_01_0D13D276 = __ctorArgOf__componentC0__component_0D13D276;
			_additionalInfoAreaL_FlexV_2C1200C0 = __ctorArgOf__componentC0__layout_item_2C1200C0;
			_itemC_ImageBox_01_57D51D78 = __ctorArgOf__itemComp__ImageBox_01_57D51D78;
			__parentOf_componentC0__component_0D13D276.Name = "PIG_Program1_L_Frame_DBD03CD2";
			__parentOf_componentC0__component_0D13D276.UnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("48, 27");
			__parentOf_componentC0__component_0D13D276.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
			__parentOf_componentC0__component_0D13D276.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
			__LayoutParamOf_mPIG_Program1_L_Frame_DBD03CD2.Align = global::Tizen.TV.FLUX.Component.Aligns.Center;
			__LayoutParamOf_mPIG_Program1_L_Frame_DBD03CD2.ItemGap = 0;
			__LayoutParamOf_mPIG_Program1_L_Frame_DBD03CD2.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
			__LayoutParamOf_mPIG_Program1_L_Frame_DBD03CD2.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
			__LayoutParamOf_mPIG_Program1_L_Frame_DBD03CD2.ExpandWidthToUIArea = false;
			__LayoutParamOf_mPIG_Program1_L_Frame_DBD03CD2.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.None;
			__LayoutParamOf_mPIG_Program1_L_Frame_DBD03CD2.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off;
			__LayoutParamOf_mPIG_Program1_L_Frame_DBD03CD2.Omission = Tizen.TV.FLUX.Component.OmissionRules.None;
			__setterArgOf__LayoutParam__mPIG_Program1_L_Frame_DBD03CD2_Padding.Top = 0;
			__setterArgOf__LayoutParam__mPIG_Program1_L_Frame_DBD03CD2_Padding.Right = 0;
			__setterArgOf__LayoutParam__mPIG_Program1_L_Frame_DBD03CD2_Padding.Bottom = 0;
			__setterArgOf__LayoutParam__mPIG_Program1_L_Frame_DBD03CD2_Padding.Left = 0;
			__LayoutParamOf_mPIG_Program1_L_Frame_DBD03CD2.Padding = __setterArgOf__LayoutParam__mPIG_Program1_L_Frame_DBD03CD2_Padding;
			__parentOf_componentC0__component_0D13D276.LayoutParam = __LayoutParamOf_mPIG_Program1_L_Frame_DBD03CD2;
			__ctorArgOf__componentC0__component_0D13D276.Name = "_componentC_Media_01_0D13D276";
			__ctorArgOf__componentC0__component_0D13D276.UnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("48, 27");
			__ctorArgOf__componentC0__component_0D13D276.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
			__ctorArgOf__componentC0__component_0D13D276.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
			__setterArgOf__C_Media_01_0D13D276_AlternativeResourceURL.FileName = "i_img_sw_error";
			__setterArgOf__C_Media_01_0D13D276_AlternativeResourceURL.IsAppResource = false;
			string xamlResourceUtility__AlternativeResourceURL_ProvideValue( IServiceProvider root ) { return ((IMarkupExtension<global::System.String>)__setterArgOf__C_Media_01_0D13D276_AlternativeResourceURL).ProvideValue ( root ); }
			XamlServiceProvider __service_provider = new XamlServiceProvider ();
			SimpleValueTargetProvider __valueTargetProvider = new SimpleValueTargetProvider (new object[] {__ctorArgOf__componentC0__component_0D13D276, __parentOf_componentC0__component_0D13D276}, MediaComponent.AlternativeResourceURLProperty);
			__service_provider.Add (typeof (IProvideValueTarget), __valueTargetProvider);
			__service_provider.Add (typeof (IReferenceProvider), __valueTargetProvider);
			XmlNamespaceResolver __namespaceResolver = new XmlNamespaceResolver ();
			__namespaceResolver.Add ("", "http://tizen.org/Tizen.NUI/2018/XAML");
			__namespaceResolver.Add ("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
			__namespaceResolver.Add ("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
			__namespaceResolver.Add ("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
			__namespaceResolver.Add ("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
			__namespaceResolver.Add ("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
			__namespaceResolver.Add ("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
			__namespaceResolver.Add ("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
			__namespaceResolver.Add ("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
			__namespaceResolver.Add ("x", "http://schemas.microsoft.com/winfx/2009/xaml");
			__service_provider.Add (typeof (IXamlTypeResolver), new XamlTypeResolver (__namespaceResolver, typeof (PIG_Program1_L_Frame_DBD03CD2).GetTypeInfo ().Assembly));
			__service_provider.Add (typeof (IXmlLineInfoProvider), new XmlLineInfoProvider (new XmlLineInfo (16, 163)));
			String __value_of_componentC0__component_0D13D276_AlternativeResourceURL = xamlResourceUtility__AlternativeResourceURL_ProvideValue( __service_provider );
			__ctorArgOf__componentC0__component_0D13D276.AlternativeResourceURL = __value_of_componentC0__component_0D13D276_AlternativeResourceURL;
			__setterArgOf__LayoutParam__C_Media_01_0D13D276.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
			__setterArgOf__LayoutParam__C_Media_01_0D13D276.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
			__ctorArgOf__componentC0__component_0D13D276.LayoutParam = __setterArgOf__LayoutParam__C_Media_01_0D13D276;
			__ctorArgOf__componentC0__layout_item_2C1200C0.Name = "_additionalInfoAreaL_FlexV_2C1200C0";
			__ctorArgOf__componentC0__layout_item_2C1200C0.UnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("48, 27");
			__ctorArgOf__componentC0__layout_item_2C1200C0.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
			__ctorArgOf__componentC0__layout_item_2C1200C0.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
			__LayoutParamOf__additionalInfoAreaL_FlexV_2C1200C0.Align = global::Tizen.TV.FLUX.Component.Aligns.Center;
			__LayoutParamOf__additionalInfoAreaL_FlexV_2C1200C0.ItemGap = 0;
			__LayoutParamOf__additionalInfoAreaL_FlexV_2C1200C0.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
			__LayoutParamOf__additionalInfoAreaL_FlexV_2C1200C0.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
			__LayoutParamOf__additionalInfoAreaL_FlexV_2C1200C0.ExpandWidthToUIArea = false;
			__LayoutParamOf__additionalInfoAreaL_FlexV_2C1200C0.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.None;
			__LayoutParamOf__additionalInfoAreaL_FlexV_2C1200C0.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off;
			__LayoutParamOf__additionalInfoAreaL_FlexV_2C1200C0.Omission = Tizen.TV.FLUX.Component.OmissionRules.None;
			__setterArgOf__LayoutParam__additionalInfoAreaL_FlexV_2C1200C0_Padding.Top = 0;
			__setterArgOf__LayoutParam__additionalInfoAreaL_FlexV_2C1200C0_Padding.Right = 0;
			__setterArgOf__LayoutParam__additionalInfoAreaL_FlexV_2C1200C0_Padding.Bottom = 0;
			__setterArgOf__LayoutParam__additionalInfoAreaL_FlexV_2C1200C0_Padding.Left = 0;
			__LayoutParamOf__additionalInfoAreaL_FlexV_2C1200C0.Padding = __setterArgOf__LayoutParam__additionalInfoAreaL_FlexV_2C1200C0_Padding;
			__ctorArgOf__componentC0__layout_item_2C1200C0.LayoutParam = __LayoutParamOf__additionalInfoAreaL_FlexV_2C1200C0;
			__ctorArgOf__itemComp__ImageBox_01_57D51D78.Name = "_itemC_ImageBox_01_57D51D78";
			__ctorArgOf__itemComp__ImageBox_01_57D51D78.UnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("47, 27");
			__ctorArgOf__itemComp__ImageBox_01_57D51D78.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
			__ctorArgOf__itemComp__ImageBox_01_57D51D78.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
			__setterArgOf__itemComp__ImageBox_01_57D51D78_ResourceUrl.FileName = "i_img_sw_error";
			__setterArgOf__itemComp__ImageBox_01_57D51D78_ResourceUrl.IsAppResource = false;
			string xamlResourceUtility__ResourceUrl_ProvideValue( IServiceProvider root ) { return ((IMarkupExtension<global::System.String>)__setterArgOf__itemComp__ImageBox_01_57D51D78_ResourceUrl).ProvideValue ( root ); }
			XamlServiceProvider __service_provider__itemComp__ImageBox_01_57D51D78_ResourceUrl = new XamlServiceProvider ();
			SimpleValueTargetProvider __valueTargetProvider__itemComp__ImageBox_01_57D51D78_ResourceUrl = new SimpleValueTargetProvider (new object[] {__ctorArgOf__itemComp__ImageBox_01_57D51D78, __ctorArgOf__componentC0__layout_item_2C1200C0, __ctorArgOf__componentC0__component_0D13D276, __parentOf_componentC0__component_0D13D276}, ImageBox.ResourceUrlProperty);
			__service_provider__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add (typeof (IProvideValueTarget), __valueTargetProvider__itemComp__ImageBox_01_57D51D78_ResourceUrl);
			__service_provider__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add (typeof (IReferenceProvider), __valueTargetProvider__itemComp__ImageBox_01_57D51D78_ResourceUrl);
			XmlNamespaceResolver __namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl = new XmlNamespaceResolver ();
			__namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add ("", "http://tizen.org/Tizen.NUI/2018/XAML");
			__namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add ("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
			__namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add ("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
			__namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add ("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
			__namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add ("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
			__namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add ("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
			__namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add ("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
			__namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add ("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
			__namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add ("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
			__namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add ("x", "http://schemas.microsoft.com/winfx/2009/xaml");
			__service_provider__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add (typeof (IXamlTypeResolver), new XamlTypeResolver (__namespaceResolver__itemComp__ImageBox_01_57D51D78_ResourceUrl, typeof (PIG_Program1_L_Frame_DBD03CD2).GetTypeInfo ().Assembly));
			__service_provider__itemComp__ImageBox_01_57D51D78_ResourceUrl.Add (typeof (IXmlLineInfoProvider), new XmlLineInfoProvider (new XmlLineInfo (38, 159)));
			String __value_of_itemComp__ImageBox_01_57D51D78_ResourceUrl = xamlResourceUtility__ResourceUrl_ProvideValue( __service_provider__itemComp__ImageBox_01_57D51D78_ResourceUrl );
			__ctorArgOf__itemComp__ImageBox_01_57D51D78.ResourceUrl = __value_of_itemComp__ImageBox_01_57D51D78_ResourceUrl;
			__ctorArgOf__itemComp__ImageBox_01_57D51D78.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Crop;
			__ctorArgOf__itemComp__ImageBox_01_57D51D78.CropToMask = true;
			__setterArgOf__LayoutParam__itemComp__ImageBox_01_57D51D78.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
			__setterArgOf__LayoutParam__itemComp__ImageBox_01_57D51D78.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed;
			__ctorArgOf__itemComp__ImageBox_01_57D51D78.LayoutParam = __setterArgOf__LayoutParam__itemComp__ImageBox_01_57D51D78;
			__ctorArgOf__componentC0__layout_item_2C1200C0.Add (__ctorArgOf__itemComp__ImageBox_01_57D51D78);
			__ctorArgOf__componentC0__component_0D13D276.AdditionalInfo = __ctorArgOf__componentC0__layout_item_2C1200C0;
			__parentOf_componentC0__component_0D13D276.Add (__ctorArgOf__componentC0__component_0D13D276);
		}

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		private string GetEXamlPath()
		{
			return null;
		}

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		private sealed class ___Type___For___RemoveEvent___
		{
			public void Call()
			{
			}
		}

		private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		private void RemoveEventsInXaml()
		{
			if (___Info_Of_RemoveEvent___ != null)
			{
				___Info_Of_RemoveEvent___.Call();
			}
		}

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		internal void ExitXaml()
		{
			RemoveEventsInXaml();
			// Elements are disposed while the fields still reference them, then the fields are
			// cleared.
			this.DisposeXamlElements();
			eXamlData = null;
			mPIG_Program1_L_Frame_DBD03CD2 = null;
			_componentC_Media_01_0D13D276 = null;
			_additionalInfoAreaL_FlexV_2C1200C0 = null;
			_itemC_ImageBox_01_57D51D78 = null;
		}

		private void __InitComponentRuntime()
		{
			// The FindByName lookups below must use the same names that InitializeComponent
			// registers.
			eXamlData = EXamlExtensions.LoadFromEXamlByRelativePath<PIG_Program1_L_Frame_DBD03CD2>(this, GetEXamlPath());
			mPIG_Program1_L_Frame_DBD03CD2 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("mPIG_Program1_L_Frame_DBD03CD2");
			_componentC_Media_01_0D13D276 = this.FindByName<global::Tizen.TV.FLUX.Component.MediaComponent>("_componentC_Media_01_0D13D276");
			_additionalInfoAreaL_FlexV_2C1200C0 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("_additionalInfoAreaL_FlexV_2C1200C0");
			_itemC_ImageBox_01_57D51D78 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>("_itemC_ImageBox_01_57D51D78");
		}
	}

	public class PIG_Program1_L_Frame_DBD03CD2Ex : PIG_Program1_L_Frame_DBD03CD2
	{
		public PIG_Program1_L_Frame_DBD03CD2Ex() {}
	}
}
