namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Type-1 image tile.
/// This type has separate UIPlate for image and background image.
/// </summary>
public class CImageTileBasic01 : CImageTileBasicBase
{
	/// <summary>
	/// Preset constructor.
	/// </summary>
	public CImageTileBasic01()
	{
		// Checkbox
		AddToElementTree("1-3-1", null, CHECKBOX);
		// A null element at a path only registers the name; the slots are filled later by the base
		// class.
		AddToElementTree("1-3-1", null, "Selection");

		// AdditionalInfo1~4
		AddToElementTree("1-3-2", null, INFOTRAY);
		// "1-3-2" carries both the info tray name and "AdditionalInfo1".
		AddToElementTree("1-3-2", null, "AdditionalInfo1");
		AddToElementTree("1-3-3", null, "AdditionalInfo2");
		AddToElementTree("1-3-4", null, "AdditionalInfo3");
		AddToElementTree("1-3-5", null, "AdditionalInfo4");
	}
}
