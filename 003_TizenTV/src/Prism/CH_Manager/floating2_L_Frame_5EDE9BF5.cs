/*
 * Builds a FLUX Frame layout in code that holds one ListOption, with an info icon tray and text
 * tile settings. The constructor runs InitializeComponent before SetProperties, InitializeAppLogic
 * and UpdateLayout, so those later steps see the fields already set. Explicit disposal goes
 * through ExitXaml, which releases the XAML elements and clears the fields.
 */
using System;
using System.Reflection;
using Tizen.NUI;
using Tizen.NUI.Xaml;
using Tizen.NUI.EXaml;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
namespace Tizen.TV.Prism.CH_Manager
{
    [XamlFilePath("XAML/floating2_L_Frame_5EDE9BF5.xaml")]
    [XamlCompilation (XamlCompilationOptions.Compile)]
    
    public class floating2_L_Frame_5EDE9BF5 : global::Tizen.TV.FLUX.Component.Layout
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.Layout mfloating2_L_Frame_5EDE9BF5;
        
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.FLUX.Component.ListOption _componentP_ListOption_02_B8777A76;
        
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;
        private sealed class ___Type___For___RemoveEvent___ { public void Call() {
            }
        }
        private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        
        /// <summary>
        /// The order matters: the later calls rely on the two public fields that
        /// InitializeComponent assigns.
        /// </summary>
        public floating2_L_Frame_5EDE9BF5() : base(LayoutTypes.Frame)
        {
            this.InitializeComponent();
            this.SetProperties();
            this.InitializeAppLogic();
            this.UpdateLayout();
        }

        
        /// <summary>
        /// Overridable hook that runs after the fields are set and before UpdateLayout; it is empty
        /// here.
        /// </summary>
        protected virtual void InitializeAppLogic() {

        }
		
		private void SetProperties()
        {
		}
        
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed) return;

            // Only explicit disposal tears down the XAML elements; other dispose types go straight
            // to the base class.
            if (type == DisposeTypes.Explicit)
            {
                this.ExitXaml();
            }
            base.Dispose(type);
        }
        
        /// <summary>
        /// Registers both elements by name, sizes each at 40x46 units, and resolves the info icon
        /// file through a markup extension so its result lands in the info tray map's
        /// "ResourceUrlList".
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private void InitializeComponent() {
            this.___Info_Of_RemoveEvent___ = new global::Tizen.TV.Prism.CH_Manager.floating2_L_Frame_5EDE9BF5.___Type___For___RemoveEvent___ ();
            global::Tizen.TV.FLUX.Component.LayoutTypes layout = global::Tizen.TV.FLUX.Component.LayoutTypes.Frame;
            global::Tizen.TV.FLUX.Component.LayoutTypes layout2 = global::Tizen.TV.FLUX.Component.LayoutTypes.Frame;
            global::Tizen.TV.FLUX.Component.Padding padding = new global::Tizen.TV.FLUX.Component.Padding();
            global::Tizen.TV.FLUX.Component.RootLayoutParam rootLayoutParam = new global::Tizen.TV.FLUX.Component.RootLayoutParam(layout2);
            string key = "P_ListOption_02";
            global::Tizen.TV.FLUX.Component.LayoutItemParam layoutItemParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
            global::Tizen.NUI.Extents extents = new global::Tizen.NUI.Extents();
            global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility iC_STD_INFO_CHECK = new global::Tizen.TV.UIFW.UIConfig.XamlResourceUtility();
            global::System.Collections.Generic.List<String> list = new global::System.Collections.Generic.List<String>();
            int point = 3;
            global::System.Collections.Generic.Dictionary<string, object> dictionary3 = new global::System.Collections.Generic.Dictionary<string, object>();
            global::Tizen.TV.FLUX.Component.KeyValueOfProperty keyValueOfProperty = new global::Tizen.TV.FLUX.Component.KeyValueOfProperty();
            global::System.Collections.Generic.List<global::Tizen.TV.FLUX.Component.KeyValueOfProperty> list2 = new global::System.Collections.Generic.List<global::Tizen.TV.FLUX.Component.KeyValueOfProperty>();
            global::System.Collections.Generic.Dictionary<string, object> dictionary = new global::System.Collections.Generic.Dictionary<string, object>();
            global::Tizen.TV.FLUX.Component.Padding InfoAreaPadding = new global::Tizen.TV.FLUX.Component.Padding();
            int pointSize = 28;
            global::System.Collections.Generic.Dictionary<string, object> dictionary2 = new global::System.Collections.Generic.Dictionary<string, object>();
            int unitSizeHeight = 6;
            global::System.Collections.Generic.Dictionary<string, object> dictionary4 = new global::System.Collections.Generic.Dictionary<string, object>();
            
			global::Tizen.TV.FLUX.Component.ListOption _componentP_ListOption_02_B8777A76 = new global::Tizen.TV.FLUX.Component.ListOption(key) {
				IsCreateByXaml = true
			};
			global::Tizen.TV.Prism.CH_Manager.floating2_L_Frame_5EDE9BF5 mfloating2_L_Frame_5EDE9BF5;
            (mfloating2_L_Frame_5EDE9BF5 = this).IsCreateByXaml = true;
            global::Tizen.NUI.Binding.Internals.NameScope nameScope = new global::Tizen.NUI.Binding.Internals.NameScope();
            global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope((global::Tizen.NUI.Binding.BindableObject)mfloating2_L_Frame_5EDE9BF5, (global::Tizen.NUI.Binding.Internals.INameScope)nameScope);
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("mfloating2_L_Frame_5EDE9BF5", (object)mfloating2_L_Frame_5EDE9BF5);
            if (((global::Tizen.NUI.Binding.Element)mfloating2_L_Frame_5EDE9BF5).StyleId == null) ((global::Tizen.NUI.Binding.Element)mfloating2_L_Frame_5EDE9BF5).StyleId = "mfloating2_L_Frame_5EDE9BF5";
            ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope).RegisterName("_componentP_ListOption_02_B8777A76", (object)_componentP_ListOption_02_B8777A76);
            if (((global::Tizen.NUI.Binding.Element)_componentP_ListOption_02_B8777A76).StyleId == null) ((global::Tizen.NUI.Binding.Element)_componentP_ListOption_02_B8777A76).StyleId = "_componentP_ListOption_02_B8777A76";
            this.mfloating2_L_Frame_5EDE9BF5 = mfloating2_L_Frame_5EDE9BF5;
            this._componentP_ListOption_02_B8777A76 = _componentP_ListOption_02_B8777A76;
            mfloating2_L_Frame_5EDE9BF5.Name = "floating2_L_Frame_5EDE9BF5";
            
			mfloating2_L_Frame_5EDE9BF5.UnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("40, 46");
			mfloating2_L_Frame_5EDE9BF5.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
			mfloating2_L_Frame_5EDE9BF5.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("-99999, -99999");
			mfloating2_L_Frame_5EDE9BF5.DrawMode = global::Tizen.NUI.DrawModeType.Overlay2D;
			
