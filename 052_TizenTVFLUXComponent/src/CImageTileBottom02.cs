/*
 * Two-line variant of the bottom text tile. It has the same slots as the single-line preset, a
 * double-line text tile, and a 5-unit main text above a 4-unit sub text row.
 */
namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Two rows of text below the image.
/// </summary>
public class CImageTileBottom02 : CImageTileBottomBase
{
	public CImageTileBottom02()
	{
		// CheckBox
		CreateCheckBox();

		// AdditionalInfo1~4
		CreateAdditionalInfo1();
		CreateAdditionalInfo2();
		CreateAdditionalInfo3();
		CreateAdditionalInfo4();

		// Information
		CreateMainInfo("1-2-2", "C_TextTileDoubleLine_02", 12);
		AddToElementTree("1-2-2", MainInfo, "TextTile");
		AddToElementTree("1-2-2", MainInfo, "MainInfo");
		MainInfo.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

		// Additional properties
		if (MainInfo.GetElement("MainText") is TextBox mainText)
		{
			mainText.PointSize = Constant.T24;
			mainText.UnitSizeHeight = 5;
		}

		if (MainInfo.GetElement("SubTextLayout") is Layout subTextLayout)
		{
			subTextLayout.UnitSizeHeight = 4;
		}
	}

	/// <summary>
	/// The base settings run first, so ExecuteIsFocus overrides any pointing behavior the base set
	/// on the component.
	/// </summary>
	internal override void SetComponentProperty(Component component)
	{
		base.SetComponentProperty(component);
		component.PointingBehavior = PointingBehaviorMode.ExecuteIsFocus;
	}
}
