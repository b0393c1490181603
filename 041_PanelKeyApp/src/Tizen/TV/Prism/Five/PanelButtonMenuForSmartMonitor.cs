/*
 * Loads the smart-monitor panel button menu from its eXaml description. Each named element is
 * bound to a public field: two image boxes, five bottom image tiles, one text box, and their frame
 * and flex containers. The constructor loads the layout, sets properties, calls the
 * InitializeAppLogic hook and updates the layout, in that order. An explicit Dispose removes
 * events, disposes the loaded elements and clears every field; a non-explicit dispose skips that
 * cleanup.
 */
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using Tizen.NUI.Xaml;
using Tizen.NUI.Binding;
using Tizen.NUI.EXaml;
using NUIApplication = Tizen.NUI.Application;
namespace Tizen.TV.Prism.Five
{
	[XamlCompilation(XamlCompilationOptions.Compile), XamlFilePath("Views/PanelButtonMenuForSmartMonitor.xaml")]
	public partial class PanelButtonMenuForSmartMonitor : RootLayout
	{
		/// <summary>
		/// Each of these fields is filled in __InitComponentRuntime by looking up the element with
		/// the same name and is set back to null in ExitXaml. Adding an element means updating both
		/// places.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public RootLayout mPanelButtonMenu;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.Layout _panelL_FlexV_BDA045DE;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.Layout _layouts2L_Frame_A020AFF8;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.ImageBox _componentsC_ImageBox_01_09018DBB;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.Layout _layouts22L_FlexV_963E6FE0;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.Layout _layouts121L_FlexH_8069D224;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.ImageTileBottom _componentC_ImageTileBottom_06_A2E161A2;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.Layout _layouts122L_FlexH_882725D5;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.ImageTileBottom _componentC_ImageTileBottom_06_3DB51422;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.ImageTileBottom _componentC_ImageTileBottom_06_B97D9FB8;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.ImageTileBottom _componentC_ImageTileBottom_06_2541449A;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.Layout _layouts123L_FlexH_8108AFC0;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.ImageTileBottom _componentC_ImageTileBottom_06_80ADE712;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.Layout _layouts1L_Frame_E1319375;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.Layout _layouts11L_FlexV_C29DC15E;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.Layout _layouts113L_FlexH_F19BDA57;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.ImageBox _componentsC_ImageBox_01_6AB77137;

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		public global::Tizen.TV.FLUX.Component.TextBox _componentsTextBoxC_TextBoxSingleLine_01_899F2CB7;

		/// <summary>
		/// Assigned only twice: to the load result in __InitComponentRuntime and to null in
		/// ExitXaml.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		private object eXamlData;

		/// <summary>
		/// RemoveEventsInXaml reaches this through a null-conditional call, so removing events does
		/// nothing while it is null.
		/// </summary>
		private ___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;

