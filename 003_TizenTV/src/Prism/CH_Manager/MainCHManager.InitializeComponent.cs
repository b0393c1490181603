/*
 * Builds the Edit Channels screen in code. InitializeComponent registers three list-item templates
 * in one shared resource dictionary, then appends a header area, a program area and a channel area
 * to this RootLayout. Each Create* method builds a nested tree of Flux layouts and components and
 * stores every node in a field of the partial class. It then returns the subtree root, which its
 * caller attaches. Static helpers hold the repeated settings: CreateLayoutParam and CreatePadding
 * build layout parameters, SetUnitSizes parses three size strings, and ConfigureListView binds a
 * ListV to a property of this instance.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using FluxLayout = Tizen.TV.FLUX.Component.Layout;
using FluxPadding = Tizen.TV.FLUX.Component.Padding;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class MainCHManager : RootLayout
    {
        /// <summary>
        /// Every layout field of the class is assigned here or in a Create* method called from
        /// here, so this must run before any of them is read. The dictionary is filled before it is
        /// assigned to XamlResources. The three Add calls fix the child order of the root: header
        /// first, program area second, channel area last.
        /// </summary>
        private void InitializeComponent()
        {
            mMainCHManager = this;
            Name = "MainCHManager";

            var resources = new Tizen.NUI.Binding.ResourceDictionary();
            resources.Add("DataTemplate_componentC_TextTileSingleLine_02_F08F8499", new Tizen.NUI.Binding.DataTemplate(() => CreateSingleLineTextTile("_componentC_TextTileSingleLine_02_F08F8499", true, resources)));
            resources.Add("DataTemplate_componentC_TextTileDoubleLine_04_EA5969AB", new Tizen.NUI.Binding.DataTemplate(() => CreateDoubleLineTextTile("_componentC_TextTileDoubleLine_04_EA5969AB", resources)));
            resources.Add("DataTemplate_componentC_TextTileSingleLine_02_1C60552A", new Tizen.NUI.Binding.DataTemplate(() => CreateSingleLineTextTile("_componentC_TextTileSingleLine_02_1C60552A", false, resources)));
            XamlResources = resources;

            Add(CreateHeaderArea());
            Add(CreateProgramArea());
            Add(CreateChannelArea());
        }

        /// <summary>
        /// Returns a vertical flex layout that holds one Header. Both the layout and the header are
        /// kept in fields so they stay reachable after this method returns.
        /// </summary>
        private FluxLayout CreateHeaderArea()
        {
            // The assignment to the field comes before any configuration, so the field and the
            // tree always point to the same object. Every later node in this file follows the same
            // create, store, name, size, param, add sequence.
            var headerArea = new FluxLayout(LayoutTypes.FlexV);
            _layout11L_FlexV_6EA4B71D = headerArea;
            headerArea.Name = "_layout11L_FlexV_6EA4B71D";
            // The three strings are, in order, the unit size, the minimum unit size and the
            // maximum unit size, and each is parsed by ParseUnitSize.
            SetUnitSizes(headerArea, "240, 16", "0, -99999", "99999, -99999");
            // The arguments to CreateLayoutParam are, in order: layout type, alignment, item gap,
            // width policy, height policy, rearrange rule and padding. This area fills its parent
            // in both directions.
            var headerAreaParam = CreateLayoutParam(LayoutTypes.FlexV, Aligns.TopLeft, 0, ResizePolicyTypes.FillToParent, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            // Weight is assigned after construction because CreateLayoutParam takes no weight
            // argument. Params that skip this line keep the RootLayoutParam default.
            headerAreaParam.Weight = 1;
            headerArea.LayoutParam = headerAreaParam;

            // The string passed to the constructor is a style identifier and is separate from the
            // Name assigned two lines later.
            var header = new Header("C_Header_01");
            _componentC_Header_01_BF9AC778 = header;
            header.Name = "_componentC_Header_01_BF9AC778";
            SetUnitSizes(header, "0, 16", "0, 0", "0, 0");
            header.Text = "Edit Channels";
            // The header's width wraps its content while its height fills the header area.
            header.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.Wrap,
                HeightResizePolicy = ResizePolicyTypes.FillToParent,
                Weight = 1,
            };
            // Text styling is passed as a string-keyed map, so the compiler cannot check the keys.
            // The 56-point size and the CP_Info1100 preset apply only to the header's main text.
            header.MainTextPropertyMap = new Dictionary<string, object>
            {
                { "PointSize", 56 },
                { "ThemeTextColorPreset", "CP_Info1100" },
            };
            // Both content areas get new empty lists, so the header starts with no additional
            // items and no function items.
            header.AdditionalAreaContent = new List<ComponentBase>();
            header.FunctionAreaContent = new List<ComponentBase>();
            // The header is the only child of headerArea.
            headerArea.Add(header);

            return headerArea;
        }

        /// <summary>
        /// Builds a horizontal row with two columns: a preview column holding a custom frame, and
        /// an info column that stacks title, program info and description rows. Children are added
        /// to each parent in the order written, so the preview precedes the info column, and inside
        /// the info column the title comes first and the description last.
        /// </summary>
        private FluxLayout CreateProgramArea()
        {
            var programArea = new FluxLayout(LayoutTypes.FlexH);
            _layout12L_FlexH_24E5F2C7 = programArea;
            programArea.Name = "_layout12L_FlexH_24E5F2C7";
            SetUnitSizes(programArea, "240, 27", "0, 27", "0, 27");
            // Unlike the header area, this row has a Fixed height policy and rearrange turned Off.
            // ExpandWidthToUIArea is true here, while every layout nested inside it sets the flag
            // to false.
            var programAreaParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.TopLeft, 0, ResizePolicyTypes.FillToParent, ResizePolicyTypes.Fixed, RearrangeRules.Off, CreatePadding(0, 0, 0, 0));
            programAreaParam.Weight = 1;
            programAreaParam.ExpandWidthToUIArea = true;
            programArea.LayoutParam = programAreaParam;

            // The preview column is Fixed in both directions, with minimum (119, 27) and maximum
            // (999, 27) around its unit size (48, 27).
            var previewColumn = new FluxLayout(LayoutTypes.FlexV);
            _layout121L_FlexV_D61126C2 = previewColumn;
            previewColumn.Name = "_layout121L_FlexV_D61126C2";
            SetUnitSizes(previewColumn, "48, 27", "119, 27", "999, 27");
            var previewColumnParam = CreateLayoutParam(LayoutTypes.FlexV, Aligns.TopLeft, 0, ResizePolicyTypes.Fixed, ResizePolicyTypes.Fixed, RearrangeRules.Off, CreatePadding(0, 0, 0, 0));
            previewColumnParam.Weight = 1;
            previewColumnParam.ExpandWidthToUIArea = false;
            previewColumn.LayoutParam = previewColumnParam;

            // The preview is a separate custom layout type stored in Layout_1. Only its Name is
            // set here; no sizes or LayoutParam are assigned to it in this method.
            var preview = new PIG_Program1_L_Frame_DBD03CD2Ex();
            Layout_1 = preview;
            preview.Name = "Layout_1";
            previewColumn.Add(preview);
            programArea.Add(previewColumn);

            // The info column is the only node in this method with a theme background chip.
            var infoColumn = new FluxLayout(LayoutTypes.FlexV);
            _layout122L_FlexV_64DB6531 = infoColumn;
            infoColumn.Name = "_layout122L_FlexV_64DB6531";
            SetUnitSizes(infoColumn, "192, 27", "69, -99999", "192, -99999");
            infoColumn.ThemeBackgroundColorChip = "CC_CHMANAGER160";
            // CreatePadding takes top, right, bottom, left, so (0, 5, 0, 5) gives 5 on the right
            // and left and nothing on the top or bottom. The item gap of 1 separates the three
            // rows.
            var infoColumnParam = CreateLayoutParam(LayoutTypes.FlexV, Aligns.LeftCenter, 1, ResizePolicyTypes.Fixed, ResizePolicyTypes.FillToParent, RearrangeRules.Off, CreatePadding(0, 5, 0, 5));
            infoColumnParam.Weight = 1;
            infoColumnParam.ExpandWidthToUIArea = false;
            infoColumn.LayoutParam = infoColumnParam;

            // Each info row follows one pattern: a FlexH wrapper that fills the column, uses
            // ShownOnly rearrange and has no weight, holding exactly one child.
            var titleRow = new FluxLayout(LayoutTypes.FlexH);
            _layout1221L_FlexH_DE81CD2B = titleRow;
            titleRow.Name = "_layout1221L_FlexH_DE81CD2B";
            SetUnitSizes(titleRow, "182, 7", "-99999, -99999", "-99999, -99999");
            var titleRowParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.TopLeft, 0, ResizePolicyTypes.FillToParent, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            titleRowParam.ExpandWidthToUIArea = false;
            titleRow.LayoutParam = titleRowParam;

            var title = new TextBox("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_AAA39C3F = title;
            title.Name = "_componentC_TextBoxSingleLine_01_AAA39C3F";
            // The title's unit size equals its maximum, (182, 7), which matches the unit size of
            // its wrapping row.
            SetUnitSizes(title, "182, 7", "0, 0", "182, 7");
            // This is static sample text. The field assigned above is the handle through which
            // other code can change it.
            title.Text = "Program Title Text Program Title Text Program Title Text";
            title.PointSize = 36;
            title.ThemeTextColorPreset = "CP_Info1100";
            title.TextWeight = "QuavilorOneUI_600";
            title.HorizontalAlign = HorizontalAlignment.Begin;
            title.VerticalAlign = VerticalAlignment.Center;
            // The description box and both list title boxes use the same OverflowOption value.
            title.OverflowOption = 1;
            title.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.Wrap,
                HeightResizePolicy = ResizePolicyTypes.FillToParent,
                Omission = OmissionRules.None,
            };
            // UnitPadding is an NUI Extents, whose constructor order is start, end, top, bottom,
            // unlike CreatePadding. All four values are zero here, so the order has no effect.
            title.UnitPadding = new Extents(0, 0, 0, 0);
            titleRow.Add(title);
            infoColumn.Add(titleRow);

            var programInfoRow = new FluxLayout(LayoutTypes.FlexH);
            _layout1222L_FlexH_AB0BBF00 = programInfoRow;
            programInfoRow.Name = "_layout1222L_FlexH_AB0BBF00";
            SetUnitSizes(programInfoRow, "182, 5", "-99999, -99999", "-99999, -99999");
            var programInfoRowParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.TopLeft, 0, ResizePolicyTypes.FillToParent, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            programInfoRowParam.ExpandWidthToUIArea = false;
            programInfoRow.LayoutParam = programInfoRowParam;

            // The program info content is another custom layout type stored in Layout_3. As with
            // the preview, only its Name is set here.
            var programInfo = new Info_Area1_L_FlexH_0833D435Ex();
            Layout_3 = programInfo;
            programInfo.Name = "Layout_3";
            programInfoRow.Add(programInfo);
            infoColumn.Add(programInfoRow);

            // The description row has a unit height of 8, against 7 for the title row and 5 for
            // the program info row.
            var descriptionRow = new FluxLayout(LayoutTypes.FlexH);
            _layout1223L_FlexH_2D09DD61 = descriptionRow;
            descriptionRow.Name = "_layout1223L_FlexH_2D09DD61";
            SetUnitSizes(descriptionRow, "182, 8", "-99999, -99999", "-99999, -99999");
            var descriptionRowParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.TopLeft, 0, ResizePolicyTypes.FillToParent, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            descriptionRowParam.ExpandWidthToUIArea = false;
            descriptionRow.LayoutParam = descriptionRowParam;

            // This box uses the multi-line style identifier, while the other text boxes in this
            // file use the single-line one.
            var description = new TextBox("C_TextBoxMultiLine_01");
            _componentC_TextBoxMultiLine_01_D5AC46AC = description;
            description.Name = "_componentC_TextBoxMultiLine_01_D5AC46AC";
            SetUnitSizes(description, "182, 8", "0, 0", "182, 8");
            description.PointSize = 20;
            description.ThemeTextColorPreset = "CP_Info160";
            description.TextWeight = "QuavilorOneUI_400";
            description.HorizontalAlign = HorizontalAlignment.Begin;
            // The text is aligned to the top so that a wrapped paragraph starts at the upper edge.
            // The single-line boxes center their text vertically.
            description.VerticalAlign = VerticalAlignment.Top;
            description.OverflowOption = 1;
            // The embedded \n forces a line break between the two runs of sample words.
            description.Text = "Description description description description description description description description description description description description\ndescription description description description description description description description description";
            description.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.Wrap,
                HeightResizePolicy = ResizePolicyTypes.FillToParent,
                Omission = OmissionRules.None,
            };
            description.UnitPadding = new Extents(0, 0, 0, 0);
            descriptionRow.Add(description);
            infoColumn.Add(descriptionRow);

            programArea.Add(infoColumn);
            return programArea;
        }

        /// <summary>
        /// Splits the lower part of the screen into the list column and the edit area, added in
        /// that order. Each subtree is fully built by its own method before it is attached here.
        /// </summary>
        private FluxLayout CreateChannelArea()
        {
            // This row fills its parent and sets ExpandWidthToUIArea to true, the same as the
            // program area above it.
            var channelArea = new FluxLayout(LayoutTypes.FlexH);
            _layout13L_FlexH_CF75C659 = channelArea;
            channelArea.Name = "_layout13L_FlexH_CF75C659";
            SetUnitSizes(channelArea, "240, 92", "0, -99999", "0, -99999");
            var channelAreaParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.TopLeft, 0, ResizePolicyTypes.FillToParent, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            channelAreaParam.ExpandWidthToUIArea = true;
            channelArea.LayoutParam = channelAreaParam;

            channelArea.Add(CreateListColumn());
            channelArea.Add(CreateEditArea());
            return channelArea;
        }

        /// <summary>
        /// Builds a vertical column of four frames in a fixed order: Channels title, channel list,
        /// Favorites title, favorites list. The two title frames share one shape: a CC_BG110 frame
        /// wrapping a FlexH row, which wraps one TextBox. The shared frame settings are Weight 0
        /// and no width expansion.
        /// </summary>
        private FluxLayout CreateListColumn()
        {
            var listColumn = new FluxLayout(LayoutTypes.FlexV);
            _layout131L_FlexV_57B9654E = listColumn;
            listColumn.Name = "_layout131L_FlexV_57B9654E";
            // The column's unit width is 48, and its minimum and maximum allow from 119 up to 999
            // in that component.
            SetUnitSizes(listColumn, "48, 92", "119, 0", "999, 99999");
            listColumn.ThemeBackgroundColorChip = "CC_CHMANAGER160";
            var listColumnParam = CreateLayoutParam(LayoutTypes.FlexV, Aligns.TopLeft, 0, ResizePolicyTypes.Fixed, ResizePolicyTypes.Wrap, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            listColumnParam.Weight = 1;
            listColumnParam.ExpandWidthToUIArea = false;
            listColumn.LayoutParam = listColumnParam;

            // The title frames use a Frame layout type, and each holds a single FlexH row rather
            // than the text directly.
            var channelsTitleFrame = new FluxLayout(LayoutTypes.Frame);
            _componentL_Frame_6B547FF9 = channelsTitleFrame;
            channelsTitleFrame.Name = "_componentL_Frame_6B547FF9";
            SetUnitSizes(channelsTitleFrame, "48, 4", "0, -99999", "99999, -99999");
            channelsTitleFrame.ThemeBackgroundColorChip = "CC_BG110";
            var channelsTitleFrameParam = CreateLayoutParam(LayoutTypes.Frame, Aligns.TopLeft, 0, ResizePolicyTypes.Wrap, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            channelsTitleFrameParam.Weight = 0;
            channelsTitleFrameParam.ExpandWidthToUIArea = false;
            channelsTitleFrame.LayoutParam = channelsTitleFrameParam;

            var channelsTitleRow = new FluxLayout(LayoutTypes.FlexH);
            _componentL_FlexH_A5087297 = channelsTitleRow;
            channelsTitleRow.Name = "_componentL_FlexH_A5087297";
            SetUnitSizes(channelsTitleRow, "48, 4", "0, -99999", "0, -99999");
            // The row uses LeftCenter alignment with padding (0, 5, 0, 5). This gives the title a
            // 5-unit inset on the right and left.
            var channelsTitleRowParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.LeftCenter, 0, ResizePolicyTypes.FillToParent, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 5, 0, 5));
            channelsTitleRowParam.Weight = 0;
            channelsTitleRowParam.ExpandWidthToUIArea = false;
            channelsTitleRow.LayoutParam = channelsTitleRowParam;

            var channelsTitle = new TextBox("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_E3A989EA = channelsTitle;
            channelsTitle.Name = "_componentC_TextBoxSingleLine_01_E3A989EA";
            // The title is Fixed in both directions at (38, 4), with minimum and maximum both (0,
            // 0).
            SetUnitSizes(channelsTitle, "38, 4", "0, 0", "0, 0");
            channelsTitle.Text = "Channels";
            channelsTitle.PointSize = 20;
            channelsTitle.ThemeTextColorChip = "CC_Basic170";
            channelsTitle.TextWeight = "QuavilorOneUI_600";
            channelsTitle.HorizontalAlign = HorizontalAlignment.Begin;
            channelsTitle.VerticalAlign = VerticalAlignment.Center;
            channelsTitle.OverflowOption = 1;
            channelsTitle.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.Fixed,
                HeightResizePolicy = ResizePolicyTypes.Fixed,
                Weight = 0,
                Omission = OmissionRules.None,
            };
            channelsTitle.UnitPadding = new Extents(0, 0, 0, 0);
            channelsTitleRow.Add(channelsTitle);
            channelsTitleFrame.Add(channelsTitleRow);
            listColumn.Add(channelsTitleFrame);

            // The list frame is pinned: its unit, minimum and maximum sizes are all (48, 50) and
            // both policies are Fixed. The list inside fills this frame.
            var channelListFrame = new FluxLayout(LayoutTypes.Frame);
            _componentL_Frame_FDB4F4C9 = channelListFrame;
            channelListFrame.Name = "_componentL_Frame_FDB4F4C9";
            SetUnitSizes(channelListFrame, "48, 50", "48, 50", "48, 50");
            channelListFrame.ThemeBackgroundColorChip = "CC_CHMANAGER160";
            var channelListFrameParam = CreateLayoutParam(LayoutTypes.Frame, Aligns.TopCenter, 0, ResizePolicyTypes.Fixed, ResizePolicyTypes.Fixed, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            channelListFrameParam.Weight = 0;
            channelListFrameParam.ExpandWidthToUIArea = false;
            channelListFrame.LayoutParam = channelListFrameParam;

            // The list's Name is not set at this point, as it is for other components.
            // ConfigureListView assigns the name together with the shared list settings and the
            // ItemsSource binding.
            var channelList = new ListV("P_ListV_01");
            _componentP_ListV_01_3CE6F455 = channelList;
            SetUnitSizes(channelList, "48, 50", "0, 19", "0, 80");
            // The binding path equals the template key without its DataTemplate_ prefix.
            // ConfigureListView resolves this path against this MainCHManager instance, not
            // against the resource dictionary.
            ConfigureListView(channelList, "_componentP_ListV_01_3CE6F455", "_componentC_TextTileSingleLine_02_F08F8499");
            channelList.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.FillToParent,
                HeightResizePolicy = ResizePolicyTypes.FillToParent,
                ExpandWidthToUIArea = false,
            };
            // The channel list's up and down arrows get different overlay chips, CC_BG200 and
            // CC_Basic1100. The favorites list below uses CC_Basic1100 for both arrows.
            channelList.UpEditArrowPropertyMap = CreateEditArrowPropertyMap("CC_BG200");
            channelList.DownEditArrowPropertyMap = CreateEditArrowPropertyMap("CC_Basic1100");
            // This call comes after the LayoutParam is set. It replaces the list's Padding, group
            // divider map and clipping area with the shared values.
            SetListPaddingAndClipping(channelList);
            channelListFrame.Add(channelList);
            listColumn.Add(channelListFrame);

            // The Favorites title frame fills its parent with FillToParent policies, while the
            // Channels title frame wraps its width.
            var favoritesTitleFrame = new FluxLayout(LayoutTypes.Frame);
            _componentL_Frame_D8AB1B95 = favoritesTitleFrame;
            favoritesTitleFrame.Name = "_componentL_Frame_D8AB1B95";
            SetUnitSizes(favoritesTitleFrame, "48, 4", "-99999, -99999", "-99999, -99999");
            favoritesTitleFrame.ThemeBackgroundColorChip = "CC_BG110";
            var favoritesTitleFrameParam = CreateLayoutParam(LayoutTypes.Frame, Aligns.TopLeft, 0, ResizePolicyTypes.FillToParent, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            favoritesTitleFrameParam.Weight = 0;
            favoritesTitleFrameParam.ExpandWidthToUIArea = false;
            favoritesTitleFrame.LayoutParam = favoritesTitleFrameParam;

            var favoritesTitleRow = new FluxLayout(LayoutTypes.FlexH);
            _componentL_FlexH_7B0B270D = favoritesTitleRow;
            favoritesTitleRow.Name = "_componentL_FlexH_7B0B270D";
            SetUnitSizes(favoritesTitleRow, "48, 4", "0, -99999", "0, -99999");
            // The item gap is 4 here against 0 for the Channels title row. The side padding is the
            // same, 5 on the right and left.
            var favoritesTitleRowParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.LeftCenter, 4, ResizePolicyTypes.FillToParent, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 5, 0, 5));
            favoritesTitleRowParam.Weight = 0;
            favoritesTitleRowParam.ExpandWidthToUIArea = false;
            favoritesTitleRow.LayoutParam = favoritesTitleRowParam;

            var favoritesTitle = new TextBox("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_BEC2417E = favoritesTitle;
            favoritesTitle.Name = "_componentC_TextBoxSingleLine_01_BEC2417E";
            SetUnitSizes(favoritesTitle, "38, 4", "0, 0", "0, 0");
            favoritesTitle.Text = "Favorites";
            favoritesTitle.PointSize = 20;
            favoritesTitle.ThemeTextColorChip = "CC_Basic170";
            favoritesTitle.TextWeight = "QuavilorOneUI_600";
            favoritesTitle.HorizontalAlign = HorizontalAlignment.Begin;
            favoritesTitle.VerticalAlign = VerticalAlignment.Center;
            favoritesTitle.OverflowOption = 1;
            // The Favorites title wraps its width while the Channels title is Fixed. Both have a
            // Fixed height.
            favoritesTitle.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.Wrap,
                HeightResizePolicy = ResizePolicyTypes.Fixed,
                Weight = 0,
                Omission = OmissionRules.None,
            };
            favoritesTitle.UnitPadding = new Extents(0, 0, 0, 0);
            favoritesTitleRow.Add(favoritesTitle);
            favoritesTitleFrame.Add(favoritesTitleRow);
            listColumn.Add(favoritesTitleFrame);

            var favoriteListFrame = new FluxLayout(LayoutTypes.Frame);
            _componentL_Frame_D2DFD8FD = favoriteListFrame;
            favoriteListFrame.Name = "_componentL_Frame_D2DFD8FD";
            // The second component of all three sizes is 34, and together with the Fixed height
            // policy this keeps the favorites list at one constant height.
            SetUnitSizes(favoriteListFrame, "48, 34", "-99999, 34", "-99999, 34");
            var favoriteListFrameParam = CreateLayoutParam(LayoutTypes.Frame, Aligns.TopCenter, 0, ResizePolicyTypes.FillToParent, ResizePolicyTypes.Fixed, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            favoriteListFrameParam.Weight = 0;
            favoriteListFrameParam.ExpandWidthToUIArea = false;
            favoriteListFrame.LayoutParam = favoriteListFrameParam;

            // The favorites list uses the same style identifier as the channel list. Its name,
            // binding path and arrow colors differ.
            var favoriteList = new ListV("P_ListV_01");
            _componentP_ListV_01_EE220D77 = favoriteList;
            SetUnitSizes(favoriteList, "48, 34", "0, 34", "0, 34");
            ConfigureListView(favoriteList, "_componentP_ListV_01_EE220D77", "_componentC_TextTileSingleLine_02_1C60552A");
            favoriteList.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.FillToParent,
                HeightResizePolicy = ResizePolicyTypes.FillToParent,
                Weight = 0,
                ExpandWidthToUIArea = false,
            };
            favoriteList.UpEditArrowPropertyMap = CreateEditArrowPropertyMap("CC_Basic1100");
            favoriteList.DownEditArrowPropertyMap = CreateEditArrowPropertyMap("CC_Basic1100");
            SetListPaddingAndClipping(favoriteList);
            favoriteListFrame.Add(favoriteList);
            listColumn.Add(favoriteListFrame);

            return listColumn;
        }

        /// <summary>
        /// Builds a row of two parts. The first is an edit list area holding a custom channel list.
        /// The second is an action column stacking a selection area, a column of six buttons and a
        /// separate column with one more button. Each button comes from CreateBasicTextButton, is
        /// assigned to its own field and is then added from that field.
        /// </summary>
        private FluxLayout CreateEditArea()
        {
            var editArea = new FluxLayout(LayoutTypes.FlexH);
            _layout132L_FlexH_8D756DD5 = editArea;
            editArea.Name = "_layout132L_FlexH_8D756DD5";
            // The unit width is 192, with a minimum of 69 and a maximum of 205 in that component.
            // Both policies are Fixed.
            SetUnitSizes(editArea, "192, 92", "69, 92", "205, 92");
            var editAreaParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.TopLeft, 0, ResizePolicyTypes.Fixed, ResizePolicyTypes.Fixed, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            editAreaParam.Weight = 1;
            editAreaParam.ExpandWidthToUIArea = false;
            editArea.LayoutParam = editAreaParam;

            // The edit list area wraps its content in both directions, and its background chip
            // CC_BG200 sits behind the inner row's CC_CHMANAGER135.
            var editListArea = new FluxLayout(LayoutTypes.FlexH);
            _layout1321L_FlexH_516C75BA = editListArea;
            editListArea.Name = "_layout1321L_FlexH_516C75BA";
            SetUnitSizes(editListArea, "131, 92", "69, 0", "131, 99999");
            editListArea.ThemeBackgroundColorChip = "CC_BG200";
            var editListAreaParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.TopCenter, 0, ResizePolicyTypes.Wrap, ResizePolicyTypes.Wrap, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            editListAreaParam.Weight = 1;
            editListAreaParam.ExpandWidthToUIArea = false;
            editListArea.LayoutParam = editListAreaParam;

            var editListRow = new FluxLayout(LayoutTypes.FlexH);
            _listL_FlexH_10ADB8A5 = editListRow;
            editListRow.Name = "_listL_FlexH_10ADB8A5";
            SetUnitSizes(editListRow, "131, 92", "-99999, -99999", "-99999, -99999");
            editListRow.ThemeBackgroundColorChip = "CC_CHMANAGER135";
            var editListRowParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.TopCenter, 0, ResizePolicyTypes.FillToParent, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            editListRowParam.ExpandWidthToUIArea = false;
            editListRow.LayoutParam = editListRowParam;

            // The editable channel list is a custom type stored in ListV_1, separate from the two
            // ListV instances in CreateListColumn. ConfigureListView is not called for it here.
            var editList = new ChannelList_P_ListV_01_C0222EE4Ex();
            ListV_1 = editList;
            editList.Name = "ListV_1";
            editListRow.Add(editList);
            editListArea.Add(editListRow);
            editArea.Add(editListArea);

            // The action column has a Fixed width and a Wrap height. Its three children are added
            // top to bottom: selection area, button column, bottom button column.
            var actionColumn = new FluxLayout(LayoutTypes.FlexV);
            _layout1322L_FlexV_67983D29 = actionColumn;
            actionColumn.Name = "_layout1322L_FlexV_67983D29";
            SetUnitSizes(actionColumn, "61, 92", "61, 0", "205, 99999");
            actionColumn.ThemeBackgroundColorChip = "CC_CHMANAGER1100";
            var actionColumnParam = CreateLayoutParam(LayoutTypes.FlexV, Aligns.TopCenter, 0, ResizePolicyTypes.Fixed, ResizePolicyTypes.Wrap, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            actionColumnParam.Weight = 1;
            actionColumnParam.ExpandWidthToUIArea = false;
            actionColumn.LayoutParam = actionColumnParam;

            var selectionArea = new FluxLayout(LayoutTypes.FlexV);
            _layout13221L_FlexV_B8B3DB88 = selectionArea;
            selectionArea.Name = "_layout13221L_FlexV_B8B3DB88";
            SetUnitSizes(selectionArea, "61, 15", "0, 15", "99999, 15");
            // CreatePadding(2, 2, 3, 8) yields Top 2, Right 2, Bottom 3, Left 8, so the selection
            // area has its widest inset on the left.
            var selectionAreaParam = CreateLayoutParam(LayoutTypes.FlexV, Aligns.TopLeft, 0, ResizePolicyTypes.Wrap, ResizePolicyTypes.Fixed, RearrangeRules.ShownOnly, CreatePadding(2, 2, 3, 8));
            selectionAreaParam.Weight = 1;
            selectionAreaParam.ExpandWidthToUIArea = false;
            selectionArea.LayoutParam = selectionAreaParam;

            var selectAllRow = new FluxLayout(LayoutTypes.FlexH);
            _componentL_FlexH_1820E280 = selectAllRow;
            selectAllRow.Name = "_componentL_FlexH_1820E280";
            SetUnitSizes(selectAllRow, "40, 7", "-99999, -99999", "-99999, -99999");
            // The item gap of 2 spaces the select-all tile inside its row.
            var selectAllRowParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.TopLeft, 2, ResizePolicyTypes.FillToParent, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            selectAllRowParam.ExpandWidthToUIArea = false;
            selectAllRow.LayoutParam = selectAllRowParam;

            // The select-all tile uses the same constructor arguments as CreateSingleLineTextTile
            // but is built inline. It has its own size (45, 7), a FillToParent height instead of
            // Wrap, and no XamlResources. A change to the helper does not reach this tile.
            var selectAll = new TextTileSingleLine(true, "C_TextTileSingleLine_02", default(TextTileBase.SelectionTypes), true);
            _componentC_TextTileSingleLine_02_289F1C89 = selectAll;
            selectAll.Name = "_componentC_TextTileSingleLine_02_289F1C89";
            SetUnitSizes(selectAll, "45, 7", "0, 0", "0, 0");
            selectAll.InfoAreaAlignment = Aligns.Center;
            selectAll.InfoAreaItemGap = 1;
            selectAll.SelectionVisibility = true;
            selectAll.MainTextWeight = 1;
            selectAll.MainText = "Select all";
            selectAll.MainTextUnitSizeHeight = 4;
            selectAll.ImageBoxVisibility = false;
            selectAll.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.FillToParent,
                HeightResizePolicy = ResizePolicyTypes.FillToParent,
                Weight = 1,
            };
            // The arguments are top 1, right 2, bottom 1, left 2, which matches the padding the
            // single-line template helper applies.
            selectAll.InfoAreaPadding = CreatePadding(1, 2, 1, 2);
            selectAll.MainTextPropertyMap = new Dictionary<string, object>
            {
                { "PointSize", 20 },
                { "ThemeTextColorPreset", "CP_Info1100" },
                { "MinimumUnitSize", new UnitSize(0, 0) },
                { "MaximumUnitSize", new UnitSize(0, 0) },
            };
            selectAllRow.Add(selectAll);
            selectionArea.Add(selectAllRow);

            var selectedCountRow = new FluxLayout(LayoutTypes.FlexH);
            _componentL_FlexH_0847C51C = selectedCountRow;
            selectedCountRow.Name = "_componentL_FlexH_0847C51C";
            SetUnitSizes(selectedCountRow, "45, 4", "-99999, -99999", "-99999, -99999");
            // The padding (0, 0, 0, 8) has only a left inset of 8, which lines the count text up
            // with the selection area's own left padding of 8.
            var selectedCountRowParam = CreateLayoutParam(LayoutTypes.FlexH, Aligns.TopLeft, 0, ResizePolicyTypes.FillToParent, ResizePolicyTypes.FillToParent, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 8));
            selectedCountRowParam.ExpandWidthToUIArea = false;
            selectedCountRow.LayoutParam = selectedCountRowParam;

            var selectedCount = new TextBox("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_783B55DF = selectedCount;
            selectedCount.Name = "_componentC_TextBoxSingleLine_01_783B55DF";
            SetUnitSizes(selectedCount, "35, 4", "0, 0", "32, 4");
            // This is static sample text in the CC_Point3100 chip color. The field assigned above
            // is the handle for updating it.
            selectedCount.Text = "Selected : 100/100";
            selectedCount.PointSize = 20;
            selectedCount.ThemeTextColorChip = "CC_Point3100";
            selectedCount.TextWeight = "QuavilorOneUI_400";
            selectedCount.HorizontalAlign = HorizontalAlignment.Begin;
            selectedCount.VerticalAlign = VerticalAlignment.Center;
            selectedCount.OverflowOption = 1;
            selectedCount.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.Wrap,
                HeightResizePolicy = ResizePolicyTypes.FillToParent,
                Omission = OmissionRules.None,
            };
            selectedCount.UnitPadding = new Extents(0, 0, 0, 0);
            selectedCountRow.Add(selectedCount);
            selectionArea.Add(selectedCountRow);
            actionColumn.Add(selectionArea);

            var buttonColumn = new FluxLayout(LayoutTypes.FlexV);
            _layout13222L_FlexV_DC25052B = buttonColumn;
            buttonColumn.Name = "_layout13222L_FlexV_DC25052B";
            // The button column is pinned at (46, 60) for its unit, minimum and maximum sizes,
            // with an item gap of 1 between the six buttons.
            SetUnitSizes(buttonColumn, "46, 60", "46, 60", "46, 60");
            var buttonColumnParam = CreateLayoutParam(LayoutTypes.FlexV, Aligns.Center, 1, ResizePolicyTypes.Fixed, ResizePolicyTypes.Fixed, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            buttonColumnParam.Weight = 1;
            buttonColumnParam.ExpandWidthToUIArea = false;
            buttonColumn.LayoutParam = buttonColumnParam;

            // Each call returns a new button, so no two fields share an instance. The name
            // argument becomes both the constructor's second argument and the button's Name.
            _componentC_ButtonBasicText_01_CD4863F8 = CreateBasicTextButton("_componentC_ButtonBasicText_01_CD4863F8");
            buttonColumn.Add(_componentC_ButtonBasicText_01_CD4863F8);
            _componentC_ButtonBasicText_01_CF5254BA = CreateBasicTextButton("_componentC_ButtonBasicText_01_CF5254BA");
            buttonColumn.Add(_componentC_ButtonBasicText_01_CF5254BA);
            _componentC_ButtonBasicText_01_73278741 = CreateBasicTextButton("_componentC_ButtonBasicText_01_73278741");
            buttonColumn.Add(_componentC_ButtonBasicText_01_73278741);
            _componentC_ButtonBasicText_01_77D40B75 = CreateBasicTextButton("_componentC_ButtonBasicText_01_77D40B75");
            buttonColumn.Add(_componentC_ButtonBasicText_01_77D40B75);
            _componentC_ButtonBasicText_01_510834BD = CreateBasicTextButton("_componentC_ButtonBasicText_01_510834BD");
            buttonColumn.Add(_componentC_ButtonBasicText_01_510834BD);
            _componentC_ButtonBasicText_01_6AA87111 = CreateBasicTextButton("_componentC_ButtonBasicText_01_6AA87111");
            buttonColumn.Add(_componentC_ButtonBasicText_01_6AA87111);
            actionColumn.Add(buttonColumn);

            // The seventh button gets its own column, which uses Wrap policies and Center
            // alignment instead of the pinned size of the column above.
            var bottomButtonColumn = new FluxLayout(LayoutTypes.FlexV);
            _layout13223L_FlexV_5E7D7A24 = bottomButtonColumn;
            bottomButtonColumn.Name = "_layout13223L_FlexV_5E7D7A24";
            SetUnitSizes(bottomButtonColumn, "61, 17", "0, 0", "99999, 99999");
            var bottomButtonColumnParam = CreateLayoutParam(LayoutTypes.FlexV, Aligns.Center, 0, ResizePolicyTypes.Wrap, ResizePolicyTypes.Wrap, RearrangeRules.ShownOnly, CreatePadding(0, 0, 0, 0));
            bottomButtonColumnParam.Weight = 1;
            bottomButtonColumnParam.ExpandWidthToUIArea = false;
            bottomButtonColumn.LayoutParam = bottomButtonColumnParam;

            _componentC_ButtonBasicText_01_6A1083DC = CreateBasicTextButton("_componentC_ButtonBasicText_01_6A1083DC");
            bottomButtonColumn.Add(_componentC_ButtonBasicText_01_6A1083DC);
            actionColumn.Add(bottomButtonColumn);

            // The action column is added after the edit list area, so it sits second in the
            // horizontal editArea.
            editArea.Add(actionColumn);
            return editArea;
        }

        /// <summary>
        /// Applies the settings shared by both plain lists and binds ItemsSource. BindingContext is
        /// set to this instance before SetBinding. The path therefore names a property of
        /// MainCHManager, for example _componentC_TextTileSingleLine_02_F08F8499 for the channel
        /// list.
        /// </summary>
        private void ConfigureListView(ListV list, string name, string itemsSourcePath)
        {
            list.Name = name;
            list.ScrollShadowEnabled = true;
            list.ItemDividerEnabled = true;
            // An edit-mode focused item gap of 10 is the only nonzero spacing here. Scrollbar,
            // group and row gaps are all 0.
            list.EditModeFocusedItemGap = 10;
            list.ScrollbarGap = 0;
            list.GroupGap = 0;
            list.RowGap = 0;
            list.BounceBackWithFocusMovementEnabled = true;
            list.BindingContext = this;
            list.SetBinding(ListBase.ItemsSourceProperty, new Tizen.NUI.Binding.Binding(itemsSourcePath));
        }

        /// <summary>
        /// Stateless helper shared by both ListV lists. Each call builds new map, Extents and
        /// ClippingArea objects, so the two lists never share these instances.
        /// </summary>
        private static void SetListPaddingAndClipping(ListV list)
        {
            // The group divider gets zero start and end padding through a string-keyed map entry.
            list.GroupDividerPropertyMap = new Dictionary<string, object>
            {
                { "UnitPadding", new Extents { Start = 0, End = 0 } },
            };
            // Only Top 1 and Start 3 are nonzero, giving the list items a small leading and top
            // inset.
            list.Padding = new Extents { Top = 1, End = 0, Bottom = 0, Start = 3 };
            // In NUI's start, end, top, bottom order, Extents(8, 8, 0, 0) gives 8 at start and end
            // and 0 at top and bottom for the fixed clipping area.
            list.ExpandingClippingArea = new ListBase.ClippingArea
            {
                ExpandingType = "Fixed",
                ClippingUnitArea = new Extents(8, 8, 0, 0),
            };
        }

        /// <summary>
        /// Builds a new map on each call with a 6 by 6 unit size and a ThemeColor whose
        /// OverlayColor entry uses the given chip name. Every arrow gets its own ThemeColor, so
        /// editing one list's map leaves the other arrows unchanged.
        /// </summary>
        private static Dictionary<string, object> CreateEditArrowPropertyMap(string overlayColor)
        {
            var themeColor = new ThemeColor();
            themeColor.Add(new KeyValueOfThemeColor
            {
                PropertyName = "OverlayColor",
                ColorType = ThemeColorType.Chip,
                ColorValue = overlayColor,
            });
            return new Dictionary<string, object>
            {
                { "UnitSizeWidth", 6 },
                { "UnitSizeHeight", 6 },
                { "ThemeColor", themeColor },
            };
        }

        /// <summary>
        /// All seven buttons get identical styling and the same label "Text28"; only the name
        /// differs. The label color is a Preset ThemeColor entry, whereas the arrow maps use a Chip
        /// entry.
        /// </summary>
        private static ButtonBasicText CreateBasicTextButton(string name)
        {
            var button = new ButtonBasicText("C_ButtonBasicText_01", name);
            button.Name = name;
            // The minimum of 26 and maximum of 46 in the first component bound the button's width,
            // and the height fills the parent column.
            SetUnitSizes(button, "46, 9", "26, 0", "46, 0");
            button.InfoAreaAlignment = Aligns.Center;
            button.InfoAreaItemGap = 2;
            button.Text = "Text28";
            button.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.Wrap,
                HeightResizePolicy = ResizePolicyTypes.FillToParent,
            };
            // The background has a corner unit radius of 2 and its stroke color hidden.
            button.BackgroundPropertyMap = new Dictionary<string, object>
            {
                { "UnitRadius", 2 },
                { "BackgroundStrokeColorVisible", false },
            };
            var labelColor = new ThemeColor();
            labelColor.Add(new KeyValueOfThemeColor
            {
                PropertyName = "TextColor",
                ColorType = ThemeColorType.Preset,
                ColorValue = "CP_Info1100",
            });
            button.LabelPropertyMap = new Dictionary<string, object>
            {
                { "PointSize", 28 },
                { "ThemeColor", labelColor },
            };
            return button;
        }

        /// <summary>
        /// Factory behind the two single-line DataTemplates. It runs each time a template is
        /// instantiated and returns a new tile every time. The tile receives the shared resource
        /// dictionary, and selectionVisibility is the only input besides the name that changes its
        /// configuration.
        /// </summary>
        private static TextTileSingleLine CreateSingleLineTextTile(string name, bool selectionVisibility, Tizen.NUI.Binding.ResourceDictionary resources)
        {
            var textTile = new TextTileSingleLine(true, "C_TextTileSingleLine_02", default(TextTileBase.SelectionTypes), true);
            textTile.Name = name;
            textTile.XamlResources = resources;
            // The unit size is (240, 16), and the second component of both the minimum and the
            // maximum is also 16, so each list row keeps a height of 16.
            SetUnitSizes(textTile, "240, 16", "0, 16", "-99999, 16");
            textTile.InfoAreaAlignment = Aligns.Center;
            textTile.InfoAreaItemGap = 1;
            textTile.SelectionVisibility = selectionVisibility;
            textTile.MainTextWeight = 1;
            textTile.MainText = "";
            textTile.MainTextUnitSizeHeight = 4;
            textTile.ImageBoxVisibility = false;
            // The width fills the list while the height wraps, which leaves the size strings above
            // to set the row height.
            textTile.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.FillToParent,
                HeightResizePolicy = ResizePolicyTypes.Wrap,
                Weight = 1,
            };
            textTile.InfoAreaPadding = CreatePadding(1, 2, 1, 2);
            textTile.MainTextPropertyMap = new Dictionary<string, object>
            {
                { "PointSize", 20 },
                { "ThemeTextColorPreset", "CP_Info1100" },
                { "MinimumUnitSize", new UnitSize(0, 0) },
                { "MaximumUnitSize", new UnitSize(0, 0) },
            };
            return textTile;
        }

        /// <summary>
        /// Factory behind the double-line DataTemplate. Like the single-line factory, it builds a
        /// new tile with the shared resources on every call. It adds a styled first sub text and
        /// takes no selection flag.
        /// </summary>
        private static TextTileDoubleLine CreateDoubleLineTextTile(string name, Tizen.NUI.Binding.ResourceDictionary resources)
        {
            // The double-line constructor takes no leading boolean, unlike TextTileSingleLine.
            var textTile = new TextTileDoubleLine("C_TextTileDoubleLine_04", default(TextTileBase.SelectionTypes), true);
            textTile.Name = name;
            textTile.XamlResources = resources;
            SetUnitSizes(textTile, "136, 34", "0, -99999", "0, -99999");
            textTile.InfoAreaAlignment = Aligns.Center;
            textTile.LayoutParam = new LayoutItemParam
            {
                WidthResizePolicy = ResizePolicyTypes.FillToParent,
                HeightResizePolicy = ResizePolicyTypes.Wrap,
            };
            // CreatePadding(1, 5, 1, 5) gives Top 1, Right 5, Bottom 1, Left 5, which is wider at
            // the sides than the single-line tiles' (1, 2, 1, 2).
            textTile.InfoAreaPadding = CreatePadding(1, 5, 1, 5);
            textTile.MainTextPropertyMap = new Dictionary<string, object>
            {
                { "PointSize", 20 },
                { "ThemeTextColorPreset", "CP_Info1000" },
                { "MinimumUnitSize", new UnitSize(0, 0) },
                { "MaximumUnitSize", new UnitSize(0, 0) },
            };
            // The sub text's minimum and maximum are both (0, 18), so the second component is held
            // at 18 while the first is left at 0. The sub text is 16-point against 20 for the main
            // text.
            textTile.SubText1PropertyMap = new Dictionary<string, object>
            {
                { "PointSize", 16 },
                { "ThemeTextColorPreset", "CP_Info120" },
                { "MinimumUnitSize", new UnitSize(0, 18) },
                { "MaximumUnitSize", new UnitSize(0, 18) },
            };
            return textTile;
        }

        /// <summary>
        /// Sets every option except Weight and ExpandWidthToUIArea, which callers assign on the
        /// returned object. MarginAreaPolicy and Omission are always None, so a caller that needs
        /// other values must overwrite them afterwards.
        /// </summary>
        private static RootLayoutParam CreateLayoutParam(LayoutTypes layoutType, Aligns align, int itemGap, ResizePolicyTypes widthPolicy, ResizePolicyTypes heightPolicy, RearrangeRules rearrange, FluxPadding padding)
        {
            return new RootLayoutParam(layoutType)
            {
                Align = align,
                ItemGap = itemGap,
                WidthResizePolicy = widthPolicy,
                HeightResizePolicy = heightPolicy,
                MarginAreaPolicy = Tizen.TV.FLUX.Component.MarginAreaPolicy.None,
                Rearrange = rearrange,
                Omission = OmissionRules.None,
                Padding = padding,
            };
        }

        /// <summary>
        /// The argument order is top, right, bottom, left, clockwise from the top. For example,
        /// CreatePadding(2, 2, 3, 8) returns Top 2, Right 2, Bottom 3, Left 8.
        /// </summary>
        private static FluxPadding CreatePadding(int top, int right, int bottom, int left)
        {
            var padding = new FluxPadding();
            padding.Top = top;
            padding.Right = right;
            padding.Bottom = bottom;
            padding.Left = left;
            return padding;
        }

        /// <summary>
        /// Accepts any FluxView, which is why layouts, text boxes, tiles, headers and buttons all
        /// pass through it. The three properties are written in order: unit, then minimum, then
        /// maximum. An exception while parsing a later string leaves the earlier properties already
        /// set.
        /// </summary>
        private static void SetUnitSizes(FluxView view, string unitSize, string minimumUnitSize, string maximumUnitSize)
        {
            view.UnitSize = ParseUnitSize(unitSize);
            view.MinimumUnitSize = ParseUnitSize(minimumUnitSize);
            view.MaximumUnitSize = ParseUnitSize(maximumUnitSize);
        }

        /// <summary>
        /// A new UnitSizeTypeConverter is created on every call. The string is converted with
        /// ConvertFromInvariantString, and the result is cast to UnitSize.
        /// </summary>
        private static UnitSize ParseUnitSize(string value)
        {
            return (UnitSize)new UnitSizeTypeConverter().ConvertFromInvariantString(value);
        }
    }
}
