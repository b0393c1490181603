/*
 * Three-line variant of the bottom text tile. It has the same image slots, a triple-line text tile
 * with a 5-unit main text, and the sub text at "SubText2-1" recolored with its own info preset.
 * Each tweak is skipped if its element is absent.
 */
namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Three rows of text
/// </summary>
public class CImageTileBottom04 : CImageTileBottomBase
{
	public CImageTileBottom04()
	{
		// CheckBox
		CreateCheckBox();

		// AdditionalInfo1~4
		CreateAdditionalInfo1();
		CreateAdditionalInfo2();
		CreateAdditionalInfo3();
		CreateAdditionalInfo4();

		// Information
		CreateMainInfo("1-2-2", "C_TextTileTripleLine_01", 16);
		AddToElementTree("1-2-2", MainInfo, "TextTile");
		AddToElementTree("1-2-2", MainInfo, "MainInfo");
		MainInfo.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

		// Additional properties
		if (MainInfo.GetElement("MainText") is TextBox mainText)
		{
			mainText.PointSize = Constant.T24;
			mainText.UnitSizeHeight = 5;
		}
		if (MainInfo.GetElement("SubText2-1") is TextBox subText2_1)
		{
			subText2_1.ThemeTextColorPreset = "CP_Info160";
		}
	}
}