		public PanelButtonMenuForSmartMonitor (Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
		{
			// The elements are bound before SetProperties and InitializeAppLogic, and UpdateLayout
			// runs last. InitializeAppLogic is virtual and called from this constructor, so a
			// subclass override runs before the subclass constructor body; only fields set by
			// initializers are ready at that point.
			__InitComponentRuntime();
			SetProperties();
			InitializeAppLogic();

			this.UpdateLayout();
		}

		/// <summary>
		/// An empty hook that subclasses override to add tiles, handlers and similar logic.
		/// </summary>
		protected virtual void InitializeAppLogic ()
		{
		}

		private void SetProperties ()
		{
		}

		protected override void Dispose (DisposeTypes type)
		{
			// An object that is already disposed returns at once, skipping both ExitXaml and the
			// base dispose.
			if (Disposed)
			{
				return;
			}

			// Only explicit disposal releases the element fields; the implicit path goes straight
			// to base.Dispose.
			if (type == DisposeTypes.Explicit)
			{
				ExitXaml();
			}

			base.Dispose(type);
		}

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		private string GetEXamlPath()
		{
			// Returns null, and this value goes straight to LoadFromEXamlByRelativePath.
			return null;
		}

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		private void RemoveEventsInXaml()
		{
			___Info_Of_RemoveEvent___?.Call();
		}

		[global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
		internal void ExitXaml()
		{
			// Events are removed before the elements are disposed, and then every field is cleared
			// so that no disposed element stays reachable through this object.
			RemoveEventsInXaml();
			this.DisposeXamlElements();
			eXamlData = null;
			mPanelButtonMenu = null;
			_panelL_FlexV_BDA045DE = null;
			_layouts2L_Frame_A020AFF8 = null;
			_componentsC_ImageBox_01_09018DBB = null;
			_layouts22L_FlexV_963E6FE0 = null;
			_layouts121L_FlexH_8069D224 = null;
			_componentC_ImageTileBottom_06_A2E161A2 = null;
			_layouts122L_FlexH_882725D5 = null;
			_componentC_ImageTileBottom_06_3DB51422 = null;
			_componentC_ImageTileBottom_06_B97D9FB8 = null;
			_componentC_ImageTileBottom_06_2541449A = null;
			_layouts123L_FlexH_8108AFC0 = null;
			_componentC_ImageTileBottom_06_80ADE712 = null;
			_layouts1L_Frame_E1319375 = null;
			_layouts11L_FlexV_C29DC15E = null;
			_layouts113L_FlexH_F19BDA57 = null;
			_componentsC_ImageBox_01_6AB77137 = null;
			_componentsTextBoxC_TextBoxSingleLine_01_899F2CB7 = null;
		}

		private void __InitComponentRuntime()
		{
			// Loading has to come first, because every FindByName below searches the tree it
			// builds; each lookup string equals its field name.
			eXamlData = this.LoadFromEXamlByRelativePath<PanelButtonMenuForSmartMonitor>(GetEXamlPath());
			mPanelButtonMenu = this.FindByName<RootLayout>("mPanelButtonMenu");
			_panelL_FlexV_BDA045DE = this.FindByName<Tizen.TV.FLUX.Component.Layout>("_panelL_FlexV_BDA045DE");
			_layouts2L_Frame_A020AFF8 = this.FindByName<Tizen.TV.FLUX.Component.Layout>("_layouts2L_Frame_A020AFF8");
			_componentsC_ImageBox_01_09018DBB = this.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>("_componentsC_ImageBox_01_09018DBB");
			_layouts22L_FlexV_963E6FE0 = this.FindByName<Tizen.TV.FLUX.Component.Layout>("_layouts22L_FlexV_963E6FE0");
			_layouts121L_FlexH_8069D224 = this.FindByName<Tizen.TV.FLUX.Component.Layout>("_layouts121L_FlexH_8069D224");
			_componentC_ImageTileBottom_06_A2E161A2 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageTileBottom>("_componentC_ImageTileBottom_06_A2E161A2");
			_layouts122L_FlexH_882725D5 = this.FindByName<Tizen.TV.FLUX.Component.Layout>("_layouts122L_FlexH_882725D5");
			_componentC_ImageTileBottom_06_3DB51422 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageTileBottom>("_componentC_ImageTileBottom_06_3DB51422");
			_componentC_ImageTileBottom_06_B97D9FB8 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageTileBottom>("_componentC_ImageTileBottom_06_B97D9FB8");
			_componentC_ImageTileBottom_06_2541449A = this.FindByName<global::Tizen.TV.FLUX.Component.ImageTileBottom>("_componentC_ImageTileBottom_06_2541449A");
			_layouts123L_FlexH_8108AFC0 = this.FindByName<Tizen.TV.FLUX.Component.Layout>("_layouts123L_FlexH_8108AFC0");
			_componentC_ImageTileBottom_06_80ADE712 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageTileBottom>("_componentC_ImageTileBottom_06_80ADE712");
			_layouts1L_Frame_E1319375 = this.FindByName<Tizen.TV.FLUX.Component.Layout>("_layouts1L_Frame_E1319375");
			_layouts11L_FlexV_C29DC15E = this.FindByName<Tizen.TV.FLUX.Component.Layout>("_layouts11L_FlexV_C29DC15E");
			_layouts113L_FlexH_F19BDA57 = this.FindByName<Tizen.TV.FLUX.Component.Layout>("_layouts113L_FlexH_F19BDA57");
			_componentsC_ImageBox_01_6AB77137 = this.FindByName<global::Tizen.TV.FLUX.Component.ImageBox>("_componentsC_ImageBox_01_6AB77137");
			_componentsTextBoxC_TextBoxSingleLine_01_899F2CB7 = this.FindByName<global::Tizen.TV.FLUX.Component.TextBox>("_componentsTextBoxC_TextBoxSingleLine_01_899F2CB7");
		}

		/// <summary>
		/// Call has an empty body, so invoking it through RemoveEventsInXaml has no effect.
		/// </summary>
		private sealed class ___Type___For___RemoveEvent___
		{
			public ___Type___For___RemoveEvent___ ()
			{
			}

			public void Call()
			{
			}
		}
	}
}
