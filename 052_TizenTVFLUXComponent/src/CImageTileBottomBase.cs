/*
 * Lays out image tiles whose text sits below the image. A vertical content area with no gap sits
 * at "1-2", and an image frame at "1-2-1" holds MainImage and the overlaid AdditionalArea. Helpers
 * register the optional slots inside AdditionalArea. Derived presets call only the helpers they
 * need, then add their own text block at "1-2-2".
 */
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Common structure of image tile with description below the image.
/// </summary>
public class CImageTileBottomBase : ImageTilePreset
{
	/// <summary>
	/// Defaults to true; CImageTileBottom06 switches it off.
	/// </summary>
	internal bool EnableBottomLine { get; set; } = true;

	/// <summary>
	/// Constructor.
	///
	/// ContentArea
	///    1-2-1
	///       1-2-1-1 : MainImage
	///       1-2-1-2 : AdditionalArea
	///          1-2-1-2-1 : [CheckBox]
	///          1-2-1-2-2 : [AdditionalInfo1]
	///          1-2-1-2-3 : [AdditionalInfo2]
	///          1-2-1-2-4 : [AdditionalInfo3]
	///          1-2-1-2-5 : [AdditionalInfo4]
	/// </summary>
	public CImageTileBottomBase() // Derived from ImageTilePreset
	{
		FluxLogger.InfoP(" Start ");

		// Vertical layout
		var contentsArea = new Layout(LayoutTypes.FlexV);
		if (contentsArea != null)
		{
			contentsArea.LayoutParam.ItemGap = 0;
		}
		// The content area is registered once without a name and again as ContentArea at the same
		// path.
		AddToElementTree("1-2", contentsArea, null);
		AddToElementTree("1-2", contentsArea, "ContentArea");
		
		// Image layout
		var imageLayout = new Layout(LayoutTypes.Frame);
		imageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
		imageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;
		
		AddToElementTree("1-2-1", imageLayout, null);
		// Only the first two corner components get the default radius; the other two are 0, so
		// those corners stay square.
		Utility.SetUnitCornerRadius(MainImage, new Vector4(Utility.GetUnitCornerRadiusSize(Constant.CORNER_RADIUS_DEFAULT_TYPE), Utility.GetUnitCornerRadiusSize(Constant.CORNER_RADIUS_DEFAULT_TYPE), 0, 0));
		AddToElementTree("1-2-1-1", MainImage, "MainImage");
		AddToElementTree("1-2-1-2", AdditionalArea, ADDITIONALAREA);

		FluxLogger.InfoP(" End");
	}

	protected void CreateCheckBox()
	{
		AddToElementTree("1-2-1-2-1", null, CHECKBOX);
	}

	protected void CreateAdditionalInfo1()
	{
		AddToElementTree("1-2-1-2-2", null, INFOTRAY);
		AddToElementTree("1-2-1-2-2", null, "AdditionalInfo1");
	}

	protected void CreateAdditionalInfo2()
	{
		AddToElementTree("1-2-1-2-3", null, "AdditionalInfo2");
	}

	protected void CreateAdditionalInfo3(bool isAlignedBottomCenter = false)
	{
		// Corner slots: AdditionalInfo3 is aligned bottom-left here and AdditionalInfo4
		// bottom-right below.
		AdditionalInfo3ItemAlign = Aligns.BottomLeft;
		AddToElementTree("1-2-1-2-4", null, "AdditionalInfo3");
	}

	protected void CreateAdditionalInfo4()
	{
		AdditionalInfo4ItemAlign = Aligns.BottomRight;
		AddToElementTree("1-2-1-2-5", null, "AdditionalInfo4");
	}
}
