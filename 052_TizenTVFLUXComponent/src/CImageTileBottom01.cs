/*
 * Single-line text tile preset. It combines the inherited image area with a checkbox and four info
 * slots, and adds a main info block at "1-2-2" below the image. Pointing executes on focus.
 */
namespace Tizen.TV.FLUX.Component;

/// <summary>
/// A single row of text below the image. 
/// </summary>
public class CImageTileBottom01 : CImageTileBottomBase
{
	public CImageTileBottom01()
	{
		// CheckBox
		CreateCheckBox();

		// AdditionalInfo1~4
		CreateAdditionalInfo1();
		CreateAdditionalInfo2();
		CreateAdditionalInfo3();
		CreateAdditionalInfo4();

		// Information
		CreateMainInfo("1-2-2", "C_TextTileSingleLine_01", 8);
		AddToElementTree("1-2-2", MainInfo, "TextTile");
		AddToElementTree("1-2-2", MainInfo, "MainInfo");
		MainInfo.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

		// Additional properties
		if (MainInfo.GetElement("MainText") is TextBox mainText)
		{
			mainText.PointSize = Constant.T24;
		}

		if (MainInfo.GetElement("MainTextLayout") is Layout mainTextLayout)
		{
			mainTextLayout.UnitSizeHeight = 5;
		}
	}

	internal override void SetComponentProperty(Component component)
	{
		base.SetComponentProperty(component);
		// The base settings are applied first, so this pointing behavior replaces whatever the
		// base assigned.
		component.PointingBehavior = PointingBehaviorMode.ExecuteIsFocus;
	}
}
