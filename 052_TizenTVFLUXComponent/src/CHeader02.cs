/*
 * Adds a sub header row under the inherited main header and grows the preset from 16 to 26 units
 * high. The sub header copies the main header's shape: a frame layout holds a dummy root carrying
 * a themed background, plus a horizontal row. In that row, a single-line SubText shares the width
 * and a wrap-width FunctionArea sits on the right. SubHeaderBg, SubText and FunctionArea are kept
 * in inherited fields, so HeaderPreset.Destroy clears them.
 */
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component;

public class CHeader02 : HeaderPreset
{
	private const string SUB_HEADER_LAYOUT_PATH = "1-2";
	/// <summary>
	/// Paths are built by appending segments, so SUB_HEADER_BG_PATH is "1-2" + "-1" + "-1" =
	/// "1-2-1-1", nested under the dummy root.
	/// </summary>
	private const string SUB_HEADER_LAYOUT_BG_DUMMY_ROOT_PATH = SUB_HEADER_LAYOUT_PATH + "-1";
	private const string SUB_HEADER_BG_PATH = SUB_HEADER_LAYOUT_BG_DUMMY_ROOT_PATH + "-1";
	private const string SUB_HEADER_PATH = SUB_HEADER_LAYOUT_PATH + "-2";
	private const string SUB_HEADER_INFO_PATH = SUB_HEADER_PATH + "-1";
	private const string FUNCTION_AREA_PATH = SUB_HEADER_PATH + "-2";

	public CHeader02()
	{
		// 26 = the 16-unit MainHeaderLayout from the base constructor + the 10-unit sub header
		// layout created below.
		UnitSize = new UnitSize(0, 26);

		// 1 subHeader
		var subHeaderLayout = new Layout(LayoutTypes.Frame)
		{
			UnitSizeHeight = 10
		};
		subHeaderLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
		subHeaderLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
		AddToElementTree(SUB_HEADER_LAYOUT_PATH, subHeaderLayout, "SubHeaderLayout");

		var subHeaderBgDummyRoot = new ComponentBase();
		AddToElementTree(SUB_HEADER_LAYOUT_BG_DUMMY_ROOT_PATH, subHeaderBgDummyRoot, "SubHeaderBGDummyRoot");

		// Sub header Bg
		SubHeaderBg = new Component
		{
			ParentOrigin = ParentOrigin.Center,
			PivotPoint = PivotPoint.Center,
			PositionUsesPivotPoint = true,
			HeightResizePolicy = ResizePolicyType.FillToParent
		};
		SubHeaderBg.ThemeColor["PlaneColorInternal"].ColorChip = "CC_BG210";

		AddToElementTree(SUB_HEADER_BG_PATH, SubHeaderBg, "SubHeaderBg");

		// SubHeaderInfo layout 
		var subHeader = new Layout(LayoutTypes.FlexH)
		{
			LayoutParam =
			{
				Rearrange = RearrangeRules.Off,
				ItemGap = 4,
				Align = Aligns.LeftCenter
			}
		};
		AddToElementTree(SUB_HEADER_PATH, subHeader, "SubHeader");

		SubText = CreateTextBox("C_TextBoxSingleLine_01", "CC_Basic180", Constant.T28,
			HorizontalAlignment.Begin);
		SubText.TextWeight = "QuavilorOneUI_600";
		SubText.UnitSizeHeight = 6;
		// The text may grow from 1×6 up to 240×135 units, starting at the 6-unit height set above.
		SubText.MinimumUnitSize = new UnitSize(1, 6);
		SubText.MaximumUnitSize = new UnitSize(240, 135);
		SubText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
		AddToElementTree(SUB_HEADER_INFO_PATH, SubText, "SubText");
		// The same text box is registered a second time at the same path under another name, so
		// lookups by either name reach it.
		AddToElementTree(SUB_HEADER_INFO_PATH, SubText, "SubInformationArea");
		
		// Function Area :Sliced Image Row
		FunctionArea = new Layout(LayoutTypes.FlexH)
		{
			UnitSizeHeight = 9
		};
		// Same pairing as the main header row, where MainText is Shared and AdditionalArea is a
		// right-aligned Wrap row.
		FunctionArea.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
		FunctionArea.LayoutParam.Align = Aligns.RightCenter;
		AddToElementTree(FUNCTION_AREA_PATH, FunctionArea, "FunctionArea");
	}
}
