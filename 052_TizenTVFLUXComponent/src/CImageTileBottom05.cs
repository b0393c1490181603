namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Two rows of text below the image.
/// Use white as key color.
/// </summary>
public class CImageTileBottom05 : CImageTileBottomBase
{
	/// <summary>
	/// Two text rows using white as the key colour; the main text is 6 units high, where the other
	/// tiles use 5.
	/// </summary>
	public CImageTileBottom05()
	{
		// CheckBox
		CreateCheckBox();

		// AdditionalInfo1~4
		CreateAdditionalInfo1();
		CreateAdditionalInfo2();
		CreateAdditionalInfo3();
		CreateAdditionalInfo4();

		// Information
		CreateMainInfo("1-2-2", "C_TextTileDoubleLine_01", 12);
		AddToElementTree("1-2-2", MainInfo, "TextTile");
		AddToElementTree("1-2-2", MainInfo, "MainInfo");
		MainInfo.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

		// Additional properties
		if (MainInfo.GetElement("MainText") is TextBox mainText)
		{
			mainText.PointSize = Constant.T24;
			mainText.UnitSizeHeight = 6;
		}
	}

	internal override void SetComponentProperty(Component component)
	{
		base.SetComponentProperty(component);
		component.PointingBehavior = PointingBehaviorMode.ExecuteIsFocus;
	}
}
