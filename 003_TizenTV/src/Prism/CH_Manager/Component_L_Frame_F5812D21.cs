/*
 * Builds a fixed-size frame layout holding one vertical flex layout, which holds a single image
 * box. The constructor fills the tree in InitializeComponent, then runs SetProperties and the
 * overridable InitializeAppLogic hook. It calls UpdateLayout last, on the finished tree. The three
 * public fields point at this object and its two children, and an explicit Dispose runs ExitXaml,
 * which releases the elements and clears those fields.
 */
using System.Reflection;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    [Tizen.NUI.Xaml.XamlFilePath("XAML/Component_L_Frame_F5812D21.xaml")]
    [Tizen.NUI.Xaml.XamlCompilation(Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]

	public class Component_L_Frame_F5812D21 : Layout
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout mComponent_L_Frame_F5812D21;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout _componentL_FlexV_84E634D2;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_E4308E58;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private global::System.Object eXamlData;

        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        
		public Component_L_Frame_F5812D21() : base(LayoutTypes.Frame)
		{
			InitializeComponent();
			SetProperties();

			// Because this is virtual and called from the constructor, an override runs before any
			// derived constructor body, so it cannot rely on derived fields being set.
			InitializeAppLogic();

			this.UpdateLayout();
		}
        protected virtual void InitializeAppLogic()
        {

        }
		void SetProperties()
		{
		}
		protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            // A second call returns here, so ExitXaml and the base disposal run once.
            if (base.Disposed)
            {
                return;
            }

            // Only explicit disposal releases the elements and clears the fields; any other
            // dispose type goes straight to the base.
            if (type == Tizen.NUI.DisposeTypes.Explicit)         //Called by User
            {
				ExitXaml();
            }

            base.Dispose(type);
        }
 

		/// <summary>
		/// Each element is registered in a new name scope under its field name and keeps any
		/// StyleId already set. The image's ResourceUrl comes from a resource markup extension
		/// whose target chain runs image, flex, root. Children are added inner first: the image
		/// goes into the flex layout, and then the flex layout, padded 1 at the top and 14 at the
		/// left, goes into this frame.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		void InitializeComponent()
		{
			___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
			global::Tizen.TV.FLUX.Component.ImageBox _Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58;
			global::Tizen.TV.FLUX.Component.Layout _Component_L_Frame_F5812D21_componentL_FlexV_84E634D2;
			global::Tizen.TV.FLUX.Component.Layout Component_L_Frame_F5812D21;
			global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility _Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Value;
			global::Tizen.NUI.Xaml.XamlServiceProvider _Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_ServiceProvider;
			global::Tizen.NUI.Xaml.SimpleValueTargetProvider _Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Target;
			global::Tizen.NUI.Xaml.XmlNamespaceResolver _Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces;
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58 = new global::Tizen.TV.FLUX.Component.ImageBox();
			((global::Tizen.NUI.Binding.BindableObject)_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58).IsCreateByXaml = (true);
			_Component_L_Frame_F5812D21_componentL_FlexV_84E634D2 = new global::Tizen.TV.FLUX.Component.Layout(LayoutTypes.FlexV);
			((global::Tizen.NUI.Binding.BindableObject)_Component_L_Frame_F5812D21_componentL_FlexV_84E634D2).IsCreateByXaml = (true);
			Component_L_Frame_F5812D21 = this;
			Component_L_Frame_F5812D21.IsCreateByXaml = (true);
			Tizen.NUI.Binding.Internals.INameScope __namescope;
			Tizen.NUI.Binding.Internals.NameScope.SetNameScope(Component_L_Frame_F5812D21, (__namescope = new Tizen.NUI.Binding.Internals.NameScope()));
			__namescope.RegisterName("mComponent_L_Frame_F5812D21", Component_L_Frame_F5812D21);
			if (Component_L_Frame_F5812D21.StyleId == null)
				Component_L_Frame_F5812D21.StyleId = "mComponent_L_Frame_F5812D21";
			__namescope.RegisterName("_componentL_FlexV_84E634D2", _Component_L_Frame_F5812D21_componentL_FlexV_84E634D2);
			if (_Component_L_Frame_F5812D21_componentL_FlexV_84E634D2.StyleId == null)
				_Component_L_Frame_F5812D21_componentL_FlexV_84E634D2.StyleId = "_componentL_FlexV_84E634D2";
			__namescope.RegisterName("_componentC_ImageBox_01_E4308E58", _Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58);
			if (_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58.StyleId == null)
				_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58.StyleId = "_componentC_ImageBox_01_E4308E58";
			this.mComponent_L_Frame_F5812D21 = Component_L_Frame_F5812D21;
			this._componentL_FlexV_84E634D2 = _Component_L_Frame_F5812D21_componentL_FlexV_84E634D2;
			this._componentC_ImageBox_01_E4308E58 = _Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58;
			Component_L_Frame_F5812D21.Name = "Component_L_Frame_F5812D21";
			Component_L_Frame_F5812D21.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("119, 10");
			Component_L_Frame_F5812D21.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
			Component_L_Frame_F5812D21.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
			Component_L_Frame_F5812D21.DrawMode = global::Tizen.NUI.DrawModeType.Overlay2D;
			Component_L_Frame_F5812D21.LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(LayoutTypes.Frame){Align = global::Tizen.TV.FLUX.Component.Aligns.Center, ItemGap = (0), WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed, HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed, ExpandWidthToUIArea = (false), MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.None, Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.ShownOnly, Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None, Padding = new global::Tizen.TV.FLUX.Component.Padding(){Top = (0), Right = (0), Bottom = (0), Left = (0)}};
			_Component_L_Frame_F5812D21_componentL_FlexV_84E634D2.Name = "_componentL_FlexV_84E634D2";
			_Component_L_Frame_F5812D21_componentL_FlexV_84E634D2.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("119, 10");
			_Component_L_Frame_F5812D21_componentL_FlexV_84E634D2.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
			_Component_L_Frame_F5812D21_componentL_FlexV_84E634D2.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
			_Component_L_Frame_F5812D21_componentL_FlexV_84E634D2.LayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(LayoutTypes.FlexV){Align = global::Tizen.TV.FLUX.Component.Aligns.TopLeft, ItemGap = (0), WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed, HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed, ExpandWidthToUIArea = (false), MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.None, Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.ShownOnly, Omission = global::Tizen.TV.FLUX.Component.OmissionRules.None, Padding = new global::Tizen.TV.FLUX.Component.Padding(){Top = (1), Right = (0), Bottom = (0), Left = (14)}};
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58.Name = "_componentC_ImageBox_01_E4308E58";
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("3, 3");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("3, 3");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Value = new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility(){FileName = "i_icon_info_check.svg", IsAppResource = (false)};
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_ServiceProvider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Target = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[]{_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58, _Component_L_Frame_F5812D21_componentL_FlexV_84E634D2, Component_L_Frame_F5812D21}, global::Tizen.TV.FLUX.Component.ImageBox.ResourceUrlProperty);
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_ServiceProvider.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), _Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Target);
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_ServiceProvider.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), _Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Target);
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_ServiceProvider.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Namespaces, typeof(global::Tizen.TV.Prism.CH_Manager.Component_L_Frame_F5812D21).GetTypeInfo().Assembly));
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_ServiceProvider.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(30, 163)));
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58.ResourceUrl = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_Value).ProvideValue(_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58_ResourceUrl_ServiceProvider);
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58.ScaleType = global::Tizen.TV.FLUX.Component.ImageBox.ScaleTypes.Fit;
			_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58.CropToMask = (true);
			((global::Tizen.TV.FLUX.Component.ComponentBase)_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58).LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam{WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed, HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed};
			_Component_L_Frame_F5812D21_componentL_FlexV_84E634D2.Add(_Component_L_Frame_F5812D21_componentC_ImageBox_01_E4308E58);
			Component_L_Frame_F5812D21.Add(_Component_L_Frame_F5812D21_componentL_FlexV_84E634D2);
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		private string GetEXamlPath()
		{
	        return null;
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		private void RemoveEventsInXaml() 
		{
			___Info_Of_RemoveEvent___?.Call();
		}
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		internal void ExitXaml()
		{
			RemoveEventsInXaml();
			global::Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements((object)this);
			eXamlData = null;
			mComponent_L_Frame_F5812D21 = null;
			_componentL_FlexV_84E634D2 = null;
			_componentC_ImageBox_01_E4308E58 = null;
		}

		private sealed class ___Type___For___RemoveEvent___
		{
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
			public ___Type___For___RemoveEvent___()
			{
			}
			[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
			public void Call()
			{
			}
		}



		private void __InitComponentRuntime()
		{
			eXamlData=global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<global::Tizen.TV.Prism.CH_Manager.Component_L_Frame_F5812D21>(this, GetEXamlPath ());
			mComponent_L_Frame_F5812D21 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Layout>(this, "mComponent_L_Frame_F5812D21");
			_componentL_FlexV_84E634D2 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Layout>(this, "_componentL_FlexV_84E634D2");
			_componentC_ImageBox_01_E4308E58 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<ImageBox>(this, "_componentC_ImageBox_01_E4308E58");
		}

    }
}