rootLayoutParam.Align = global::Tizen.TV.FLUX.Component.Aligns.Center;
			rootLayoutParam.ItemGap = 0;
			rootLayoutParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved;
			rootLayoutParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved;
			rootLayoutParam.ExpandWidthToUIArea = false;
			rootLayoutParam.MarginAreaPolicy = global::Tizen.TV.FLUX.Component.MarginAreaPolicy.NoLimited;
			rootLayoutParam.Rearrange = global::Tizen.TV.FLUX.Component.RearrangeRules.Off;
			rootLayoutParam.Omission = global::Tizen.TV.FLUX.Component.OmissionRules.WholeComponents;
			padding.Top = 0;
			padding.Right = 0;
			padding.Bottom = 0;
			padding.Left = 0;
			rootLayoutParam.Padding = padding;
			mfloating2_L_Frame_5EDE9BF5.LayoutParam = rootLayoutParam;
			_componentP_ListOption_02_B8777A76.Name = "_componentP_ListOption_02_B8777A76";
			
_componentP_ListOption_02_B8777A76.UnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("40, 46");
			_componentP_ListOption_02_B8777A76.MinimumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
			_componentP_ListOption_02_B8777A76.MaximumUnitSize = (global::Tizen.TV.FLUX.UnitSize)(object)new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0");
			_componentP_ListOption_02_B8777A76.ThemeBackgroundPlaneColorChip = "CC_BG14100";
			_componentP_ListOption_02_B8777A76.RowGap = 0;
			_componentP_ListOption_02_B8777A76.ItemDividerEnabled = true;
			_componentP_ListOption_02_B8777A76.ItemHeight = 10;
			layoutItemParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved;
			layoutItemParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.Reserved;
			layoutItemParam.Weight = 0;
			layoutItemParam.ExpandWidthToUIArea = false;
			_componentP_ListOption_02_B8777A76.LayoutParam = layoutItemParam;
			extents.Top = (ushort)4;
			extents.End = (ushort)4;
			extents.Bottom = (ushort)4;
			extents.Start = (ushort)4;
			_componentP_ListOption_02_B8777A76.Padding = extents;
			iC_STD_INFO_CHECK.FileName = "i_icon_info_check.svg";
			iC_STD_INFO_CHECK.IsAppResource = false;
			global::System.IServiceProvider serviceProvider = null;
			global::Tizen.NUI.Xaml.XamlServiceProvider serviceProvider2 = new global::Tizen.NUI.Xaml.XamlServiceProvider();
			global::Tizen.NUI.Xaml.XamlServiceProvider serviceProvider3 = serviceProvider2;
			global::System.Type serviceType = typeof(global::Tizen.NUI.Xaml.IProvideValueTarget);
			object[] array;
			object[] obj = (array = new object[4]);
			obj[0] = list;
			obj[1] = dictionary;
			obj[2] = _componentP_ListOption_02_B8777A76;
			obj[3] = mfloating2_L_Frame_5EDE9BF5;
			global::Tizen.NUI.Xaml.SimpleValueTargetProvider value = new global::Tizen.NUI.Xaml.SimpleValueTargetProvider(array, null);
			object obj2 = value;
			serviceProvider3.Add(serviceType, value);
			serviceProvider2.Add(typeof(global::Tizen.NUI.Xaml.IReferenceProvider), obj2);
			global::Tizen.NUI.Xaml.XamlServiceProvider serviceProvider4 = serviceProvider2;
			global::System.Type serviceType2 = typeof(global::Tizen.NUI.Xaml.IXamlTypeResolver);
			global::Tizen.NUI.Xaml.XmlNamespaceResolver xmlNamespaceResolver = new global::Tizen.NUI.Xaml.XmlNamespaceResolver();
			xmlNamespaceResolver.Add("", "http://tizen.org/Tizen.NUI/2018/XAML");
			xmlNamespaceResolver.Add("nui", "clr-namespace:Tizen.NUI;assembly=Tizen.NUI");
			xmlNamespaceResolver.Add("b", "clr-namespace:Tizen.NUI.BaseComponents;assembly=Tizen.NUI");
			xmlNamespaceResolver.Add("bd", "clr-namespace:Tizen.NUI.Binding;assembly=Tizen.NUI");
			xmlNamespaceResolver.Add("fl", "clr-namespace:Tizen.TV.FLUX;assembly=Tizen.TV.FLUX");
			xmlNamespaceResolver.Add("flc", "clr-namespace:Tizen.TV.FLUX.Component;assembly=Tizen.TV.FLUX.Component");
			xmlNamespaceResolver.Add("uic", "clr-namespace:Tizen.TV.UIFW.UIConfig;assembly=Tizen.TV.UIFW.UIConfig");
			xmlNamespaceResolver.Add("l", "clr-namespace:Tizen.TV.Prism.CH_Manager");
			xmlNamespaceResolver.Add("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");
			xmlNamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
			serviceProvider4.Add(serviceType2, new global::Tizen.NUI.Xaml.XamlTypeResolver(xmlNamespaceResolver, typeof(global::Tizen.TV.Prism.CH_Manager.floating2_L_Frame_5EDE9BF5).GetTypeInfo().Assembly));
			serviceProvider2.Add(typeof(global::Tizen.NUI.Xaml.IXmlLineInfoProvider), new global::Tizen.NUI.Xaml.XmlLineInfoProvider(new global::Tizen.NUI.Xaml.XmlLineInfo(29, 12)));
			serviceProvider = serviceProvider2;
			string item = ((global::Tizen.NUI.Xaml.IMarkupExtension<string>)iC_STD_INFO_CHECK).ProvideValue(serviceProvider);
			list.Add(item);
			dictionary.Add("ResourceUrlList", list);
			keyValueOfProperty.Index = 0;
			dictionary3.Add("UnitSizeWidth", point);
			keyValueOfProperty.PropertyMap = dictionary3;
			list2.Add(keyValueOfProperty);
			dictionary.Add("ImagePropertyMaps", list2);
			_componentP_ListOption_02_B8777A76.InfoTrayPropertyMap = dictionary;
			InfoAreaPadding.Right = 3;
			InfoAreaPadding.Left = 3;
			dictionary2.Add("InfoAreaPadding", InfoAreaPadding);
			dictionary4.Add("PointSize", pointSize);
			dictionary2.Add("MainTextPropertyMap", dictionary4);
			dictionary2.Add("MainTextUnitSizeHeight", unitSizeHeight);
			_componentP_ListOption_02_B8777A76.TextTilePropertyMap = dictionary2;
			mfloating2_L_Frame_5EDE9BF5.Add(_componentP_ListOption_02_B8777A76);
		}

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		private string GetEXamlPath() {
            return null;
        }
		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
private void RemoveEventsInXaml() {
            // The null check covers calls made before InitializeComponent has assigned this field.
            ___Info_Of_RemoveEvent___?.Call();
        }
		
		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		internal void ExitXaml() {
			// Events are removed before the elements are disposed, and the fields are cleared
			// afterwards.
			RemoveEventsInXaml();
			this.DisposeXamlElements();
            eXamlData = null;
            mfloating2_L_Frame_5EDE9BF5 = null;
            _componentP_ListOption_02_B8777A76 = null;
		}
		private void __InitComponentRuntime() {
			// Loads from EXaml instead and looks elements up with FindByName, so the names must
			// match those registered in InitializeComponent.
			this.eXamlData = this.LoadFromEXamlByRelativePath<global::Tizen.TV.Prism.CH_Manager.floating2_L_Frame_5EDE9BF5>(GetEXamlPath ());
mfloating2_L_Frame_5EDE9BF5 = this.FindByName<global::Tizen.TV.FLUX.Component.Layout>("mfloating2_L_Frame_5EDE9BF5");
_componentP_ListOption_02_B8777A76 = this.FindByName<global::Tizen.TV.FLUX.Component.ListOption>("_componentP_ListOption_02_B8777A76");
		}
    }
}
