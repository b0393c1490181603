/*
 * Image tile with two text rows below a transparent-background image. Its additional area holds
 * only a checkbox, a nested 18×18 image tile as AdditionalInfo2, and a pagination strip as
 * AdditionalInfo3. The constructor records the pagination names at their paths with no element.
 * CreatePagination later reads those paths back by name and registers the real container and
 * pagination there, also adding them directly to the view tree. The nested tile takes no focus and
 * no touch, tap or hover input, and the bottom line is turned off.
 */
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Two rows of text below the image.
/// The image's pagination visibility is handled separately.
/// </summary>
public class CImageTileBottom06 : CImageTileBottomBase
{
	public CImageTileBottom06()
	{
		FluxLogger.InfoP(" Start ");

		// Background color
		ThemeBackgroundColorPreset = "CP_Internal_ImageTileTransparentBG";

		// CheckBox
		CreateCheckBox();

		// AdditionalInfo2 and AdditionalInfo3
		CreateImageTileBasic03("C_ImageTileBasic_03");
		// Records these names at their paths so CreatePagination can read them back through
		// ElementName.
		AddToElementTree("1-2-1-2-4", null, "PaginationParent");
		AddToElementTree("1-2-1-2-4-1", null, "AdditionalInfo3");

		// Information
		CreateMainInfo("1-2-2", "C_TextTileDoubleLine_01", 12);
		AddToElementTree("1-2-2", MainInfo, "TextTile");
		AddToElementTree("1-2-2", MainInfo, "MainInfo");
		MainInfo.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

		// Additional properties
		if (MainInfo.GetElement("MainText") is TextBox mainText)
		{
			mainText.ThemeTextColorPreset = "CP_Info1100A";
			mainText.PointSize = Constant.T24;
			mainText.UnitSizeHeight = 5;
		}
		if (MainInfo.GetElement("SubText1") is TextBox subText1)
		{
			subText1.ThemeTextColorPreset = "CP_Info180A";
		}

		// Turns off the bottom line that CImageTileBottomBase enables by default.
		EnableBottomLine = false;
		FluxLogger.InfoP(" End");
	}

	private void CreateImageTileBasic03(string presetName)
	{
		FluxLogger.InfoP(" Start ");

		// The parent at "1-2-1-2-3" is registered before the nested tile is placed under it at
		// "1-2-1-2-3-1".
		CreateAdditionalInfo2Parent();
		var imageTileBasic03Component = new ImageTileBasic(presetName)
		{
			UnitSizeWidth = 18,
			UnitSizeHeight = 18,
			ParentOrigin = ParentOrigin.Center,
			PivotPoint = PivotPoint.Center,
			PositionUsesPivotPoint = true,
			Focusable = false
		};
		imageTileBasic03Component.InputEnabler["Touch"] = false;
		imageTileBasic03Component.InputEnabler["Tap"] = false;
		imageTileBasic03Component.InputEnabler["Hover"] = false;
		AdditionalInfo2 = imageTileBasic03Component; // To hide this for hover.
		AddToElementTree("1-2-1-2-3-1", AdditionalInfo2, "AdditionalInfo2");

		FluxLogger.InfoP(" End");
	}

	private void CreateAdditionalInfo2Parent()
	{
		FluxLogger.InfoP(" Start ");

		var additionalInfoParent = new ComponentBase();
		additionalInfoParent.LayoutParam.ItemAlign = Aligns.Center;
		additionalInfoParent.WidthResizePolicy = ResizePolicyType.FillToParent;
		additionalInfoParent.HeightResizePolicy = ResizePolicyType.FillToParent;

		AddToElementTree("1-2-1-2-3", additionalInfoParent, "AdditionalInfo2Parent");

		FluxLogger.InfoP(" End");
	}

	internal override void CreatePagination()
	{
		FluxLogger.InfoP(" Start ");

		// PaginationContainer
		var paginationParent = new ComponentBase
		{
			UnitSizeWidth = 2,
			UnitSizeHeight = 2,
		};
		paginationParent.LayoutParam.ItemAlign = Aligns.BottomCenter;

		// The container is attached to AdditionalArea directly as well as registered in the tree,
		// and the pagination added to it sits bottom-centered in its 2×2 box.
		AdditionalArea.Add(paginationParent);
		AddToElementTree(ElementName["PaginationParent"], paginationParent, "PaginationParent");

		// Pagination
		AdditionalInfo3 = new Pagination("C_Pagination_01")
		{
			UnitSizeHeight = 2,
			ParentOrigin = ParentOrigin.BottomCenter,
			PivotPoint = PivotPoint.BottomCenter,
			PositionUsesPivotPoint = true
		};
		AdditionalInfo3.LayoutParam.ItemAlign = Aligns.BottomCenter;

		paginationParent.Add(AdditionalInfo3);
		AddToElementTree(ElementName["AdditionalInfo3"], AdditionalInfo3, "AdditionalInfo3");

		FluxLogger.InfoP(" End");
	}

	internal override void SetComponentProperty(Component component)
	{
		FluxLogger.InfoP(" Start ");

		base.SetComponentProperty(component);
		component.PointingBehavior = PointingBehaviorMode.ExecuteIsFocus;

		FluxLogger.InfoP(" End");
	}
}
