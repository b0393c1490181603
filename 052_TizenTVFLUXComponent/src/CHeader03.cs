/*
 * Builds the same 26-unit header as CHeader02's outer structure: the inherited main header plus a
 * 10-unit sub header frame with a themed background. It adds no sub header text or function area.
 * The constructor registers the frame, then its dummy root, then the background, following the
 * path nesting "1-2", "1-2-1", "1-2-1-1".
 */
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component;

internal class CHeader03 : HeaderPreset
{
	public CHeader03()
	{
		UnitSize = new UnitSize(0, 26);
		CreateSubHeader();
		CreateSubHeaderBackgroundDummyRoot();
		CreateSubHeaderBackground();
	}

	private void CreateSubHeader()
	{
		var subHeaderLayout = new Layout(LayoutTypes.Frame)
		{
			UnitSizeHeight = 10
		};
		subHeaderLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
		subHeaderLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
		AddToElementTree("1-2", subHeaderLayout, "SubHeader");
	}

	private void CreateSubHeaderBackgroundDummyRoot()
	{
		var subHeaderBgDummyRoot = new ComponentBase();
		AddToElementTree("1-2-1", subHeaderBgDummyRoot, "SubHeaderBGDummyRoot");
	}

	private void CreateSubHeaderBackground()
	{
		SubHeaderBg = new Component
		{
			HeightResizePolicy = ResizePolicyType.FillToParent,
			ParentOrigin = ParentOrigin.Center,
			PivotPoint = PivotPoint.Center,
			PositionUsesPivotPoint = true
		};
		SubHeaderBg.ThemeColor["PlaneColorInternal"].ColorChip = "CC_BG210";
		AddToElementTree("1-2-1-1", SubHeaderBg, "SubHeaderBackground");
	}
}
