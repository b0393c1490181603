namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Type-2 image tile.
/// This type has a single UIPlate.
/// </summary>
public class CImageTileBasic02 : CImageTileBasicBase
{
	/// <summary>
	/// Preset constructor.
	/// </summary>
	public CImageTileBasic02()
	{
		// Checkbox
		AddToElementTree("1-3-1", null, CHECKBOX);
		// Null registers only the slot name; this type has three additional info slots, where type
		// 1 has four.
		AddToElementTree("1-3-1", null, "Selection");
        
		// AdditionalInfo1~3
		AddToElementTree("1-3-2", null, INFOTRAY);
		AddToElementTree("1-3-2", null, "AdditionalInfo1");
		AddToElementTree("1-3-3", null, "AdditionalInfo2");
		AddToElementTree("1-3-4", null, "AdditionalInfo3");
		// In this type the third info is aligned bottom-centre.
		AdditionalInfo3ItemAlign = Aligns.BottomCenter;
	}
}
