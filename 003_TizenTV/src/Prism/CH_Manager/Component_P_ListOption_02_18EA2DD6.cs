/*
 * Configures this list option in place and creates no child views. It sets a unit size of 48 by
 * 43, a row gap of 0, an item height of 10 with dividers, padding of 4 on each side, and two
 * property dictionaries. InfoTrayPropertyMap holds a one-item ResourceUrlList and an
 * ImagePropertyMaps entry that gives index 0 a UnitSizeWidth of 3. TextTilePropertyMap sets the
 * info-area padding, a main text point size of 28 and a main text unit height of 6. The
 * constructor builds the object, then runs SetProperties, the InitializeAppLogic hook and
 * UpdateLayout, in that order.
 */
using System.Reflection;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    [Tizen.NUI.Xaml.XamlFilePath("XAML/Component_P_ListOption_02_18EA2DD6.xaml")]
    [Tizen.NUI.Xaml.XamlCompilation(Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]

	public class Component_P_ListOption_02_18EA2DD6 : ListOption
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ListOption mComponent_P_ListOption_02_18EA2DD6;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private global::System.Object eXamlData;

        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        
		public Component_P_ListOption_02_18EA2DD6() : base("P_ListOption_02")
		{
			InitializeComponent();
			SetProperties();

			InitializeAppLogic();

			this.UpdateLayout();
		}
        protected virtual void InitializeAppLogic()
        {

        }
		void SetProperties()
		{
		}
		/// <summary>
		/// Skips all work once disposed; only explicit disposal runs ExitXaml before the base
		/// dispose.
		/// </summary>
		protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if (base.Disposed)
            {
                return;
            }

            if (type == Tizen.NUI.DisposeTypes.Explicit)         //Called by User
            {
				ExitXaml();
            }

            base.Dispose(type);
        }
 

		/// <summary>
		/// The single resource URL is resolved through a markup extension with a null target
		/// property, because its result is added to the ResourceUrlList rather than set on a
		/// bindable property. Its target chain runs list, dictionary, this.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		void InitializeComponent()
		{
			___Info_Of_RemoveEvent___ = new ___Type___For___RemoveEvent___();
			global::Tizen.TV.FLUX.Component.ListOption Component_P_ListOption_02_18EA2DD6;
			global::System.Collections.Generic.Dictionary<string, global::System.Object> _Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap;
			global::Tizen.TV.FLUX.Component.Padding _Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap_InfoAreaPadding;
			global::System.Collections.Generic.Dictionary<string, global::System.Object> _Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap_MainTextPropertyMap;
			global::System.Int32 _Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap_MainTextPropertyMap_PointSize;
			global::System.Collections.Generic.Dictionary<string, global::System.Object> _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap;
			global::System.Collections.Generic.List<global::System.String> _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList;
			global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Value;
			global::Tizen.NUI.Xaml.XamlServiceProvider _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_ServiceProvider;
			global::Tizen.NUI.Xaml.SimpleValueTargetProvider _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Target;
			global::Tizen.NUI.Xaml.XmlNamespaceResolver _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces;
			global::System.Collections.Generic.List<global::Tizen.TV.FLUX.Component.KeyValueOfProperty> _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps;
			global::Tizen.TV.FLUX.Component.KeyValueOfProperty _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps_1;
			global::System.Collections.Generic.Dictionary<string, global::System.Object> _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps_1_PropertyMap;
			global::System.Int32 _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps_1_PropertyMap_UnitSizeWidth;
			global::Tizen.NUI.Extents _Component_P_ListOption_02_18EA2DD6_Padding;
			global::Tizen.TV.FLUX.Component.LayoutItemParam _Component_P_ListOption_02_18EA2DD6_LayoutParam;
			Component_P_ListOption_02_18EA2DD6 = this;
			Component_P_ListOption_02_18EA2DD6.IsCreateByXaml = (true);
			Tizen.NUI.Binding.Internals.INameScope __namescope;
			Tizen.NUI.Binding.Internals.NameScope.SetNameScope(Component_P_ListOption_02_18EA2DD6, (__namescope = new Tizen.NUI.Binding.Internals.NameScope()));
			__namescope.RegisterName("mComponent_P_ListOption_02_18EA2DD6", Component_P_ListOption_02_18EA2DD6);
			if (Component_P_ListOption_02_18EA2DD6.StyleId == null)
				Component_P_ListOption_02_18EA2DD6.StyleId = "mComponent_P_ListOption_02_18EA2DD6";
			this.mComponent_P_ListOption_02_18EA2DD6 = Component_P_ListOption_02_18EA2DD6;
			Component_P_ListOption_02_18EA2DD6.Name = "Component_P_ListOption_02_18EA2DD6";
			Component_P_ListOption_02_18EA2DD6.UnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("48, 43");
			Component_P_ListOption_02_18EA2DD6.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
			Component_P_ListOption_02_18EA2DD6.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
			Component_P_ListOption_02_18EA2DD6.ThemeBackgroundPlaneColorChip = "CC_BG14100";
			Component_P_ListOption_02_18EA2DD6.RowGap = (0);
			Component_P_ListOption_02_18EA2DD6.ItemDividerEnabled = (true);
			Component_P_ListOption_02_18EA2DD6.ItemHeight = (10);
			Component_P_ListOption_02_18EA2DD6.DrawMode = global::Tizen.NUI.DrawModeType.Overlay2D;
			_Component_P_ListOption_02_18EA2DD6_LayoutParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam(){WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed, HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Fixed, Weight = (0), ExpandWidthToUIArea = (false)};
			Component_P_ListOption_02_18EA2DD6.LayoutParam = (global::Tizen.TV.FLUX.Component.LayoutItemParam)_Component_P_ListOption_02_18EA2DD6_LayoutParam;
			_Component_P_ListOption_02_18EA2DD6_Padding = new global::Tizen.NUI.Extents(){Start = ((global::System.UInt16)(4)), End = ((global::System.UInt16)(4)), Top = ((global::System.UInt16)(4)), Bottom = ((global::System.UInt16)(4))};
			Component_P_ListOption_02_18EA2DD6.Padding = (global::Tizen.NUI.Extents)_Component_P_ListOption_02_18EA2DD6_Padding;
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList = new global::System.Collections.Generic.List<global::System.String>();
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap = new global::System.Collections.Generic.Dictionary<string, global::System.Object>();
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Value = new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility(){FileName = "i_icon_info_check.svg", IsAppResource = (false)};
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_ServiceProvider = new global::Tizen.NUI.Xaml.XamlServiceProvider();
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Target = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(new object[]{_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList, _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap, Component_P_ListOption_02_18EA2DD6}, null);
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_ServiceProvider.Add(typeof(global::Tizen.NUI.Xaml.IProvideValueTarget), _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Target);
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_ServiceProvider.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Target);
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_ServiceProvider.Add(typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver), new global::Tizen.NUI.Xaml.XamlTypeResolver(_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Namespaces, typeof(global::Tizen.TV.Prism.CH_Manager.Component_P_ListOption_02_18EA2DD6).GetTypeInfo().Assembly));
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_ServiceProvider.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(15, 10)));
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList.Add(((global::Tizen.NUI.Xaml.IMarkupExtension<string>)_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_Value).ProvideValue(_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList_ServiceProvider));
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap.Add("ResourceUrlList", _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ResourceUrlList);
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps_1_PropertyMap_UnitSizeWidth = 3;
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps_1_PropertyMap = new global::System.Collections.Generic.Dictionary<string, global::System.Object>(){{"UnitSizeWidth", _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps_1_PropertyMap_UnitSizeWidth}};
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps_1 = new global::Tizen.TV.FLUX.Component.KeyValueOfProperty(){Index = (0), PropertyMap = _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps_1_PropertyMap};
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps = new global::System.Collections.Generic.List<global::Tizen.TV.FLUX.Component.KeyValueOfProperty>(){_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps_1};
			_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap.Add("ImagePropertyMaps", _Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap_ImagePropertyMaps);
			Component_P_ListOption_02_18EA2DD6.InfoTrayPropertyMap = (global::System.Collections.Generic.Dictionary<global::System.String, global::System.Object>)_Component_P_ListOption_02_18EA2DD6_InfoTrayPropertyMap;
			_Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap_InfoAreaPadding = new global::Tizen.TV.FLUX.Component.Padding(){Right = (3), Left = (3)};
			_Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap_MainTextPropertyMap_PointSize = 28;
			_Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap_MainTextPropertyMap = new global::System.Collections.Generic.Dictionary<string, global::System.Object>(){{"PointSize", _Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap_MainTextPropertyMap_PointSize}};
			_Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap = new global::System.Collections.Generic.Dictionary<string, global::System.Object>(){{"InfoAreaPadding", _Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap_InfoAreaPadding}, {"MainTextPropertyMap", _Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap_MainTextPropertyMap}, {"MainTextUnitSizeHeight", 6}};
			Component_P_ListOption_02_18EA2DD6.TextTilePropertyMap = (global::System.Collections.Generic.Dictionary<global::System.String, global::System.Object>)_Component_P_ListOption_02_18EA2DD6_TextTilePropertyMap;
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
			// Only the self-reference field exists here, so it is the only one cleared.
			mComponent_P_ListOption_02_18EA2DD6 = null;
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
			eXamlData=global::Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<global::Tizen.TV.Prism.CH_Manager.Component_P_ListOption_02_18EA2DD6>(this, GetEXamlPath ());
			mComponent_P_ListOption_02_18EA2DD6 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<ListOption>(this, "mComponent_P_ListOption_02_18EA2DD6");
		}

    }
}
