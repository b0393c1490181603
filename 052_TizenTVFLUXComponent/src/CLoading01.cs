/*
 * Builds a loading view as one vertical column: an animated indicator at "1-1" above a text block
 * at "1-2". The text block holds a single-line main text and a multi-line sub text. Initialize
 * runs once from the constructor and keeps the root, indicator and both texts in fields. Destroy
 * drops those references before the base teardown. Both texts start hidden, and nothing here shows
 * them.
 */
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Type-1 loading animation view.
/// </summary>
public class CLoading01 : PresetBase
{
	/// <summary>
	/// RootLayout is the layout that is the root of all elements.
	/// </summary>
	internal Layout RootLayout = null;

	/// <summary>
	/// Loading Indicator
	/// </summary>
	internal FrameImageBox Indicator = null;

	/// <summary>
	/// Main description.
	/// </summary>
	internal TextBox MainText = null;

	/// <summary>
	/// Description detail.
	/// </summary>
	internal TextBox SubText = null;
	
	/// <summary>
	/// Constructor.
	/// </summary>
	public CLoading01() 
	{
		Initialize();
	}

	private void Initialize()
	{
		// RootLayout
		RootLayout = new Layout(LayoutTypes.FlexV);
		// Top-centered with no gap, so the indicator and the text block stack from the top, and
		// the column's height wraps to its content.
		RootLayout.LayoutParam.Align = Aligns.TopCenter;
		RootLayout.LayoutParam.ItemGap = 0;
		RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
		AddToElementTree("1", RootLayout, "RootLayout");

		// Indicator
		Indicator = new FrameImageBox()
		{
			LoopCount = -1,
			UnitSizeWidth = 10,
			UnitSizeHeight = 10,
			SynchronousLoading = false,
			JsonFilePath = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("i_img_loading/i_img_loading.json")
		};

		// The indicator keeps the 10×10 unit size set above; its frames come from a JSON file in
		// the common resource folder, loaded asynchronously.
		Indicator.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
		Indicator.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
		
		AddToElementTree("1-1", Indicator, "Indicator");

		// Text layout
		var textLayout = new Layout(LayoutTypes.FlexV)
		{
			UnitSizeWidth = 20,
			UnitSizeHeight = 6
		};
		textLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
		textLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
		textLayout.LayoutParam.Align = Aligns.TopCenter;
		textLayout.LayoutParam.ItemGap = 0;
		AddToElementTree("1-2", textLayout, "TextLayout");
	
		// MainText
		MainText = new TextBox("C_TextBoxSingleLine_01")
		{
			HorizontalAlign = HorizontalAlignment.Center,
			VerticalAlign = VerticalAlignment.Center,
			UnitSizeWidth = 20,
			UnitSizeHeight = 6,
			PointSize = Constant.T28,
			ThemeTextColorChip = "CC_Basic1100",
			TextWeight = "QuavilorOneUI_700"
		};
		MainText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
		MainText.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
		MainText.Hide();
		AddToElementTree("1-2-1", MainText, "MainText");
		
		// SubText
		SubText = new TextBox("C_TextBoxMultiLine_01")
		{
			HorizontalAlign = HorizontalAlignment.Center,
			VerticalAlign = VerticalAlignment.Top,
			UnitSizeWidth = 20,
			UnitSizeHeight = 12,
			PointSize = Constant.T28,
			ThemeTextColorChip = "CC_Basic180",
			TextWeight = "QuavilorOneUI_500"
		};
		SubText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
		SubText.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
		SubText.Hide();
		AddToElementTree("1-2-2", SubText, "SubText");
	}

	internal override void Destroy()
	{
		RootLayout = null;
		Indicator = null;
		MainText = null;
		SubText = null;

		base.Destroy();
	}
}
