namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Two rows of text below the image.
/// Only the first row has unique text.
/// Both texts have a line break.
/// </summary>
public class CImageTileBottom03 : CImageTileBottomBase
{
	/// <summary>
	/// Two text rows with line break; the main text is 24 pt and 5 units high.
	/// </summary>
	public CImageTileBottom03()
	{
		// CheckBox
		CreateCheckBox();

		// AdditionalInfo1~4
		CreateAdditionalInfo1();
		CreateAdditionalInfo2();
		CreateAdditionalInfo3();
		CreateAdditionalInfo4();

		// Information
		CreateMainInfo("1-2-2", "C_TextTileDoubleLine_03", 12);
		AddToElementTree("1-2-2", MainInfo, "TextTile");
		AddToElementTree("1-2-2", MainInfo, "MainInfo");
		MainInfo.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

		// Additional properties
		if (MainInfo.GetElement("MainText") is TextBox mainText)
		{
			mainText.PointSize = Constant.T24;
			mainText.UnitSizeHeight = 5;
		}
	}
}
