using Tizen.NUI;

namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Base for all headers; it builds the main header row at "1-1", and subclasses add the sub header
/// at "1-2".
/// </summary>
public class HeaderPreset : PresetBase
{
	/// <summary>
	/// MainHeaderLayout has TextView for Title and Image icons.
	/// It constitutes the rootLayout to share the height with SubHeader.
	/// </summary>
	internal Component MainHeaderBg;

	/// <summary>
	/// Header icon.
	/// </summary>
	internal ImageBox Icon;

	/// <summary>
	/// Title text.
	/// </summary>
	internal TextBox MainText;

	/// <summary>
	/// AdditionalArea is the row for Additional area (Mixed content).
	/// It is placed to the right of the title of MainHeader.
	/// </summary>
	internal Layout AdditionalArea;

	/// <summary>
	/// SubHeaderBg is background component of SubHeader layout.
	/// </summary>
	internal Component SubHeaderBg;

	/// <summary>
	/// SubText is secondary text of the screen title.
	/// </summary>
	internal TextBox SubText;

	/// <summary>
	/// Function Area :Sliced Image Row
	/// </summary>
	internal Layout FunctionArea;

	/// <summary>
	/// Constructor.
	/// </summary>
	public HeaderPreset()
	{
		// UI tree
		// 1: RootLayout (FlexV)
		// 1-1 : MainHeaderLayout (Frame)
		// 1-1-1 : MainHeaderBGDummyRoot (ComponentBase)
		// 1-1-1-1 : MainHeaderBg (Component)
		// 1-1-1-1-1 : HeaderDivider (Divider)
		// 1-1-2 : MainHeader (FlexH)
		// 1-1-2-1 : Icon (ImageBox)
		// 1-1-2-2 : MainText (TextBox)
		// 1-1-2-3 : AdditionalArea (Layout)
		// 1-2 : SubHeaderLayout(Layout)
		// 1-2-1 : SubHeaderBGDummyRoot (ComponentBase)
		// 1-2-1-1 : SubHeaderBg (Component)
		// 1-2-2 : SubHeader(Layout)
		// 1-2-2-1 : SubText (TextBox)
		// 1-2-2-2 : FunctionArea (Layout)

		var rootLayout = new Layout(LayoutTypes.FlexV)
		{
			LayoutParam =
			{
				ItemGap = 0
			}
		};
        // A FlexV root with no gap stacks the main header and sub header directly on top of each
        // other.
        AddToElementTree("1", rootLayout, "RootLayout");

		// MainHeaderLayout
		var mainHeaderLayout = new Layout(LayoutTypes.Frame)
		{
			UnitSizeHeight = 16
		};
		mainHeaderLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
		AddToElementTree("1-1", mainHeaderLayout, "MainHeaderLayout");

		// Background
		var mainHeaderBgDummyRoot = new ComponentBase();
		// An empty holder keeps the background and divider outside the FlexH row, so they don't
		// take up layout slots.
		AddToElementTree("1-1-1", mainHeaderBgDummyRoot, "MainHeaderBGDummyRoot");

		MainHeaderBg = new Component
		{
			HeightResizePolicy = ResizePolicyType.FillToParent,
			ParentOrigin = ParentOrigin.Center,
			PivotPoint = PivotPoint.Center,
			PositionUsesPivotPoint = true
		};

		// The main header background fills the parent's height, and its colour differs from the
		// sub header's.
		MainHeaderBg.ThemeColor["PlaneColorInternal"].ColorChip = "CC_BG7100";

		AddToElementTree("1-1-1-1", MainHeaderBg, "MainHeaderBg");

		//DividerSt
		var divider = new Divider("I_DividerH_DoubleLine")
		{
			WidthResizePolicy = ResizePolicyType.FillToParent,
			UnitSizeHeight = 1,
			ParentOrigin = ParentOrigin.BottomCenter,
			PivotPoint = PivotPoint.BottomCenter,
			PositionUsesPivotPoint = true
		};
		divider.ThemeColor["MainColor"].ColorChip = "CC_BG120";
		divider.ThemeColor["SubColor"].ColorChip = "CC_BG230";
	
		// The divider is a child of the background, anchored at its bottom centre, so it stays on
		// the bottom edge.
		AddToElementTree("1-1-1-1-1", divider, "HeaderDivider");

		// Main header
		var mainHeader = new Layout(LayoutTypes.FlexH)
		{
			LayoutParam =
			{
				Rearrange = RearrangeRules.Off,
				ItemGap = 4,
				Align = Aligns.LeftCenter
			}
		};
		AddToElementTree("1-1-2", mainHeader, "MainHeader");

		// Icon
		Icon = new ImageBox
		{
			ScaleType = ImageBox.ScaleTypes.Fit,
			UnitSizeWidth = 11,
			UnitSizeHeight = 11,
			MinimumUnitSize = new UnitSize(5, 5)
		};
		// Reserved keeps the icon at 11 units wide; it starts hidden until an icon is set.
		Icon.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
		Icon.Hide();
		// The same icon is also registered as "MainIcon" at this path, so both names reach one
		// element.
		AddToElementTree("1-1-2-1", Icon, "Icon");
		//To the old headerTitle event can be processed by using MainIcon.
		AddToElementTree("1-1-2-1", Icon, "MainIcon");

		// MainText
		MainText = CreateTextBox("C_TextBoxSingleLine_01", "CC_Basic1100", Constant.T56,
			HorizontalAlignment.Begin);
		MainText.TextWeight = "QuavilorOneUI_700";
		MainText.UnitSizeHeight = 11;
		// Shared lets the title take the width that the icon and the additional area leave.
		MainText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
		MainText.OverflowOption = 2;
		AddToElementTree("1-1-2-2", MainText, "MainText");

		// AdditionalArea
		AdditionalArea = new Layout(LayoutTypes.FlexH)
		{
			UnitSizeHeight = 13
		};
		// The additional area wraps its content and aligns to the right of the title.
		AdditionalArea.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
		AdditionalArea.LayoutParam.Align = Aligns.RightCenter;
		AddToElementTree("1-1-2-3", AdditionalArea, "AdditionalArea");
	}

	/// <summary>
	/// Destroy normal objects. Override this function if you need to release more objets.
	/// </summary>
	internal override void Destroy()
	{
		// Here the base teardown runs first and the fields are cleared after it; CLoading01 uses
		// the reverse order.
		base.Destroy();

		MainHeaderBg = null;
		Icon = null;
		MainText = null;
		AdditionalArea = null;
		SubHeaderBg = null;
		SubText = null;
		FunctionArea = null;
	}
}
