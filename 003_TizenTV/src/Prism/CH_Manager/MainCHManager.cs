/*
 * Builds and tears down the MainCHManager screen's view tree, which is described in the markup
 * file named by the XamlFilePath attribute. __InitComponentRuntime loads that markup into this
 * root layout and then caches each named child view in a field by looking it up through the name
 * scope. ExitXaml undoes this: it detaches markup event handlers, disposes the markup elements,
 * and clears every cached field so none still points at a disposed view.
 * _InitializeComponent_anonXamlCDataTemplate_7 builds one item view for a data template, a text
 * tile whose image, text and state are bound to the item it displays.
 */
namespace Tizen.TV.Prism.CH_Manager
{
  [Tizen.NUI.Xaml.XamlFilePath("XAML/MainCHManager.xaml")]
  [Tizen.NUI.Xaml.XamlCompilation(Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
  public partial class MainCHManager : Tizen.TV.FLUX.Component.RootLayout
  {
  /// <summary>
  /// Supplies the relative path that __InitComponentRuntime passes to LoadFromEXamlByRelativePath.
  /// Here it always returns null, so loading gets whatever that loader does with a null path.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
  private string GetEXamlPath ()
  {
    return null;
  }

  /// <summary>
  /// Detaches event handlers that the markup attached, through whatever object
  /// ___Info_Of_RemoveEvent___ holds. The null-conditional call makes this a no-op while that field
  /// is null.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
  private void RemoveEventsInXaml ()
  {
    ___Info_Of_RemoveEvent___?.Call();
  }

  /// <summary>
  /// Releases the markup-built view tree, and must be the counterpart of __InitComponentRuntime.
  /// The order matters: handlers are detached first, so nothing fires into views while they are
  /// being disposed, and the fields are cleared last.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
  internal void ExitXaml ()
  {
    RemoveEventsInXaml ();
    // Disposes the element objects created from the markup for this root. The cached fields below
    // still point at them until the next lines reset them.
    Tizen.NUI.EXaml.EXamlExtensions.DisposeXamlElements(this);
    // Drops the loaded markup data, so a later __InitComponentRuntime call starts from a fresh
    // load rather than from stale data.
    eXamlData = null;
    // Every field that __InitComponentRuntime filled is reset here. When a named view is added to
    // or removed from the markup, both methods must be updated together, or a field will keep a
    // reference to a disposed view.
    mMainCHManager = null;
    _layout11L_FlexV_6EA4B71D = null;
    _componentC_Header_01_BF9AC778 = null;
    _layout12L_FlexH_24E5F2C7 = null;
    _layout121L_FlexV_D61126C2 = null;
    Layout_1 = null;
    _layout122L_FlexV_64DB6531 = null;
    _layout1221L_FlexH_DE81CD2B = null;
    _componentC_TextBoxSingleLine_01_AAA39C3F = null;
    _layout1222L_FlexH_AB0BBF00 = null;
    Layout_3 = null;
    _layout1223L_FlexH_2D09DD61 = null;
    _componentC_TextBoxMultiLine_01_D5AC46AC = null;
    _layout13L_FlexH_CF75C659 = null;
    _layout131L_FlexV_57B9654E = null;
    _componentL_Frame_6B547FF9 = null;
    _componentL_FlexH_A5087297 = null;
    _componentC_TextBoxSingleLine_01_E3A989EA = null;
    _componentL_Frame_FDB4F4C9 = null;
    _componentP_ListV_01_3CE6F455 = null;
    _componentL_Frame_D8AB1B95 = null;
    _componentL_FlexH_7B0B270D = null;
    _componentC_TextBoxSingleLine_01_BEC2417E = null;
    _componentL_Frame_D2DFD8FD = null;
    _componentP_ListV_01_EE220D77 = null;
    _layout132L_FlexH_8D756DD5 = null;
    _layout1321L_FlexH_516C75BA = null;
    _listL_FlexH_10ADB8A5 = null;
    ListV_1 = null;
    _layout1322L_FlexV_67983D29 = null;
    _layout13221L_FlexV_B8B3DB88 = null;
    _componentL_FlexH_1820E280 = null;
    _componentC_TextTileSingleLine_02_289F1C89 = null;
    _componentL_FlexH_0847C51C = null;
    _componentC_TextBoxSingleLine_01_783B55DF = null;
    _layout13222L_FlexV_DC25052B = null;
    _componentC_ButtonBasicText_01_CD4863F8 = null;
    _componentC_ButtonBasicText_01_CF5254BA = null;
    _componentC_ButtonBasicText_01_73278741 = null;
    _componentC_ButtonBasicText_01_77D40B75 = null;
    _componentC_ButtonBasicText_01_510834BD = null;
    _componentC_ButtonBasicText_01_6AA87111 = null;
    _layout13223L_FlexV_5E7D7A24 = null;
    _componentC_ButtonBasicText_01_6A1083DC = null;
    }

    /// <summary>
    /// Its only method, Call, has an empty body, so an instance of this type detaches nothing when
    /// RemoveEventsInXaml invokes it.
    /// </summary>
    private sealed class ___Type___For___RemoveEvent___
    {
    public ___Type___For___RemoveEvent___ ()
    {
    }
    public void Call () {}}

  /// <summary>
  /// Fills the view fields from the markup. The load must come before the lookups, because
  /// FindByName only sees the names that the load has registered in this root's name scope.
  /// </summary>
  private void __InitComponentRuntime ()
  {
    // Parses the markup for this MainCHManager and keeps the resulting data in eXamlData, which
    // ExitXaml later clears.
    eXamlData = Tizen.NUI.EXaml.EXamlExtensions.LoadFromEXamlByRelativePath<MainCHManager>(this, GetEXamlPath());
    // Each lookup uses the markup's x:Name string, which matches the field name. The generic
    // argument must match the type of the element declared in the markup, so renaming or retyping
    // an element means changing both the name string and the type here.
    mMainCHManager = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.RootLayout>(this, "mMainCHManager");
    _layout11L_FlexV_6EA4B71D = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout11L_FlexV_6EA4B71D");
    _componentC_Header_01_BF9AC778 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Header>(this, "_componentC_Header_01_BF9AC778");
    _layout12L_FlexH_24E5F2C7 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout12L_FlexH_24E5F2C7");
    _layout121L_FlexV_D61126C2 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout121L_FlexV_D61126C2");
    // Layout_1 is looked up as PIG_Program1_L_Frame_DBD03CD2Ex, not as a plain FLUX Layout, so the
    // field keeps that exact type.
    Layout_1 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<PIG_Program1_L_Frame_DBD03CD2Ex>(this, "Layout_1");
    _layout122L_FlexV_64DB6531 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout122L_FlexV_64DB6531");
    _layout1221L_FlexH_DE81CD2B = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout1221L_FlexH_DE81CD2B");
    _componentC_TextBoxSingleLine_01_AAA39C3F = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_AAA39C3F");
    _layout1222L_FlexH_AB0BBF00 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout1222L_FlexH_AB0BBF00");
    // Layout_3 is likewise looked up as Info_Area1_L_FlexH_0833D435Ex instead of the base Layout
    // type.
    Layout_3 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Info_Area1_L_FlexH_0833D435Ex>(this, "Layout_3");
    _layout1223L_FlexH_2D09DD61 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout1223L_FlexH_2D09DD61");
    _componentC_TextBoxMultiLine_01_D5AC46AC = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxMultiLine_01_D5AC46AC");
    _layout13L_FlexH_CF75C659 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout13L_FlexH_CF75C659");
    _layout131L_FlexV_57B9654E = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout131L_FlexV_57B9654E");
    _componentL_Frame_6B547FF9 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_componentL_Frame_6B547FF9");
    _componentL_FlexH_A5087297 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_A5087297");
    _componentC_TextBoxSingleLine_01_E3A989EA = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_E3A989EA");
    _componentL_Frame_FDB4F4C9 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_componentL_Frame_FDB4F4C9");
    _componentP_ListV_01_3CE6F455 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.ListV>(this, "_componentP_ListV_01_3CE6F455");
    _componentL_Frame_D8AB1B95 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_componentL_Frame_D8AB1B95");
    _componentL_FlexH_7B0B270D = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_7B0B270D");
    _componentC_TextBoxSingleLine_01_BEC2417E = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_BEC2417E");
    _componentL_Frame_D2DFD8FD = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_componentL_Frame_D2DFD8FD");
    _componentP_ListV_01_EE220D77 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.ListV>(this, "_componentP_ListV_01_EE220D77");
    _layout132L_FlexH_8D756DD5 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout132L_FlexH_8D756DD5");
    _layout1321L_FlexH_516C75BA = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout1321L_FlexH_516C75BA");
    _listL_FlexH_10ADB8A5 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_listL_FlexH_10ADB8A5");
    // ListV_1 is fetched as ChannelList_P_ListV_01_C0222EE4Ex. The item template below produces
    // the tiles for a list of this kind.
    ListV_1 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<ChannelList_P_ListV_01_C0222EE4Ex>(this, "ListV_1");
    _layout1322L_FlexV_67983D29 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout1322L_FlexV_67983D29");
    _layout13221L_FlexV_B8B3DB88 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout13221L_FlexV_B8B3DB88");
    _componentL_FlexH_1820E280 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_1820E280");
    _componentC_TextTileSingleLine_02_289F1C89 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.TextTileSingleLine>(this, "_componentC_TextTileSingleLine_02_289F1C89");
    _componentL_FlexH_0847C51C = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_componentL_FlexH_0847C51C");
    _componentC_TextBoxSingleLine_01_783B55DF = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.TextBox>(this, "_componentC_TextBoxSingleLine_01_783B55DF");
    _layout13222L_FlexV_DC25052B = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout13222L_FlexV_DC25052B");
    // There are six ButtonBasicText fields here and one more after _layout13223L_FlexV_5E7D7A24,
    // and each is fetched on its own name.
    _componentC_ButtonBasicText_01_CD4863F8 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_componentC_ButtonBasicText_01_CD4863F8");
    _componentC_ButtonBasicText_01_CF5254BA = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_componentC_ButtonBasicText_01_CF5254BA");
    _componentC_ButtonBasicText_01_73278741 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_componentC_ButtonBasicText_01_73278741");
    _componentC_ButtonBasicText_01_77D40B75 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_componentC_ButtonBasicText_01_77D40B75");
    _componentC_ButtonBasicText_01_510834BD = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_componentC_ButtonBasicText_01_510834BD");
    _componentC_ButtonBasicText_01_6AA87111 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_componentC_ButtonBasicText_01_6AA87111");
    _layout13223L_FlexV_5E7D7A24 = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.Layout>(this, "_layout13223L_FlexV_5E7D7A24");
    _componentC_ButtonBasicText_01_6A1083DC = global::Tizen.NUI.Binding.NameScopeExtensions.FindByName<Tizen.TV.FLUX.Component.ButtonBasicText>(this, "_componentC_ButtonBasicText_01_6A1083DC");
    }

    /// <summary>
    /// Holds the state for one data template. LoadDataTemplate is the factory that creates a new,
    /// unconnected tile each time it is called.
    /// </summary>
    private sealed class _InitializeComponent_anonXamlCDataTemplate_7
    {
    internal object [] parentValues;
    internal MainCHManager root;
    public _InitializeComponent_anonXamlCDataTemplate_7 ()
    {
    }

      /// <summary>
      /// Returns a fully configured TextTileSingleLine. The tile's property values come from five
      /// bindings whose paths resolve against the item the tile displays, and the rest are fixed
      /// settings: sizes, layout, colour, padding and the property maps for its main image and main
      /// text.
      /// </summary>
      internal object
      LoadDataTemplate ()
      {
        // One binding extension per bound property, five in all: image URL, main text, disabled,
        // selected and checked state.
        global::Tizen.NUI.Xaml.BindingExtension BindingExtension_4 = new global::Tizen.NUI.Xaml.BindingExtension ();
        global::Tizen.NUI.Xaml.BindingExtension BindingExtension_5 = new global::Tizen.NUI.Xaml.BindingExtension ();
        global::Tizen.NUI.Xaml.BindingExtension BindingExtension_6 = new global::Tizen.NUI.Xaml.BindingExtension ();
        global::Tizen.NUI.Xaml.BindingExtension BindingExtension_7 = new global::Tizen.NUI.Xaml.BindingExtension ();
        global::Tizen.NUI.Xaml.BindingExtension BindingExtension_8 = new global::Tizen.NUI.Xaml.BindingExtension ();
      bool applyStyle = true;
      string styleName = "C_TextTileSingleLine_02";
      // The size strings are parsed by UnitSizeTypeConverter. "42, 11" gives the tile's preferred
      // unit size, and the two "0, 0" values are passed as its minimum and maximum unit size.
      global::Tizen.TV.FLUX.UnitSize unitSize = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("42, 11") as global::Tizen.TV.FLUX.UnitSize;
      global::Tizen.TV.FLUX.UnitSize unitSize2 = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0") as global::Tizen.TV.FLUX.UnitSize;
      global::Tizen.TV.FLUX.UnitSize unitSize3 = new global::Tizen.TV.FLUX.UnitSizeTypeConverter().ConvertFromInvariantString("0, 0") as global::Tizen.TV.FLUX.UnitSize;
      global::Tizen.TV.FLUX.Component.LayoutItemParam layoutItemParam = new global::Tizen.TV.FLUX.Component.LayoutItemParam();
      global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor keyValueOfThemeColor = new global::Tizen.TV.FLUX.Component.KeyValueOfThemeColor();
      global::Tizen.TV.FLUX.Component.Padding padding = new global::Tizen.TV.FLUX.Component.Padding();
      global::System.Collections.Generic.Dictionary<string, object> dictionary;
      global::System.Collections.Generic.Dictionary<string, object> dictionary2;
      // Settings for the main-image property map: masking on, and a fixed 6 by 6 UnitSize built
      // directly instead of being parsed from a string.
      bool crop_to_mask = true;
      int width = 6;
      int height = 6;
      global::Tizen.TV.FLUX.UnitSize unitSize4 = new global::Tizen.TV.FLUX.UnitSize(width, height);
      // Settings for the main-text property map: point size 24, the theme text colour preset, and
      // 0 by 0 minimum and maximum unit sizes.
      int sizeOfPoint = 24;
      string presetValue = "CP_Info1100";
      int width2 = 0;
      int height2 = 0;
      global::Tizen.TV.FLUX.UnitSize unitSize5 = new global::Tizen.TV.FLUX.UnitSize(width2, height2);
      int width3 = 0;
      int height3 = 0;
      global::Tizen.TV.FLUX.UnitSize unitSize6 = new global::Tizen.TV.FLUX.UnitSize(width3, height3);
        global::Tizen.TV.FLUX.Component.TextTileSingleLine textTileSingleLine;
      // Creates the tile with style application on, using style C_TextTileSingleLine_02, and marks
      // it as created from markup.
      textTileSingleLine = new global::Tizen.TV.FLUX.Component.TextTileSingleLine(applyStyle, styleName, true) { IsCreateByXaml = true };
        // Each tile gets its own new NameScope. Every tile registers the same name, so separate
        // scopes stop the names of tiles from colliding with one another or with the root's scope.
        global::Tizen.NUI.Binding.Internals.NameScope nameScope1 = new global::Tizen.NUI.Binding.Internals.NameScope ();
        global::Tizen.NUI.Binding.Internals.NameScope.SetNameScope (textTileSingleLine, nameScope1);
        ((global::Tizen.NUI.Binding.Internals.INameScope)nameScope1).RegisterName ("_componentC_TextTileSingleLine_02_F08F8499", textTileSingleLine);
        // Keeps any StyleId the tile already has, and otherwise falls back to the registered name.
        // Name is set unconditionally.
        if (textTileSingleLine.StyleId == null) textTileSingleLine.StyleId = "_componentC_TextTileSingleLine_02_F08F8499";
        textTileSingleLine.Name = "_componentC_TextTileSingleLine_02_F08F8499";
      textTileSingleLine.UnitSize = unitSize;
      textTileSingleLine.MinimumUnitSize = unitSize2;
      textTileSingleLine.MaximumUnitSize = unitSize3;
      textTileSingleLine.InfoAreaAlignment = global::Tizen.TV.FLUX.Component.Aligns.LeftCenter;
      textTileSingleLine.InfoAreaItemGap = 2;
      textTileSingleLine.ImageBoxVisibility = true;
        // Each binding follows the same steps: set Path, turn the extension into a BindingBase
        // with ProvideValue, then attach it to one bindable property. Item properties:
        // ResourceUrl1 drives the main image URL, Text1 the main text, and IsDisabled, IsSelected
        // and IsChecked the Component state properties.
        BindingExtension_4.Path = "ResourceUrl1";
        global::Tizen.NUI.Binding.BindingBase bindingBase5 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)BindingExtension_4).ProvideValue (null);
        textTileSingleLine.SetBinding (global::Tizen.TV.FLUX.Component.TextTileBase.MainImageResourceURLProperty, bindingBase5);
      textTileSingleLine.MainTextWeight = 5;
        BindingExtension_5.Path = "Text1";
        global::Tizen.NUI.Binding.BindingBase bindingBase6 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)BindingExtension_5).ProvideValue (null);
        textTileSingleLine.SetBinding (global::Tizen.TV.FLUX.Component.TextTileSingleLine.MainTextProperty, bindingBase6);
      textTileSingleLine.MainTextUnitSizeHeight = 5;
        BindingExtension_6.Path = "IsDisabled";
        global::Tizen.NUI.Binding.BindingBase bindingBase7 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)BindingExtension_6).ProvideValue (null);
        textTileSingleLine.SetBinding (global::Tizen.TV.FLUX.Component.Component.DisabledProperty, bindingBase7);
        BindingExtension_7.Path = "IsSelected";
        global::Tizen.NUI.Binding.BindingBase bindingBase8 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)BindingExtension_7).ProvideValue (null);
        textTileSingleLine.SetBinding (global::Tizen.TV.FLUX.Component.Component.SelectedProperty, bindingBase8);
        BindingExtension_8.Path = "IsChecked";
        global::Tizen.NUI.Binding.BindingBase bindingBase9 = ((global::Tizen.NUI.Xaml.IMarkupExtension<global::Tizen.NUI.Binding.BindingBase>)BindingExtension_8).ProvideValue (null);
        textTileSingleLine.SetBinding (global::Tizen.TV.FLUX.Component.Component.CheckedProperty, bindingBase9);
      // The tile fills its parent cell in both directions, so its final size follows the list cell
      // and is limited only by the unit sizes set above.
      layoutItemParam.WidthResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
      layoutItemParam.HeightResizePolicy = global::Tizen.TV.FLUX.Component.ResizePolicyTypes.FillToParent;
      textTileSingleLine.LayoutParam = layoutItemParam;
      // Adds one colour entry, of Chip type with value CP_Plane200 for PlaneColorInternal, to the
      // ThemeColor collection the tile already holds. The entry is added to that existing
      // collection rather than replacing it.
      keyValueOfThemeColor.PropertyName = "PlaneColorInternal";
      keyValueOfThemeColor.ColorType = global::Tizen.TV.FLUX.Component.ThemeColorType.Chip;
      keyValueOfThemeColor.ColorValue = "CP_Plane200";
      ((global::Tizen.TV.FLUX.Component.ThemeColor)textTileSingleLine.GetValue (global::Tizen.TV.FLUX.Component.Component.ThemeColorProperty)).Add (keyValueOfThemeColor);
      // Info-area padding is 1 at top and bottom and 2 at left and right.
      padding.Top = 1;
      padding.Right = 2;
      padding.Bottom = 1;
      padding.Left = 2;
      textTileSingleLine.InfoAreaPadding = padding;
      // A new map for each tile. Its keys CropToMask and UnitSize carry the masking flag and the 6
      // by 6 size into MainImagePropertyMap.
      dictionary = new global::System.Collections.Generic.Dictionary<string, object>();
      dictionary.Add ("CropToMask", crop_to_mask);
      dictionary.Add ("UnitSize", unitSize4);
      textTileSingleLine.MainImagePropertyMap = dictionary;
      // Text map with the keys PointSize, ThemeTextColorPreset, MinimumUnitSize and
      // MaximumUnitSize, taking 24, CP_Info1100 and the two 0 by 0 sizes.
      dictionary2 = new global::System.Collections.Generic.Dictionary<string, object>();
      dictionary2.Add ("PointSize", sizeOfPoint);
      dictionary2.Add ("ThemeTextColorPreset", presetValue);
      dictionary2.Add ("MinimumUnitSize", unitSize5);
      dictionary2.Add ("MaximumUnitSize", unitSize6);
      textTileSingleLine.MainTextPropertyMap = dictionary2;
      // Returned as object, as a template factory result; callers cast it back to the view type
      // they need.
      return textTileSingleLine;
      }
    }

    private sealed partial class _InitializeComponent_anonXamlCDataTemplate_8
    {
    /// <summary>
    /// Carries the same two fields as _InitializeComponent_anonXamlCDataTemplate_7: the parent
    /// values and the owning MainCHManager root.
    /// </summary>
    internal object [] parentValues;
    internal MainCHManager root;
    public _InitializeComponent_anonXamlCDataTemplate_8 ()
    {
    }
    }
  }
}
