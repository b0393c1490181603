namespace Tizen.TV.FLUX.Component;

/// <summary>
/// Common structure of image tile.
/// </summary>
public class CImageTileBasicBase : ImageTilePreset
{
	/// <summary>
	/// Constructor.
	/// 
	/// UIPlate
	///    MainImage
	///    AdditionalArea
	///    [CheckBox]
	///    [AdditionalInfo1]
	///    [AdditionalInfo2]
	///    [AdditionalInfo3]
	///    [AdditionalInfo4]
	/// </summary>
	public CImageTileBasicBase() // Derived from ImageTilePreset
	{
		// UIPlate and background image
		AddToElementTree("1-2", MainImage, "MainImage");

		// Center Area
		AddToElementTree("1-3", AdditionalArea, ADDITIONALAREA);
	}
}
